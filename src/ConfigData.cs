using System.Collections.Generic;

/// <summary>
/// The three tables that LevelConfig loads, a row class each; the fields are named as the JSON
/// keys.
/// </summary>
public class ConfigData
{
    public List<StoneLevelConfig> stoneLevelConfigs;
    public List<StoneProperty> stonePropertys;
    public List<DivideConfig> divideConfigs;
}

public class StoneLevelConfig
{
    public int startLevel;
    public float injuryMin;
    public float injuryMax;
    public int upgradeNum;
}

public class StoneProperty
{
    public int level;
    public int num;
    public int volume;
    public int divideLevel;
}

public class DivideConfig
{
    public int divideLevel;
    public float minusNumMin;
    public float minusNumMax;
    // The chance, from 0 to 1, that a coin drops.
    public float coindown;
}
