/*
 * Loads three JSON tables from Resources into one ConfigData when constructed, then answers game
 * queries by scanning those lists in order. It maps a damage value to a start level, raises that
 * level by the stones spawned so far, and finds the property row for a level. It also gives random
 * reductions and coin-drop rolls per split level. Lookups that find no row return 0, false or a
 * new StoneProperty.
 */
using Newtonsoft;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelConfig
{
    public LevelConfig()
    {
        LevelConfigData = new ConfigData();
        // Resources.Load takes paths without extensions.
        var raw_data = Resources.Load<TextAsset>("Table/stone_level").text;
        var stone_level = JArray.Parse(raw_data);
        LevelConfigData.stoneLevelConfigs = stone_level.ToObject<List<StoneLevelConfig>>();

       raw_data = Resources.Load<TextAsset>("Table/property_config").text;
        var stone_property = JArray.Parse(raw_data);
        LevelConfigData.stonePropertys = stone_property.ToObject<List<StoneProperty>>();


        raw_data = Resources.Load<TextAsset>("Table/divide_config").text;
        var divide_config = JArray.Parse(raw_data);
        LevelConfigData.divideConfigs = divide_config.ToObject<List<DivideConfig>>();
    }

    [HideInInspector]
    public ConfigData LevelConfigData;

    public float GetDividedValueMinus(int divideLevel)
    {
        foreach (var level in LevelConfigData.divideConfigs)
        {
            if (divideLevel == level.divideLevel)
            {
                // Float Random.Range includes both ends, so the reduction can equal minusNumMin or
                // minusNumMax.
                return UnityEngine.Random.Range(level.minusNumMin, level.minusNumMax);
            }
        }
       return 0f;
    }

    public int GetStoneStartLevel(float injury)
    {
        foreach (var level in LevelConfigData.stoneLevelConfigs)
        {
            // Both bounds are inclusive and the first matching row wins.
            if (injury >= level.injuryMin && injury<= level.injuryMax)
            {
                return level.startLevel;
            }
        }
        return 0;
    }

    public int getStoneLevelWithCrashStones(int startLevel, int crashStoneNum)
    {
        int stoneLevel = startLevel;
        foreach (var level in LevelConfigData.stoneLevelConfigs)
        {
            // Rows are read in list order. Example: start 1, rows with upgradeNum 3 then 5, and 10
            // stones: 10 > 3 leaves 7 and level 2; 7 > 5 leaves 2 and level 3.
            if (level.startLevel >= startLevel)
            {
                if (crashStoneNum > level.upgradeNum)
                {
                    crashStoneNum -= level.upgradeNum;
                    stoneLevel = level.startLevel + 1;
                }
                else
                {                
                    break;
                }
            }
        }

        return stoneLevel;
    }

    public StoneProperty GetStoneProperty(int stoneLevel)
    {
        foreach (var level in LevelConfigData.stonePropertys)
        {
            if (stoneLevel == level.level)
            {
                return level;
            }

        }

        return new StoneProperty();
    }

    public bool coinDownThisTime(int divideLevel) {
        foreach (var level in LevelConfigData.divideConfigs)
        {
            if (divideLevel == level.divideLevel)
            {
                // coindown acts as a drop probability; at 0.3 about three rolls in ten drop a
                // coin.
                float downRate = UnityEngine.Random.Range(0f,1f);
                if (downRate < level.coindown)
                {
                  
                    return true;
                }
               
                // Only the first row for this split level is rolled.
                break;
            }
        }

        return false;
    }


    void Update()
    {
        
    }
}
