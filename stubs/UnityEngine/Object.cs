// Stand-in for UnityEngine (Unity engine): Object with destroyed-is-null semantics, Destroy, Instantiate and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        static int _nextId;
        int _id = ++_nextId;
        internal string _name;
        internal bool _destroyed;

        public string name
        {
            get => this is Component c && c._gameObject is GameObject g ? g._name : _name;
            set { if (this is Component c && c._gameObject is GameObject g) g._name = value; else _name = value; }
        }

        public int GetInstanceID() => _id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => _id;

        static bool IsNull(Object o) => o is null || o._destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        #region Destroy and find

        /// <summary>
        /// Destroys at once, just as DestroyImmediate does; Unity's Destroy waits until after the
        /// current Update loop, so there the object still compares non-null until then.
        /// </summary>
        public static void Destroy(Object obj) => DestroyImmediate(obj);

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Transform) Debug.LogError("Can't destroy the Transform component of '" + obj.name + "'; destroy the GameObject instead.");
            else if (obj is Component c) { c.Kill(); c._gameObject._components.Remove(c); }
            else obj._destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var o in Live(typeof(T))) return (T)o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in Live(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        // As in Unity: objects active in the hierarchy and their components, enabled or not.
        static IEnumerable<Object> Live(Type type)
        {
            foreach (var go in Engine._objects.ToArray())
            {
                if (go._destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go._components.ToArray())
                    if (!c._destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        #endregion
        #region Instantiate

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);

        static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = original is Component oc ? oc._gameObject : original as GameObject;
            if (source == null)
            {
                var copy = (Object)original.MemberwiseClone();
                copy._id = ++_nextId;
                copy._name = original._name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(source, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            clone._name = source._name + "(Clone)";
            Transform st = source.transform, ct = clone.transform;
            ct.localPosition = position ?? st.position;
            ct.localRotation = rotation ?? st.rotation;
            clone.MakeLive();
            return original is Component ? map[original] : clone;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source._name, true) { layer = source.layer, tag = source.tag, _activeSelf = source._activeSelf };
            map[source] = go;
            Transform st = source.transform, t = go.transform;
            map[st] = t;
            t._localPosition = st._localPosition; t._localRotation = st._localRotation; t._localScale = st._localScale;
            foreach (var c in source._components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy._gameObject = go;
                go._components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in st._children)
            {
                var cc = CloneTree(child._gameObject, map).transform;
                cc._parent = t;
                t._children.Add(cc);
            }
            return go;
        }

        // Unity's serialized fields: public or [SerializeField], not static, readonly, [NonSerialized] or of an unserializable type.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.IsValueType && t.Namespace != null && t.Namespace.StartsWith("UnityEngine") || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                // A null field of a [Serializable] class type stays null in the clone, whereas
                // Unity's serializer does not keep null for such classes and fills the field with
                // a new instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case UnityEventBase e:
                    var ev = (UnityEventBase)Activator.CreateInstance(e.GetType(), true);
                    foreach (var (target, method) in e.persistent) ev.AddPersistentListener((Object)CopyValue(target, map), method);
                    return ev;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) list.Add(CopyValue(x, map));
                    return list;
            }
            var type = v.GetType();
            if (type.IsValueType || type == typeof(string)) return v;
            // A [Serializable] class is copied, as Unity serializes it by value.
            var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(v, copy, map);
            return copy;
        }

        #endregion
    }
}
