/*
 * Keeps process-wide state in static fields that are built when Game is first used. Config loads
 * its three sound clips from Resources at that point, and SceneTests replaces Player so that it
 * re-reads the saved prefs.
 */
using UnityEngine;

/// <summary>
/// The game's shared state, each part made once.
/// </summary>
public static class Game
{
    public static Player Player = new Player();
    public static LevelConfig LevelConfig = new LevelConfig();
    public static Config Config = new Config();
    public static Skin Skin = new Skin();
    public static int PlayTimes;
}

public class Config
{
    public AudioClip dead = Resources.Load<AudioClip>("sound/dead");
    public AudioClip begin = Resources.Load<AudioClip>("sound/begin");
    public AudioClip ButtonClickSound = Resources.Load<AudioClip>("sound/button_click");
}

public class Skin
{
    public int CurrentSkinId;
}
