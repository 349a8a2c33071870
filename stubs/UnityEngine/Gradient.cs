// Stand-in for UnityEngine (Unity engine): Gradient with colour and alpha keys.
using System;

namespace UnityEngine
{
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient
    {
        GradientColorKey[] _colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] _alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        // Reading gives a copy, as in Unity: change it and pass it to SetKeys.
        public GradientColorKey[] colorKeys { get => (GradientColorKey[])_colorKeys.Clone(); set => SetKeys(value, _alphaKeys); }
        public GradientAlphaKey[] alphaKeys { get => (GradientAlphaKey[])_alphaKeys.Clone(); set => SetKeys(_colorKeys, value); }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            _colorKeys = (GradientColorKey[])colorKeys.Clone();
            _alphaKeys = (GradientAlphaKey[])alphaKeys.Clone();
            Array.Sort(_colorKeys, (a, b) => a.time.CompareTo(b.time));
            Array.Sort(_alphaKeys, (a, b) => a.time.CompareTo(b.time));
        }

        public Color Evaluate(float time)
        {
            var c = Sample(_colorKeys.Length, i => _colorKeys[i].time, i => _colorKeys[i].color, time, Color.white);
            var a = Sample(_alphaKeys.Length, i => _alphaKeys[i].time, i => new Color(0f, 0f, 0f, _alphaKeys[i].alpha), time, Color.white);
            return new Color(c.r, c.g, c.b, a.a);
        }

        static Color Sample(int n, Func<int, float> t, Func<int, Color> v, float time, Color none)
        {
            if (n == 0) return none;
            if (time <= t(0)) return v(0);
            for (int i = 1; i < n; i++)
                if (time <= t(i)) return Color.Lerp(v(i - 1), v(i), t(i) > t(i - 1) ? (time - t(i - 1)) / (t(i) - t(i - 1)) : 1f);
            return v(n - 1);
        }
    }
}
