/*
 * Forwards this pooled window's spawn and reclaim to its variants list, which rebuilds its rows on
 * spawn and returns them to the pool on reclaim.
 */
using UnityEngine;

namespace DebugSystem {
public class ConfigUI : PooledBehavior {
    #region Private Properties

    [SerializeField, NotNull] protected ConfigVariantsUI _variantsUI = null;
    #endregion

    #region Methods	

    public override void OnSpawn () {
        base.OnSpawn();
        _variantsUI.OnOwnerSpawn();
    }

    public override void OnReclaim () {
        base.OnReclaim();
        _variantsUI.OnOwnerReclaim();
    }
    #endregion
}
}
