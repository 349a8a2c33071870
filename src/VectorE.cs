using UnityEngine;
using System.Collections.Generic;

public static class VectorE {

    /// Returns a copy of |v| with x replaced; chains, as in v.SetX(1).SetY(2).
    public static Vector3 SetX (this Vector3 v, float x) {
        return new Vector3(x, v.y, v.z);
    }

    public static Vector3 SetY (this Vector3 v, float y) {
        return new Vector3(v.x, y, v.z);
    }

    public static Vector3 SetZ (this Vector3 v, float z) {
        return new Vector3(v.x, v.y, z);
    }

    /// Component-wise a / b.
    public static Vector3 Divide (this Vector3 a, Vector3 b) {
        return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);
    }

    /// Grows |list| to |size| by appending Vector3.zero, or shrinks it by removing from the end.
    public static void Resize (List<Vector3> list, int size) {
        if (list.Count > size) {
            list.RemoveRange(size, list.Count - size);
        }
        while (list.Count < size) {
            list.Add(Vector3.zero);
        }
    }
}
