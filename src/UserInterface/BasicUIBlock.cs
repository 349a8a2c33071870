/*
 * UI block that cross-fades between a collapsed and an expanded canvas group as transition moves
 * from 0 to 1. It blocks raycasts only while interactive. It becomes fully transparent while
 * collapsed during footage capture.
 */
using UnityEngine;
using RSG;
using InBetween;
using DG.Tweening;
using AdvancedInspector;

using FootageSystem;

namespace UserInterface {
public class BasicUIBlock : UIBlock {
#region Inspector

#region Serialized

  [SerializeField] [NotNull]
  protected CanvasGroup _canvasGroup;

  [SerializeField] [NotNull]
  protected CanvasGroup _collapsedGroup;

  [SerializeField] [NotNull]
  protected CanvasGroup _expandedGroup;

#endregion

#endregion

#region Logic

  public override bool interactive {
    set {
      base.interactive = value;

      _canvasGroup.blocksRaycasts = interactive;
    }
  }

  public override float transition {
    set {
      base.transition = value;

      _collapsedGroup.alpha = 1.0f - value;
      _expandedGroup.alpha = value;

      // A group is deactivated once it is fully transparent. At 0 only the collapsed group is
      // active, at 1 only the expanded one, and at 0.4 both are active with alphas 0.6 and 0.4.
      _collapsedGroup.gameObject.SetActive( transition < 1.0f );
      _expandedGroup.gameObject.SetActive( transition > 0.0f );
    }
  }

  protected void OnCaptureModeChanged (FootageManager.CaptureMode previousMode) {
    // Alpha is 0 only when the capture mode isn't None and the block is collapsed. This runs only
    // when the capture mode changes, not when state changes.
    _canvasGroup.alpha = FootageManager.instance.captureMode == FootageManager.CaptureMode.None || state != State.Collapsed ? 1.0f : 0.0f;
  }

  protected override void AwakeBehavior () {
    base.AwakeBehavior();

    FootageManager.instance.OnCaptureModeChanged += OnCaptureModeChanged;
  }

#endregion
}
}
