using System;
using UnityEngine;
using UnityEngine.UI;

namespace UserInterface_Old {

  /// <summary>
  /// Slider bound to a float value: it starts at the getter's value and writes each change through
  /// the setter.
  /// </summary>
  public class UILabelSlider : Behavior {

    // Declarations

    [SerializeField] [NotNull] protected Slider _slider;

    protected Action<float> _setter;

    // Public

    /// <summary>
    /// Set(null, null) detaches the slider from its value.
    /// </summary>
    public void Set(Func<float> getter, Action<float> setter) {
      _setter = setter;
      if (getter != null) {
        _slider.SetValueWithoutNotify(getter());
      }
    }

    // Lifecycle

    protected override void AwakeBehavior() {
      base.AwakeBehavior();

      // Events

      _slider.onValueChanged.AddListener(OnSliderValueChanged);
    }

    // Events

    protected void OnSliderValueChanged(float value) {
      if (_setter != null) {
        _setter(value);
      }
    }
  }
}
