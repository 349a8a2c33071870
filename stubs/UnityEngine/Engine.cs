// Stand-in for UnityEngine (Unity engine): the host's frame loop and reset, and Time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        // Every live GameObject, in creation order.
        internal static readonly List<GameObject> _objects = new List<GameObject>();

        public static void Reset()
        {
            // OnDisable/OnDestroy may make new objects (a singleton asked for again): a few passes, then the rest just goes.
            for (int pass = 0; pass < 3 && _objects.Count > 0; pass++)
                foreach (var go in _objects.ToArray())
                {
                    if (!(go.transform._parent is null)) continue;
                    try { Object.DestroyImmediate(go); }
                    catch (Exception e) { Debug.LogError(e); }
                }
            foreach (var go in _objects)
            {
                go._destroyed = true;
                foreach (var c in go._components) c._destroyed = true;
            }
            _objects.Clear();
            DG.Tweening.DOTween.Clear();
            Lean.Touch.LeanTouch.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Application.Reset();
            Screen.width = 1920;
            Screen.height = 1080;
            Resources._cache.Clear();
            Debug.Clear();
        }

        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            Lean.Touch.LeanTouch.UpdateFingers();
            foreach (var c in Components())
                if (c._onEnabled && !c._started && !c._destroyed)
                {
                    c._started = true;
                    c.Send("Start");
                }
            Send("Update");
            DG.Tweening.DOTween.Step(Time.deltaTime, Time.unscaledDeltaTime);
            Send("LateUpdate");
            Send("OnGUI");
            Input.EndFrame();
        }

        public static void RunFor(float seconds, float deltaTime = 1f / 60f)
        {
            int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
            for (int i = 0; i < frames; i++) Frame(deltaTime);
        }

        static List<Component> Components()
        {
            var list = new List<Component>();
            foreach (var go in _objects.ToArray()) list.AddRange(go._components);
            return list;
        }

        // To started components that are still on.
        static void Send(string message)
        {
            foreach (var c in Components())
            {
                if (!c._started || !c._onEnabled || c._destroyed) continue;
                c.Send(message);
            }
        }
    }

    public static class Time
    {
        static double _time, _unscaledTime;

        public static float time => (float)_time;
        public static float unscaledTime => (float)_unscaledTime;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            // Not capped here, unlike Unity, which limits deltaTime to Time.maximumDeltaTime.
            deltaTime = dt * timeScale;
            _time += deltaTime;
            _unscaledTime += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            _time = _unscaledTime = 0;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
