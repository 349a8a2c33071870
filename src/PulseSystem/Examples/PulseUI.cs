/*
 * A pooled panel that binds its radius slider to the assigned pulse's radius through a getter and
 * a setter, and unbinds the slider when it goes back to the pool.
 */
using UnityEngine;
using UnityEngine.UI;

using UserInterface_Old;

namespace PulseSystem.Examples
{

public class PulseUI : PooledBehavior
{

  [SerializeField, NotNull] protected UILabelSlider _radiusSlider;

  protected SphericalPulse _pulse;

  public SphericalPulse pulse
  {
    get { return _pulse; }
    set
    {
      _pulse = value;
      if (_pulse != null)
      {
        // The lambdas read _pulse when the slider calls them, so they always use whichever pulse
        // is currently assigned.
        _radiusSlider.Set(() => _pulse.radius, (float radius) => _pulse.radius = radius);
      }
    }
  }

  public override void OnReclaim()
  {
    base.OnReclaim();
    _radiusSlider.Set(null, null);
  }

}

}
