// Stand-in for UnityEngine (Unity engine): Transform, the hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition, _localScale = Vector3.one;
        internal Quaternion _localRotation = Quaternion.identity;

        internal Transform() { }

        #region Hierarchy

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p is null || p._destroyed) p = null;
            if (ReferenceEquals(p, _parent)) return;
            for (var a = p; !(a is null); a = a._parent) if (ReferenceEquals(a, this)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            _parent?._children.Remove(this);
            _parent = p;
            p?._children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p is null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            _gameObject.RefreshTree();
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t._children.Find(c => c.name == part);
                if (t is null) return null;
            }
            return t;
        }

        #endregion
        #region Local and world values

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }
        public Vector3 localEulerAngles { get => _localRotation.eulerAngles; set => _localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => _parent is null ? _localPosition : _parent.TransformPoint(_localPosition);
            set => _localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent is null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 lossyScale => _parent is null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
            return _parent is null ? local : _parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(_localRotation) * ((_parent is null ? p : _parent.InverseTransformPoint(p)) - _localPosition);
            return new Vector3(Div(local.x, _localScale.x), Div(local.y, _localScale.y), Div(local.z, _localScale.z));
        }

        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Translate(Vector3 translation) => position += TransformDirection(translation);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(dir, worldUp);
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        #endregion
    }
}
