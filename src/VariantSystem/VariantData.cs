using Interfaces;

namespace VariantSystem {
/// <summary>
/// One variant of an A/B test.
/// </summary>
[System.Serializable]
public class VariantData : SerializedData {

    #region Public Properties

    public string id;
    public string name;
    #endregion
}
}
