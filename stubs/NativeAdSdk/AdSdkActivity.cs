// Stand-in for the native ad SDK behind the game's Android bridge (SDKInterfaceAndroid): the Android
// activity that hosts the SDK, with one method per Java name the bridge calls. No ad network is
// reached: each call is logged, videos and interstitials are always ready and play through, and
// the replies go back to the game's "(hyxsdk_callback)" object a frame later, as from Java.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace NativeAdSdk
{
    /// <summary>Method names are the Java ones, as the bridge calls them.</summary>
    public class AdSdkActivity
    {
        const string CallbackObject = "(hyxsdk_callback)";

        static void Log(string call)
        {
            Debug.Log("[NativeAdSdk] " + call);
        }

        static void Reply(string method, string message)
        {
            UnityPlayer.UnitySendMessage(CallbackObject, method, message);
        }

        public void init()
        {
            Log("init");
            Reply("OnInitSuc", "");
        }

        public void login()
        {
            Log("login");
        }

        public void showBanner()
        {
            Log("showBanner");
        }

        public void hideBanner()
        {
            Log("hideBanner");
        }

        public void showInters()
        {
            Log("showInters");
        }

        public void showSplash()
        {
            Log("showSplash");
        }

        /// <summary>The video plays to the end, so the reply is always a success.</summary>
        public void showVideo()
        {
            Log("showVideo");
            Reply("OnPlayVideoSuc", "{\"videoResult\":1}");
        }

        public bool getIntersFlag()
        {
            Log("getIntersFlag");
            return true;
        }

        /// <summary>No splash ad is kept ready.</summary>
        public bool getSplashFlag()
        {
            Log("getSplashFlag");
            return false;
        }

        public bool getVideoFlag()
        {
            Log("getVideoFlag");
            return true;
        }

        /// <summary>The SDK has no exit dialog of its own, so the game shows its own exit panel.</summary>
        public bool isSupportExit()
        {
            Log("isSupportExit");
            return false;
        }

        public bool sdkExit()
        {
            Log("sdkExit: not supported");
            return false;
        }

        /// <summary>Would open the store page to rate the app.</summary>
        public void evaluation()
        {
            Log("evaluation");
        }

        /// <summary>No rating prompt is offered.</summary>
        public bool getRateFlag()
        {
            Log("getRateFlag");
            return false;
        }

        /// <summary>There is no gift catalogue here, so every code is answered as not found.</summary>
        public void exchangeGift(string code)
        {
            Log("exchangeGift " + code);
            var gift = new Dictionary<string, object>
            {
                { "propNumber", 0 },
                { "msg", "No gift found for code " + code },
                { "propType", "" }
            };
            Reply("OnGetGiftInfo", JsonSerializer.Serialize(gift));
        }

        /// <summary>No shock bubbles are left to use.</summary>
        public bool getElectFlag()
        {
            Log("getElectFlag");
            return false;
        }

        public void showElect(string type)
        {
            Log("showElect " + type);
        }

        public void showElectGif(float x, float y)
        {
            Log("showElectGif " + x + ", " + y);
        }

        public void shakePhone(int milliseconds)
        {
            Log("shakePhone " + milliseconds);
        }

        public void startLevel(string level)
        {
            Log("startLevel " + level);
        }

        public void finishLevel(string level)
        {
            Log("finishLevel " + level);
        }

        public void failLevel(string level)
        {
            Log("failLevel " + level);
        }

        public void nativeLog(string text)
        {
            Log("nativeLog " + text);
        }

        public void toastMsg(string message)
        {
            Log("toastMsg " + message);
        }

        /// <summary>Would close the app; the host decides what ending the app means.</summary>
        public void exitGameForSelf()
        {
            Log("exitGameForSelf");
        }
    }
}
