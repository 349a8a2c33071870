using UnityEngine;

namespace InputSystem {
    /// <summary>
    /// Base object for various input events.
    /// </summary>
    public abstract class InputEvent {
    }
}
