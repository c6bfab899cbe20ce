/*
 * Abstract facade over the SDK, covering ad display and availability flags, exit, rating, gift
 * codes, vibration, level logging and toasts. The Instance getter creates one SDKInterfaceAndroid
 * on first use, on every platform. The public delegates are filled in by callers and invoked by
 * HYXSDKCallback.
 */
using UnityEngine;


public abstract class HYXSDKInterface
{
    private static HYXSDKInterface _instance;
    public static HYXSDKInterface Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SDKInterfaceAndroid();
            }
            return _instance;
        }
    }

    public virtual void Init()
    {
        // Creates or finds the callback object that receives SDK events.
        HYXSDKCallback.InitCallback();
    }

    public abstract void Login();

    public abstract void ShowBanner();

    public abstract void ShowInters();

    public abstract void ShowSplash();

    public abstract void ShowVideo();

    public abstract void HideBanner();

    public abstract bool GetIntersFlag();

    public abstract bool GetSplashFlag();

    public abstract bool GetVideoFlag();

    public abstract bool IsSupportExit();

    public abstract bool SDKExit();

    public abstract void Evaluation();

    public abstract bool GetRateFlag();

    /// <summary>
    /// Set by AdsManager.ShowVideo; HYXSDKCallback calls it with SUCCEED or FAILURE.
    /// </summary>
    public VideoHandler OnVideoCallBack;

    //礼包领取回调
    public GetGiftInfo OnGetGiftInfo;
    public delegate void GetGiftInfo(int propNumber, string msg, string type);
    //使用兑换码换取礼包
    public abstract void ExchangeGift(string code);
    //查询是否有剩余次数
    public abstract bool GetElectFlag();
    //弹出电击气泡
    public abstract void ShowElect(string type);
    //使用电击气泡
    public abstract void ShowElectGif(float x, float y);

    //震动
    public abstract void ShakePhone(int tm);
    //日志接口
    public abstract void StartLevel(string num);

    public abstract void FinishLevel(string num);
    public abstract void FailLevel(string num);
    public abstract void NativeLog(string str);
    public abstract void ToastMsg(string msg);
    public abstract void ExitGameForSelf();
    public delegate void VideoHandler(CallBackStatus status);
}
