using UnityEngine;
using System.Collections.Generic;

public static class TransformE  {

    /// Reparents all children of |parent| to another Transform |newParent|
    public static void ReparentChildren (this Transform parent, Transform newParent) {
        // Children are copied first, because reparenting while enumerating parent would change the
        // set being walked.
        var children = new List<Transform> ();
        foreach (Transform child in parent) {
            children.Add (child);
        }
        foreach (Transform child in children) {
            // newParent may itself be one of the children, and it must not be parented to itself.
            if (child == newParent.transform) {
                continue;
            }
            // Passing false keeps each child's local position, rotation and scale instead of its
            // world placement.
            child.SetParent (newParent.transform, false);
        }
    }

    /// Finds child transform at the specified |path| realtive to |parent|
    /// Path args example: "Child/Grandchild"
    public static GameObject FindChildObject (this Transform parent, string path) {
        var child = parent.Find(path);
        if (child == null) {
            // Logs and returns null instead of throwing, so callers must check the result.
            LogE.ErrorFormat (parent, "Could not find child of transform {0} given child path {1}.", parent.name, path);
            return null;
        }
        return child.gameObject;
    }
}
