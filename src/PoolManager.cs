using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns instances of prefabs loaded from Resources by id and keeps reclaimed instances, inactive
/// under this object, for the next spawn of the same id.
/// </summary>
public class PoolManager : Singleton<PoolManager> {
    #region Variables

    /// <summary>
    /// Reclaimed instances waiting to be spawned again, by prefab id.
    /// </summary>
    protected Dictionary<string, List<GameObject>> _free = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// The prefab id of every instance this pool created.
    /// </summary>
    protected Dictionary<GameObject, string> _prefabIds = new Dictionary<GameObject, string>();

    #endregion
    #region Public Methods

    /// <summary>
    /// Spawns an instance at the scene root. |worldPositionStays| is passed to Transform.SetParent:
    /// true keeps the instance's world placement, false its local one.
    /// </summary>
    public T Spawn<T> (string prefabId, bool worldPositionStays = false) where T : PooledBehavior {
        return SpawnAndAttach<T>(prefabId, null, worldPositionStays);
    }

    /// <summary>
    /// Spawns an instance as a child of |parent| (the scene root when null) and returns the T on
    /// its root object, or null when the prefab cannot be loaded.
    /// </summary>
    public T SpawnAndAttach<T> (string prefabId, GameObject parent, bool worldPositionStays = false) where T : PooledBehavior {
        Transform parentTransform = parent != null ? parent.transform : null;
        List<GameObject> free = FreeInstances(prefabId);
        GameObject instance;

        if (free.Count > 0) {
            instance = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
            // Attached before activation, so OnEnable already sees the new parent.
            instance.transform.SetParent(parentTransform, worldPositionStays);
            instance.SetActive(true);
        } else {
            GameObject prefab = LoadPrefab(prefabId);
            if (prefab == null) {
                return null;
            }
            instance = Object.Instantiate(prefab);
            _prefabIds[instance] = prefabId;
            instance.transform.SetParent(parentTransform, worldPositionStays);
            foreach (PooledBehavior behavior in instance.GetComponents<PooledBehavior>()) {
                behavior.OnFirstSpawn();
            }
        }

        foreach (PooledBehavior behavior in instance.GetComponents<PooledBehavior>()) {
            behavior.OnSpawn();
        }
        return instance.GetComponent<T>();
    }

    /// <summary>
    /// Returns the instance |behavior| sits on to the pool. OnReclaim runs on each PooledBehavior of
    /// that object before this returns; the object is then deactivated and kept under this one.
    /// </summary>
    public void Reclaim (PooledBehavior behavior) {
        GameObject instance = behavior.gameObject;
        foreach (PooledBehavior pooled in instance.GetComponents<PooledBehavior>()) {
            pooled.OnReclaim();
        }
        instance.SetActive(false);
        instance.transform.SetParent(transform, false);
        // Only instances this pool built from a prefab are handed out again.
        string prefabId;
        if (_prefabIds.TryGetValue(instance, out prefabId)) {
            FreeInstances(prefabId).Add(instance);
        }
    }

    #endregion
    #region Internal

    protected List<GameObject> FreeInstances (string prefabId) {
        List<GameObject> free;
        if (!_free.TryGetValue(prefabId, out free)) {
            free = new List<GameObject>();
            _free[prefabId] = free;
        }
        return free;
    }

    protected GameObject LoadPrefab (string prefabId) {
        GameObject prefab = Resources.Load<GameObject>(prefabId);
        if (prefab == null) {
            LogE.ErrorFormat(this, "Could not load prefab with id: {0}.", prefabId);
        }
        return prefab;
    }

    #endregion
}
