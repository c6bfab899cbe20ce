/*
 * Receives SDK events on a GameObject that persists across scenes and forwards them to the
 * delegates held by HYXSDKInterface. InitCallback returns one shared instance, reusing an object
 * found by name or else creating it. Video and gift results arrive as JSON strings and are parsed
 * with MiniJSON. Missing keys fall back to defaults before the delegates are called.
 */
using System.Collections.Generic;
using UnityEngine;
using Fabric.Internal.ThirdParty.MiniJSON;


public class HYXSDKCallback : MonoBehaviour
{
    private static object _lock = new object();
    private static HYXSDKCallback _instance;
    public static HYXSDKCallback InitCallback()
    {
        // The lock keeps concurrent first calls from creating two callback objects.
        lock (_lock)
        {
            if (_instance == null)
            {
                GameObject obj = GameObject.Find("(hyxsdk_callback)");
                if (obj == null)
                {
                    obj = new GameObject("(hyxsdk_callback)");
                    _instance = obj.AddComponent<HYXSDKCallback>();
                    DontDestroyOnLoad(obj);
                }
                else
                {
                    _instance = obj.GetComponent<HYXSDKCallback>();
                }
            }
            return _instance;
        }
    }
    public void OnInitSuc()
    {
        Debug.LogError("Callback->OnInitSuc");
        // Login is requested as soon as initialization succeeds.
        HYXSDKInterface.Instance.Login();
    }

    public void OnPlayVideoSuc(string jsonData)
    {
        Debug.Log("video callback json:" + jsonData);
        var dic = Json.Deserialize(jsonData);
        int videoResult = 0;
        if (dic != null)
        {
            Dictionary<string, object> values = dic as Dictionary<string, object>;
            if (values.ContainsKey("videoResult"))
            {
                // A non-integer videoResult makes int.Parse throw.
                videoResult = int.Parse(values["videoResult"].ToString());
            }
        }

        // Only a videoResult of 1 counts as success; a missing key, unparsable JSON or any other
        // value reports FAILURE.
        if (videoResult == 1)
        {
            if (HYXSDKInterface.Instance.OnVideoCallBack != null)
            {
                HYXSDKInterface.Instance.OnVideoCallBack(CallBackStatus.SUCCEED);
            }
        }
        else
        {
            if (HYXSDKInterface.Instance.OnVideoCallBack != null)
            {
                HYXSDKInterface.Instance.OnVideoCallBack(CallBackStatus.FAILURE);
            }
        }
    }

    public void OnGetGiftInfo(string jsonData)
    {
        var dic = Json.Deserialize(jsonData);
        if (dic != null)
        {
            Dictionary<string, object> values = dic as Dictionary<string, object>;
            string msg = "";
            int propNumber = 0;
            string type = "";
            // Missing keys leave propNumber at 0 and msg and type empty; unparsable JSON skips the
            // delegate entirely.
            if (values.ContainsKey("propNumber"))
            {
                propNumber = int.Parse(values["propNumber"].ToString());
            }
            if (values.ContainsKey("msg"))
            {
                msg = values["msg"].ToString();
            }
            if (values.ContainsKey("propType"))
            {
                type = values["propType"].ToString();
            }
            if (HYXSDKInterface.Instance.OnGetGiftInfo != null)
            {
                HYXSDKInterface.Instance.OnGetGiftInfo(propNumber, msg, type);
            }
        }

    }
}
