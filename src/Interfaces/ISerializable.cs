namespace Interfaces {
    /// <summary>
    /// An object whose state can be written to and restored from a SerializedData.
    /// </summary>
    public interface ISerializable {
        SerializedData Serialize();
        void Deserialize(SerializedData data);
    }
}
