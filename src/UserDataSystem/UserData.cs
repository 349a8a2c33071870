/*
 * Base class for user data stored as JSON under its key through UserDataManager. Subclasses supply
 * Serialize and Deserialize in terms of UserDataData.
 */
using Interfaces;

namespace UserDataSystem {
  public abstract class UserData : ISerializable {
    public string key {
      get;
      protected set;
    }

    public bool Load()
    {
      string jsonString = UserDataManager.instance.GetString( key );

      // Returns false without calling Deserialize when nothing is stored, because GetString
      // defaults to an empty string.
      if ( jsonString == null || jsonString.Length == 0 ){
        return false;
      }

      var data = jsonString.FromJson<UserDataData>();
      Deserialize( data );
      return true;
    }

    public void Save()
    {
      // The as-cast yields null if Serialize returns a SerializedData that isn't a UserDataData.
      string jsonData = (Serialize() as UserDataData).ToJson();
      UserDataManager.instance.SetString( key, jsonData );
    }

    public abstract SerializedData Serialize ();
    public abstract void Deserialize (SerializedData data);
  }

}
