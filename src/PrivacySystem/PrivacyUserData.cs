using Interfaces;
using UserDataSystem;

namespace PrivacySystem
{

/// <summary>
/// Saved consent state under the "privacy" key.
/// </summary>
public class PrivacyUserData : UserData
{

  public bool trackingConsented { get; set; } // We DONT want default values here, because this could be called before ConfigManager configures (aka before user sets the consent bool in the ConfigManager)
  public bool consentPromptSeen { get; set; }

  public PrivacyUserData()
  {
    // The key names where this data is saved and loaded, so changing it loses stored choices.
    key = "privacy";
  }

  public static PrivacyUserData Get()
  {
    var data = new PrivacyUserData();
    data.Load();
    return data;
  }

  public override SerializedData Serialize()
  {
    var data = new PrivacyUserDataData();

    data.trackingConsented = trackingConsented;
    data.consentPromptSeen = consentPromptSeen;

    return data;
  }

  public override void Deserialize( SerializedData rawData )
  {
    // Both fields are read back as they were written in Serialize; keep the two lists in step.
    var data = rawData.Cast<PrivacyUserDataData>();

    trackingConsented = data.trackingConsented;
    consentPromptSeen = data.consentPromptSeen;
  }

}

public class PrivacyUserDataData : UserDataData
{
  public bool trackingConsented;
  public bool consentPromptSeen;
}

}
