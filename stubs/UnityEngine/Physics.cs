// Stand-in for UnityEngine (Unity engine): Camera, Ray, raycasts against box and sphere colliders, and layers.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;

        public float aspect => (float)Screen.width / Screen.height;

        // The first camera on an active object.
        public static Camera main
        {
            // Neither the tag nor the camera's enabled state is checked, unlike Unity, where main
            // is the first enabled camera tagged MainCamera.
            get
            {
                foreach (var go in Engine._objects)
                    if (go.activeInHierarchy)
                        foreach (var c in go._components)
                            if (c is Camera cam && !cam._destroyed) return cam;
                return null;
            }
        }

        float tanHalf => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        // From the near plane through the screen point (pixels, (0,0) bottom-left).
        public Ray ScreenPointToRay(Vector3 p)
        {
            var local = new Vector3((2f * p.x / Screen.width - 1f) * tanHalf * aspect, (2f * p.y / Screen.height - 1f) * tanHalf, 1f);
            var rot = transform.rotation;
            return new Ray(transform.position + rot * (local * nearClipPlane), rot * local);
        }

        // Pixels, (0,0) bottom-left; z is the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3((local.x / (local.z * tanHalf * aspect) + 1f) * 0.5f * Screen.width, (local.y / (local.z * tanHalf) + 1f) * 0.5f * Screen.height, local.z);
        }
    }

    public struct Ray
    {
        Vector3 _direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; _direction = direction.normalized; }

        public Vector3 origin { get; set; }
        public Vector3 direction { get => _direction; set => _direction = value.normalized; }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Only the collider is filled in; Unity's RaycastHit also gives point, normal and
        /// distance.
        /// </summary>
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);

        // The nearest hit among enabled colliders on active objects in the mask; a ray starting inside a collider does not hit it.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (var go in Engine._objects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go._components)
                    if (c is Collider col && col.enabled && !col._destroyed && col.Intersect(ray, out float d) && d <= best)
                    {
                        best = d;
                        hitInfo = new RaycastHit { collider = col };
                    }
            }
            return hitInfo.collider != null;
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        internal virtual bool Intersect(Ray ray, out float distance) { distance = 0f; return false; }
    }

    public class BoxCollider : Collider
    {
        /// <summary>
        /// There is no center field, so the box is always centred on the transform; Unity's
        /// BoxCollider and SphereCollider both have a center offset.
        /// </summary>
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 size { get => m_Size; set => m_Size = value; }

        // Slab test in the box's local space; the map is affine, so the ray parameter stays the world distance.
        internal override bool Intersect(Ray ray, out float distance)
        {
            var o = transform.InverseTransformPoint(ray.origin);
            var d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float hi = Math.Abs(m_Size[i]) * 0.5f, lo = -hi;
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo || o[i] > hi) { distance = 0f; return false; }
                    continue;
                }
                float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            distance = tMin;
            return tMin <= tMax && tMin >= 0f;
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] float m_Radius = 0.5f;

        internal override bool Intersect(Ray ray, out float distance)
        {
            var s = transform.lossyScale;
            float r = m_Radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            var oc = ray.origin - transform.position;
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r, disc = b * b - c;
            distance = -b - (float)Math.Sqrt(Math.Max(disc, 0f));
            return disc >= 0f && c > 0f && distance >= 0f;
        }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Only these built-in names are known, so user layers give -1; Unity's NameToLayer also
        /// finds layers named in the project settings.
        /// </summary>
        static readonly string[] _names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(_names, layerName);

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }
}
