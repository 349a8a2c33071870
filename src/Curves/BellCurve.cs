/*
 * A bell-shaped curve that peaks at 1 at center and widens as scale grows.
 */
namespace Curves {
public class BellCurve : Curve {
    public float center { get; protected set; }
    public float scale { get; protected set; }

    public BellCurve(float center, float scale) {
        this.center = center;
        this.scale = scale;
    }

    public override float At(float x) {
        float normalizedX = x - center;
        // The value is exp(-(x-center)^2 / (0.2*scale)); for example, center 0 and scale 5 give a
        // divisor of 1, so At(1) = exp(-1) ≈ 0.37.
        float variance = 0.2f*scale;
        return UnityEngine.Mathf.Exp(-UnityEngine.Mathf.Pow(normalizedX, 2f)/variance);
    }
}
}
