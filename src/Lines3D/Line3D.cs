/*
 * Drives a LineRenderer on the same GameObject from a list of points and from width, color, loop,
 * visibility and sorting properties. Each setter stores its value and pushes it straight to the
 * renderer, except points, which reach the renderer only through PointsUpdated. AwakeBehavior
 * applies the inspector's initial widths. Subclasses fill points and then call PointsUpdated.
 */
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;

namespace Lines3D {
    /// <summary>
    /// RequireComponent makes Unity add a LineRenderer, but _lineRenderer must still be assigned,
    /// since the width, color, loop and sorting properties write to it.
    /// </summary>
    [RequireComponent( typeof( LineRenderer ) )]
    public class Line3D : Behavior {
        [SerializeField, NotNull]
        protected LineRenderer _lineRenderer;
        public float           initialThickness = 0.03f;
        public float           initialStartWidth = 0.03f;
        public float           initialEndWidth = 0.03f;

        protected float             _thickness;
        protected float             _startWidth;
        protected float             _endWidth;
        protected Color             _color;
        protected List<Vector3>     _points = new List<Vector3>();

        [Inspect]
        public List<Vector3> points {
            get {
                return _points;
            }
            // Replaces the list and resends it. Edits made inside the existing list need an
            // explicit PointsUpdated call.
            set {
                _points = value;
                PointsUpdated();
            }
        }

        [Inspect]
        public float thickness {
            get {
                return _thickness;
            }
            set {
                // Sets both ends as well, so afterwards startWidth and endWidth equal thickness.
                _thickness  = value;
                this.startWidth  = value;
                this.endWidth    = value;
            }
        }

        [Inspect]
        public float startWidth {
            get {
                return _startWidth;
            }
            set {
                _startWidth = value;
                _lineRenderer.startWidth = this.startWidth;
            }
        }

        [Inspect]
        public float endWidth {
            get {
                return _endWidth;
            }
            set {
                _endWidth = value;
                _lineRenderer.endWidth = this.endWidth;
            }
        }

        [Inspect]
        public bool loop {
            get {
                return _lineRenderer.loop;
            }
            set {
                _lineRenderer.loop = value;
            }
        }

        [Inspect]
        public Color color {
            get {
                return _color;
            }
            set {
                // The stored color is applied to both ends, giving the line one solid color.
                _color = value;

                _lineRenderer.startColor = this.color;
                _lineRenderer.endColor = this.color;
            }
        }

        [Inspect]
        public bool visible {
            get {
                // activeSelf ignores parents, so this can read true while an inactive parent hides
                // the line.
                return gameObject.activeSelf;
            }

            set {
                gameObject.SetActive( value );
            }
        }

        [Inspect]
        public int sortingOrder {
            get {
                return _lineRenderer.sortingOrder;
            }
            set {
                _lineRenderer.sortingOrder = value;
            }
        }

        protected override void AwakeBehavior() {
            base.AwakeBehavior();

            // Order matters: thickness sets both ends first, then the separate start and end
            // values override it. With the defaults all three are 0.03.
            thickness = initialThickness;
            startWidth = initialStartWidth;
            endWidth = initialEndWidth;
        }

        [Inspect]
        public void PointsUpdated() {
            // positionCount is set to the list size before SetPositions copies the array into the
            // renderer.
            _lineRenderer.positionCount = _points.Count;

            _lineRenderer.SetPositions( _points.ToArray() );
        }
    }
}
