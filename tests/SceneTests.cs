/*
 * Plays the example's scene through MainPlay's input and button methods, moves simulated time on
 * with PlayLoop.Run, and then checks what is active under MainPlay, the saved prefs and the
 * player's coins. Every test starts with launch, which destroys the previous scene, rewrites or
 * keeps the prefs file, resets the Ads and IAP answers and rebuilds Game.Player before loading.
 * That way each test sees a fresh launch. The tests share static state such as GamePlay.Instance
 * and Game.Player, so they run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The play scene's jobs, through the example's scene.
/// </summary>
public class SceneTests
{
    /// <summary>
    /// Taken once per run, LastTime values are written as offsets from it, and the saved time must
    /// land within 60 s after it.
    /// </summary>
    private static long mNow = new DateTimeOffset(DateTime.UtcNow).ToUnixTimeSeconds();

    // A new process: the last scene destroyed, the saved prefs replaced by these unless null,
    // full volume and the player read anew.
    private static MainPlay launch(params string[] prefs)
    {
        if (GamePlay.Instance != null)
        {
            UnityEngine.Object.Destroy(GamePlay.Instance.gameObject);
        }
        // launch() with no arguments writes an empty file and clears the prefs, while launch(null)
        // passes a null array and keeps the saved file.
        if (prefs != null)
        {
            File.WriteAllLines("PlayerPrefs.txt", prefs);
        }
        // Ads and IAP answer unpaid and failed until a test changes them after launching.
        IAP.Instance.IsPaid = false;
        Ads.Instance.IsRequestSucceeded = false;
        Ads.Instance.IsRewarded = false;
        AudioListener.volume = 1;
        // Player is rebuilt before the scene loads, so it reads the prefs just written.
        Game.Player = new Player();
        return PlayScene.Load();
    }

    private static PointerEventData at(float x) => new PointerEventData { position = new Vector2(x, 0) };

    [Fact]
    public void StartShowsOfflineEarningsAndSavesTheTime()
    {
        Assert.False(launch().OfflineEarnView.activeSelf);
        MainPlay main = launch("LastTime=" + (mNow - 5 * 3600), "OfflineLevel=2");
        Assert.True(main.OfflineEarnView.activeSelf);
        Assert.Equal("180", main.CoinOfflineEarn.text);
        // Loading replaced the old LastTime with the current time.
        Assert.InRange(long.Parse(PlayerPrefs.GetString(PrefsName.LastTime)), mNow, mNow + 60);
        main.onCollectClicked();
        Assert.False(main.OfflineEarnView.activeSelf);
        Assert.Equal(180, Game.Player.Coins);
    }

    [Fact]
    public void TouchStartsTheRunDragMovesTheCannonAndReleaseStopsFiring()
    {
        MainPlay main = launch();
        main.OnPointerDown(at(0));
        Assert.True(main.IsGameStart);
        Assert.False(main.TutorialNode.activeSelf);
        Stone stone = Assert.Single(PlayScene.OnScreen<Stone>(main));
        Assert.Equal(Game.LevelConfig.GetStoneProperty(1).num, stone.Num);
        Bullet first = Assert.Single(PlayScene.OnScreen<Bullet>(main));
        // The bullet sits before the cannon among MainPlay's children, and Unity's UI draws later
        // siblings on top, so the cannon covers it.
        Assert.True(first.transform.GetSiblingIndex() < main.BatteryObj.transform.GetSiblingIndex());

        // 1.6 s is 80 frames.
        PlayLoop.Run(1.6f);
        Assert.Equal(180f, Math.Abs(stone.transform.localPosition.x));
        Assert.Equal(RigidbodyType2D.Dynamic, stone.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(2, PlayScene.OnScreen<Bullet>(main).Length);
        Assert.Equal(-308.1f, main.BatteryObj.transform.localPosition.y);

        main.OnDrag(at(100));
        Assert.Equal(100f, main.BatteryObj.transform.localPosition.x);
        main.OnDrag(at(500));
        // Drags beyond the edges clamp the cannon's x to 340 on either side.
        Assert.Equal(340f, main.BatteryObj.transform.localPosition.x);
        main.OnDrag(at(-500));
        Assert.Equal(-340f, main.BatteryObj.transform.localPosition.x);
        main.OnPointerUp(at(-500));
        // A bullet's tween takes 1 s and then hands the bullet back, so 1.5 s after release none
        // are left.
        PlayLoop.Run(1.5f);
        Assert.Empty(PlayScene.OnScreen<Bullet>(main));
    }

    [Fact]
    public void FastFireShootsTwoWideVolleys()
    {
        MainPlay main = launch("SpeedLevel=19");
        main.OnPointerDown(at(0));
        // 0.06 s is three frames.
        PlayLoop.Run(0.06f);
        Assert.Equal(new[] { -8f, 0f, 8f }, PlayScene.OnScreen<Bullet>(main).Select(bullet => bullet.transform.localPosition.x).OrderBy(x => x));
    }

    [Fact]
    public void GameOverOffersOneReviveThenRestarts()
    {
        MainPlay main = launch();
        Text countDown = main.ContinueView.GetComponent<ContinueView>().CountDownText;
        main.OnPointerDown(at(0));
        main.GameOver();
        Assert.False(main.IsGameStart);
        Assert.True(main.ContinueView.activeSelf);
        // Once started, the countdown shows 5 at once and waits 1 s, so at 1.5 s it shows 4.
        PlayLoop.Run(1.5f);
        Assert.Equal("4", countDown.text);
        main.ReliveGame();
        Assert.True(main.IsGameStart);
        Assert.False(main.CanRelive || main.ContinueView.activeSelf);
        Assert.Single(PlayScene.OnScreen<Stone>(main));

        // Once the one revive has been used, ReliveGame restarts instead: there are no stones, the
        // tutorial is back and CanRelive is reset.
        main.GameOver();
        main.ReliveGame();
        Assert.False(main.IsGameStart || main.ContinueView.activeSelf);
        Assert.True(main.CanRelive && main.TutorialNode.activeSelf);
        Assert.Empty(PlayScene.OnScreen<Stone>(main));

        main.OnPointerDown(at(0));
        main.GameOver();
        // 5.5 s outlasts the five one-second waits, so the coroutine writes 0 and clears
        // CanRelive, and ReliveGame then restarts.
        PlayLoop.Run(5.5f);
        Assert.Equal("0", countDown.text);
        Assert.False(main.CanRelive);
        main.ReliveGame();
        Assert.False(main.IsGameStart);
        Assert.True(main.CanRelive);
    }

    [Fact]
    public void ShakeAndSoundTogglesAreSavedAndRestoredAtLaunch()
    {
        MainPlay main = launch();
        Assert.Equal("icon_buzhendong", main.ShakeBtnImg.sprite.name);
        main.onSettingClicked();
        main.onAudioClicked(main.SoundBtnImg);
        Assert.Equal(0f, AudioListener.volume);

        // launch(null) keeps the prefs saved by the toggles above, so this checks that they are
        // restored.
        main = launch(null);
        Assert.Equal("icon_zhendong", main.ShakeBtnImg.sprite.name);
        Assert.Equal("sound_close", main.SoundBtnImg.sprite.name);
        Assert.Equal(0f, AudioListener.volume);
        main.onSettingClicked();
        main.onAudioClicked(main.SoundBtnImg);
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("sound_open", main.SoundBtnImg.sprite.name);
        Assert.Equal((0, 0), (PlayerPrefs.GetInt(PrefsName.ShakeOn), PlayerPrefs.GetInt(PrefsName.SoundOff)));
    }

    [Fact]
    public void RemoveAdsOnlyWhenPaid()
    {
        MainPlay main = launch();
        // While unpaid, IAP sends no PurchaseOk, so the button stays.
        main.onRemoveAdsClicked();
        Assert.True(main.RemoveAds.activeSelf);
        IAP.Instance.IsPaid = true;
        main.onRemoveAdsClicked();
        Assert.False(main.RemoveAds.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt(PrefsName.NoAds));
        // NoAds saved as 1 keeps the button hidden at the next launch.
        Assert.False(launch(null).RemoveAds.activeSelf);
    }

    [Fact]
    public void WatchVideoCollectsUnlessTheVideoIsSkipped()
    {
        MainPlay main = launch("LastTime=" + (mNow - 5 * 3600));
        Ads.Instance.IsRequestSucceeded = true;
        // A video that loaded but gave no reward adds nothing.
        main.onWatchVideoClicked();
        PlayLoop.Run(0.5f);
        Assert.Equal(0, Game.Player.Coins);
        Ads.Instance.IsRequestSucceeded = false;
        // A failed request still collects the 150 earned during the five hours away.
        main.onWatchVideoClicked();
        PlayLoop.Run(0.5f);
        Assert.Equal(150, Game.Player.Coins);

        GamePlay.Instance.isNoAds = true;
        // With ads removed, the collect arrives after more than 0.1 s and by 0.25 s.
        main.onWatchVideoClicked();
        PlayLoop.Run(0.1f);
        Assert.Equal(150, Game.Player.Coins);
        PlayLoop.Run(0.15f);
        Assert.Equal(300, Game.Player.Coins);

        GamePlay.Instance.isNoAds = false;
        Ads.Instance.IsRequestSucceeded = true;
        Ads.Instance.IsRewarded = true;
        // A rewarded video adds 300, twice the 150, which brings the total to 600.
        main.onWatchVideoClicked();
        PlayLoop.Run(0.5f);
        Assert.Equal(600, Game.Player.Coins);
    }

    [Fact]
    public void SkinViewOpensUnderMainPlay()
    {
        MainPlay main = launch();
        main.onSkinChangeClicked();
        // SkinView is appended as MainPlay's last child.
        Assert.Equal("SkinView", main.transform.GetChild(main.transform.childCount - 1).gameObject.name);
    }

    [Fact]
    public void DividedStonesAndCoinsComeOnScreenAndGoBack()
    {
        MainPlay main = launch("CoinLevel=9");
        // The arguments 7, 2 and 3 become the stone's Num, Volume and DivideLevel, and
        // Vector2.left comes out as an x velocity of -1000.
        main.DivideStone(7, 2, 3, new Vector3(10, 20, 0), Vector2.left);
        Stone stone = Assert.Single(PlayScene.OnScreen<Stone>(main));
        Assert.Equal((7, 2, 3, 10f), (stone.Num, stone.Volume, stone.DivideLevel, stone.transform.localPosition.x));
        Assert.Equal(-1000f, stone.GetComponent<Rigidbody2D>().velocity.x);
        main.createOneCoinDown(new Vector3(5, 6, 0));
        Assert.Equal(1, Assert.Single(PlayScene.OnScreen<CoinDown>(main)).CoinNum);

        GameObject stranger = new GameObject("Stranger");
        // Objects not taken from the pools stay active when they are given back.
        main.removeStoneObj(stranger);
        main.removeCoinObj(stranger);
        main.removeBulletObj(stranger);
        Assert.True(stranger.activeSelf);
        main.removeStoneObj(stone.gameObject);
        main.removeCoinObj(PlayScene.OnScreen<CoinDown>(main)[0].gameObject);
        Assert.Empty(PlayScene.OnScreen<Stone>(main));
        Assert.Empty(PlayScene.OnScreen<CoinDown>(main));
    }
}
