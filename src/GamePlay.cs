using UnityEngine;

/// <summary>
/// The scene root: the button sound source and the saved ads and sound settings.
/// </summary>
public class GamePlay : MonoBehaviour
{
    public static GamePlay Instance;
    public AudioSource ButtonEffectSource;
    [HideInInspector]
    public bool isNoAds;

    void Awake()
    {
        Instance = this;
        isNoAds = PlayerPrefs.GetInt(PrefsName.NoAds, 0) == 1;
        // The saved sound setting, the one MainPlay's sound icon shows, so the icon and
        // onAudioClicked agree after a relaunch.
        AudioListener.volume = Game.Player.SoundOff ? 0 : 1;
    }
}
