using UnityEngine;

/// <summary>
/// A component with one live instance, reached through |instance|. An instance that wakes while
/// none is known registers itself; if none exists when asked for, one is created on a new
/// GameObject named after the type.
/// </summary>
public abstract class Singleton<T> : Behavior where T : Singleton<T> {
    #region Variables

    private static T _instance;

    #endregion
    #region Accessors

    public static T instance {
        get {
            // A destroyed instance compares equal to null, so it is never handed out.
            if (_instance == null) {
                _instance = Object.FindObjectOfType<T>();
            }
            if (_instance == null) {
                // AddComponent wakes the new instance, which registers itself before its own
                // AwakeBehavior code runs.
                _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return _instance;
        }
    }

    #endregion
    #region Lifecycle

    protected override void AwakeBehavior () {
        base.AwakeBehavior();

        if (_instance == null) {
            _instance = this as T;
        }
    }

    private void OnDestroy () {
        if (ReferenceEquals(_instance, this)) {
            _instance = null;
        }
    }

    #endregion
}
