// Stand-in for UnityEngine (Unity engine): GameObject, its components and its active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        // An asset (a loaded prefab, or a clone being built) gets no messages and is not found by FindObjectOfType.
        internal bool _asset;
        readonly Transform _transform;

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            _name = name;
            _asset = asset;
            _transform = new Transform { _gameObject = this };
            _components.Add(_transform);
            if (!asset) Engine._objects.Add(this);
        }

        public Transform transform => _transform;
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted here, whereas Unity throws when a tag that is not defined in the
        /// project's tag list is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (_transform._parent is null || _transform._parent._gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            RefreshTree();
        }

        #region Components

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // Only the first type of each RequireComponent attribute is added; Unity also adds the
            // second and third types it names.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            c.Refresh();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in _components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in _components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(list);
            return list.ToArray();
        }

        void Collect<T>(List<T> list)
        {
            if (!activeInHierarchy) return;
            foreach (var c in _components) if (c is T t) list.Add(t);
            foreach (var child in _transform._children) child._gameObject.Collect(list);
        }

        #endregion
        #region Life cycle

        // Sends Awake/OnEnable/OnDisable to every component below that changed state.
        internal void RefreshTree()
        {
            if (_asset || _destroyed) return;
            foreach (var c in _components.ToArray()) c.Refresh();
            foreach (var child in _transform._children.ToArray()) child._gameObject.RefreshTree();
        }

        internal void MakeLive()
        {
            SetLive();
            RefreshTree();
        }

        void SetLive()
        {
            _asset = false;
            Engine._objects.Add(this);
            foreach (var child in _transform._children) child._gameObject.SetLive();
        }

        internal void DestroyTree()
        {
            if (_destroyed) return;
            try
            {
                foreach (var c in _components.ToArray()) c.Kill();
                foreach (var child in _transform._children.ToArray()) child._gameObject.DestroyTree();
            }
            finally
            {
                _destroyed = true;
                _transform._destroyed = true;
                _transform._parent?._children.Remove(_transform);
                if (!_asset) Engine._objects.Remove(this);
            }
        }

        #endregion
    }
}
