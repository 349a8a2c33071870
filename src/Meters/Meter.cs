/*
 * Base for a display of a value clamped to the range 0 to 1. Every change goes through the
 * percentage setter and redraws through UpdateDisplay.
 */
using UnityEngine;
using AdvancedInspector;

namespace Meters
{
    public abstract class Meter : Behavior
    {
        protected float _percentage;

        [Inspect]
        public float percentage
        {
            get { return _percentage; }
            set
            {
                value = Mathf.Clamp01(value);
                _percentage = value;
                UpdateDisplay();
            }
        }

        public virtual void Increment(float amount)
        {
            percentage += amount;
        }

        public virtual void Decrement(float amount)
        {
            percentage -= amount;
        }
        
        public void UpdatePercentage(float percentage)
        {
            // Routes the change through Increment or Decrement so subclass overrides see it. For
            // example, going from 0.3 to 0.8 calls Increment(0.5), and an equal value does
            // nothing.
            if (percentage > this.percentage)
                Increment(percentage - this.percentage);
            else if (percentage < this.percentage)
                Decrement(this.percentage - percentage);
        }
        
        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();
            UpdateDisplay();
        }

        protected abstract void UpdateDisplay();
    }
}
