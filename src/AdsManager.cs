/*
 * Wraps the HYX SDK for rewarded video, interstitial ads and the back-button exit flow, through a
 * singleton that persists across scenes and is set in Awake. A video request stores the caller's
 * callback in a static field and starts the SDK video. The SDK's status comes back through
 * CallBackEvent, which fires the stored callback once. Off Android the availability checks return
 * fixed answers: videos count as available and interstitials as unavailable.
 */
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    private static AdsManager intance;
    public static AdsManager Intance
    {
        get { return intance; }
    }
    void Awake()
    {
        intance = this;
        InitAds();
        DontDestroyOnLoad(gameObject);
    }
    private void InitAds()
    {
        Debug.Log("Init:广告初始化");
        if (Application.platform == RuntimePlatform.Android)//android
        {
            HYXSDKInterface.Instance.Init();
        }
    }
    private static VideoCallBack _callBack;
    public delegate void VideoCallBack(bool isSuccess);
    public bool CanShowVideo()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return HYXSDKInterface.Instance.GetVideoFlag();
        }
        return true;
    }

    public void ShowVideo(VideoCallBack callBack = null)
    {
        if (callBack != null)
        {
            // A null argument keeps whatever callback an earlier call stored, so that older
            // callback may fire on this video's result.
            _callBack = callBack;
        }
        if (CanShowVideo())
        {
            Debug.Log("ShowVideo：播放视频广告");
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                // In the Windows editor no ad plays and success is reported immediately.
                CallBackEvent(true);
            }
            else
            {
                HYXSDKInterface.Instance.ShowVideo();
                // The handler is installed right after the SDK call and maps only SUCCEED to true;
                // any other status reports false.
                HYXSDKInterface.Instance.OnVideoCallBack = (CallBackStatus status) =>
                {
                    Debug.Log("播放视屏广告回调状态：" + status);
                    if (status == CallBackStatus.SUCCEED)
                    {
                        CallBackEvent(true);
                    }
                    else
                    {
                        CallBackEvent(false);
                    }
                };
            }
        }
        else
        {
            HYXSDKInterface.Instance.ToastMsg("暂无广告,请稍后再试!");
        }
    }

    public void CallBackEvent(bool isSuccess)
    {
        if (_callBack != null)
        {
            // Clearing after the call makes each stored callback fire at most once, even if the
            // SDK reports again.
            _callBack(isSuccess);
            _callBack = null;
        }
    }

    public bool CanShowIntertitial()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return HYXSDKInterface.Instance.GetIntersFlag();
        }
        return false;
    }
    public void ShowIntertitial()
    {
        if (CanShowIntertitial())
        {
            Debug.Log("ShowIntertitial:播放插屏广告");
            HYXSDKInterface.Instance.ShowInters();
        }
        else
        {
            Debug.Log("show inter is fail... the flag is false");
        }
    }

    public void UnloadAds()
    {
    }
    private GameObject ExitPanel;
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is checked on every platform. When the SDK has no exit dialog, the first
            // press loads ExitPanel under the object named UI and later presses toggle it.
            if (HYXSDKInterface.Instance.IsSupportExit())
            {
                HYXSDKInterface.Instance.SDKExit();
            }
            else
            {
                if (ExitPanel == null)
                {
                    ExitPanel = GameObject.Instantiate(Resources.Load<GameObject>("prefabs/ExitPanel"), GameObject.Find("UI").transform, false);
                }
                else
                {
                    ExitPanel.SetActive(!ExitPanel.activeSelf);
                }
            }
        }
    }
}
