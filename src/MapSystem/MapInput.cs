/*
 * Turns touch input into map navigation. A tap selects the tapped node through MapManager. Each
 * LateUpdate applies drag as rotation of the map view, and pinch or mouse wheel as zoom. Drag and
 * pinch amounts are first added to pending values, and only a dampened fraction is applied per
 * frame while the rest carries over, which smooths motion across frames. Tuning values come from
 * the config in ApplyConfig, called on awake.
 */
using Lean.Touch;
using UnityEngine;

namespace MapSystem
{
    public class MapInput : Behavior
    {
        protected Vector2 _pendingRotation;
        protected float _pendingZoom;

        protected float _dragSensitivity; // how much the drag affects rotation
        protected float _dragDampening;

        protected float _zoomDampening;
        protected float _zoomSensitivity;
        protected float _zoomWheelSensitivity;

        protected void OnFingerTap(LeanFinger finger)
        {
            if (finger.IsOverGui)
            {
                return;
            }
            
            RaycastHit hit;

            Ray ray = Camera.main.ScreenPointToRay(finger.ScreenPosition);
            
            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                // The node is read from the parent of the hit collider's object. Hits on objects
                // without a MapNode there, or on locked nodes, are ignored.
                var node = hit.collider.transform.parent.GetComponent<MapNode>();
                
                if (node == null)
                    return;

                if (node.lockedState == MapNode.LockedState.Locked)
                    return;

                MapManager.instance.SelectNodeAnimated(node);
            }
        }

        protected void HandleDrag()
        {
            var fingers = LeanTouch.GetFingers(true, 1);

            var dragVector = LeanGesture.GetScaledDelta(fingers);
            dragVector *= _dragSensitivity;
            _pendingRotation += dragVector;

            var dampenFactor = LeanTouch.GetDampenFactor(_dragDampening, Time.deltaTime);
            var newRotation = Vector2.Lerp(Vector2.zero, _pendingRotation, dampenFactor);
            
            // Horizontal drag turns the view about the y axis; vertical drag pitches it, with its
            // sign flipped.
            MapManager.instance.rotation *= Quaternion.Euler(-newRotation.y, newRotation.x, 0);
            
            // Example: with 10 pending degrees and a lerp fraction of 0.2, 2 degrees are applied
            // this frame and 8 stay pending.
            _pendingRotation -= newRotation;
        }

        protected void HandlePinch()
        {
            var fingers = LeanTouch.GetFingers(true, 0);
            var rawPinchRatio = LeanGesture.GetPinchRatio(fingers, _zoomWheelSensitivity);

            // NOTE: positive is out, negative is in
            var pinchAmount = 1 - rawPinchRatio;
            // Example: a ratio of 0.9 gives 0.1, and the default sensitivity 0.5 makes it 0.05.
            pinchAmount *= _zoomSensitivity;

            _pendingZoom += pinchAmount;
            // Clamping keeps a fast pinch from building up more than one full zoom range of
            // pending movement.
            _pendingZoom = Mathf.Clamp(_pendingZoom, -1, 1);

            var dampenFactor = LeanTouch.GetDampenFactor(_zoomDampening, Time.deltaTime);
            var newZoom = Mathf.Lerp(0, _pendingZoom, dampenFactor);

            MapManager.instance.zoom += newZoom;

            _pendingZoom -= newZoom;
        }

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();
            ApplyConfig();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            LeanTouch.OnFingerTap -= OnFingerTap;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            LeanTouch.OnFingerTap += OnFingerTap;
        }

        protected void LateUpdate()
        {
            HandleDrag();
            HandlePinch();
        }

        protected override void ApplyConfig()
        {
            base.ApplyConfig();
            _dragSensitivity = ConfigSystem.ConfigManager.instance.Float("map.input.dragSensitivity", 0.25f);
            _dragDampening = ConfigSystem.ConfigManager.instance.Float("map.input.dragDampening", 3);

            _zoomDampening = ConfigSystem.ConfigManager.instance.Float("map.input.zoomDampening", 6);
            _zoomSensitivity = ConfigSystem.ConfigManager.instance.Float("map.input.zoomSensitivity", 0.5f);
            _zoomWheelSensitivity = ConfigSystem.ConfigManager.instance.Float("map.input.zoomWheelSensitivity", -0.1f);
        }
    }
}
