/*
 * Computes a pulse intensity that is 1 at each beat boundary and decays exponentially until the
 * next one. The beat comes from Conductor, and the decay constants are read from config when the
 * object awakes.
 */
using UnityEngine;

using ConfigSystem;
using ConductorSystem;

namespace ThrumSystem {
public class ThrumManager : Singleton<ThrumManager> {
#region Data

#region Variables

#region Serialized
#endregion

#region Private

  protected float
    _dropoffRate;

  protected float
    _dropoffSteepness;

#endregion
#endregion

#region Accessors
#endregion
#endregion
#region Logic

  protected override void ApplyConfig(){
    base.ApplyConfig();

    _dropoffRate = ConfigManager.instance.Float( "thrum.dropoffRate", 45.0f );
    _dropoffSteepness = ConfigManager.instance.Float( "thrum.dropoffSteepness", 1.04f );
  }

  protected override void AwakeBehavior(){
    base.AwakeBehavior();

    ApplyConfig();
  }

  public float Intensity( double beatOffset = 0.0 ){
    return Intensity( Conductor.instance.beat, beatOffset );
  }

  public float Intensity( double beat, double beatOffset = 0.0 ){
    float s = _dropoffSteepness;
    float r = _dropoffRate;
    float b = (float)(beat - beatOffset);
    // t is b wrapped by MathE.AbsMod with modulus 1. A nonzero beatOffset shifts the peak, so an
    // offset of 0.25 peaks a quarter beat later.
    float t = (float)MathE.AbsMod( b, 1.0 );
    // With the defaults s=1.04 and r=45, t=0 gives 1, and t=0.5 gives 1.04^-22.5, about 0.41.
    return Mathf.Pow( s, -r * t );
  }

#endregion
}
}
