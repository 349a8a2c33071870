/// <summary>
/// A component on the root of a pooled prefab instance. PoolManager runs these hooks on every
/// PooledBehavior of the instance's root object.
/// </summary>
public class PooledBehavior : Behavior {
    #region Pool Events

    /// <summary>
    /// Runs once per instance, right after it is created, before its first OnSpawn.
    /// </summary>
    public virtual void OnFirstSpawn () {}

    /// <summary>
    /// Runs on every spawn, once the instance is active and attached.
    /// </summary>
    public virtual void OnSpawn () {}

    /// <summary>
    /// Runs inside PoolManager.Reclaim while the instance is still active, before it is put away.
    /// </summary>
    public virtual void OnReclaim () {}

    #endregion
}
