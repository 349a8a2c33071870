/*
 * Pooled holder that parents one UIBlock and animates its own local position, rotation and uniform
 * scale together with the block's transition value. Initialize must be called before AnimateTo or
 * the transition property, because both read the stored block. The animation duration is read from
 * config on awake.
 */
using UnityEngine;
using UnityEngine.UI;
using InBetween;
using DG.Tweening;
using RSG;

using ConfigSystem;
using FootageSystem;

namespace UserInterface {
public class UIBlockContainer : PooledBehavior {
#region Data

#region Variables

#region Processed

  protected UIBlock
    _block;

  protected float
    _animationDuration;

  protected float
    _scale = 1.0f;


#endregion
#region Internal

  protected Between _tween = new Between(true);

#endregion
#endregion

#region Accessors

  public UIBlock block {
    get => _block;
  }

  public Vector3 position {
    get => transform.localPosition;
    set => transform.localPosition = value;
  }

  public float scale {
    get => _scale;
    set {
      _scale = value;
      // Writes the same value to all three axes and keeps _scale as the start value for tweens.
      transform.localScale = transform.localScale.SetX( scale ).SetY( scale ).SetZ( scale );
    }
  }

  protected Quaternion rotation {
    get => transform.localRotation;
    set => transform.localRotation = value;
  }

  protected float transition {
    get => _block.transition;
    // Reads and writes through to the held block, so tweening it drives the block's own transition
    // setter, such as BasicUIBlock's cross-fade.
    set => _block.transition = value;
  }

#endregion
#endregion
#region Logic

  public IPromise AnimateTo(Vector3 position, Vector3 rotation, float scale, float transition) {
    // All four tweens are joined to start together and share one duration and one OutCubic ease;
    // rotation is given as Euler angles. For example, AnimateTo(p, (0,0,0), 0.8, 1) over the
    // default 0.66 s moves, unrotates, scales to 0.8 and fully expands the block at once.
    return _tween.KillAndReset(false).Append(DOTween.To( () => this.position, x => this.position = x, position, _animationDuration ))
      .Join(DOTween.To(() => this.rotation, x => this.rotation = x, rotation, _animationDuration))
      .Join(DOTween.To(() => this.scale, x => this.scale = x, scale, _animationDuration))
      .Join(DOTween.To(() => this.transition, x => this.transition = x, transition, _animationDuration))
      .SetEase(Ease.OutCubic).Promise();
  }

  public void Initialize (UIBlock block) {
    _block = block;
    // With worldPositionStays false, the block keeps its local transform, now relative to this
    // container.
    block.transform.SetParent( transform, false );
  }

  protected override void AwakeBehavior () {
    base.AwakeBehavior();

    ApplyConfig();
  }

  protected override void ApplyConfig(){
    base.ApplyConfig();

    _animationDuration = ConfigManager.instance.Float("ui.block.container.animationDuration", 0.66f);
  }

#endregion
}
}
