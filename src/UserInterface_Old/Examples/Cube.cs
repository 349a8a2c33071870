using UnityEngine;

namespace UserInterface_Old.Examples {

  public class Cube : Behavior {

    // Declarations

    [SerializeField] [NotNull] protected MeshRenderer _meshRenderer;

    // Properties

    public float width {
      get {
        // Width is the mesh renderer's local x scale; setting it keeps y and z.
        return _meshRenderer.transform.localScale.x;
      }
      set {
        _meshRenderer.transform.localScale = _meshRenderer.transform.localScale.SetX(value);
      }
    }

    // Lifecycle

    protected override void AwakeBehavior() {
      base.AwakeBehavior();

      // Events

      UIMenuButtonManager.instance.button.callback = ShowUI;
    }

    // Protected

    protected void ShowUI() {
      // Links the new window's ColorUI back to this cube.
      UIWindow window = UIManager.instance.CreateAndShowWindow("CubeUI");
      ColorUI cubeUI = window.GetComponent<ColorUI>();
      cubeUI.cube = this;
    }
  }
}
