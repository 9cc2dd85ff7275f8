using UnityEngine;

/// <summary>
/// A dropped coin and its value.
/// </summary>
public class CoinDown : MonoBehaviour
{
    [HideInInspector]
    public int CoinNum;

    public void setCoinNum(int num)
    {
        CoinNum = num;
    }
}
