using System;
using System.Collections.Generic;
using System.Linq;
using AssetSystem;
using RSG;

namespace ResourceSystem {
/// <summary>
/// Builds resources from the "json" assets of the same id.
/// </summary>
public class ResourceManager : Singleton<ResourceManager> {

    #region Public Methods

    /// <summary>
    /// Rejects when the asset is missing or cannot be read as the resource's data.
    /// </summary>
    public IPromise<T> Load<T> (string id) where T : SerializableResource, new() {
        var promise = new Promise<T>();

        AssetManager.instance.Require(id, "json")
            .Then(delegate(Asset asset) {
                var resource = new T();
                resource.id = id;
                try {
                    resource.LoadFromAsset(asset);
                }
                catch (Exception error) {
                    promise.Reject(error);
                    return;
                }
                promise.Resolve(resource);
            })
            .Catch(delegate(Exception error) {
                promise.Reject(error);
            });

        return promise;
    }

    /// <summary>
    /// Resolves with the resources in the order of ids; rejects if any one fails.
    /// </summary>
    public IPromise<IEnumerable<T>> LoadAll<T> (IEnumerable<string> ids) where T : SerializableResource, new() {
        return Promise<T>.All(ids.Select(id => Load<T>(id)));
    }
    #endregion
}
}
