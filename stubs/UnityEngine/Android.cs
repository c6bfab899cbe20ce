// Stand-in for the Unity engine (UnityEngine): the Android bridge, AndroidJavaClass and
// AndroidJavaObject, with the members the game's scripts call, and the Java side it reaches. There
// is no Java here: each Java class or object is played by a C# one, whose public members of the
// same (Java-style) names the bridge finds by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>A Java object, reached through the bridge.</summary>
    public class AndroidJavaObject
    {
        readonly object target;

        internal AndroidJavaObject(object target)
        {
            this.target = target;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(target.GetType(), target, methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return FromJava<T>(Invoke(target.GetType(), target, methodName, args));
        }

        internal static T FromJava<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return value == null ? default(T) : (T)(object)new AndroidJavaObject(value);
            return (T)value;
        }

        static object Invoke(Type type, object instance, string methodName, object[] args)
        {
            MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null) throw new MissingMethodException("java.lang.NoSuchMethodError: no method " + methodName + " with " + args.Length + " arguments in " + type.Name);
            try
            {
                return method.Invoke(instance, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }

    /// <summary>A Java class, reached through the bridge by its full Java name.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>The Java side: the Java classes there are, by name, and the C# types that play them.</summary>
        static readonly Dictionary<string, Type> javaClasses = new Dictionary<string, Type>
        {
            { "com.unity3d.player.UnityPlayer", typeof(UnityPlayer) }
        };

        readonly Type type;

        public AndroidJavaClass(string className) : base(null)
        {
            if (!javaClasses.TryGetValue(className, out type)) throw new TypeLoadException("java.lang.ClassNotFoundException: " + className);
        }

        public T GetStatic<T>(string fieldName)
        {
            MemberInfo member = type.GetMember(fieldName, BindingFlags.Public | BindingFlags.Static).FirstOrDefault();
            if (member is FieldInfo field) return FromJava<T>(field.GetValue(null));
            if (member is PropertyInfo property) return FromJava<T>(property.GetValue(null));
            throw new MissingFieldException("java.lang.NoSuchFieldError: no static field " + fieldName + " in " + type.Name);
        }
    }

    /// <summary>Not Unity's C# API: plays the Java class com.unity3d.player.UnityPlayer, which holds
    /// the running activity and carries messages from Java to the game's objects.</summary>
    public static class UnityPlayer
    {
        static object activity;

        static UnityPlayer()
        {
            Host.Resetting += () => activity = null;
        }

        /// <summary>The app's main activity, the one that hosts the native ad SDK; started on first use
        /// and again after the app restarts.</summary>
        public static object currentActivity
        {
            get
            {
                if (activity == null) activity = new NativeAdSdk.AdSdkActivity();
                return activity;
            }
        }

        /// <summary>Sends a message to the active game object of that name. As from the Java thread,
        /// it arrives on a later frame, never during the call that caused it.</summary>
        public static void UnitySendMessage(string objectName, string method, string message)
        {
            Host.Post(() => GameObject.Find(objectName)?.SendMessage(method, message));
        }
    }
}
