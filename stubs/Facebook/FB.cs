// Stand-in for the Facebook SDK (Facebook.Unity): initialising it and logging app activation, with
// the members the game's scripts call. No sign-in service is reached: Init succeeds at once.
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        static FB()
        {
            Host.Resetting += () => IsInitialized = false;
        }

        public static bool IsInitialized { get; private set; }

        /// <summary>Initialises at once and calls onInitComplete. The game is never hidden behind a
        /// Facebook screen here, so onHideUnity is never called.</summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            Debug.Log("Facebook SDK initialized");
            if (onInitComplete != null) onInitComplete();
        }

        public static void ActivateApp()
        {
            Debug.Log("Facebook app activated");
        }
    }
}
