namespace Curves {
/// <summary>
/// A one-dimensional function evaluated through At.
/// </summary>
public abstract class Curve {

    #region Methods

    /// <summary>
    /// Computes f(x)
    /// </summary>
    /// <returns>The value of the curve at `x`.</returns>
    public abstract float At(float x);
    #endregion
}
}
