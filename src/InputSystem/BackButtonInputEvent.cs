namespace InputSystem {
    /// <summary>
    /// Class for broadcasting back button presses.
    /// </summary>
    public class BackButtonInputEvent : InputEvent {
    }
}
