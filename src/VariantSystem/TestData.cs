using System.Collections.Generic;
using Interfaces;

namespace VariantSystem {
/// <summary>
/// An A/B test and its variants.
/// </summary>
[System.Serializable]
public class TestData : SerializedData {

    #region Public Properties

    public string id;
    public string name;
    public List<VariantData> variants = new List<VariantData>();
    #endregion
}
}
