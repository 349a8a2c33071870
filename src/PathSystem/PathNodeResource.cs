/*
 * A serializable resource for a path node whose only persisted field is its id, copied to and from
 * a PathNodeData record. Loading from an asset also reads it as PathNodeData.
 */
using AssetSystem;
using ResourceSystem;
using Interfaces;

namespace PathSystem
{
public class PathNodeResource : SerializableResource
{

  protected override void DeserializeFromAsset( Asset asset )
  {
    DeserializeFromAsset<PathNodeData>(asset);
  }

  public override void Deserialize( SerializedData rawData )
  {
    var data = rawData as PathNodeData;

    id = data.id;
  }

  public override SerializedData Serialize()
  {
    var data = new PathNodeData();

    data.id = id;

    return data;
  }

}


public class PathNodeData : SerializedData
{
  public string id;
}

}
