// The start: does Unity's part and no more. It loads the play scene, then reads commands, one a
// line, and prints what the screen shows after each.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the scene by hand in place of a scene file, and gives the console and the tests read-only
/// views of what is on screen.
/// </summary>
public static class PlayScene
{
    /// <summary>
    /// Builds the play scene in code, as Unity would load it, and runs its first frame.
    /// </summary>
    public static MainPlay Load()
    {
        // Adding GamePlay here runs its Awake, which sets GamePlay.Instance, so the next line can
        // reach it.
        GameObject root = new GameObject("GamePlay", typeof(RectTransform), typeof(AudioSource), typeof(GamePlay));
        GamePlay.Instance.ButtonEffectSource = root.GetComponent<AudioSource>();
        // MainPlay's fields are all assigned below, before PlayLoop.Run gives the behaviours their
        // Start on the first frame.
        MainPlay main = child(root, "MainPlay", typeof(MainPlay)).GetComponent<MainPlay>();
        main.BgImage = child(main.gameObject, "BgImage");
        main.Ground = child(main.gameObject, "Ground");
        main.PropertyPanel = child(main.gameObject, "PropertyPanel");
        main.BatteryObj = child(main.gameObject, "Battery", typeof(Battery));
        // SceneTests checks that the cannon's y still has this value after a run.
        main.BatteryObj.transform.localPosition = new Vector3(0, -308.1f, 0);
        main.TutorialNode = child(main.gameObject, "TutorialNode");
        main.ContinueView = child(main.gameObject, "ContinueView", typeof(ContinueView));
        main.ContinueView.GetComponent<ContinueView>().CountDownText = child(main.ContinueView, "CountDown", typeof(Text)).GetComponent<Text>();
        main.OfflineEarnView = child(main.gameObject, "OfflineEarnView");
        main.CoinOfflineEarn = child(main.OfflineEarnView, "CoinOfflineEarn", typeof(Text)).GetComponent<Text>();
        main.ShakeBtnImg = child(main.gameObject, "ShakeBtn", typeof(Image)).GetComponent<Image>();
        main.SoundBtnImg = child(main.gameObject, "SoundBtn", typeof(Image)).GetComponent<Image>();
        main.RemoveAds = child(main.gameObject, "RemoveAds");
        // Prefabs get a null parent, so they stay inactive, sit outside MainPlay and are never
        // counted by OnScreen.
        main.stonePrefab = child(null, "Stone", typeof(Stone), typeof(Rigidbody2D));
        main.BulletPrefab = child(null, "Bullet", typeof(Bullet));
        main.CoinDownPrefab = child(null, "CoinDown", typeof(CoinDown));
        // Run(0) still plays one 20 ms frame, because Run rounds 0 / 0.02 to 0 and then takes at
        // least 1.
        PlayLoop.Run(0);
        return main;
    }

    // A prefab is an inactive object with no parent.
    private static GameObject child(GameObject parent, string name, params Type[] components)
    {
        // Every object gets a RectTransform first, which Bullet needs because it casts its
        // transform to RectTransform to tween it.
        GameObject obj = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
        obj.transform.SetParent(parent?.transform, false);
        obj.SetActive(parent != null);
        return obj;
    }

    /// <summary>
    /// The active objects under MainPlay that carry a T: what is on screen.
    /// </summary>
    public static T[] OnScreen<T>(MainPlay main)
    {
        // Looks only at direct children of MainPlay and at each child's own active flag, so deeper
        // objects and inactive children are left out.
        return Enumerable.Range(0, main.transform.childCount).Select(main.transform.GetChild)
            .Where(child => child.gameObject.activeSelf).Select(child => child.GetComponent<T>()).Where(c => c != null).ToArray();
    }

    public static string Status(MainPlay main)
    {
        Text countDown = main.ContinueView.GetComponent<ContinueView>().CountDownText;
        // An unset sprite prints as an empty name instead of failing, because of the
        // null-conditional.
        return $"run {(main.IsGameStart ? "started" : "not started")} | cannon {main.BatteryObj.transform.localPosition}"
            + $" | stones {OnScreen<Stone>(main).Length}, bullets {OnScreen<Bullet>(main).Length}, coins {OnScreen<CoinDown>(main).Length}"
            + $" | player coins {Game.Player.Coins}"
            + $" | offline earn {(main.OfflineEarnView.activeSelf ? "shown \"" + main.CoinOfflineEarn.text + "\"" : "hidden")}"
            + $" | continue {(main.ContinueView.activeSelf ? "shown" : "hidden")} countdown \"{countDown.text}\" CanRelive {main.CanRelive}"
            + $" | shake {main.ShakeBtnImg.sprite?.name} | sound {main.SoundBtnImg.sprite?.name} volume {AudioListener.volume}"
            + $" | remove ads {(main.RemoveAds.activeSelf ? "shown" : "hidden")}";
    }
}

public static class Program
{
    private const string mUsage = "commands: down X | drag X | up | wait S | click NAME (a public method of MainPlay) | quit";

    public static void Main()
    {
        MainPlay main = PlayScene.Load();
        Console.WriteLine(PlayScene.Status(main));
        string line;
        // Stops at end of input, when ReadLine gives null, or at a line that reads quit, with any
        // surrounding spaces.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Runs of spaces are dropped, so a blank line is skipped without printing the status.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            // Only the first two words count, and a missing argument becomes an empty string,
            // which fails the number parse.
            if (!run(main, words[0], words.Length > 1 ? words[1] : ""))
            {
                Console.WriteLine(mUsage);
            }
            Console.WriteLine(PlayScene.Status(main));
        }
        // Destroying the root tears down the whole scene, stopping its coroutines and sending
        // OnDestroy.
        UnityEngine.Object.Destroy(GamePlay.Instance.gameObject);
    }

    /// <summary>
    /// Returns false for an unknown command, for a number command whose argument is not a number,
    /// or for a click on a method that is not a button; Main then prints the usage, and the status
    /// after it.
    /// </summary>
    private static bool run(MainPlay main, string command, string argument)
    {
        // On a failed parse, number is 0, so up with no argument releases at x 0.
        bool isNumber = float.TryParse(argument, out float number);
        PointerEventData pointer = new PointerEventData { position = new Vector2(number, 0) };
        if (command == "click")
        {
            // The buttons of the scene: MainPlay's public methods that take nothing, or the
            // sound button's Image.
            MethodInfo method = typeof(MainPlay).GetMethod(argument, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            // Accepts methods with no parameters, since Any over none is false, and methods whose
            // every parameter is an Image.
            if (method == null || method.GetParameters().Any(p => p.ParameterType != typeof(Image)))
            {
                return false;
            }
            // Each Image parameter gets the sound button's Image, as in click onAudioClicked.
            method.Invoke(main, method.GetParameters().Select(p => (object)main.SoundBtnImg).ToArray());
        }
        else if (command == "down" && isNumber)
        {
            main.OnPointerDown(pointer);
        }
        else if (command == "drag" && isNumber)
        {
            main.OnDrag(pointer);
        }
        else if (command == "up")
        {
            main.OnPointerUp(pointer);
        }
        else if (command == "wait" && isNumber)
        {
            // wait 1.5 plays 75 frames of 20 ms, and wait 0.001 rounds to 0 frames and still plays
            // one.
            PlayLoop.Run(number);
        }
        else
        {
            return false;
        }
        return true;
    }
}
