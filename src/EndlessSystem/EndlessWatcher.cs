using UnityEngine;

namespace EndlessSystem {
/// <summary>
/// Keeps a [behind, ahead] window around position and asks the generator on the same GameObject to
/// create or destroy content for the strips entered or left.
/// </summary>
public class EndlessWatcher : Behavior {
    public float position {
        get { return _position; }
        set {
            _position = value;
            UpdateVisibleWindow();
        }
    }

    public float windowRadiusAhead { get; set; }
    public float windowRadiusBehind { get; set; }

    public Vector2 currentWindow { get; protected set; }

    /// <summary>
    /// Each edge is handled separately. E.g. moving the window from (0,10) to (2,12) destroys 0..2
    /// and creates 10..12. Each range stops at the other window, so a jump past the old window
    /// destroys all of it and creates only the new one.
    /// </summary>
    public void UpdateVisibleWindow () {
        var oldWindow = currentWindow;
        var newWindow = new Vector2(position - windowRadiusBehind, position + windowRadiusAhead);

        // Register window changes on generator
        if (newWindow[0] > oldWindow[0]) {
            _generator.DestroyElementsInRange(oldWindow[0], Mathf.Min(newWindow[0], oldWindow[1]));
        }
        if (newWindow[0] < oldWindow[0]) {
            _generator.CreateElementsInRange(newWindow[0], Mathf.Min(oldWindow[0], newWindow[1]));
        }

        if (newWindow[1] < oldWindow[1]) {
            _generator.DestroyElementsInRange(Mathf.Max(newWindow[1], oldWindow[0]), oldWindow[1]);
        }
        if (newWindow[1] > oldWindow[1]) {
            _generator.CreateElementsInRange(Mathf.Max(oldWindow[1], newWindow[0]), newWindow[1]);
        }

        // Update window
        currentWindow = newWindow;
    }

    /// <summary>
    /// The generator must be on the same GameObject; otherwise later window updates throw.
    /// </summary>
    protected void LinkGenerator () {
        _generator = GetComponent<IEndlessGenerator>();
        if (_generator == null) {
            LogE.Error(this, "No generator was found on GameObject containing EndlessWatcher.");
        }
    }

    protected override void AwakeBehavior () {
        base.AwakeBehavior();
        LinkGenerator();
    }

    #region Pooling system
    /// <summary>
    /// Destroys everything first, then zeroes the window so setting position 0 creates only the new
    /// range.
    /// </summary>
    public void OnOwnerReclaim () {
        _generator.DestroyElementsInRange(float.NegativeInfinity, float.PositiveInfinity);
        currentWindow = new Vector2();
        position = 0;
    }
    #endregion

    protected IEndlessGenerator _generator;

    private float _position;
}
}
