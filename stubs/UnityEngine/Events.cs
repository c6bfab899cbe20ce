// Stand-in for the Unity engine's events (UnityEngine.Events, UnityEngine.EventSystems). Persistent
// listeners are the calls that the scene wires in the inspector: a target object and the name of
// one of its public methods, with an optional argument. They run before the listeners added from
// code, and Instantiate copies them, pointing targets inside the copied hierarchy at the copies.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        class PersistentCall { public Object target; public string method; public object argument; public bool hasArgument; }

        List<PersistentCall> persistent = new List<PersistentCall>();

        public int GetPersistentEventCount() { return persistent.Count; }

        /// <summary>Not Unity's runtime API: what the inspector does when a call is wired in the scene.</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            persistent.Add(new PersistentCall { target = target, method = methodName });
        }

        public void AddPersistentListener(Object target, string methodName, object argument)
        {
            persistent.Add(new PersistentCall { target = target, method = methodName, argument = argument, hasArgument = true });
        }

        public abstract void RemoveAllListeners();

        protected void InvokePersistent(object dynamicArgument, bool hasDynamic)
        {
            foreach (PersistentCall call in persistent.ToList())
            {
                if (call.target == null) continue;
                object[] args = call.hasArgument ? new[] { call.argument } : hasDynamic ? new[] { dynamicArgument } : new object[0];
                MethodInfo m = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(x => x.Name == call.method && x.GetParameters().Length == args.Length)
                    ?? call.target.GetType().GetMethod(call.method, Type.EmptyTypes);
                if (m == null) throw new MissingMethodException(call.target.GetType().Name, call.method);
                try { m.Invoke(call.target, m.GetParameters().Length == 0 ? null : args); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }

        internal UnityEventBase Clone(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (PersistentCall c in persistent)
            {
                Object mapped;
                copy.persistent.Add(new PersistentCall
                {
                    target = c.target != null && map.TryGetValue(c.target, out mapped) ? mapped : c.target,
                    method = c.method, argument = c.argument, hasArgument = c.hasArgument
                });
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public override void RemoveAllListeners() { calls.Clear(); }

        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (UnityAction call in calls.ToList()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public override void RemoveAllListeners() { calls.Clear(); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, true);
            foreach (UnityAction<T0> call in calls.ToList()) call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Holds no data in this stub, unlike Unity's PointerEventData, which carries the pointer's
    /// position, button, press and drag state, and whose constructor takes an EventSystem.
    /// </summary>
    public class PointerEventData { }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
}
