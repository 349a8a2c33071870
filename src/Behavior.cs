using UnityEngine;

/// <summary>
/// Base of the project's components. Unity's Awake runs AwakeBehavior once; another object may run
/// it earlier through EnsureAwoken when it needs this one set up first. Overrides call base first.
/// </summary>
public abstract class Behavior : MonoBehaviour {
    #region Variables

    private bool _awoken;

    #endregion
    #region Public Methods

    /// <summary>
    /// Runs AwakeBehavior now unless it has already run; later calls, and Unity's Awake, do nothing.
    /// </summary>
    public void EnsureAwoken () {
        if (_awoken) {
            return;
        }
        // Marked first, so an AwakeBehavior that reaches back to this object does not run twice.
        _awoken = true;
        AwakeBehavior();
    }

    #endregion
    #region Lifecycle

    private void Awake () {
        EnsureAwoken();
    }

    protected virtual void AwakeBehavior () {}

    /// <summary>
    /// Reads config values; subclasses call it themselves from AwakeBehavior.
    /// </summary>
    protected virtual void ApplyConfig () {}

    protected virtual void Start () {}

    protected virtual void OnEnable () {}

    protected virtual void OnDisable () {}

    protected virtual void OnValidate () {}

    #endregion
}
