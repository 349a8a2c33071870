namespace AnalyticsSystem {
/// <summary>
/// Sends named events to Firebase Analytics.
/// </summary>
public class AnalyticsManager : Singleton<AnalyticsManager> {

    #region Public Methods

    public void LogEvent (string name) {
        Firebase.Analytics.FirebaseAnalytics.LogEvent(name);
    }
    #endregion
}
}
