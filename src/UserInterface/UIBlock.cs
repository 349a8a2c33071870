/*
 * Pooled UI block with a collapsed or expanded state, a 0..1 transition value and a uniform scale
 * used for showing and hiding. SpawnAndShow takes a block from the pool and sets state, modal and
 * collapsible. It snaps transition to match the state, runs the matching OnWill hook and registers
 * the block with UIManager. Then it grows the block's scale from 0 to 1. Collapse and Expand run
 * their hook, set state and return UIManager's animation promise. HideAndRemove shrinks the block
 * to 0 before UIManager removes it. Subclasses react through the virtual properties and the three
 * OnWill hooks.
 */
using UnityEngine;
using UnityEngine.UI;
using InBetween;
using DG.Tweening;
using RSG;
using AdvancedInspector;

using ConfigSystem;
using FootageSystem;

namespace UserInterface {
public class UIBlock : PooledBehavior {
#region Types

  public enum State {
    Collapsed,
    Expanded
  }

#endregion
#region Data

#region Variables

#region Processed

  protected float
    _scale = 1.0f;

  protected float
    _showHideAnimationDuration;

#endregion
#region Internal

  protected Between _tween = new Between(true);
  /// <summary>
  /// Shared by Show and Hide, so starting one replaces a scale tween still running from the other.
  /// </summary>
  protected Between _showHideTween = new Between(true);

#endregion
#endregion

#region Accessors

  public virtual bool collapsible {
    get; protected set;
  }

  [Inspect]
  public virtual bool interactive {
    get; set;
  }

  public virtual bool modal {
    get; protected set;
  }

  [Inspect]
  public virtual State state {
    get; set;
  }

  [Inspect]
  public virtual float transition {
    get; set;
  }


  protected float scale {
    get => _scale;
    set {
      _scale = value;
      // The same value goes to all three axes, so 0.5 gives a localScale of (0.5, 0.5, 0.5).
      // _scale is what tweens read back as their start value.
      transform.localScale = transform.localScale.SetX( scale ).SetY( scale ).SetZ( scale );
    }
  }

#endregion
#endregion
#region Lifecycle
#endregion
#region Logic

  public static BlockType SpawnAndShow<BlockType> (string prefab, State startState = State.Collapsed, bool modal = false, bool collapsible = true) where BlockType : UIBlock {
    var block = PoolManager.instance.Spawn<BlockType>( prefab, true );
    block.state = startState;
    block.modal = modal;
    block.collapsible = collapsible;

    // Transition is snapped to 0 or 1 and the hook runs before AddBlock, so the block already
    // matches startState when UIManager receives it.
    if ( block.state == State.Collapsed ){
      block.transition = 0.0f;
      block.OnWillCollapse();
    } else {
      block.transition = 1.0f;
      block.OnWillExpand();
    }

    UIManager.instance.AddBlock( block );

    // Forcing scale to 0 makes Show grow the block from nothing, even if the spawned instance kept
    // a scale from earlier use.
    block.scale = 0.0f;
    block.Show();

    return block;
  }

  public virtual IPromise Collapse () {
    // The hook runs before state changes, so an OnWillCollapse override still sees the previous
    // state.
    OnWillCollapse();
    state = State.Collapsed;
    return UIManager.instance.CollapseBlock(this);
  }

  public virtual IPromise Expand () {
    OnWillExpand();
    state = State.Expanded;
    return UIManager.instance.ExpandBlock(this);
  }

  public IPromise HideAndRemove ( bool animated = true ) {
    OnWillRemove();

    // UIManager.RemoveBlock runs only once the shrink promise resolves, after OnWillRemove has
    // already run.
    return Hide( animated ).Then(()=>{
      UIManager.instance.RemoveBlock( this );
    });
  }

  protected IPromise Hide ( bool animated = true ) {
    // With animated false the tween has zero duration. Otherwise it uses the configured duration,
    // 1 s by default.
    var duration = animated ? _showHideAnimationDuration : 0.0f;

    // InCubic starts slowly and speeds up into 0, mirroring Show's OutCubic growth toward 1.
    return _showHideTween.KillAndReset(true).Append(DOTween.To( () => scale, x => scale = x, 0.0f, duration ).SetEase( Ease.InCubic )).Promise();
  }

  protected virtual void OnWillCollapse () {}
  protected virtual void OnWillExpand () {}
  protected virtual void OnWillRemove () {}

  protected IPromise Show () {
    return _showHideTween.KillAndReset(true).Append(DOTween.To( () => scale, x => scale = x, 1.0f, _showHideAnimationDuration ).SetEase( Ease.OutCubic )).Promise();
  }


  protected override void AwakeBehavior () {
    base.AwakeBehavior();

    ApplyConfig();
  }

  protected override void ApplyConfig(){
    base.ApplyConfig();

    _showHideAnimationDuration = ConfigManager.instance.Float("ui.block.showHideAnimationDuration", 1.0f);
  }

#endregion
}
}
