// Stand-in for Lean Touch 1.x (Lean.Touch): fingers built from the engine's touches.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public int Index;
        public float Age;
        public Vector2 LastScreenPosition;
        public Vector2 ScreenPosition;
        internal float movement;

        public Vector2 ScreenDelta { get { return ScreenPosition - LastScreenPosition; } }
        /// <summary>
        /// Always false in this stub, so ignoreGuiFingers never drops a finger. Lean Touch checks
        /// for UI under the finger.
        /// </summary>
        public bool IsOverGui { get { return false; } }
    }

    public static class LeanTouch
    {
        public const float TapThreshold = 0.5f;
        public const float TapMovement = 25f;

        public static Action<LeanFinger> OnFingerTap;
        public static List<LeanFinger> Fingers = new List<LeanFinger>();

        public static List<LeanFinger> GetFingers(bool ignoreGuiFingers, int requiredFingerCount = 0)
        {
            var fingers = new List<LeanFinger>();
            foreach (var finger in Fingers)
                if (!ignoreGuiFingers || !finger.IsOverGui) fingers.Add(finger);
            if (requiredFingerCount > 0 && fingers.Count != requiredFingerCount) fingers.Clear();
            return fingers;
        }

        public static float GetDampenFactor(float dampening, float deltaTime)
        {
            if (dampening < 0) return 1;
            return Math.Clamp(1 - MathF.Exp(-dampening * deltaTime), 0, 1);
        }

        internal static void UpdateFingers()
        {
            var up = new List<LeanFinger>(Fingers);
            foreach (var touch in Input.touches)
            {
                var finger = Fingers.Find(f => f.Index == touch.fingerId);
                if (finger == null || touch.phase == TouchPhase.Began)
                {
                    if (finger != null) { Fingers.Remove(finger); up.Remove(finger); }
                    finger = new LeanFinger { Index = touch.fingerId, LastScreenPosition = touch.position, ScreenPosition = touch.position };
                    Fingers.Add(finger);
                }
                else
                {
                    up.Remove(finger);
                    finger.Age += Time.unscaledDeltaTime;
                    finger.LastScreenPosition = finger.ScreenPosition;
                    finger.ScreenPosition = touch.position;
                    finger.movement += finger.ScreenDelta.magnitude;
                }
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) up.Add(finger);
            }
            foreach (var finger in up)
            {
                Fingers.Remove(finger);
                if (finger.Age <= TapThreshold && finger.movement <= TapMovement) OnFingerTap?.Invoke(finger);
            }
        }

        internal static void Clear()
        {
            Fingers.Clear();
            OnFingerTap = null;
        }
    }

    public static class LeanGesture
    {
        /// <summary>
        /// Returns the plain average screen delta. Lean Touch scales it by its DPI-based scaling
        /// factor.
        /// </summary>
        public static Vector2 GetScaledDelta(List<LeanFinger> fingers)
        {
            if (fingers.Count == 0) return Vector2.zero;
            var sum = Vector2.zero;
            foreach (var finger in fingers) sum += finger.ScreenDelta;
            return sum / fingers.Count;
        }

        /// <summary>
        /// wheelSensitivity is ignored, so the mouse wheel never changes the ratio, unlike in Lean
        /// Touch.
        /// </summary>
        public static float GetPinchRatio(List<LeanFinger> fingers, float wheelSensitivity = 0)
        {
            if (fingers.Count < 2) return 1;
            var last = Spread(fingers, f => f.LastScreenPosition);
            var now = Spread(fingers, f => f.ScreenPosition);
            return now > 0 ? last / now : 1;
        }

        static float Spread(List<LeanFinger> fingers, Func<LeanFinger, Vector2> position)
        {
            var centre = Vector2.zero;
            foreach (var finger in fingers) centre += position(finger);
            centre /= fingers.Count;
            var total = 0f;
            foreach (var finger in fingers) total += Vector2.Distance(position(finger), centre);
            return total / fingers.Count;
        }
    }
}
