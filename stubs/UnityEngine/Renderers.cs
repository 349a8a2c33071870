// Stand-in for UnityEngine (Unity engine): Renderer, MeshRenderer, LineRenderer and ParticleSystemRenderer.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material _material;
        [SerializeField] Material _sharedMaterial;

        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public int sortingOrder { get; set; }
        public Material sharedMaterial { get => _sharedMaterial; set { _sharedMaterial = value; _material = null; } }
        // As in Unity, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get { if (_material == null) _material = _sharedMaterial = _sharedMaterial != null ? new Material(_sharedMaterial) : new Material((Shader)null); return _material; }
            set { _material = _sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] _positions = { Vector3.zero, Vector3.forward };

        [field: SerializeField] public float startWidth { get; set; } = 1f;
        [field: SerializeField] public float endWidth { get; set; } = 1f;
        [field: SerializeField] public float widthMultiplier { get; set; } = 1f;
        [field: SerializeField] public Color startColor { get; set; } = Color.white;
        [field: SerializeField] public Color endColor { get; set; } = Color.white;
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public bool useWorldSpace { get; set; } = true;

        public int positionCount
        {
            get => _positions.Length;
            set => Array.Resize(ref _positions, Math.Max(0, value));
        }

        public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
        public Vector3 GetPosition(int index) => _positions[index];

        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, _positions, Math.Min(positions.Length, _positions.Length));
        }

        public int GetPositions(Vector3[] positions)
        {
            int n = Math.Min(positions.Length, _positions.Length);
            Array.Copy(_positions, positions, n);
            return n;
        }
    }
}
