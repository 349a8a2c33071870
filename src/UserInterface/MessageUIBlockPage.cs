/*
 * One page of a message block. Show activates the page's canvas group, fades it in and then starts
 * each FadeInTransition; Hide fades it out and then deactivates it. Both share one tween, so
 * either replaces a fade still running from the other. The fade duration is read from config on
 * awake and is half a second by default.
 */
using UnityEngine;
using RSG;
using InBetween;
using DG.Tweening;
using AdvancedInspector;

using ConfigSystem;

namespace UserInterface {
public class MessageUIBlockPage : Behavior {
#region Inspector

#region Serialized

  [SerializeField] [NotNull]
  protected CanvasGroup _canvasGroup;

  [SerializeField]
  protected FadeInTransition[] _transitions;

#endregion

#endregion

#region Data

#region Processed

  protected float
    _fadeAnimationDuration;

#endregion
#region Internal

  protected Between _tween = new Between();

#endregion
#endregion
#region Logic

  public IPromise Show () {
    // Alpha is set to 0 before activation, so the page doesn't appear at its previous opacity
    // before the fade starts.
    _canvasGroup.alpha = 0;

    _canvasGroup.gameObject.SetActive( true );

    // Transitions start only after the page fade completes. With the default 0.5 s, a transition
    // with fadeDelay 0.2 begins its own fade 0.7 s after Show.
    return _tween.KillAndReset(true).Append(DOTween.To(() => _canvasGroup.alpha, x => _canvasGroup.alpha = x, 1.0f, _fadeAnimationDuration)).Promise().Then(()=>{
      AnimateTransitions();
    });
  }

  public IPromise Hide () {
    return _tween.KillAndReset(true).Append(DOTween.To(() => _canvasGroup.alpha, x => _canvasGroup.alpha = x, 0.0f, _fadeAnimationDuration)).Promise().Then(()=>{
      _canvasGroup.gameObject.SetActive( false );
    });
  }

  protected void AnimateTransitions () {
    // A page with no transitions assigned returns here. Each FadeInTransition.Animate resets its
    // group to transparent before fading.
    if ( _transitions == null ){
      return;
    }

    foreach( var transition in _transitions ){
      transition.Animate();
    }
  }

  protected override void AwakeBehavior () {
    base.AwakeBehavior();

    ApplyConfig();
  }

  protected override void ApplyConfig(){
    base.ApplyConfig();

    _fadeAnimationDuration = ConfigManager.instance.Float("ui.messageBlock.page.fadeAnimationDuration", 1.0f/2.0f);
  }

#endregion
}
}
