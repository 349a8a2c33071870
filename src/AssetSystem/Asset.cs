namespace AssetSystem {
/// <summary>
/// One loaded asset; contents holds the raw payload, a string for "json" and other text assets.
/// </summary>
public class Asset {

    #region Public Properties

    public string id { get; protected set; }
    public string type { get; protected set; }
    public object contents { get; protected set; }
    #endregion

    #region Constructor

    public Asset (string id, string type, object contents) {
        this.id = id;
        this.type = type;
        this.contents = contents;
    }
    #endregion
}
}
