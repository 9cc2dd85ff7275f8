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
        // The saved sound setting, so the sound icon and MainPlay.onAudioClicked agree after a
        // relaunch.
        AudioListener.volume = PlayerPrefs.GetInt(PrefsName.SoundOff, 0) == 1 ? 0 : 1;
    }
}
