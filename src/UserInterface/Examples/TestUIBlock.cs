/*
 * Example block that cross-fades two TextMeshPro labels by transition. At 0 the collapsed label is
 * opaque and the expanded one invisible; at 1 it is the reverse.
 */
using UnityEngine;
using AdvancedInspector;

using TMPro;

namespace UserInterface.Examples {
public class TestUIBlock : UIBlock {
#region Data

#region Variables

#region Serialized

  [SerializeField] [NotNull]
  protected TextMeshPro _collapsedTextMesh;

  [SerializeField] [NotNull]
  protected TextMeshPro _expandedTextMesh;

#endregion
#endregion

#endregion
#region Logic

  public override float transition {
    set {
      base.transition = value;

      _collapsedTextMesh.alpha = 1.0f - transition;
      _expandedTextMesh.alpha = transition;
    }
  }

#endregion
}
}
