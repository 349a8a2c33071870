/*
 * Button handlers for the consent prompt. Accept and decline record the choice through
 * PrivacyManager and then ask it to hide the prompt; the policy button opens the privacy policy.
 */
using UnityEngine;
using DG.Tweening;

using UserInterface;

namespace PrivacySystem
{

public class ConsentUI : Behavior
{

  [SerializeField, NotNull] protected BasicUIBlock _uiBlock;

  public void OnPrivacyPolicyClicked()
  {
    PrivacyManager.instance.OpenPrivacyPolicy();
  }

  public void OnAcceptClicked()
  {
    PrivacyManager.instance.UpdateConsent(true);
    DismissUI();
  }

  public void OnDeclineClicked()
  {
    PrivacyManager.instance.UpdateConsent(false);
    DismissUI();
  }

  protected void DismissUI() 
  { 
    PrivacyManager.instance.HideConsentPrompt();
  }

}

}
