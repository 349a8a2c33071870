// Stand-in for the iOSHapticFeedback plugin: records each haptic it is asked to play.
using System.Collections.Generic;

public class iOSHapticFeedback
{
    public enum iOSFeedbackType { SelectionChange, ImpactLight, ImpactMedium, ImpactHeavy, Success, Warning, Failure }

    public static iOSHapticFeedback Instance { get; } = new iOSHapticFeedback();
    public static readonly List<iOSFeedbackType> triggered = new List<iOSFeedbackType>();

    public void Trigger(iOSFeedbackType feedbackType) { triggered.Add(feedbackType); }
}
