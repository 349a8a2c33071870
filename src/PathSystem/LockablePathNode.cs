/*
 * A path node with a lock state that starts as Locked, the enum's zero value, until Unlock sets it
 * to Unlocked.
 */
namespace PathSystem
{

public class LockablePathNode : PathNode
{

  public enum LockedState { Locked = 0, Unlocked = 1 }

  public LockedState lockedState { get; protected set; }

  public virtual void Unlock()
  {
    lockedState = LockedState.Unlocked;
  }

}

}
