// The host's part for the tests: what a scene and the player do, on the engine stand-in.
using UnityEngine;
using UserInterface;
using UserInterface.Examples;

namespace Games.Tests {
  public static class Host {
    /// <summary>
    /// A fresh engine with the project's asset source registered, as the Startup object of a scene does.
    /// </summary>
    public static void Start () {
      Engine.Reset();
      new GameObject("Startup").AddComponent<Startup>();
    }

    /// <summary>
    /// A fresh engine holding the UI scene of the example (camera, UIManager and its parts).
    /// </summary>
    public static UIManager StartUI () {
      Engine.Reset();
      return Program.BuildUI();
    }

    public static void Set (object target, string field, object value) => Program.Set(target, field, value);

    public static T Get<T> (object target, string field) => (T)Program.Field(target, field).GetValue(target);

    /// <summary>
    /// An object that stays inactive until the test has wired it and calls SetActive(true).
    /// </summary>
    public static GameObject Inactive (string name, Transform parent = null) {
      var gameObject = new GameObject(name);
      gameObject.SetActive(false);
      if (parent != null) gameObject.transform.SetParent(parent);
      return gameObject;
    }

    /// <summary>
    /// Clicks the Button on a child of |root|, as a press on it would.
    /// </summary>
    public static void Click (Component root, string child) => root.transform.Find(child).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();

    /// <summary>
    /// One finger down for a frame and up on the next, at a screen point.
    /// </summary>
    public static void Tap (Vector2 point) {
      Input.SetTouches(new Touch { fingerId = 0, position = point, phase = TouchPhase.Began });
      Engine.Frame();
      Input.SetTouches(new Touch { fingerId = 0, position = point, phase = TouchPhase.Ended });
      Engine.Frame();
    }

    public static void TapWorld (Vector3 position) => Tap(Camera.main.WorldToScreenPoint(position));

    /// <summary>
    /// One finger moved from one screen point to another over some frames, then lifted.
    /// </summary>
    public static void Drag (Vector2 from, Vector2 to, int frames = 10) {
      Input.SetTouches(new Touch { fingerId = 0, position = from, phase = TouchPhase.Began });
      Engine.Frame();
      for (var i = 1; i <= frames; i++) {
        Input.SetTouches(new Touch { fingerId = 0, position = Vector2.Lerp(from, to, (float)i / frames), phase = TouchPhase.Moved });
        Engine.Frame();
      }
      Input.SetTouches(new Touch { fingerId = 0, position = to, phase = TouchPhase.Ended });
      Engine.Frame();
    }
  }
}
