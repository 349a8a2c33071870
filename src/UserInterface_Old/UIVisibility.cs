namespace UserInterface_Old {

  /// <summary>
  /// Shows and hides an icon button by fading it, or at once.
  /// </summary>
  public class UIVisibility {

    // Declarations

    protected UIIconButton _button;

    // Public

    public UIVisibility(UIIconButton button) {
      _button = button;
    }

    public void Show(bool immediately) {
      if (immediately) {
        _button.alpha = 1.0f;
      } else {
        _button.ShowFade();
      }
    }

    public void Hide(bool immediately) {
      if (immediately) {
        _button.alpha = 0.0f;
      } else {
        _button.HideFade();
      }
    }
  }
}
