namespace AssetSystem {
/// <summary>
/// A place assets can be read from; Load returns null when the source does not hold the asset.
/// </summary>
public interface IAssetSource {
    Asset Load (string id, string type);
}
}
