/*
 * Checks the config tables and the player's saved progress without building a scene. It tests
 * LevelConfig lookups inside, between and beyond its rows, and checks that Player upgrades, coins
 * and PropertyChange events survive a relaunch through the prefs file.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
    [Fact]
    public void TablesGiveLevelsPropertiesAndDivides()
    {
        LevelConfig config = new LevelConfig();
        Assert.Equal(1, config.GetStoneStartLevel(0));
        // Start levels step up between 5 and 5.5, and a negative input gives 0.
        Assert.Equal(1, config.GetStoneStartLevel(5));
        Assert.Equal(2, config.GetStoneStartLevel(5.5f));
        Assert.Equal(0, config.GetStoneStartLevel(-1));
        Assert.Equal(1, config.getStoneLevelWithCrashStones(1, 3));
        Assert.Equal(3, config.getStoneLevelWithCrashStones(1, 8));
        Assert.Equal(40, config.GetStoneProperty(3).num);
        // Levels past the table give a zero property, a zero minus and no coin, without an
        // exception.
        Assert.Equal(0, config.GetStoneProperty(99).num);
        Assert.Equal(0f, config.GetDividedValueMinus(99));
        Assert.False(config.coinDownThisTime(99));
    }

    [Fact]
    public void PlayerUpgradesAreSavedAndCoinsAreAnnounced()
    {
        File.Delete("PlayerPrefs.txt");
        Player player = new Player();
        Assert.Equal(2f, player.CurrentSpeed);
        Assert.Equal(1, player.GetSpeedUpgradeCoin());
        player.increaseSpeedLevel();
        player.increasePowerLevel();
        player.increaseCoinRateLevel();
        player.increaseOfflineLevel();
        // A new Player reads the four upgrades back from the saved prefs.
        Player relaunched = new Player();
        Assert.Equal(3f, relaunched.CurrentSpeed);
        Assert.Equal(1.1f, relaunched.CurrentPower, 4);
        Assert.Equal(8, relaunched.GetPowerUpgradeCoin());
        Assert.Equal(6, relaunched.GetCoinUpgradeCoin());
        Assert.Equal(13, relaunched.GetOfflineUpgradeCoin());

        Listener listener = new Listener();
        // The listener stays registered in the static EventManager for the rest of the run.
        EventManager.AddListener(listener, GEventType.PropertyChange);
        relaunched.AddCoin(50);
        relaunched.AddCoin(-20);
        Assert.Equal(2, listener.Count);
        // Coins fall to 30 while HighestCoins keeps the peak of 50.
        Assert.Equal(30, new Player().Coins);
        Assert.Equal(50, new Player().HighestCoins);
    }

    private class Listener : IEventListener
    {
        public int Count;

        public bool OnEvent(GEventType eventType, EventData eventData)
        {
            Count++;
            return true;
        }
    }
}
