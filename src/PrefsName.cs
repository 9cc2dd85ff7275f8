/// <summary>
/// The PlayerPrefs keys.
/// </summary>
public static class PrefsName
{
    /// <summary>
    /// Holds Unix seconds as a string, and after a launch SceneTests expects the current time here.
    /// </summary>
    public const string LastTime = "LastTime";
    public const string ShakeOn = "ShakeOn";
    public const string SoundOff = "SoundOff";
    /// <summary>
    /// Set to 1 after a paid remove-ads purchase, and GamePlay reads it in Awake.
    /// </summary>
    public const string NoAds = "NoAds";
    public const string Coins = "Coins";
    public const string HighestCoins = "HighestCoins";
    public const string SpeedLevel = "SpeedLevel";
    public const string PowerLevel = "PowerLevel";
    public const string CoinLevel = "CoinLevel";
    public const string OfflineLevel = "OfflineLevel";
}
