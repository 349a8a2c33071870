using System;
using System.Collections.Generic;
using RSG;

namespace AssetSystem {
/// <summary>
/// Finds assets in the registered sources, in the order they were added. Loading is synchronous:
/// the promise Require returns is already settled.
/// </summary>
public class AssetManager : Singleton<AssetManager> {

    #region Private Properties

    protected List<IAssetSource> _sources = new List<IAssetSource>();
    #endregion

    #region Public Methods

    public void AddSource (IAssetSource source) {
        _sources.Add(source);
    }

    /// <summary>
    /// Resolves with the asset from the first source that holds it; rejects when none does.
    /// </summary>
    public IPromise<Asset> Require (string id, string type) {
        var promise = new Promise<Asset>();

        foreach (var source in _sources) {
            var asset = source.Load(id, type);
            if (asset != null) {
                promise.Resolve(asset);
                return promise;
            }
        }

        promise.Reject(new Exception(string.Format("Could not find asset with id: {0} and type: {1}", id, type)));
        return promise;
    }
    #endregion
}
}
