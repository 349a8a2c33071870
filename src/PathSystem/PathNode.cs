/*
 * A pooled path entry that holds its resource and owns an overlay. Initialize spawns the overlay
 * from the pool on PathManager's overlay canvas, and OnReclaim returns it. Setting index notifies
 * that overlay, so Initialize has to run before the index is set.
 */
namespace PathSystem
{

public class PathNode : PooledBehavior
{

  protected int _index;
  protected PathNodeOverlay _overlay;

  public int index
  {
    get { return _index; }
    set { _index = value; _overlay.OnOwnerDataChanged(); }
  }

  public PathNodeResource resource { get; protected set; }

  public void Initialize( PathNodeResource resource )
  {
    this.resource = resource;
    SpawnOverlay();
  }

  public virtual void Select()
  {
  }

  public override void OnReclaim()
  {
    base.OnReclaim();
    ReclaimOverlay();
  }

  protected virtual void SpawnOverlay()
  {
    _overlay = PoolManager.instance.SpawnAndAttach<PathNodeOverlay>("Path/NodeOverlay", PathManager.instance.overlayCanvas.gameObject);
    _overlay.Initialize(this);
  }

  protected virtual void ReclaimOverlay()
  {
    PoolManager.instance.Reclaim(_overlay);
    _overlay = null;
  }

}

}
