using Interfaces;

namespace AudioSystem {
/// <summary>
/// Serialized form of an audio resource; length is in seconds.
/// </summary>
[System.Serializable]
public class AudioResourceData : SerializedData {

    #region Public Properties

    public float length;
    #endregion
}
}
