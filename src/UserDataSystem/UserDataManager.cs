/*
 * Singleton that keeps strings in Unity PlayerPrefs and raises OnChanged after each write and
 * after clearing all of them.
 */
using AdvancedInspector;


using UnityEngine;

namespace UserDataSystem {
  public class UserDataManager : Singleton<UserDataManager> {
    public delegate void Changed ();

    public event Changed OnChanged;

    public string GetString( string key, string defaultValue = "" )
    {
      return PlayerPrefs.GetString( key, defaultValue );
    }

    public void SetString( string key, string value )
    {
      PlayerPrefs.SetString( key, value );
      // Fires on every write, even when the new value equals the stored one.
      OnChanged?.Invoke();
    }

    [Inspect]
    public void DeleteAll ()
    {
      // Clears every PlayerPrefs key, not only those written through UserData.
      PlayerPrefs.DeleteAll();

      OnChanged?.Invoke();
    }
  }
}
