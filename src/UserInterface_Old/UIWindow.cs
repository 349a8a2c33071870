using UnityEngine;

namespace UserInterface_Old {

  /// <summary>
  /// Pooled window; its content script sits beside it on the same object. Closing returns it to the
  /// pool.
  /// </summary>
  public class UIWindow : PooledBehavior {

    // Declarations

    [SerializeField] protected Elements.UIButton _closeButton;

    // Properties

    public bool hasCloseButton {
      set {
        // A window without a close button ignores the setting.
        if (_closeButton != null) {
          _closeButton.gameObject.SetActive(value);
        }
      }
    }

    // Public

    public void Show() {
      gameObject.SetActive(true);
    }

    public void Close() {
      PoolManager.instance.Reclaim(this);
    }

    // Lifecycle

    public override void OnFirstSpawn() {
      base.OnFirstSpawn();

      // Events

      if (_closeButton != null) {
        _closeButton.callback = Close;
      }
    }
  }
}
