using System;
using System.Collections.Generic;

namespace VariantSystem {
/// <summary>
/// The A/B tests, loaded from the "variants" JSON asset (a list of tests), and the variant active in
/// each running test. No test runs until SetVariant.
/// </summary>
public class VariantManager : Singleton<VariantManager> {

    #region Public Properties

    public static string testsAssetId = "variants";

    public List<TestData> tests { get { return _tests; } }
    #endregion

    #region Private Properties

    protected List<TestData> _tests = new List<TestData>();
    protected Dictionary<string, string> _activeVariants = new Dictionary<string, string>();
    #endregion

    #region Public Methods

    /// <summary>
    /// Returns the active variant's id, or null when the test is not running.
    /// </summary>
    public string GetVariant (string testId) {
        string variantId;
        return _activeVariants.TryGetValue(testId, out variantId) ? variantId : null;
    }

    public void SetVariant (string testId, string variantId) {
        _activeVariants[testId] = variantId;
    }

    public void StopTest (string testId) {
        _activeVariants.Remove(testId);
    }
    #endregion

    #region Protected Methods

    protected override void AwakeBehavior () {
        base.AwakeBehavior();

        AssetSystem.AssetManager.instance.Require(testsAssetId, "json").Then(
            delegate(AssetSystem.Asset response) {
                _tests = SerializationE.FromJson<List<TestData>>(response.contents as string);
            }).Catch(
            delegate(Exception error) {
                LogE.Error(this, "Could not get tests for Variant system. Asset system returned error: " + error);
            });
    }
    #endregion
}
}
