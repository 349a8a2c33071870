/*
 * One row of the variant debug list for a single test. It shows the test's name and a dropdown of
 * its variants, mirrors each frame which variant VariantManager reports as active, and turns
 * checkbox and dropdown changes into SetVariant or StopTest calls. The data setter must run before
 * the first Update, because Update reads the test id from _data.
 */
using System;
using MaterialUI;
using UnityEngine;
using UnityEngine.UI;

namespace DebugSystem {
public class VariantTestUI : PooledBehavior {

    #region Private Properties

    [SerializeField, NotNull] protected MaterialCheckbox _enabledCheckbox   = null;
    [SerializeField, NotNull] protected MaterialDropdown _variantsDropdown  = null;
    [SerializeField, NotNull] protected MaterialButton _variantsDropdownButton  = null;
    [SerializeField, NotNull] protected Text _testText                      = null;

    protected VariantSystem.TestData _data;
    #endregion

    #region Public Properties

    public VariantSystem.TestData data {
        get { return _data; }
        set {
            _data = value;
            UpdateTestName();
            UpdateDropdownOptions();
        }
    }

    public string testId { get { return _data.id; } }
    public string selectedVariantId {
        // Relies on the dropdown options being built in the same order as _data.variants, so an
        // option index is also a variant index.
        get { return _data.variants[_variantsDropdown.currentlySelected].id; }
    }

    protected bool _active {
        set {
            _enabledCheckbox.toggle.isOn = value;
            _variantsDropdownButton.interactable = value;
        }
    }
    #endregion

    #region Protected Methods

    protected void Update () {
        UpdateActiveVariant();
    }

    protected void UpdateTestName () {
        _testText.text = _data.name.ToUpper();
    }

    protected void UpdateDropdownOptions () {
        OptionDataList datas = new OptionDataList();

        foreach(var variantData in _data.variants) {
            var dropData = new OptionData();
            dropData.text = variantData.name;
            datas.options.Add(dropData);
        }

        _variantsDropdown.optionDataList = datas;
        // Rebuilding the options resets the selection to the first variant.
        _variantsDropdown.Select(0, false);
    }

    protected void UpdateActiveVariant () {
        // A null variant means the test is not running, so the row shows unchecked and locked.
        // Otherwise the dropdown moves to the running variant's index, which FindIndex gives as -1
        // when no variant has that id.
        var variantId = VariantSystem.VariantManager.instance.GetVariant(testId);
        if (variantId == null) {
            _active = false;
            return;
        }

        var variantDataIndex = _data.variants.FindIndex(v => v.id == variantId);
        _variantsDropdown.currentlySelected = variantDataIndex;
        _active = true;
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Checking starts the test with whichever variant the dropdown shows; unchecking stops it.
    /// </summary>
    public void OnEnabledCheckboxChanged (bool value) {
        if (value) {
            VariantSystem.VariantManager.instance.SetVariant(testId, selectedVariantId);
        }
        else {
            VariantSystem.VariantManager.instance.StopTest(testId);
        }
    }

    public void OnVariantDropdownChanged (int selectedIndex) {
        VariantSystem.VariantManager.instance.SetVariant(testId, selectedVariantId);
    }
    #endregion
}
}
