/*
 * Singleton hub that forwards each raised InputEvent and its sender to the handlers attached to
 * the public OnRaised delegate.
 */
using UnityEngine;

namespace InputSystem {
    public class InputEventStream : Singleton<InputEventStream> {
        public delegate void Raised( InputEvent inputEvent, object sender );
        public Raised OnRaised;

        public void Raise( InputEvent inputEvent, object sender ) {
            if( OnRaised != null )
                OnRaised( inputEvent, sender );
        }
    }
}
