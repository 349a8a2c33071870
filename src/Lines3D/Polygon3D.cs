/*
 * Builds a regular polygon or arc on the Line3D renderer in the local XY plane, centred on the
 * origin. Each of the four shape properties stores its value and rebuilds the points through
 * UpdatePoints. UpdatePoints decides whether the line loops and then calls MakeEllipse with equal
 * radii. MakeEllipse resizes the point list, places points at even angle steps and hands them to
 * PointsUpdated. ExecuteInEditMode lets its script callbacks run in the editor too.
 */
using AdvancedInspector;
using UnityEngine;

namespace Lines3D {
    [ExecuteInEditMode]
    public class Polygon3D : Line3D {
        public int   initialNumSides = 3;
        public float initialRadius = 1f;
        public float initialStartDegrees = 0f;
        public float initialEndDegrees = 0f;

        protected int    _numSides;
        protected float  _radius;
        protected float  _startDegrees;
        protected float  _endDegrees;

        [Inspect]
        public int numSides {
            get {
                return _numSides;
            }
            set {
                _numSides = value;
                UpdatePoints();
            }
        }

        [Inspect]
        public float radius {
            get {
                return _radius;
            }
            set {
                _radius = value;
                UpdatePoints();
            }
        }

        [Inspect]
        public float startDegrees {
            get {
                return _startDegrees;
            }
            set {
                _startDegrees = value;
                UpdatePoints();
            }
        }

        [Inspect]
        public float endDegrees {
            get {
                return _endDegrees;
            }
            set {
                _endDegrees = value;
                UpdatePoints();
            }
        }

        /// <summary>
        /// Awakes the behavior.
        /// </summary>
        protected override void AwakeBehavior() {
            base.AwakeBehavior();

            // Each setter rebuilds the points. The final UpdatePoints call runs once all four
            // values are in place.
            numSides = initialNumSides;
            radius = initialRadius;
            startDegrees = initialStartDegrees;
            endDegrees = initialEndDegrees;

            UpdatePoints();
        }

        public void UpdatePoints() {
            // A sweep that is a whole multiple of 360 degrees, including zero, makes a closed
            // loop. For example, 0 to 360 and 90 to 90 both loop, while 0 to 90 does not.
            loop = MathE.Mod( endDegrees - startDegrees, 360d ) == 0;

            MakeCircle( Vector3.zero, radius, startDegrees, endDegrees, numSides );
        }

        protected void MakeCircle(Vector3 origin, float radius, float startDegrees, float endDegrees, int segments) {
            MakeEllipse( origin, Vector3.forward, radius, radius, startDegrees, endDegrees, segments, 0, 0 );
        }

        protected void MakeEllipse(Vector3 origin, Vector3 upVector, float xRadius, float yRadius, float startDegrees, float endDegrees, int segments, float pointRotation, int index) {
            // Fewer than 3 segments logs an error and leaves the previous points untouched.
            if (segments < 3) {
                LogE.Error( this, "MakeEllipse needs at least 3 segments" );
                return;
            }

            // One point per segment on a full circle (the line loops); a partial arc gets one more so
            // it ends at endDegrees: 0 to 90 with 3 segments gives 0, 30, 60 and 90.
            var nPoints = loop ? segments : segments + 1;

            // Resizing only when the count changes keeps the list as it is when only angles or
            // radius change.
            if( points.Count != nPoints ) {
                VectorE.Resize( points, nPoints );
            }

            // Wraps both angles into 0 to 360, so 450 becomes 90 and -90 becomes 270.
            startDegrees    = Mathf.Repeat( startDegrees, 360f );
            endDegrees      = Mathf.Repeat( endDegrees, 360f );

            float degrees;
            float radians;

            // Equal wrapped angles mean a full turn. This path starts at -pointRotation, which is
            // 0 from MakeCircle, instead of at startDegrees.
            if( startDegrees == endDegrees ) {
                degrees = 360f;
                radians = -pointRotation * Mathf.Deg2Rad;
            } else {
                // A sweep crossing 0 is measured forward: 300 to 60 gives 360 - 300 + 60 = 120
                // degrees.
                degrees = ( endDegrees > startDegrees )
                        ? endDegrees - startDegrees
                        : 360f - startDegrees + endDegrees;

                radians = ( startDegrees ) * Mathf.Deg2Rad;
            }

            // For example, 0 to 90 with 3 segments gives 30 degrees per step, and a full circle
            // with 4 segments gives 90.
            var radiansPerSegment = degrees / segments * Mathf.Deg2Rad;

            var xzOrigin = (Vector2)origin;

            // Sin drives x and cos drives y, so 0 degrees lies on +Y and 90 on +X. The cast back
            // to Vector3 leaves z at 0.
            for( var i=0; i<nPoints; ++i ) {
                // index offsets the write. With index 0 the list is filled from its start.
                points[index + i] =
                    (Vector3)(
                        xzOrigin + new Vector2(
                            Mathf.Sin( radians ) * xRadius,
                            Mathf.Cos( radians ) * yRadius
                        )
                    );

                radians += radiansPerSegment;
            }

            PointsUpdated();
        }
    }
}
