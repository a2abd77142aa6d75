// Stand-in for the ad network's wrapper (GoogleAdmob.ins): ads are not rebuilt. An interstitial is
// only announced, and no rewarded video is served, so its failure action runs, unless a test
// itself switches the stand-in to reward.
using System;
using UnityEngine;

public class GoogleAdmob
{
    public static GoogleAdmob ins = new GoogleAdmob();

    /// <summary>For tests only: serve the rewarded video as watched.</summary>
    public bool rewardForTests;

    public void showInterstitial() => Debug.Log("Ad: an interstitial would show here");

    public void showVideoReward(Action onReward, Action onFail)
    {
        if (rewardForTests) onReward();
        else onFail();
    }
}
