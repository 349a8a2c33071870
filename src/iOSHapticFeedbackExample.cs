/*
 * Debug GUI with seven stacked buttons, one per feedback type value 0 to 6, each triggering that
 * haptic through iOSHapticFeedback.Instance.
 */
using UnityEngine;

public class iOSHapticFeedbackExample : MonoBehaviour {
    void OnGUI() {
        for (var i = 0; i < 7; i++) {
            if (GUI.Button(new Rect(0, i * 60, 300, 50), "Trigger " + (iOSHapticFeedback.iOSFeedbackType)i))
                iOSHapticFeedback.
                    Instance
                    .Trigger((iOSHapticFeedback.iOSFeedbackType)i);
        }
    }
}
