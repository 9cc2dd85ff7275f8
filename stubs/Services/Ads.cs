// Stand-in for the ad service: there is no ad network here, so a rewarded video answers a
// failed request unless a test sets another answer.
using System;
using UnityEngine;

public class Ads
{
    public static Ads Instance = new Ads();
    public bool IsRequestSucceeded;
    public bool IsRewarded;

    public void HideBanner()
    {
        Debug.Log("ads: banner hidden");
    }

    public void ShowRewardedVideo(Action<bool, bool> done)
    {
        done(IsRequestSucceeded, IsRewarded);
    }
}
