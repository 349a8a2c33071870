using System.Collections.Generic;
using UnityEngine;

namespace PulseSystem
{
    /// <summary>
    /// An influence with named attributes; elements scale each attribute by the pulse's strength
    /// at their position. The manifest applies lower priority values first.
    /// </summary>
    public class Pulse
    {
        protected List<PulseAttribute> _attributes = new List<PulseAttribute>();

        public float priority { get; protected set; }
        public List<PulseAttribute> attributes => _attributes;

        public Pulse(float priority)
        {
            this.priority = priority;
        }

        public void AddAttribute(PulseAttribute attribute)
        {
            _attributes.Add(attribute);
        }

        /// <summary>
        /// Full strength everywhere; subclasses shape it.
        /// </summary>
        public virtual float StrengthAtPosition(Vector3 position)
        {
            return 1.0f;
        }
    }
}
