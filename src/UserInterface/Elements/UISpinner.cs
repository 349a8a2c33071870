/*
 * Spins an icon by looping a linear 0-to-1 tween whose value is mapped to a Z rotation from 360
 * down to 0 degrees. The spin starts when the element awakes, and the length of one turn comes
 * from config.
 */
using UnityEngine;
using UnityEngine.UI;
using InBetween;
using DG.Tweening;
using AdvancedInspector;

using ConfigSystem;

namespace UserInterface.Elements {
public class UISpinner : UIElement {
#region Inspector

#region Serialized

  [SerializeField] [NotNull]
  protected Image _icon;

#endregion

#endregion

#region Data

#region Variables

  protected float
    _tweenTransition;

#region Processed

  protected float
  _animationDuration;

#endregion
#region Internal

  protected Between _tween = new Between();

#endregion
#endregion

#region Accessors

  [Inspect]
  protected float tweenTransition {
    get => _tweenTransition;
    set {
      _tweenTransition = Mathf.Clamp01( value );
      // Lerp maps 0 to 360, 0.25 to 270 and 1 to 0 degrees. Because 360 and 0 are the same angle,
      // the restart of each loop shows no jump.
      float degrees = Mathf.Lerp( 360.0f, 0.0f, tweenTransition );
      var rotation = _icon.transform.localRotation;
      rotation.eulerAngles = rotation.eulerAngles.SetZ( degrees );
      _icon.transform.localRotation = rotation;
    }
  }

#endregion
#endregion
#region Logic

  protected void Animate (){
    tweenTransition = 0.0f;

    // The very large loop count keeps the spin repeating. The linear ease keeps the turn speed
    // constant, one revolution per _animationDuration (1 s by default).
    _tween.KillAndReset(true).Append(DOTween.To(() => tweenTransition, x => tweenTransition = x, 1.0f, _animationDuration).SetLoops( 99999999 ).SetEase(Ease.Linear));
  }

  protected override void AwakeBehavior() {
    base.AwakeBehavior();

    // base.AwakeBehavior runs UIElement's ApplyConfig call, which reaches this override, so
    // _animationDuration is set before Animate builds the tween.
    Animate();
  }

  protected override void ApplyConfig(){
    base.ApplyConfig();

    _animationDuration = ConfigManager.instance.Float("ui.elements.spinner.animationDuration", 1.0f);
  }

#endregion
}
}
