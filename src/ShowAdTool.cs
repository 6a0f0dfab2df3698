/*
 * Bridges the game to an Android ad and device SDK through a static Java class loaded in Awake.
 * ShowAdUnity asks the SDK to show an ad and keeps an optional callback, which ToUnity runs once
 * when the native side reports VideoClose. The remaining methods hide the banner, vibrate, exit or
 * ask whether video is available, skipping the call while SDKControl is null. yesOrNoVideo stores
 * its answer in UserData.haveVideo, which RoadParent reads when setting revives.
 */
using UnityEngine;
using System;

public class ShowAdTool : MonoBehaviour
{
    public static ShowAdTool _instance = null;
    /*视频广告回调方法*/
    private Action VideoAdBack;

    public AndroidJavaClass instance_JClass;
    public AndroidJavaObject instance_JObject;
    public static AndroidJavaClass SDKControl;

    private void Awake()
    {
        _instance = this;
        try
        {
            SDKControl = new AndroidJavaClass("com.cloud.sdk.controls.SDKControl");
        }
        catch (Exception e)
        {
            SDKControl = null;
            Debug.Log(e.Message);
            // SDKControl is cleared and the exception rethrown, leaving Awake with _instance
            // already assigned.
            throw e;
        }
    }

    private void OnEnable()
    {
        //查询当前是否需要展示视频按钮
        yesOrNoVideo();
    }

    /**广告的回调*/
    public void ShowAdUnity(string Type, int AdIndex, Action act = null)
    {
        // showAd is sent the Type string itself, not this number; a Banner request also makes the
        // banner visible first.
        int type = 1;//1是视频..2是插屏..3是banner..4 是开屏
        switch (Type)
        {
            case "Video":
                type = 1;
                break;
            case "Interstitial":
                type = 2;
                break;
            case "Banner":
                type = 3;
                if (ShowAdTool.SDKControl != null)
                {
                    //调用显示Banner
                    ShowAdTool.SDKControl.CallStatic("bannerVISIBILITY");
                }
                break;
            case "Splash":
                type = 4;
                break;
        }
        if (act != null)
        {
            Debug.LogError("添加方法...");
            // Only one callback is kept: a later call with a non-null act replaces an earlier one
            // that has not run yet.
            VideoAdBack = act;
        }
        if (ShowAdTool.SDKControl != null)
            ShowAdTool.SDKControl.CallStatic("showAd", Type, AdIndex.ToString());
    }

    /**IOS回调*/
    public void ToUnity(string str)
    {
        Debug.LogError("IOS返回来的各种结果.." + str);
        if (str == "VideoClose")
        {
            // Both VideoClose and VideoError set the time scale back to 1; only VideoClose runs
            // and clears the stored callback.
            Time.timeScale = 1;
            if (VideoAdBack != null)
            {
                Debug.LogError("返回来不为空...");
                VideoAdBack();
                VideoAdBack = null;
            }
        }
        if (str == "VideoError")
        {
            Time.timeScale = 1;
        }
    }

    /**关闭Banner*/
    public void CloseBanner()
    {
        if (ShowAdTool.SDKControl != null)
        {
            ShowAdTool.SDKControl.CallStatic("bannerGONE");
        }
    }

    /*请求震动*/
    public void Vibrate()
    {
        if (ShowAdTool.SDKControl != null)
        {
            Debug.LogError("调用震动....");
            ShowAdTool.SDKControl.CallStatic("vibrations");
        }
    }

    /**是否展示视频按钮*/
    public void yesOrNoVideo()
    {
        // Without the Java class, haveVideo is set to "1", so one revive is allowed.
        string _yesNo = "1";
        //调用视频按钮
        if (ShowAdTool.SDKControl != null)
        {
            Debug.LogError("调用是否开启视频....");
            _yesNo = ShowAdTool.SDKControl.CallStatic<string>("yesOrNoVideo");
        }
        UserData._instance.haveVideo = _yesNo;
    }

    /*退出游戏*/
    public void DoExit()
    {
        if (ShowAdTool.SDKControl != null)
        {
            Debug.LogError("调用退出....");
            ShowAdTool.SDKControl.CallStatic("doExit");
        }
    }
}
