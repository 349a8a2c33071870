// Stand-in for UnityEngine (Unity engine): Renderer, MeshRenderer, LineRenderer and ParticleSystemRenderer.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [field: SerializeField] public int sortingOrder { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] _positions = { Vector3.zero, Vector3.forward };

        [field: SerializeField] public float startWidth { get; set; } = 1f;
        [field: SerializeField] public float endWidth { get; set; } = 1f;
        [field: SerializeField] public Color startColor { get; set; } = Color.white;
        [field: SerializeField] public Color endColor { get; set; } = Color.white;
        [field: SerializeField] public bool loop { get; set; }

        public int positionCount
        {
            get => _positions.Length;
            set => Array.Resize(ref _positions, Math.Max(0, value));
        }

        public Vector3 GetPosition(int index) => _positions[index];

        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, _positions, Math.Min(positions.Length, _positions.Length));
        }
    }
}
