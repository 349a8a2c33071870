namespace UserInterface_Old {

  /// <summary>
  /// Button whose visibility and alpha can be set from outside.
  /// </summary>
  public class UIIconButton : Elements.UIButton {

    // Properties

    public UIVisibility visibility {
      get;
      protected set;
    }

    public new float alpha {
      set {
        // Stops a running fade so the value set here stays.
        _fadeTween.KillAndReset(false);
        base.alpha = value;
      }
    }

    // Lifecycle

    protected override void AwakeBehavior() {
      base.AwakeBehavior();
      visibility = new UIVisibility(this);
    }
  }
}
