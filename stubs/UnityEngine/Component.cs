// Stand-in for UnityEngine (Unity engine): Component, Behaviour and MonoBehaviour, and the messages the engine sends them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken, _onEnabled, _started;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => _gameObject.GetComponentsInChildren<T>();

        // Awake when the object first becomes active, then OnEnable/OnDisable as it turns on and off.
        internal void Refresh()
        {
            var go = _gameObject;
            if (_destroyed || go is null || go._asset || go._destroyed) return;
            if (!_awoken && go.activeInHierarchy)
            {
                _awoken = true;
                Send("Awake");
            }
            bool on = !_destroyed && _awoken && go.activeInHierarchy;
            if (on && !_onEnabled) { _onEnabled = true; Send("OnEnable"); }
            else if (!on && _onEnabled) { _onEnabled = false; Send("OnDisable"); }
        }

        // OnDisable and OnDestroy as the component goes; the caller removes it.
        internal void Kill()
        {
            if (_destroyed) return;
            try
            {
                if (_onEnabled) { _onEnabled = false; Send("OnDisable"); }
                if (_awoken) Send("OnDestroy");
            }
            finally { _destroyed = true; }
        }

        static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

        // The most-derived parameterless method of that name, at any access level.
        internal static MethodInfo Message(Type type, string name)
        {
            if (_messages.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return _messages[(type, name)] = m;
        }

        internal void Send(string name) => Message(GetType(), name)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }
}
