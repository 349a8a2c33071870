using AssetSystem;
using Interfaces;

namespace ResourceSystem {
/// <summary>
/// A resource built from a data asset: ResourceManager creates it, sets its id and hands it the
/// asset, which the subclass reads as its own data type.
/// </summary>
public abstract class SerializableResource : ISerializable {

    #region Public Properties

    public string id { get; set; }
    #endregion

    #region Methods

    internal void LoadFromAsset (Asset asset) {
        DeserializeFromAsset(asset);
    }

    protected abstract void DeserializeFromAsset (Asset asset);

    /// <summary>
    /// Parses the asset's JSON text as TData and deserializes from it.
    /// </summary>
    protected void DeserializeFromAsset<TData> (Asset asset) where TData : SerializedData {
        Deserialize(SerializationE.FromJson<TData>(asset.contents as string));
    }
    #endregion

    #region ISerializable

    public abstract SerializedData Serialize ();
    public abstract void Deserialize (SerializedData data);
    #endregion
}
}
