/*
 * Resource form of the force-update settings, converted to and from ForceUpdateData field by
 * field. DeserializeFromAsset hands the asset to the base class's generic helper, typed as
 * ForceUpdateData.
 */
using AssetSystem;
using Interfaces;
using UnityEngine;

namespace ForceUpdateSystem {
public class ForceUpdateResource : ResourceSystem.SerializableResource {

    #region Public Properties

    public string downloadUrlAndroid { get; set; }
    public string downloadUrlIOS { get; set; }
    public string minSupportedVersion { get; set; }
    #endregion

    #region Constructor & Destructor

    public ForceUpdateResource (ForceUpdateData data) {
        Deserialize(data);
    }

    /// <summary>
    /// Leaves all fields null until a Deserialize call fills them.
    /// </summary>
    public ForceUpdateResource () {
    }
    #endregion
    #region Methods
    protected override void DeserializeFromAsset (Asset asset) {
        this.DeserializeFromAsset<ForceUpdateData>(asset);
    }

    public override SerializedData Serialize () {
        // A new data object is built each time, so changing it does not affect this resource.
        var data = new ForceUpdateData();
        data.downloadUrlAndroid = downloadUrlAndroid;
        data.downloadUrlIOS = downloadUrlIOS;
        data.minSupportedVersion = minSupportedVersion;
        return data;
    }

    public override void Deserialize (SerializedData rawData) {
        var data = rawData.Cast<ForceUpdateData>();
        downloadUrlAndroid = data.downloadUrlAndroid;
        downloadUrlIOS = data.downloadUrlIOS;
        minSupportedVersion = data.minSupportedVersion;
    }
    #endregion
}
}
