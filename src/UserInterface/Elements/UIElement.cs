/*
 * Base UI element that fades its CanvasGroup in or out over a configured duration and returns a
 * promise for the fade. Both fades go through one shared tween, reset with KillAndReset before
 * each new fade. The duration is read by ApplyConfig, which runs on awake.
 */
using UnityEngine;
using UnityEngine.UI;
using InBetween;
using DG.Tweening;
using RSG;
using AdvancedInspector;

using ConfigSystem;

namespace UserInterface.Elements {
public class UIElement : Behavior {
#region Inspector

#region Serialized

  [SerializeField]  [NotNull]
  protected CanvasGroup _canvasGroup;

#endregion

#endregion

#region Data

#region Variables

#region Processed

  protected float
    _showHideAnimationDuration;

#endregion
#region Internal

  /// <summary>
  /// Shared by ShowFade and HideFade, so starting either replaces a fade still in progress.
  /// </summary>
  protected Between _fadeTween = new Between(true);

#endregion
#endregion

#region Accessors

  [Inspect]
  protected float alpha
  {
    get => _canvasGroup.alpha;
    set => _canvasGroup.alpha = value;
  }
#endregion
#endregion
#region Interface

  /// <summary>
  /// DOTween.To starts from the current alpha. A hide begun at alpha 0.6 therefore fades from 0.6
  /// to 0, still over the full duration (0.25 s by default).
  /// </summary>
  public IPromise HideFade() => _fadeTween.KillAndReset(false).Append(
    DOTween.To(() => alpha, x => alpha = x, 0.0f, _showHideAnimationDuration)).Promise();

  public IPromise ShowFade() => _fadeTween.KillAndReset(false).Append(
    DOTween.To(() => alpha, x => alpha = x, 1.0f, _showHideAnimationDuration)).Promise();

#endregion
#region Lifecycle

  protected override void AwakeBehavior(){
    base.AwakeBehavior();

    ApplyConfig();
  }

#endregion
#region Logic

  protected override void ApplyConfig(){
    base.ApplyConfig();

    _showHideAnimationDuration = ConfigManager.instance.Float("ui.elements.showHideAnimationDuration", 0.25f);
  }

#endregion
}
}
