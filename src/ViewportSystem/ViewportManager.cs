using DG.Tweening;
using InBetween;
using RSG;

using ConfigSystem;

namespace ViewportSystem {
/// <summary>
/// Blurs the main camera's view behind expanded UI. blur runs from 0 (sharp) to 1 (fully blurred).
/// </summary>
public class ViewportManager : Singleton<ViewportManager> {

    #region Public Properties

    public float blur { get; protected set; }
    #endregion

    #region Private Properties

    protected float _blurAnimationDuration;

    /// <summary>
    /// Shared by blur and unblur, so starting one stops the other where it is.
    /// </summary>
    protected Between _blurTween = new Between(true);
    #endregion

    #region Public Methods

    public IPromise AnimateMainCameraBlur () {
        return AnimateBlurTo(1.0f);
    }

    public IPromise AnimateMainCameraUnblur () {
        return AnimateBlurTo(0.0f);
    }
    #endregion

    #region Protected Methods

    protected IPromise AnimateBlurTo (float target) {
        return _blurTween.KillAndReset(false).Append(
            DOTween.To(() => blur, x => blur = x, target, _blurAnimationDuration)).Promise();
    }

    protected override void AwakeBehavior () {
        base.AwakeBehavior();

        ApplyConfig();
    }

    protected override void ApplyConfig () {
        base.ApplyConfig();

        _blurAnimationDuration = ConfigManager.instance.Float("viewport.blurAnimationDuration", 0.5f);
    }
    #endregion
}
}
