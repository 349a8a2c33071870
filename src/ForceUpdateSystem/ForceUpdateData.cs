/*
 * Serialized form of the force-update settings: per-platform download links and the lowest
 * supported app version.
 */
using Interfaces;

namespace ForceUpdateSystem {
[System.Serializable]
public class ForceUpdateData : SerializedData {

	#region Public Properties

    public string downloadUrlAndroid;
    public string downloadUrlIOS;
    public string minSupportedVersion;
	#endregion
}
}
