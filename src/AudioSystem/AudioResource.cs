using System;
using AssetSystem;
using Interfaces;
using ResourceSystem;

namespace AudioSystem {
/// <summary>
/// A sound to play; length is its duration in seconds.
/// </summary>
public class AudioResource : SerializableResource {

    #region Public Properties

    public float length { get; protected set; }
    #endregion

    #region Methods

    protected override void DeserializeFromAsset (Asset asset) {
        DeserializeFromAsset<AudioResourceData>(asset);
    }

    /// <summary>
    /// A subclass's data type is found by name, e.g. LoopResource pairs with LoopData in the same
    /// namespace, so subclasses get their own data type here. Without one it is AudioResourceData.
    /// </summary>
    protected AudioResourceData CreateData () {
        var type = GetType();
        var baseName = type.Name.EndsWith("Resource") ? type.Name.Substring(0, type.Name.Length - "Resource".Length) : type.Name;
        var dataType = type.Assembly.GetType(type.Namespace + "." + baseName + "Data");
        if (dataType == null || !typeof(AudioResourceData).IsAssignableFrom(dataType)) {
            return new AudioResourceData();
        }
        return (AudioResourceData)Activator.CreateInstance(dataType);
    }
    #endregion

    #region ISerializable

    public override SerializedData Serialize () {
        var data = CreateData();
        data.length = length;
        return data;
    }

    public override void Deserialize (SerializedData rawData) {
        var data = rawData.Cast<AudioResourceData>();
        length = data.length;
    }
    #endregion
}
}
