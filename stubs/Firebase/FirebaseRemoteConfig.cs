// Stand-in for Firebase Remote Config (Firebase.RemoteConfig), with the members the game's scripts
// call. No server is reached: the defaults the app sets are kept, as the config it would read
// before any fetch, until the app restarts.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    public static class FirebaseRemoteConfig
    {
        static readonly Dictionary<string, object> defaults = new Dictionary<string, object>();

        static FirebaseRemoteConfig()
        {
            Host.Resetting += defaults.Clear;
        }

        public static void SetDefaults(IDictionary<string, object> defaultValues)
        {
            defaults.Clear();
            foreach (KeyValuePair<string, object> pair in defaultValues) defaults[pair.Key] = pair.Value;
        }
    }
}
