/*
 * Line3D with exactly two points, a start and an end, each of which resends the line when set.
 * AwakeBehavior sizes the point list to two before applying the initial values, because
 * UpdatePoints writes indices 0 and 1.
 */
using UnityEngine;

namespace Lines3D {
    [ExecuteInEditMode]
    public class Ray3D : Line3D {
        public Vector3 initialStart = Vector3.zero;
        public Vector3 initialEnd = Vector3.zero;

        protected Vector3 _start;
        protected Vector3 _end;

        [AdvancedInspector.Inspect]
        public Vector3 start {
            get {
                return _start;
            }
            set {
                _start = value;
                UpdatePoints();
            }
        }

        [AdvancedInspector.Inspect]
        public Vector3 end {
            get {
                return _end;
            }
            set {
                _end = value;
                UpdatePoints();
            }
        }

        protected override void AwakeBehavior() {
            base.AwakeBehavior();

            VectorE.Resize( _points, 2 );

            start = initialStart;
            end = initialEnd;
        }

        protected void UpdatePoints() {
            points[0] = start;
            points[1] = end;

            PointsUpdated();
        }
    }
}
