/*
 * Routes taps on the screen. A raycast from the main camera against the UI layer expands the
 * tapped block if it is fully collapsed. A tap that hits nothing on that layer collapses the front
 * expanded block through UIManager. The handler is subscribed to LeanTouch only while this
 * component is enabled.
 */
using UnityEngine;

using Lean.Touch;

namespace UserInterface {
public class UIInput : Behavior {
#region Logic

  protected void OnFingerTap (LeanFinger finger) {
    RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay( finger.ScreenPosition );

    if ( Physics.Raycast( ray, out hit, float.PositiveInfinity, LayerMask.GetMask("UI") ) ){
      // The container must be on the collider's own object; a hit on a collider without one is
      // ignored.
      var container = hit.collider.transform.GetComponent<UIBlockContainer>();

      if ( container == null ){
        return;
      }

      // Any transition above 0, such as 0.3 mid-animation, ignores the tap, so only fully
      // collapsed blocks expand.
      if ( container.block.transition > 0 ){
        return;
      }

      container.block.Expand();
    }else{
      UIManager.instance.CollapseFrontExpandedBlock();
    }
  }

  protected override void OnDisable () {
    base.OnDisable();

    LeanTouch.OnFingerTap -= OnFingerTap;
  }

  protected override void OnEnable () {
    base.OnEnable();

    LeanTouch.OnFingerTap += OnFingerTap;
  }

#endregion
}
}
