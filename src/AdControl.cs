/*
 * Shows reward and interstitial ads by asking the Android activity through AndroidControl.
 */
using System;

public class AdControl : ControlsBase<AdControl>
{
    // 激励视频
    public void ShowRwAd(string id, Action success, Action fail, Action close)
    {
        // close runs right after the call returns, whether the ad reported success or failure.
        ControlsBase<AndroidControl>.Instance.CallAndroidFunc("showRwAd", id, success, fail);
        close();
    }

    // 插屏
    public void ShowIntAd(string id, Action close, Action fail)
    {
        ControlsBase<AndroidControl>.Instance.CallAndroidFunc("showIntAd", id, close, fail);
    }
}
