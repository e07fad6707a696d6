// Stand-in for the ad SDK: logs each request and answers that no ad was shown.
using System;
using UnityEngine;

public class AdControl : ControlsBase<AdControl>
{
    public void ShowAd(string id, Action onDone, Action onFail)
    {
        Debug.Log("AdControl.ShowAd(" + id + "): no ad shown");
        onFail();
    }
}
