using UnityEngine;

namespace PathSystem
{

/// <summary>
/// The tappable part of a node; PathInput finds this from the hit collider to reach the node.
/// </summary>
public class PathNodeOverlay : PooledBehavior
{

  [SerializeField, NotNull] protected BoxCollider _collider;

  public PathNode node { get; protected set; }

  public virtual void Initialize( PathNode node )
  {
    this.node = node;
  }

  public virtual void OnOwnerDataChanged()
  {
  }

  // Keeps the overlay on its node, which PathManager positions after the node's index is set.
  protected void LateUpdate()
  {
    transform.position = node.transform.position;
  }

}

}
