using UnityEngine;

/// <summary>
/// A stone's number, size and divide level, from its level's row or set directly when a stone
/// divides.
/// </summary>
public class Stone : MonoBehaviour
{
    [HideInInspector]
    public int Num;
    [HideInInspector]
    public int Volume;
    [HideInInspector]
    public int DivideLevel;

    public void setStoneLevel(int level)
    {
        StoneProperty property = Game.LevelConfig.GetStoneProperty(level);
        setStoneProperty(property.num, property.volume, property.divideLevel);
    }

    public void setStoneProperty(int num, int volume, int divideLevel)
    {
        Num = num;
        Volume = volume;
        DivideLevel = divideLevel;
    }
}
