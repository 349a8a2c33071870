/*
 * Button element whose contents dim to a configured opacity whenever the button is made
 * non-interactable through the interactable property. The opacity is read from config when the
 * element awakes.
 */
using UnityEngine;
using UnityEngine.UI;
using InBetween;
using DG.Tweening;
using AdvancedInspector;

using ConfigSystem;

namespace UserInterface.Elements {
public class UIButton : UIElement {
#region Inspector

#region Serialized

  [SerializeField] [NotNull]
  protected Button _button;

  [SerializeField] [NotNull]
  protected CanvasGroup _contents;

#endregion

#endregion

#region Data

#region Variables

#region Processed

  protected float
    _uninteractableContentsOpacity;

#endregion
#endregion

#region Accessors

  [Inspect]
  public bool interactable
  {
    get => _button.interactable;
    set
    {
      _button.interactable = value;
      // Setting Button.interactable directly skips this dimming. With the default config, false
      // gives the contents an alpha of 0.33 and true gives 1.
      _contents.alpha = interactable ? 1.0f : _uninteractableContentsOpacity;
    }
  }

#endregion
#endregion
#region Lifecycle

  protected override void AwakeBehavior(){
    base.AwakeBehavior();

    // base.AwakeBehavior already reaches this ApplyConfig override through UIElement, so the
    // opacity is loaded before this line runs.
    ApplyConfig();
  }

#endregion
#region Logic

  protected override void ApplyConfig(){
    base.ApplyConfig();

    _uninteractableContentsOpacity = ConfigManager.instance.Float("ui.elements.button.uninteractableOpacity", 0.33f);
  }

#endregion
}
}
