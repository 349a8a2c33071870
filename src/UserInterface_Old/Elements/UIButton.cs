using System;
using ConfigSystem;
using RSG;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;
using InBetween;

namespace UserInterface_Old.Elements {

  /// <summary>
  /// Element that wraps a Unity Button and keeps the fade behaviour of UIElement.
  /// </summary>
  public class UIButton : UIElement {

    // Declarations

    [SerializeField] [NotNull] protected Button _button;

    // Properties

    /// <summary>
    /// Invoked when the button is clicked, if set.
    /// </summary>
    public Action callback {
      get; set;
    }

    // Lifecycle

    protected override void AwakeBehavior() {
      base.AwakeBehavior();
      _button.onClick.AddListener(OnClicked);
    }

    // Events

    private void OnClicked() {
      if (callback != null) {
        callback();
      }
    }
  }
}
