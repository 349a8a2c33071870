/*
 * Keeps the user's tracking consent and whether the consent prompt has been shown, saving every
 * change to PrivacyUserData at once through the property setters. UpdateConsent changes consent
 * only when the value differs and then raises OnConsentChanged. The prompt is spawned as a UI
 * block, with a second show refused while one exists, and showing it logs an analytics event. On
 * wake it reads config and loads saved data; on Start, if auto consent is configured, it accepts
 * and marks the prompt as seen.
 */
using UnityEngine;
using RSG;
using UserInterface;
using ConfigSystem;

namespace PrivacySystem
{
public class PrivacyManager : Singleton<PrivacyManager>
{

  public delegate void ConsentChanged( bool trackingConsented );

  public event ConsentChanged OnConsentChanged;

  protected bool _trackingConsented;
  protected bool _consentPromptSeen;
  protected UIBlock _consentUIBlock;

  protected PrivacyUserData _userData;

  protected string _privacyPolicy;

  protected bool _autoConsentEnabled;

  [AdvancedInspector.Inspect]
  public bool trackingConsented
  {
    get { return _trackingConsented; }
    protected set { _trackingConsented = value; _userData.trackingConsented = trackingConsented; _userData.Save(); }
  }

  [AdvancedInspector.Inspect]
  public bool consentPromptSeen
  {
    get { return _consentPromptSeen; }
    protected set { _consentPromptSeen = value; _userData.consentPromptSeen = consentPromptSeen; _userData.Save(); }
  }

  public bool autoConsentEnabled { get { return _autoConsentEnabled; } }

  public void UpdateConsent( bool consented )
  {
    // Returns early when nothing changes, so listeners hear only real changes and nothing is
    // re-saved.
    if (trackingConsented == consented)
    {
      return;
    }

    trackingConsented = consented;
    TriggerConsentChangedEvent(trackingConsented);
  }

  public void OpenPrivacyPolicy()
  {
    LogE.Log(this, "Opening Privacy Policy...");
    Application.OpenURL(_privacyPolicy);
  }

  [AdvancedInspector.Inspect]
  public void ShowConsentPrompt()
  {
    // A non-null block means a prompt is already on screen; the error is logged and no second one
    // is spawned.
    if (_consentUIBlock != null)
    {
      LogE.Error(this, "Consent UI was not expected but is already visible");
      return;
    }

    _consentUIBlock = UIBlock.SpawnAndShow<BasicUIBlock>("Privacy/ConsentUI");
    consentPromptSeen = true;

    AnalyticsSystem.AnalyticsManager.instance.LogEvent("tutorial_trackingConsent_show");
  }

  [AdvancedInspector.Inspect]
  public void HideConsentPrompt()
  {
    if (_consentUIBlock == null)
    {
      return;
    }

    _consentUIBlock.HideAndRemove();
    _consentUIBlock = null;
  }

  protected void TriggerConsentChangedEvent( bool trackingConsented )
  {
    // The delegate is copied to a local so a listener unsubscribing between the check and the call
    // cannot leave it null.
    var handler = OnConsentChanged;
    if (handler != null) handler(trackingConsented);
  }

  protected override void AwakeBehavior()
  {
    base.AwakeBehavior();
    ApplyConfig();

    // _userData has to be loaded before these assignments, because both setters write into it and
    // save; loaded values are saved straight back.
    _userData = PrivacyUserData.Get();
    trackingConsented = _userData.trackingConsented;
    consentPromptSeen = _userData.consentPromptSeen;
  }

  protected override void Start()
  {
    // Currently we force accept
    if (_autoConsentEnabled)
    {
      UpdateConsent(true);
      consentPromptSeen = true;
    }
  }

  protected override void ApplyConfig()
  {
    base.ApplyConfig();
    _privacyPolicy = ConfigManager.instance.String("privacy.privacyPolicyLink", "http://privacy.example/privacy/");
    _autoConsentEnabled = ConfigManager.instance.Bool("privacy.autoConsentEnabled", false);
  }

}

}
