using UnityEngine;
using DG.Tweening;
using InBetween;
using RSG;

using ConfigSystem;

/// <summary>
/// A finger marker for demo recordings: it grows in when dropped and shrinks away when lifted.
/// </summary>
public class DemoPointer : PooledBehavior {

    #region Public Properties

    /// <summary>
    /// Screen position of the finger; the marker sits on a screen-space canvas.
    /// </summary>
    public Vector2 position {
        get { return transform.position; }
        set { transform.position = value; }
    }
    #endregion

    #region Private Properties

    protected float _animationDuration;

    /// <summary>
    /// Shared by Drop and Lift, so a lift cuts a drop short where it is.
    /// </summary>
    protected Between _animation = new Between(true);
    #endregion

    #region Public Methods

    public void Drop () {
        transform.localScale = Vector3.zero;
        AnimateScaleTo(Vector3.one);
    }

    /// <summary>
    /// Resolves when the marker has shrunk away.
    /// </summary>
    public IPromise Lift () {
        return AnimateScaleTo(Vector3.zero);
    }
    #endregion

    #region Protected Methods

    protected IPromise AnimateScaleTo (Vector3 scale) {
        return _animation.KillAndReset(false).Append(
            DOTween.To(() => transform.localScale, x => transform.localScale = x, scale, _animationDuration)).Promise();
    }

    protected override void AwakeBehavior () {
        base.AwakeBehavior();

        ApplyConfig();
    }

    protected override void ApplyConfig () {
        base.ApplyConfig();

        _animationDuration = ConfigManager.instance.Float("demoPointer.animationDuration", 0.2f);
    }
    #endregion
}
