// Stand-in for the analytics service: each event is logged.
using UnityEngine;

public class Analysis
{
    public static Analysis Instance = new Analysis();

    public void SkinUsed(int skinId)
    {
        Debug.Log("analysis: SkinUsed " + skinId);
    }

    public void OnStartGamePlay()
    {
        Debug.Log("analysis: OnStartGamePlay");
    }

    public void OnClickSkinChangeButton()
    {
        Debug.Log("analysis: OnClickSkinChangeButton");
    }

    public void OnClickNoAdsButton()
    {
        Debug.Log("analysis: OnClickNoAdsButton");
    }

    public void OnClickReliveButton()
    {
        Debug.Log("analysis: OnClickReliveButton");
    }

    public void OnDoubleOfflineCollect()
    {
        Debug.Log("analysis: OnDoubleOfflineCollect");
    }

    public void OnCoinChanged(int coin)
    {
        Debug.Log("analysis: OnCoinChanged " + coin);
    }
}
