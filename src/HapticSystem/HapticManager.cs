/*
 * Batches haptic requests per frame. Trigger adds to a running volume, and Update plays one impact
 * for the summed volume and then resets it. TriggerNow and TriggerSuccess play immediately.
 */
using UnityEngine;

namespace HapticSystem {
public class HapticManager : Singleton<HapticManager> {
    protected float _totalVolume = 0;

    #region Public Methods
    public void Trigger (float volume) {
        _totalVolume += volume;
    }

    public void TriggerNow (float volume) {
        // Thresholds split volume into thirds: three Trigger(0.25) calls in one frame sum to 0.75,
        // which is above 2/3, so one heavy impact plays.
        if (volume <= 1f/3f) {
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactLight);
        }
        else if (volume <= 2f/3f) {
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactMedium);
        }
        else {
            iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactHeavy);
        }
    }

    public void TriggerSuccess () {
        iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.Success);
    }

    protected override void AwakeBehavior () {
        base.AwakeBehavior();

        ApplyConfig();
    }

    protected void Update () {
        ApplyTriggers();
        _totalVolume = 0f;
    }

    protected void ApplyTriggers () {
        // A frame with no triggers plays nothing.
        if (_totalVolume == 0) return;

        TriggerNow(_totalVolume);
    }
    #endregion
}
}
