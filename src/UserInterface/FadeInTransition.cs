/*
 * Fades a CanvasGroup from transparent to opaque, waiting fadeDelay and then tweening over
 * fadeDuration, and returns a promise for the fade. Awake and ResetUI both leave the group
 * transparent.
 */
using UnityEngine;
using InBetween;
using DG.Tweening;
using RSG;
using AdvancedInspector;

namespace UserInterface {
public class FadeInTransition : Behavior {
#region Inspector

#region Serialized

  [SerializeField] [NotNull]
  protected CanvasGroup _canvasGroup;

  public float fadeDelay;
  public float fadeDuration = 1.0f;

  #endregion

#endregion

#region Data

#region Internal

  protected Between _tween = new Between();

#endregion

#endregion

#region Accessors

  [Inspect]
  public float alpha {
    get { return _canvasGroup.alpha; }
    set { _canvasGroup.alpha = value; }
  }

#endregion
#region Lifecycle

  [Inspect]
  public IPromise Animate () {
    // Resetting to 0 first means a repeated call always fades from fully transparent, never from a
    // partial alpha.
    ResetUI();

    return _tween.KillAndReset(true).AppendInterval(fadeDelay).Append(DOTween.To(() => alpha, x => alpha = x, 1.0f, fadeDuration)).Promise();
  }

  public void ResetUI () {
    alpha = 0.0f;
  }

  protected override void AwakeBehavior () {
    base.AwakeBehavior();

    ResetUI();
  }

#endregion
}
}
