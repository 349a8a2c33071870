using System;
using System.Collections.Generic;
using System.Linq;
using ConfigSystem;
using DebugSystem;
using DemoTouches;
using EndlessSystem;
using FootageSystem;
using UnityEngine;
using UnityEngine.UI;
using UserInterface_Old;
using VariantSystem;
using Xunit;
using Mode = FootageSystem.FootageManager.CaptureMode;

namespace Games.Tests {
  public class DebugTests {
    /// <summary>
    /// Logs each call as "+start,end" or "-start,end". Invariant formatting keeps the expected
    /// strings, such as "--Infinity,Infinity", independent of the current culture's number format.
    /// </summary>
    public class Generator : MonoBehaviour, IEndlessGenerator {
      public List<string> log = new List<string>();
      public void CreateElementsInRange (float start, float end) => log.Add(FormattableString.Invariant($"+{start},{end}"));
      public void DestroyElementsInRange (float start, float end) => log.Add(FormattableString.Invariant($"-{start},{end}"));
    }

    /// <summary>
    /// All fingers sit at y 200. Only the phase and, when given, x differ between calls.
    /// </summary>
    static Touch Finger (int id, TouchPhase phase, float x = 100) => new Touch { fingerId = id, position = new Vector2(x, 200), phase = phase };

    /// <summary>
    /// The canvas is set while the object is inactive, so it is in place when the manager wakes on
    /// SetActive.
    /// </summary>
    static DemoTouchesManager Demo () {
      var go = Host.Inactive("Demo");
      var manager = go.AddComponent<DemoTouchesManager>();
      Host.Set(manager, "_canvas", new GameObject("Canvas").AddComponent<Canvas>());
      go.SetActive(true);
      return manager;
    }

    // D key and a four-finger lift open DebugUI; its buttons open ConfigUI, CustomControlsUI (closed by its close button) and set the language from config.
    [Fact]
    public void Debug_GestureOpensWindowsAndLanguage () {
      Host.Start();
      // Starts in English, so French at the end can only come from the button.
      I2.Loc.LocalizationManager.CurrentLanguage = "English";
      DebugManager.instance.EnsureAwoken();
      Input.PressKey(KeyCode.D);
      Engine.Frame();
      var main = Assert.Single(UnityEngine.Object.FindObjectsOfType<DebugUI>());
      Assert.Same(UIManager.instance.transform, main.transform.parent);
      // Three fingers with one lifting is not the gesture, so the count stays at one.
      Input.SetTouches(Finger(0, TouchPhase.Stationary), Finger(1, TouchPhase.Stationary), Finger(2, TouchPhase.Ended));
      Engine.Frame();
      Assert.Single(UnityEngine.Object.FindObjectsOfType<DebugUI>());
      // Four fingers with one lifting opens another DebugUI even though one is already open, so
      // two exist.
      Input.SetTouches(Finger(0, TouchPhase.Stationary), Finger(1, TouchPhase.Stationary), Finger(2, TouchPhase.Stationary), Finger(3, TouchPhase.Ended));
      Engine.Frame();
      Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<DebugUI>().Length);
      Host.Click(main, "ConfigButton");
      Assert.Single(UnityEngine.Object.FindObjectsOfType<ConfigUI>());
      Host.Click(main, "CustomControlsButton");
      var custom = Assert.Single(UnityEngine.Object.FindObjectsOfType<UIWindow>(), w => w.name.StartsWith("CustomControlsUI"));
      Host.Click(custom, "CloseButton");
      Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<UIWindow>(), w => w.name.StartsWith("CustomControlsUI"));
      // The override is added before the click, so the language button picks it up from config.
      ConfigManager.instance.AddOverrides(new ConfigData { strings = new Dictionary<string, string> { ["settings.languageOverride"] = "French" } });
      Host.Click(main, "LanguageButton");
      Assert.Equal("French", I2.Loc.LocalizationManager.CurrentLanguage);
    }

    // One row per test; a running test keeps its variant when shown; checkbox and dropdown set/stop; reopening does not duplicate rows.
    [Fact]
    public void Debug_ConfigRowsSetAndStopVariants () {
      Host.Start();
      var variants = VariantManager.instance;
      // Set before the window opens, so the row must show the running variant rather than reset
      // it.
      variants.SetVariant("map.theme", "map.theme.night");
      var window = UIManager.instance.CreateAndShowWindow("Debug/ConfigUI");
      Engine.Frame();
      var rows = UnityEngine.Object.FindObjectsOfType<VariantTestUI>();
      Assert.Equal(variants.tests.Select(t => t.id), rows.Select(r => r.testId));
      Assert.Equal("map.theme.night", variants.GetVariant("map.theme"));
      // Rows follow the order of variants.tests, checked above, so index 2 is the map.theme row.
      Assert.Equal("map.theme.night", rows[2].selectedVariantId);
      var row = rows[0];
      var toggle = row.GetComponentInChildren<Toggle>();
      var button = row.GetComponentInChildren<MaterialUI.MaterialButton>();
      // The first test starts stopped: its toggle is off and its button is disabled.
      Assert.False(toggle.isOn || button.interactable);
      // Checking the box starts the test on its first variant.
      toggle.isOn = true;
      Assert.Equal("onboarding.flow.short", variants.GetVariant("onboarding.flow"));
      row.GetComponentInChildren<MaterialUI.MaterialDropdown>().Select(1, true);
      Engine.Frame();
      Assert.Equal("onboarding.flow.long", variants.GetVariant("onboarding.flow"));
      Assert.True(button.interactable);
      // Unchecking stops the test, so it has no variant at all.
      toggle.isOn = false;
      Assert.Null(variants.GetVariant("onboarding.flow"));
      window.Close();
      Assert.Empty(UnityEngine.Object.FindObjectsOfType<VariantTestUI>());
      // Reopening builds one row per test again: three, not six.
      UIManager.instance.CreateAndShowWindow("Debug/ConfigUI");
      Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<VariantTestUI>().Length);
      Assert.DoesNotContain(Debug.logs, l => l.StartsWith("Error"));
    }

    // FPSMonitor samples every 2 s of unscaled time, keeping max and running average (timeScale 0 does not stall it).
    [Fact]
    public void Debug_FPSMonitorMeasures () {
      Engine.Reset();
      var fps = new GameObject("FPS").AddComponent<FPSMonitor>();
      // The extra 0.01 s past 2 s makes sure the first sample is taken. Frames run at 60 per
      // second here.
      Engine.RunFor(2.01f);
      Assert.Equal(60f, fps.FPS, 0);
      // Sampling must run on unscaled time, since scaled time stands still from here on.
      Time.timeScale = 0;
      // Frames of 1/30 s for over 2 s give a second sample of 30.
      Engine.RunFor(2.1f, 1f / 30);
      Assert.Equal(30f, fps.FPS, 0);
      Assert.Equal(60f, fps.maxFPS, 0);
      // The average of the two samples is (60 + 30) / 2 = 45. Precision 0 compares whole numbers.
      Assert.Equal(45f, fps.avgFPS, 0);
    }

    // Forced on by config, a marker drops on a finger, follows it, lifts when it ends and returns to the pool.
    [Fact]
    public void DemoTouches_MarkerFollowsFingerWhenForced () {
      Host.Start();
      // Config forces markers on without setting isEnabled.
      ConfigManager.instance.AddOverrides(new ConfigData { bools = new Dictionary<string, bool> { ["demoPointer.forceEnabled"] = true } });
      Demo();
      Input.SetTouches(Finger(0, TouchPhase.Began));
      // 0.3 s lets the marker finish dropping to full scale.
      Engine.RunFor(0.3f);
      var pointer = Assert.Single(UnityEngine.Object.FindObjectsOfType<DemoPointer>());
      Assert.Equal(Vector3.one, pointer.transform.localScale);
      Input.SetTouches(Finger(0, TouchPhase.Moved, 300));
      Engine.Frame();
      Assert.Equal(new Vector2(300, 200), pointer.position);
      Input.SetTouches(Finger(0, TouchPhase.Ended, 300));
      Engine.Frame();
      // Right after the finger ends, the marker is still lifting, so it is still active.
      Assert.True(pointer.gameObject.activeSelf);
      Engine.RunFor(0.3f);
      // Once lifted, it is deactivated for reuse rather than destroyed.
      Assert.False(pointer.gameObject.activeSelf);
    }

    // No markers unless enabled; turning markers off mid-touch lifts and reclaims them.
    [Fact]
    public void DemoTouches_OffUnlessEnabled () {
      Host.Start();
      var demo = Demo();
      Input.SetTouches(Finger(0, TouchPhase.Began));
      Engine.Frame();
      // Touches are ignored while markers are off.
      Assert.Empty(UnityEngine.Object.FindObjectsOfType<DemoPointer>());
      demo.isEnabled = true;
      // Only finger 1 begins after enabling. Finger 0 was already down and gets no marker, hence a
      // single marker.
      Input.SetTouches(Finger(1, TouchPhase.Began), Finger(0, TouchPhase.Moved));
      Engine.Frame();
      var pointer = Assert.Single(UnityEngine.Object.FindObjectsOfType<DemoPointer>());
      demo.isEnabled = false;
      Engine.RunFor(0.3f);
      Assert.False(pointer.gameObject.activeSelf);
    }

    // Moving the window creates/destroys the strips entered/left on the generator (a jump past it: all old, only new); OnOwnerReclaim clears all; no generator logs.
    [Fact]
    public void Endless_WindowAsksGenerator () {
      Engine.Reset();
      var go = new GameObject("Endless");
      var generator = go.AddComponent<Generator>();
      var watcher = go.AddComponent<EndlessWatcher>();
      // The window is [position - 2, position + 10].
      watcher.windowRadiusAhead = 10;
      watcher.windowRadiusBehind = 2;
      // At 0 the window [-2, 10] is created in two parts, [-2, 0] and [0, 10].
      watcher.position = 0;
      // At 5 the window is [3, 15]: [-2, 3] leaves and [10, 15] enters.
      watcher.position = 5;
      // Back at 1 the window is [-1, 11]: [-1, 3] enters and [11, 15] leaves.
      watcher.position = 1;
      // At 40 the new window [38, 50] does not overlap [-1, 11], so the old window is destroyed
      // whole and the new one created whole.
      watcher.position = 40;
      Assert.Equal(new Vector2(38, 50), watcher.currentWindow);
      Assert.Equal(new[] { "+-2,0", "+0,10", "--2,3", "+10,15", "+-1,3", "-11,15", "--1,11", "+38,50" }, generator.log);
      generator.log.Clear();
      // Reclaim destroys one infinite range, then rebuilds the window as at position 0.
      watcher.OnOwnerReclaim();
      Assert.Equal(new[] { "--Infinity,Infinity", "+-2,0", "+0,10" }, generator.log);
      // A watcher with no generator beside it must log an error.
      new GameObject("Bare").AddComponent<EndlessWatcher>();
      Assert.Contains(Debug.logs, l => l.StartsWith("Error") && l.Contains("No generator"));
    }

    // S and P toggle their modes and switch across; paused mode stops time and audio, and leaving it restores both.
    [Fact]
    public void Footage_KeysToggleCaptureModes () {
      Host.Start();
      var footage = FootageManager.instance;
      var previous = new List<Mode>();
      // The event passes the mode being left, so previous lags seen by one step.
      footage.OnCaptureModeChanged += previous.Add;
      try {
        var seen = new List<(Mode, float, bool)>();
        foreach (var key in new[] { KeyCode.S, KeyCode.P, KeyCode.S, KeyCode.S, KeyCode.P, KeyCode.P }) {
          Input.PressKey(key);
          Engine.Frame();
          seen.Add((footage.captureMode, Time.timeScale, AudioListener.pause));
        }
        // Each key switches to its own mode from the other mode, and returns to None when its own
        // mode is already active.
        Assert.Equal(new[] { (Mode.Screenshot, 1f, false), (Mode.PausedScreenshot, 0f, true), (Mode.Screenshot, 1f, false),
          (Mode.None, 1f, false), (Mode.PausedScreenshot, 0f, true), (Mode.None, 1f, false) }, seen);
        Assert.Equal(new[] { Mode.None, Mode.Screenshot, Mode.PausedScreenshot, Mode.Screenshot, Mode.None, Mode.PausedScreenshot }, previous);
      } finally {
        // Restores the globals even on failure, or later tests would run with time stopped and
        // audio paused.
        AudioListener.pause = false;
        Time.timeScale = 1;
      }
    }
  }
}
