/*
 * A demo scene setup that, on wake, fills a grid with boxes and registers each with PulseManager,
 * adds one spherical pulse with a scale attribute, and opens a PulseUI window bound to that pulse.
 */
using UnityEngine;

using UserInterface_Old;

namespace PulseSystem.Examples
{

public class BoxField : Behavior
{

  public GameObject boxTemplate;

  public SphericalPulse pulse { get; protected set; }

  protected override void AwakeBehavior()
  {
    base.AwakeBehavior();
    GenerateBoxes();
    CreatePulse();
    ShowUI();
  }

  protected void SpawnBox( Vector3 position )
  {
    var boxObj = Instantiate(boxTemplate, position, Quaternion.identity);
    // Passing false keeps the local position, so the spawn position becomes an offset inside the
    // field's own transform.
    boxObj.transform.SetParent(transform, false);
    boxObj.SetActive(true);
    var box = boxObj.GetComponent<Box>();

    // Let the pulse manager know about it
    PulseManager.instance.manifest.AddElement(box);
  }

  protected void GenerateBoxes()
  {
    float xMax = 5f;
    float xStep = 1f;

    float yMax = 5f;
    float yStep = 1f;

    float zMax = 5f;
    float zStep = 1f;

    // Each loop runs from -5 up to but not including 5 in steps of 1, giving 10 values per axis
    // and 1000 boxes in all.
    for (float x = -xMax; x < xMax; x += xStep)
    {
      for (float y = -yMax; y < yMax; y += yStep)
      {
        for (float z = -zMax; z < zMax; z += zStep)
        {

          SpawnBox(new Vector3(x, y, z));

        }
      }
    }

  }

  protected void CreatePulse()
  {
    pulse = new SphericalPulse(0, Vector3.zero, 3f, 0.5f);
    // The attribute is named "scale", which is the name Box looks for when it reacts to pulses.
    pulse.AddAttribute(new FloatPulseAttribute("scale", 3f));
    PulseManager.instance.manifest.AddPulse(pulse);
  }

  protected void ShowUI()
  {
    var ui = UIManager.instance.CreateAndShowWindow("PulseUI");
    var widget = ui.GetComponent<PulseUI>();
    widget.pulse = pulse;

    ui.hasCloseButton = false;
  }

}

}
