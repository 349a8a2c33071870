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
  }
}
