using UnityEngine;

namespace UserInterface_Old {

  /// <summary>
  /// Holds the menu button; whoever uses it sets its callback.
  /// </summary>
  public class UIMenuButtonManager : Singleton<UIMenuButtonManager> {

    // Declarations

    [SerializeField] [NotNull] protected Elements.UIButton _button;

    // Properties

    public Elements.UIButton button {
      get {
        return _button;
      }
    }
  }
}
