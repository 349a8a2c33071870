/*
 * Checks the math extension helpers and several small utility helpers with xUnit facts. Each fact
 * builds plain inputs, calls the helper, and compares a tuple of results against worked values, so
 * one Assert covers several cases.
 */
using System;
using System.Linq;
using Curves;
using LoopSystem;
using UnityEngine;
using Xunit;

namespace Games.Tests {
  public class HelperTests {
    [Fact] // 17 MathE: ranges and the mod family, with the examples of its comments; Clamp, Logistic, Acosh, line through points
    public void MathERangesAndMods () {
      // 5.Clamp(10, 3) still gives 3, so the bounds may be passed in either order.
      Assert.Equal((3, 3, 0.5f, 0f, 0f, 2d), (5.Clamp(0, 3), 5.Clamp(10, 3), MathE.Logistic(2, 1, 2), MathE.LogisticIncreaseTo1(0, 3), MathE.Acosh(1), MathE.EvaluateLineThroughPoints(1, 0, 0, 2, 4)));
      // The range is half-open: 1.0 is outside (0, 1), but with the bounds reversed as (1, 0) the
      // value 1 is inside and 0 is outside.
      Assert.Equal((true, false, true, false), (0.5.InRange(0, 1), 1.0.InRange(0, 1), 1.0.InRange(1, 0), 0.0.InRange(1, 0)));
      Assert.Equal(new[] { 0d, 1, 2 }, MathE.Range(0, 3));
      Assert.Empty(MathE.Range(3, 0));
      Assert.Equal(new[] { 10d, 20 }, MathE.FixedIntervalRange(5, 30, 10));
      Assert.Equal(2, MathE.FixedIntervalRangeLength(5, 30, 10));
      // Mod keeps the dividend's sign (-7 gives -1), and AbsMod folds it into 0..2 (-7 gives 2).
      Assert.Equal((-1d, 2d), ((-7).Mod(3), (-7).AbsMod(3)));
      // The last argument picks the rounding direction: 10 goes up to 12 with 1 and down to 0 with
      // -1, and -10 goes to -12 with -1.
      Assert.Equal((12d, 0d, -12d, 0d), (10d.NearestMod(12, 1), 10d.NearestMod(12, -1), (-10d).NearestMod(12, -1), (-10d).NearestMod(12, 1)));
      // The first three ranges wrap past 360 (300 to 30), so 350 and 10 are inside and the end 30
      // is not. With -1 the range runs downward from 30 to 300, so it holds 0 and 10 but not 200.
      Assert.Equal((true, true, false, true, true, false), (350.ModInRange(300, 30, 360), 10.ModInRange(300, 30, 360), 30.ModInRange(300, 30, 360),
        0.ModInRange(30, 300, 360, -1), 10.ModInRange(30, 300, 360, -1), 200.ModInRange(30, 300, 360, -1)));
      // Steps of 10 from 350 wrap at 360, giving 350, 0, 10 and stopping before 20.
      Assert.Equal(new[] { 350d, 0, 10 }, MathE.ModRange(350, 20, 360, 1, 10));
      Assert.Throws<ArgumentException>(() => 1.Mod(0));
    }

    [Fact] // 23 Helpers: SerializationE round trip and bad input; StringE.Increment; SpriteE; TransformE reparent and find; BellCurve
    public void Helpers () {
      Engine.Reset();
      var json = new LoopData { tempo = 2, duration = 8, length = 4 }.ToJson();
      Assert.DoesNotContain(" ", json);
      var data = json.FromJson<LoopData>();
      Assert.Equal((2f, 8f, 4f), (data.tempo, data.duration, data.length));
      Assert.ThrowsAny<Exception>(() => "{".FromJson<LoopData>());

      // A null string increments to "1", and a non-numeric string throws a FormatException.
      Assert.Equal(("42", "1"), ("41".Increment(), ((string)null).Increment()));
      Assert.Throws<FormatException>(() => "x".Increment());

      var sprite = SpriteE.CreateFromTexture(new Texture2D(64, 32));
      // The pivot sits at the texture's centre, and pixelsPerUnit equals the texture width.
      Assert.Equal((new Rect(0, 0, 64, 32), new Vector2(32, 16), 64f), (sprite.rect, sprite.pivot, sprite.pixelsPerUnit));
      Assert.Null(SpriteE.CreateFromTexture(null));

      var root = new GameObject("Root").transform;
      Transform Child (string name, Transform parent) { var t = new GameObject(name).transform; t.SetParent(parent, false); return t; }
      var a = Child("A", root); var b = Child("B", root); var c = Child("C", a);
      a.localPosition = Vector3.one;
      root.position = Vector3.right;
      // A and C move under B while A keeps its local position, even though root has moved.
      root.ReparentChildren(b);
      Assert.Equal((b, root, Vector3.one), (a.parent, b.parent, a.localPosition));
      Assert.Equal(c.gameObject, root.FindChildObject("B/A/C"));
      // After reparenting, "A" is no longer a direct child, so the lookup returns null and logs an
      // error.
      Assert.Null(root.FindChildObject("A"));
      Assert.Contains(Debug.logs, l => l.StartsWith("Error"));

      var bell = new BellCurve(1, 1);
      Assert.Equal(1f, bell.At(1));
      // The curve peaks at 1 at its centre, and 0.2 away it gives exp(-0.2).
      Assert.Equal(Mathf.Exp(-0.2f), bell.At(1.2f), 5);
    }
  }
}
