using UnityEngine;

namespace InputSystem {
    /// <summary>
    /// Declares no members of its own; everything comes from Behavior.
    /// </summary>
    public class InputListener : Behavior {
    }
}
