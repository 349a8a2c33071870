/*
 * Turns touch input into movement along the path. While the component is enabled, taps raycast
 * from the main camera, and a hit on a node overlay's collider asks PathManager to focus and
 * select that node. Every LateUpdate, the scaled vertical drag of all fingers builds up a pending
 * displacement, and a damped share of it moves into PathManager.viewPosition each frame, so the
 * view glides to a stop. Sensitivity and dampening are read from config when the component wakes.
 */
using UnityEngine;

using Lean.Touch;
using ConfigSystem;

namespace PathSystem
{
public class PathInput : Behavior
{

  protected float _pendingDisplacement;

  protected float _dragSensitivity;
  protected float _dragDampening;

  protected void OnFingerTap( LeanFinger finger )
  {
    if (finger.IsOverGui)
    {
      return;
    }

    // Raycast to find nodes under the finger
    RaycastHit hit;
    var fingerRay = Camera.main.ScreenPointToRay(finger.ScreenPosition);
    if (Physics.Raycast(fingerRay, out hit, Mathf.Infinity))
    {
      if (!hit.collider.enabled)
      {
        return;
      }

      // The overlay component is looked up two levels above the collider's transform, so the
      // collider has to sit at that depth inside the overlay.
      var nodeOverlay = hit.collider.transform.parent.parent.GetComponent<PathNodeOverlay>();
      if (nodeOverlay == null)
      {
        return;
      }

      var targetNode = nodeOverlay.node;
      PathManager.instance.FocusAndSelectNodeAnimated(targetNode);
    }
  }

  protected void HandleDrag()
  {
    var fingers = LeanTouch.GetFingers(true);
    var scaledDelta = LeanGesture.GetScaledDelta(fingers);

    scaledDelta *= _dragSensitivity;
    // The y delta is negated, so dragging the finger downward increases the view position.
    _pendingDisplacement += -scaledDelta.y;

    // Leftover displacement below this threshold is ignored, which ends the glide instead of
    // creeping forever.
    if ( Mathf.Abs(_pendingDisplacement) < 0.001f )
    {
      return;
    }

    var dampenFactor = LeanTouch.GetDampenFactor(_dragDampening, Time.deltaTime);
    // Example: pending 1.0 with a factor of 0.2 moves 0.2 now and leaves 0.8. The pending amount
    // shrinks by the full step even when viewPosition clamps it at an end.
    var positionDisplacement = Mathf.Lerp(0.0f, _pendingDisplacement, dampenFactor);

    PathManager.instance.viewPosition += positionDisplacement;
    _pendingDisplacement -= positionDisplacement;
  }

  protected override void AwakeBehavior()
  {
    base.AwakeBehavior();
    ApplyConfig();
  }

  protected override void OnEnable()
  {
    base.OnEnable();
    LeanTouch.OnFingerTap += OnFingerTap;
  }

  protected override void OnDisable()
  {
    base.OnDisable();
    LeanTouch.OnFingerTap -= OnFingerTap;
  }

  protected void LateUpdate()
  {
    HandleDrag();
  }

  protected override void ApplyConfig()
  {
    base.ApplyConfig();
    _dragSensitivity = ConfigManager.instance.Float("path.input.dragSensitivity", 0.01f);
    _dragDampening = ConfigManager.instance.Float("path.input.dragDampening", 10.0f);
  }

}

}
