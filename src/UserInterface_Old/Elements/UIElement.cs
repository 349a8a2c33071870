/*
 * Fades a UI element in or out by tweening its CanvasGroup alpha, with a duration read from config
 * at awake.
 */
using AdvancedInspector;
using ConfigSystem;
using RSG;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using InBetween;

namespace UserInterface_Old.Elements {

  public class UIElement : Behavior {

    // Declarations

    [SerializeField] [NotNull] protected CanvasGroup _canvasGroup;

    // Config

    protected float _showHideAnimationDuration;

    // Animation

    protected InBetween.Between _fadeTween = new Between(true);

    // Properties

    [Inspect]
    protected float alpha {
      get {
        return _canvasGroup.alpha;
      }
      set {
        _canvasGroup.alpha = value;
      }
    }

    // Public

    public IPromise HideFade() {
      // Killing the running fade first lets HideFade reverse a ShowFade partway through, starting
      // from the current alpha.
      return _fadeTween
        .KillAndReset(false)
        .Append(DOTween.To(() => alpha, x => alpha = x, 0.0f, _showHideAnimationDuration)).Promise();
    }

    public IPromise ShowFade() {
      return _fadeTween
        .KillAndReset(false)
        .Append(DOTween.To(() => alpha, x => alpha = x, 1.0f, _showHideAnimationDuration)).Promise();
    }

    // Lifecycle

    protected override void AwakeBehavior() {
      base.AwakeBehavior();
      ApplyConfig();
    }

    protected override void ApplyConfig() {
      base.ApplyConfig();
      // Applies to every element; 0.25 seconds unless configured.
      _showHideAnimationDuration = ConfigManager.instance.Float("ui.elements.showHideAnimationDuration", 0.25f);
    }
  }
}
