using UnityEngine;
using Firebase.RemoteConfig;
using System.Collections.Generic;
using Facebook.Unity;

public class ServiceControl : MonoBehaviour
{
    private static ServiceControl mInstance;

    /// <summary>
    /// If accessed before any Start has run, this finds the instance in the scene.
    /// </summary>
    public static ServiceControl Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<ServiceControl>();
            }

            return mInstance;
        }
    }

    void Start()
    {
        // The first instance to start keeps running. It sets defaults, then initialises AppsFlyer,
        // then survives scene loads. Instance may already have found this very object.
        if (mInstance && mInstance != this)
        {
            Destroy(gameObject);
            return;
        }

        mInstance = this;

        FetchData();

        initappsflyer();

        DontDestroyOnLoad(this.gameObject);
    }

    private void initappsflyer()
    {
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");
    }

    void OnApplicationPause(bool isPaused)
    {
    }

    public void FetchData()
    {
        Dictionary<string, object> defaults = new Dictionary<string, object>();
        // Registers a default for the adduration key so a value exists before any fetch completes.
        defaults.Add("adduration", string.Empty);

        FirebaseRemoteConfig.SetDefaults(defaults);

        Debug.Log("Fetching data...");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
