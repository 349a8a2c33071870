/*
 * Checks tweens, 3D lines, meters, noise, particles, pulses and text wrappers through simulated
 * frames. Components are created on inactive objects whose private fields are wired by reflection
 * before activation, then driven by setting properties or advancing time. Line-based components
 * feed their LineRenderer, so line and meter facts read positions and widths back from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using InBetween;
using Lines3D;
using Meters;
using NoiseSystem;
using Particulars;
using Particulars.Test;
using PulseSystem;
using PulseSystem.Examples;
using TestSystem;
using TextSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Games.Tests {
  public class MotionTests {
    /// <summary>
    /// Tweens the value returned by get toward 1 over d seconds with a linear ease.
    /// </summary>
    static Tween Linear (Func<float> get, Action<float> set, float d) => DOTween.To(() => get(), v => set(v), 1f, d).SetEase(Ease.Linear);

    // A component of type T on an object that wakes after `wire` has set its fields.
    static T Make<T> (Action<T> wire = null, Transform parent = null) where T : Component {
      var go = Host.Inactive(typeof(T).Name, parent);
      var c = go.AddComponent<T>();
      wire?.Invoke(c);
      go.SetActive(true);
      return c;
    }

    /// <summary>
    /// Wires the private _lineRenderer field to the LineRenderer found on the same object.
    /// </summary>
    static T Line<T> (Transform parent = null) where T : Line3D =>
      Make<T>(l => Host.Set(l, "_lineRenderer", l.GetComponent<LineRenderer>()), parent);

    [Fact] // 12 Tweens: BetweenTests passes; Append/Join/Insert/AppendInterval/Promise, playing, SetEase/SetLoops, KillAndReset completes
    public void Tweens () {
      Engine.Reset();
      var test = new GameObject("T").AddComponent<BetweenTests>();
      Engine.RunFor(0.5f);
      Assert.Equal(TestBehavior.Result.Passed, test.result);

      float x = 0, y = 0, z = 0; var done = false;
      // x runs 0 to 1 over 1 second, y joins over 0.5 seconds, z starts at 0.5 seconds for 0.5
      // seconds, and a 0.5-second interval follows, for 1.5 seconds in all.
      var b = new Between(Linear(() => x, v => x = v, 1f)).Join(Linear(() => y, v => y = v, 0.5f)).Insert(0.5f, Linear(() => z, v => z = v, 0.5f)).AppendInterval(0.5f);
      b.Promise().Then(() => done = true);
      Engine.RunFor(0.5f);
      // At 0.5 seconds x is halfway, y has finished and z is just starting.
      Assert.Equal((0.5f, 1f, 0f), ((float)Math.Round(x, 2), y, (float)Math.Round(z, 2)));
      Assert.True(b.playing);
      Engine.RunFor(0.75f);
      // At 1.25 seconds every tween has ended, but the trailing interval still holds the promise
      // back.
      Assert.Equal((1f, 1f, false), (x, z, done));
      Engine.RunFor(0.3f);
      Assert.True(done);
      Assert.False(b.playing);

      x = 0;
      b.KillAndReset().Append(Linear(() => x, v => x = v, 1f)).SetEase(Ease.InQuad).SetLoops(2);
      Engine.RunFor(0.5f);
      // Halfway through the first loop, InQuad gives 0.5 squared, which is 0.25.
      Assert.Equal(0.25f, x, 2);
      Engine.RunFor(1.6f);
      Assert.Equal(0f, x);
      float k = 0;
      b.KillAndReset().Append(Linear(() => k, v => k = v, 1f));
      Engine.RunFor(0.2f);
      b.KillAndReset();
      // k was only 0.2 of the way there, so KillAndReset jumped it to its end value of 1.
      Assert.Equal(1f, k);
      Assert.False(b.playing);
    }

    [Fact] // 14 Lines: Line3D settings reach the LineRenderer; Polygon3D circle (segments points, loop) and arc (ends at endDegrees); Ray3D
    public void Lines () {
      Engine.Reset();
      var line = Line<Line3D>();
      var lr = line.GetComponent<LineRenderer>();
      line.points = new List<Vector3> { Vector3.zero, Vector3.up, Vector3.right };
      line.thickness = 0.1f;
      line.endWidth = 0.2f;
      line.color = Color.red;
      line.loop = true;
      // thickness sets the start width, endWidth the end width, and color sets both ends.
      Assert.Equal((3, Vector3.right, 0.1f, 0.2f, Color.red, Color.red, true), (lr.positionCount, lr.GetPosition(2), lr.startWidth, lr.endWidth, lr.startColor, lr.endColor, lr.loop));
      line.visible = false;
      // Making the line invisible deactivates its whole object.
      Assert.False(line.gameObject.activeSelf);

      var poly = Line<Polygon3D>();
      lr = poly.GetComponent<LineRenderer>();
      poly.numSides = 4;
      poly.radius = 2;
      Assert.Equal((4, true), (lr.positionCount, lr.loop));
      // Four sides at radius 2 give a closed loop of 4 points, with index 1 at (2, 0, 0).
      Assert.True(lr.GetPosition(1) == new Vector3(2, 0, 0));
      poly.numSides = 3;
      poly.endDegrees = 90;
      // Three sides over 90 degrees give an open arc of 4 points 30 degrees apart: index 1 at 60
      // degrees, (1, sqrt 3, 0), and index 3 at 0 degrees, (2, 0, 0).
      Assert.Equal((4, false), (lr.positionCount, lr.loop));
      Assert.True(lr.GetPosition(1) == new Vector3(1, Mathf.Sqrt(3), 0) && lr.GetPosition(3) == new Vector3(2, 0, 0));

      var ray = Line<Ray3D>();
      ray.start = Vector3.one;
      ray.end = Vector3.up;
      lr = ray.GetComponent<LineRenderer>();
      Assert.Equal((2, Vector3.one, Vector3.up), (lr.positionCount, lr.GetPosition(0), lr.GetPosition(1)));
    }

    [Fact] // 18 Meters: percentage clamped; UIRadialMeter fills its Image, animates, flashes, settles on fill or completed colour
    public void UIRadialMeter () {
      Engine.Reset();
      Image fill = null, holder = null;
      var m = Make<UIRadialMeter>(c => {
        Host.Set(c, "_fillImage", fill = Make<Image>(null, c.transform));
        Host.Set(c, "_placeholderImage", holder = Make<Image>(null, c.transform));
      });
      // At 0 percent the fill object is inactive and the placeholder is grey.
      Assert.Equal((false, Color.gray), (fill.gameObject.activeSelf, holder.color));
      m.percentage = 1.5f;
      // 1.5 clamps to 1, and below, -1 clamps to 0, which hides the fill again.
      Assert.Equal((1f, 1f, true), (m.percentage, fill.fillAmount, fill.gameObject.activeSelf));
      m.percentage = -1;
      Assert.Equal((0f, false), (m.percentage, fill.gameObject.activeSelf));

      m.UpdatePercentage(0.5f);
      Engine.RunFor(0.1f);
      // UpdatePercentage animates, so 0.1 seconds in the value is still between the start and the
      // 0.5 target.
      Assert.InRange(m.percentage, 0.1f, 0.49f);
      // While rising, the fill flashes with a strong blue component before settling on green.
      Assert.True(fill.color.b > 0.5f);
      Engine.RunFor(0.5f);
      Assert.Equal((0.5f, 0.5f, Color.green), (m.percentage, fill.fillAmount, fill.color));
      m.UpdatePercentage(1);
      Engine.RunFor(0.5f);
      // Reaching 1 leaves the fill blue rather than green.
      Assert.Equal((1f, Color.blue), (m.percentage, fill.color));
      m.UpdatePercentage(0.25f);
      Engine.RunFor(0.1f);
      // Falling to 0.25 flashes with a strong red component before settling on green.
      Assert.True(fill.color.r > 0.5f);
      Engine.RunFor(0.5f);
      Assert.Equal((0.25f, Color.green), (m.percentage, fill.color));
    }

    [Fact] // 18 Meters: WorldRadialMeter draws percentage × 360° (50% → 180°), hides at 0
    public void WorldRadialMeter () {
      Engine.Reset();
      Polygon3D fill = null;
      var m = Make<WorldRadialMeter>(c => {
        Host.Set(c, "_fillPolygon", fill = Line<Polygon3D>(c.transform));
        Host.Set(c, "_placeholderPolygon", Line<Polygon3D>(c.transform));
      });
      Assert.False(fill.visible);
      m.percentage = 0.5f;
      var lr = fill.GetComponent<LineRenderer>();
      // 50 percent draws an open arc of 4 points with width 0.03, whose last point is
      // Vector3.down.
      Assert.Equal((true, 4, 0.03f), (fill.visible, lr.positionCount, lr.startWidth));
      Assert.True(lr.GetPosition(3) == Vector3.down);
    }

    [Fact] // 19 Noise: Perlin values; sampler moves at its frequency (change keeps position); wobble within amplitudes; Shake ramps up and back
    public void Noise () {
      Engine.Reset();
      var perlin = new PerlinNoise();
      // Value forwards one to three coordinates to Perlin.Noise; four coordinates return 0 and log
      // an error.
      Assert.Equal((Perlin.Noise(0.4f), Perlin.Noise(0.4f, 1.7f), Perlin.Noise(0.4f, 1.7f, 2.2f)), (perlin.Value(0.4f), perlin.Value(0.4f, 1.7f), perlin.Value(0.4f, 1.7f, 2.2f)));
      Assert.Equal(0f, perlin.Value(1, 2, 3, 4));
      Assert.Contains(Debug.logs, l => l.StartsWith("Error"));

      var s = new TemporalNoiseSampler1D(perlin, 2f, 0.3f);
      Engine.RunFor(0.5f);
      s.frequency = 4;
      Engine.RunFor(0.25f);
      // 0.5 seconds at frequency 2 reaches position 1, and 0.25 seconds at frequency 4 adds 1
      // more, giving 2, so changing the frequency does not make the position jump.
      Assert.Equal(2f, s.position, 3);
      // The value is sampled at the position plus the 0.3 offset.
      Assert.Equal(perlin.Value(s.position + 0.3f), s.value);

      var target = new GameObject("Target").transform;
      var w = Make<ShakePerlinNoiseTemporalSpatial1D>(c => {
        Host.Set(c, "_transform", target);
        c.initialPositionAmplitude = new Vector3(1, 2, 0);
        c.initialRotationAmplitude = new Vector3(0, 0, 10);
      });
      var seen = new HashSet<Vector3>();
      for (var i = 0; i < 60; i++) {
        Engine.Frame();
        var p = target.localPosition;
        var r = target.localEulerAngles.z;
        // Euler angles read back between 0 and 360, so a tilt of -10 degrees shows as 350. The
        // 0.01 margins allow for float error.
        Assert.True(Math.Abs(p.x) <= 1 && Math.Abs(p.y) <= 2 && p.z == 0 && (r <= 10.01f || r >= 349.99f));
        seen.Add(p);
      }
      // More than 50 distinct positions in 60 frames shows the target moves almost every frame.
      Assert.True(seen.Count > 50);

      w.Shake(0.4f, 3, 0.5f, 0, 0);
      Engine.RunFor(0.21f);
      // Partway through the shake, the amplitude and frequency have ramped close to the requested
      // 0.5 and 3.
      Assert.InRange(w.positionAmplitude.x, 0.4f, 0.5f);
      Assert.InRange(w.positionFrequency.y, 2.5f, 3f);
      Engine.RunFor(0.3f);
      // After 0.51 seconds in all, the shake is over and amplitude and position are back at zero.
      Assert.True(w.positionAmplitude == Vector3.zero && target.localPosition == Vector3.zero);
    }

    [Fact] // 20 Particles: ParticleGroupTests passes; settings reach the system; consistent emission cap; sizeScale rescales live particles
    public void Particles () {
      Engine.Reset();
      var group = Make<ParticleGroup>(g => {
        g.initialConsistentEmission = true;
        Host.Set(g, "_particleSystem", g.gameObject.AddComponent<ParticleSystem>());
      });
      var test = Make<ParticleGroupTests>(t => Host.Set(t, "_particleGroup", group));
      Engine.Frame();
      Assert.Equal(TestBehavior.Result.Passed, test.result);

      // MainModule is a struct handle onto the particle system, so reading it later reflects the
      // settings applied below.
      var main = group.particleSystem.main;
      group.maxParticles = 100;
      group.startLifetime = 2;
      group.emissionRateOverTime = 80;
      // With consistent emission, 80 per second is capped at 50, which is maxParticles 100 divided
      // by startLifetime 2. 30 is under the cap and stays.
      Assert.Equal(50f, group.emissionRateOverTime);
      group.emissionRateOverTime = 30;
      Assert.Equal(30f, group.emissionRateOverTime);
      group.startColor = Color.red;
      group.speed = 4;
      Assert.Equal((Color.red, 4f), (main.startColor.color, main.startSpeed.constant));

      Engine.RunFor(1f);
      // One second at 30 per second should leave about 30 live particles.
      Assert.InRange(group.numParticles, 25, 35);
      group.sizeScale = 2;
      group.sizeScale = 3;
      // Setting the scale to 2 and then 3 leaves start size 3, so the scales do not compound.
      Assert.All(group.particles.Take(group.numParticles), p => Assert.Equal(3f, p.startSize, 4));
    }

    /// <summary>
    /// Finds the one box at world point (x, y, 0); Single throws if none or several match.
    /// </summary>
    static float ScaleAt (BoxField field, float x, float y = 0) => field.GetComponentsInChildren<Box>().Single(b => b.transform.position == new Vector3(x, y, 0)).transform.localScale.x;

    [Fact] // 22 Pulses: PulseManager applies the manifest each frame; BoxField boxes near the pulse grow; PulseUI's slider sets the radius
    public void Pulses () {
      Host.Start();
      var template = Host.Inactive("Box");
      template.AddComponent<MeshRenderer>();
      template.AddComponent<Box>();
      var field = Make<BoxField>(f => f.boxTemplate = template);
      // The field clones the template into 1000 boxes.
      Assert.Equal(1000, field.GetComponentsInChildren<Box>().Length);
      Engine.Frame();
      // With pulse radius 3, boxes at distance 0 and 3 have scale 3 and the box at 4 has scale 1.
      Assert.Equal((3f, 3f, 1f), (ScaleAt(field, 0), ScaleAt(field, 3), ScaleAt(field, 4)));
      // The box at (3, 1) lies sqrt 10, about 3.162, from the centre, inside a 0.5-wide falloff,
      // so its scale is 3 × (1 − 0.325), about 2.03.
      Assert.Equal(3 * (1 - (Mathf.Sqrt(10) - 3) / 0.5f), ScaleAt(field, 3, 1), 4);

      var slider = UnityEngine.Object.FindObjectOfType<PulseUI>().GetComponentInChildren<Slider>();
      Assert.Equal(3f, slider.value);
      slider.value = 4.5f;
      Engine.Frame();
      // The slider writes the pulse radius, and at 4.5 the box at distance 4 is now fully inside
      // and reaches scale 3.
      Assert.Equal((4.5f, 3f), (field.pulse.radius, ScaleAt(field, 4)));
    }

    [Fact] // 24 TextMeshProText: text, colour, face and glow colours; alphas clamped with RGB kept
    public void Text () {
      Engine.Reset();
      var mesh = new GameObject("Mesh").AddComponent<TextMeshPro>();
      var t = Make<TextMeshProText>(c => Host.Set(c, "_textMesh", mesh));
      t.text = "Hi";
      t.color = Color.blue;
      t.faceColor = Color.red;
      t.faceAlpha = 1.5f;
      t.glowAlpha = -0.2f;
      Assert.Equal(("Hi", Color.blue, Color.red), (mesh.text, mesh.color, mesh.fontMaterial.GetColor("_FaceColor")));
      // glowAlpha -0.2 clamps to 0 and faceAlpha 1.5 to 1; the RGB parts of both colours are
      // unchanged.
      Assert.Equal(new Color(0, 1, 0, 0), t.glowColor);
      t.faceAlpha = 0.25f;
      // Changing faceAlpha touches only the alpha of the face colour.
      Assert.Equal(new Color(1, 0, 0, 0.25f), mesh.fontMaterial.GetColor("_FaceColor"));
    }
  }
}
