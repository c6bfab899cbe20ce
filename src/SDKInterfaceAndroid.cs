using UnityEngine;

/// <summary>
/// Android side of HYXSDKInterface. Every call goes to the native SDK on the current activity;
/// replies come back later through HYXSDKCallback.
/// </summary>
public class SDKInterfaceAndroid : HYXSDKInterface
{
    /// <summary>
    /// The activity is looked up on every call, so a restarted activity is always the one reached.
    /// </summary>
    private AndroidJavaObject Activity
    {
        get
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    /// <summary>
    /// The callback object is created before the native init, so the OnInitSuc reply has a target.
    /// </summary>
    public override void Init()
    {
        base.Init();
        Activity.Call("init");
    }

    public override void Login()
    {
        Activity.Call("login");
    }

    public override void ShowBanner()
    {
        Activity.Call("showBanner");
    }

    public override void ShowInters()
    {
        Activity.Call("showInters");
    }

    public override void ShowSplash()
    {
        Activity.Call("showSplash");
    }

    /// <summary>
    /// The result arrives later through OnPlayVideoSuc, which calls OnVideoCallBack.
    /// </summary>
    public override void ShowVideo()
    {
        Activity.Call("showVideo");
    }

    public override void HideBanner()
    {
        Activity.Call("hideBanner");
    }

    public override bool GetIntersFlag()
    {
        return Activity.Call<bool>("getIntersFlag");
    }

    public override bool GetSplashFlag()
    {
        return Activity.Call<bool>("getSplashFlag");
    }

    public override bool GetVideoFlag()
    {
        return Activity.Call<bool>("getVideoFlag");
    }

    public override bool IsSupportExit()
    {
        return Activity.Call<bool>("isSupportExit");
    }

    public override bool SDKExit()
    {
        return Activity.Call<bool>("sdkExit");
    }

    public override void Evaluation()
    {
        Activity.Call("evaluation");
    }

    public override bool GetRateFlag()
    {
        return Activity.Call<bool>("getRateFlag");
    }

    /// <summary>
    /// The gift arrives later through OnGetGiftInfo, which calls the OnGetGiftInfo handler.
    /// </summary>
    public override void ExchangeGift(string code)
    {
        Activity.Call("exchangeGift", code);
    }

    public override bool GetElectFlag()
    {
        return Activity.Call<bool>("getElectFlag");
    }

    public override void ShowElect(string type)
    {
        Activity.Call("showElect", type);
    }

    public override void ShowElectGif(float x, float y)
    {
        Activity.Call("showElectGif", x, y);
    }

    public override void ShakePhone(int tm)
    {
        Activity.Call("shakePhone", tm);
    }

    public override void StartLevel(string num)
    {
        Activity.Call("startLevel", num);
    }

    public override void FinishLevel(string num)
    {
        Activity.Call("finishLevel", num);
    }

    public override void FailLevel(string num)
    {
        Activity.Call("failLevel", num);
    }

    public override void NativeLog(string str)
    {
        Activity.Call("nativeLog", str);
    }

    public override void ToastMsg(string msg)
    {
        Activity.Call("toastMsg", msg);
    }

    public override void ExitGameForSelf()
    {
        Activity.Call("exitGameForSelf");
    }
}
