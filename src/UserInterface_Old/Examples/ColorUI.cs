/*
 * A pooled button panel that hides its linked cube's game object when pressed, and does nothing if
 * no cube is set.
 */
using UnityEngine;
using UserInterface_Old.Elements;

namespace UserInterface_Old.Examples {

  public class ColorUI : PooledBehavior {

    // Declarations

    [SerializeField] [NotNull] protected UIButton _button;

    // Properties

    public Cube cube {
      get;
      set;
    }

    // Lifecycle

    public override void OnFirstSpawn() {
      base.OnFirstSpawn();

      // Events

      _button.callback = OnPressed;
    }

    // Events

    private void OnPressed() {
      if (cube == null) {
        return;
      }
      cube.gameObject.SetActive(false);
    }
  }
}
