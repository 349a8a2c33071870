using UnityEngine;

namespace UserInterface_Old {

  /// <summary>
  /// Opens windows: each is spawned from the pool by its prefab id under this object, then shown.
  /// </summary>
  public class UIManager : Singleton<UIManager> {

    // Public

    public UIWindow CreateAndShowWindow(string id) {
      UIWindow window = PoolManager.instance.SpawnAndAttach<UIWindow>(id, gameObject);
      window.Show();
      return window;
    }
  }
}
