/*
 * Lists each variant test that VariantManager knows as a pooled VariantTestUI row under this
 * object. The rows are rebuilt from scratch on each owner spawn and reclaimed on owner reclaim.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DebugSystem {
public class ConfigVariantsUI : Behavior {

    #region Private Properties

    protected List<VariantTestUI> _testUIs = new List<VariantTestUI>();
    #endregion

    #region Methods	

    public void OnOwnerSpawn () {
        Refresh();

    }
    public void OnOwnerReclaim () {
        ClearTests();
    }

    protected void Refresh () {
        // Clearing first keeps a second spawn from leaving duplicate rows.
        ClearTests();

        foreach(var testData in VariantSystem.VariantManager.instance.tests) {
            var testUI = PoolManager.instance.SpawnAndAttach<VariantTestUI>("Debug/Config/Variants/VariantTestUI", gameObject);
            testUI.data = testData;
            _testUIs.Add(testUI);
        }
    }

    protected void ClearTests () {
        foreach(var testUI in _testUIs) {
            PoolManager.instance.Reclaim(testUI);
        }
        _testUIs.Clear();
    }
    #endregion
}
}
