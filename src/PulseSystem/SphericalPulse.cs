using UnityEngine;

namespace PulseSystem
{
    /// <summary>
    /// Strength 1 within radius of center, falling linearly to 0 over the falloff distance beyond
    /// it, e.g. radius 3 and falloff 0.5 give 0.5 at distance 3.25 and 0 from 3.5 on.
    /// </summary>
    public class SphericalPulse : Pulse
    {
        public Vector3 center { get; set; }
        public float radius { get; set; }
        public float falloff { get; set; }

        public SphericalPulse(float priority, Vector3 center, float radius, float falloff) : base(priority)
        {
            this.center = center;
            this.radius = radius;
            this.falloff = falloff;
        }

        public override float StrengthAtPosition(Vector3 position)
        {
            var distance = Vector3.Distance(center, position);
            if (distance <= radius)
                return 1.0f;

            // A zero falloff gives a hard edge.
            if (falloff <= 0)
                return 0.0f;

            return Mathf.Clamp01(1.0f - (distance - radius) / falloff);
        }
    }
}
