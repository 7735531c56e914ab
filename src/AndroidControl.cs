/*
 * Bridges to the current Unity Android activity: calls a Java method by name with one argument
 * and, for CallAndroidFunc, picks success or fail by its bool result.
 */
using System;
using UnityEngine;

public class AndroidControl : ControlsBase<AndroidControl>
{
    /// <summary>
    /// Looked up once, when the single AndroidControl is first created.
    /// </summary>
    private AndroidJavaObject m_activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");

    public void CallAndroidFunc(string funcName, string param, Action success, Action fail = null)
    {
        if (m_activity.Call<bool>(funcName, param))
        {
            success();
        }
        else if (fail != null)
        {
            fail();
        }
    }

    public void CallAndroidUseToolsFunc(string funcName, string param)
    {
        m_activity.Call(funcName, param);
    }

    //震动
    public void PlayShock(long ms)
    {
        // Vibrates only while the saved shake setting is on.
        if (Util.Singleton<GameManager>.Instance.m_UserInfo.YaoState)
        {
            m_activity.Call("vibrate", ms);
        }
    }
}
