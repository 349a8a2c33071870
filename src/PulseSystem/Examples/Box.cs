using UnityEngine;
using System.Collections.Generic;

namespace PulseSystem.Examples
{

[RequireComponent(typeof(MeshRenderer))]
public class Box : Behavior, IPulsableElement
{

  protected Vector3 originalScale;

  protected override void AwakeBehavior()
  {
    base.AwakeBehavior();
    originalScale = transform.localScale;
  }

  /// <summary>
  /// Multiplies the scale strength of every pulse that has a "scale" attribute, then scales the box
  /// by the result.
  /// </summary>
  public void ApplyPulses( List<Pulse> pulses )
  {
    // Cheap implementation - figure out our final influence strength from ALL applicable pulses
    float strength = 1.0f;
    foreach (var pulse in pulses)
    {
      foreach (var att in pulse.attributes)
      {
        // Use our scale attribute
        if (att.name == "scale")
        {
          // Assumes any attribute named "scale" is a FloatPulseAttribute; another type throws
          // here.
          var scaleAttribute = att as FloatPulseAttribute;
          float scaleStrength = scaleAttribute.value * pulse.StrengthAtPosition(transform.position);
          strength *= scaleStrength;
        }
      }
    }

    // We only want to scale in a positive direction
    strength = Mathf.Max(strength, 1.0f);

    // Cheap example - set our local scale to the pulse strength
    transform.localScale = originalScale * (strength);
  }

}

}
