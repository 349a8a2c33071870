using UnityEngine;

namespace InputSystem {
    /// <summary>
    /// Turns the Escape key (the Android back button) into a BackButtonInputEvent on InputEventStream.
    /// </summary>
    public class InputListener : Behavior {
        protected void Update() {
            if( Input.GetKeyDown( KeyCode.Escape ) )
                InputEventStream.instance.Raise( new BackButtonInputEvent(), this );
        }
    }
}
