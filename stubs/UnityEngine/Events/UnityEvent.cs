// Stand-in for UnityEngine (Unity engine): UnityEvent with runtime and persistent (prefab-bound) listeners.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // Listeners bound in a prefab; the engine's prefab loader and Instantiate fill this.
        internal List<(Object target, MethodInfo method)> persistent = new List<(Object target, MethodInfo method)>();

        internal void AddPersistentListener(Object target, MethodInfo method) { persistent.Add((target, method)); }

        // Runs the persistent listeners first (as Unity does); a destroyed target is skipped.
        protected void InvokePersistent(bool hasArg, object arg)
        {
            foreach (var (target, method) in persistent.ToArray())
            {
                if (target == null) continue;
                var ps = method.GetParameters();
                // A listener that takes a parameter, on an event that has none, gets the type's
                // default value or null here, where Unity passes the argument saved with that
                // listener.
                object[] args = ps.Length == 0 ? null
                    : new[] { hasArg ? arg : ps[0].ParameterType.IsValueType ? System.Activator.CreateInstance(ps[0].ParameterType) : null };
                try { method.Invoke(method.IsStatic ? null : target, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> _calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { _calls.Add(call); }

        public void Invoke()
        {
            InvokePersistent(false, null);
            foreach (var call in _calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { _calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(true, arg0);
            foreach (var call in _calls.ToArray()) call(arg0);
        }
    }
}
