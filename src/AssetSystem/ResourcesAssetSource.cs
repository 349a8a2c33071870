using UnityEngine;

namespace AssetSystem {
/// <summary>
/// Reads text assets from Resources, e.g. id "config.parameters" in folder "Assets" reads
/// Resources/Assets/config.parameters.json.
/// </summary>
public class ResourcesAssetSource : IAssetSource {

    #region Private Properties

    protected string _folder;
    #endregion

    #region Constructor

    public ResourcesAssetSource () {
    }

    public ResourcesAssetSource (string folder) {
        _folder = folder;
    }
    #endregion

    #region IAssetSource

    public Asset Load (string id, string type) {
        var path = string.IsNullOrEmpty(_folder) ? id : _folder + "/" + id;
        var textAsset = Resources.Load<TextAsset>(path);
        if (textAsset == null) return null;

        return new Asset(id, type, textAsset.text);
    }
    #endregion
}
}
