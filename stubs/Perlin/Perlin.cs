// Stand-in for the Perlin noise class (global Perlin): classic gradient noise in 1, 2 and 3 dimensions, roughly -1..1.
using System;

public static class Perlin
{
    static readonly int[] _perm = Permutation(20240917u);

    static readonly float[,] _grad3 =
    {
        { 1, 1, 0 }, { -1, 1, 0 }, { 1, -1, 0 }, { -1, -1, 0 },
        { 1, 0, 1 }, { -1, 0, 1 }, { 1, 0, -1 }, { -1, 0, -1 },
        { 0, 1, 1 }, { 0, -1, 1 }, { 0, 1, -1 }, { 0, -1, -1 },
    };

    public static float Noise(float x)
    {
        int xi = (int)MathF.Floor(x);
        float xf = x - xi;
        // Gradients of +-1 give at most 0.5 between lattice points, hence the factor 2.
        return 2 * Lerp(Grad(Hash(xi), xf), Grad(Hash(xi + 1), xf - 1), Fade(xf));
    }

    public static float Noise(float x, float y)
    {
        int xi = (int)MathF.Floor(x), yi = (int)MathF.Floor(y);
        float xf = x - xi, yf = y - yi, u = Fade(xf);
        float a = Lerp(Grad(Hash(xi, yi), xf, yf), Grad(Hash(xi + 1, yi), xf - 1, yf), u);
        float b = Lerp(Grad(Hash(xi, yi + 1), xf, yf - 1), Grad(Hash(xi + 1, yi + 1), xf - 1, yf - 1), u);
        return Lerp(a, b, Fade(yf));
    }

    public static float Noise(float x, float y, float z)
    {
        int xi = (int)MathF.Floor(x), yi = (int)MathF.Floor(y), zi = (int)MathF.Floor(z);
        float xf = x - xi, yf = y - yi, zf = z - zi, u = Fade(xf), v = Fade(yf);
        float a0 = Lerp(Grad(Hash(xi, yi, zi), xf, yf, zf), Grad(Hash(xi + 1, yi, zi), xf - 1, yf, zf), u);
        float b0 = Lerp(Grad(Hash(xi, yi + 1, zi), xf, yf - 1, zf), Grad(Hash(xi + 1, yi + 1, zi), xf - 1, yf - 1, zf), u);
        float a1 = Lerp(Grad(Hash(xi, yi, zi + 1), xf, yf, zf - 1), Grad(Hash(xi + 1, yi, zi + 1), xf - 1, yf, zf - 1), u);
        float b1 = Lerp(Grad(Hash(xi, yi + 1, zi + 1), xf, yf - 1, zf - 1), Grad(Hash(xi + 1, yi + 1, zi + 1), xf - 1, yf - 1, zf - 1), u);
        return Lerp(Lerp(a0, b0, v), Lerp(a1, b1, v), Fade(zf));
    }

    // A fixed shuffle of 0..255, made by Fisher-Yates from a seeded linear congruential generator.
    static int[] Permutation(uint seed)
    {
        var p = new int[256];
        for (int i = 0; i < 256; i++) p[i] = i;
        for (int i = 255; i > 0; i--)
        {
            seed = seed * 1664525u + 1013904223u;
            int j = (int)((seed >> 8) % (uint)(i + 1));
            (p[i], p[j]) = (p[j], p[i]);
        }
        return p;
    }

    static int Hash(int x) { return _perm[x & 255]; }
    static int Hash(int x, int y) { return _perm[(Hash(x) + y) & 255]; }
    static int Hash(int x, int y, int z) { return _perm[(Hash(x, y) + z) & 255]; }

    static float Fade(float t) { return t * t * t * (t * (t * 6 - 15) + 10); }
    static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

    static float Grad(int h, float x) { return (h & 1) == 0 ? x : -x; }

    static float Grad(int h, float x, float y)
    {
        switch (h & 7)
        {
            case 0: return x + y;
            case 1: return -x + y;
            case 2: return x - y;
            case 3: return -x - y;
            case 4: return x;
            case 5: return -x;
            case 6: return y;
            default: return -y;
        }
    }

    static float Grad(int h, float x, float y, float z)
    {
        int i = h % 12;
        return _grad3[i, 0] * x + _grad3[i, 1] * y + _grad3[i, 2] * z;
    }
}
