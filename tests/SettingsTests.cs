/*
 * Checks config lookups and overrides, saved user data, privacy consent and the forced-update
 * gate. Each test starts from Host.Start or Host.StartUI and then reaches the managers through
 * their instance properties. Config overrides feed the other managers, so they are added before
 * the privacy or force-update code reads them. Privacy and consent tests run engine time so that
 * Start and the prompt's show and hide animations happen before the checks.
 */
using System.Collections.Generic;
using System.Linq;
using ConfigSystem;
using Firebase.Analytics;
using ForceUpdateSystem;
using PrivacySystem;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Games.Tests {
  public class SettingsTests {
    /// <summary>
    /// Wraps one bool in a ConfigData, ready to pass to AddOverrides.
    /// </summary>
    static ConfigData Bools (string id, bool value) => new ConfigData { bools = new Dictionary<string, bool> { [id] = value } };

    /// <summary>
    /// Application.version must be set before the root is activated, because the test reads showing
    /// right after the manager wakes.
    /// </summary>
    static ForceUpdateManager Force (string version) {
      Application.version = version;
      var root = Host.Inactive("ForceUpdate");
      var canvas = new GameObject("Canvas").AddComponent<Canvas>();
      canvas.transform.SetParent(root.transform);
      canvas.gameObject.SetActive(false);
      var manager = root.AddComponent<ForceUpdateManager>();
      Host.Set(manager, "_canvas", canvas);
      root.SetActive(true);
      // Returns the singleton rather than the local component; the tests expect activation to have
      // made them the same object.
      return ForceUpdateManager.instance;
    }

    // Config.parameters loads through the asset source; typed lookups; overrides raise OnChanged.
    [Fact]
    public void Config_LoadsLooksUpAndOverrides () {
      Host.Start();
      var config = ConfigManager.instance;
      var changes = 0;
      config.OnChanged += () => changes++;
      // These values come from the loaded config data, and the default true passed for
      // autoConsentEnabled loses because the key is present with false.
      Assert.Equal(0.66f, config.Float("ui.block.container.animationDuration"));
      Assert.Equal("Spanish", config.String("settings.languageOverride"));
      Assert.False(config.Bool("privacy.autoConsentEnabled", true));
      config.AddOverrides(new ConfigData {
        ints = new Dictionary<string, int> { ["n"] = 7 },
        floats = new Dictionary<string, float> { ["v.x"] = 1, ["v.y"] = 2, ["v.z"] = 3 } });
      Assert.Equal(7, config.Int("n"));
      // Vector3 and Vector2 are built from the ".x", ".y" and ".z" keys under the id, so "v"
      // yields (1, 2, 3) and (1, 2).
      Assert.Equal(new Vector3(1, 2, 3), config.Vector3("v"));
      Assert.Equal(new Vector2(1, 2), config.Vector2("v"));
      config.ClearOverrides();
      // Once overrides are cleared, "n" is missing and the lookup falls back to 0.
      Assert.Equal(0, config.Int("n"));
      // One change for AddOverrides and one for ClearOverrides.
      Assert.Equal(2, changes);
    }

    // Override wins over data, missing id returns the default (and logs), colours from HTML strings.
    [Fact]
    public void Config_OverrideWinsMissingDefaultsColours () {
      Host.Start();
      var config = ConfigManager.instance;
      config.AddOverrides(new ConfigData {
        strings = new Dictionary<string, string> { ["settings.languageOverride"] = "French", ["c"] = "#FF000080" },
        floats = new Dictionary<string, float> { ["ui.manager.distanceFromCamera"] = 4 } });
      Assert.Equal("French", config.String("settings.languageOverride"));
      Assert.Equal(4f, config.Float("ui.manager.distanceFromCamera"));
      // The fourth hex pair sets alpha, so 80 hex gives 128/255.
      Assert.Equal(new Color(1, 0, 0, 128 / 255f), config.Color("c"));
      // A missing colour falls back to the default, which is itself parsed from an HTML string.
      Assert.Equal(new Color(0, 1, 0, 1), config.Color("missing", "#00FF00"));
      Assert.Equal(2.5f, config.Float("missing", 2.5f));
      Assert.Equal("d", config.String("missing", "d"));
      // Missing ids return their default but still log an error naming the id.
      Assert.Contains(Debug.logs, l => l.StartsWith("Error") && l.Contains("missing"));
    }

    // A derived UserData saved to PlayerPrefs loads back as its own data type; nothing stored → false.
    [Fact]
    public void UserData_SavesAndLoadsDerivedType () {
      Host.Start();
      // Load reports false when nothing has been saved yet.
      Assert.False(new PrivacyUserData().Load());
      new PrivacyUserData { trackingConsented = true, consentPromptSeen = true }.Save();
      var back = new PrivacyUserData();
      // Loading into a fresh instance restores both flags from PlayerPrefs.
      Assert.True(back.Load());
      Assert.True(back.trackingConsented && back.consentPromptSeen);
    }

    // UpdateConsent saves and raises the event once; same answer twice raises none; read back on the next wake.
    [Fact]
    public void Privacy_UpdateConsentSavesAndReadsBack () {
      Host.Start();
      var privacy = PrivacyManager.instance;
      var events = new List<bool>();
      privacy.OnConsentChanged += events.Add;
      privacy.UpdateConsent(true);
      // The same answer a second time changes nothing, so no second event fires.
      privacy.UpdateConsent(true);
      Assert.Equal(new[] { true }, events);
      // After the destroy, instance builds a new manager, and it reads the saved consent on wake.
      Object.Destroy(privacy.gameObject);
      var next = PrivacyManager.instance;
      Assert.NotSame(privacy, next);
      Assert.True(next.trackingConsented);
    }

    // Auto consent from config is given in Start.
    [Fact]
    public void Privacy_AutoConsentFromConfigInStart () {
      Host.Start();
      ConfigManager.instance.AddOverrides(Bools("privacy.autoConsentEnabled", true));
      var privacy = PrivacyManager.instance;
      // Auto consent is not applied on wake; one frame later Start has given it and marked the
      // prompt as seen.
      Assert.False(privacy.trackingConsented);
      Engine.Frame();
      Assert.True(privacy.trackingConsented && privacy.consentPromptSeen);
    }

    // The prompt spawns Privacy/ConsentUI once (second show logs an error), logs analytics; its buttons answer and hide it.
    [Fact]
    public void Privacy_ConsentPromptButtons () {
      // Analytics events are cleared first, so the prompt's event is the only one logged.
      FirebaseAnalytics.loggedEvents.Clear();
      Host.StartUI();
      ConfigManager.instance.AddOverrides(new ConfigData { strings = new Dictionary<string, string> { ["privacy.privacyPolicyLink"] = "http://policy/" } });
      var privacy = PrivacyManager.instance;
      privacy.ShowConsentPrompt();
      // A second show while the prompt is visible only logs an error and does not spawn a second
      // UI.
      privacy.ShowConsentPrompt();
      Assert.Contains(Debug.logs, l => l.StartsWith("Error") && l.Contains("already visible"));
      var ui = Assert.Single(Object.FindObjectsOfType<ConsentUI>());
      Assert.Equal(new[] { "tutorial_trackingConsent_show" }, FirebaseAnalytics.loggedEvents);
      Assert.True(privacy.consentPromptSeen);
      // The prompt needs time to animate in before its buttons take clicks.
      Engine.RunFor(1.5f);
      void Click (string button) => Host.Click(ui, "Expanded/" + button);
      Click("PrivacyPolicyButton");
      // The button opens exactly the policy link set by the override above.
      Assert.Equal(new[] { "http://policy/" }, Application.openedURLs);
      Click("AcceptButton");
      Assert.True(privacy.trackingConsented);
      Engine.RunFor(1.5f);
      Assert.False(ui.gameObject.activeSelf);
      // The hidden UI can still exist, so the active one is picked before Decline is clicked.
      privacy.ShowConsentPrompt();
      ui = Object.FindObjectsOfType<ConsentUI>().Single(u => u.gameObject.activeSelf);
      Click("DeclineButton");
      Assert.False(privacy.trackingConsented);
    }

    // Shown when the installed version is below force_update's minimum; OnUpdateClicked opens the platform's link.
    [Fact]
    public void ForceUpdate_ShowsBelowMinimumAndOpensLink () {
      Host.Start();
      // "0.9.5" is below the minimum; "1.0.0" and "1.2" are not, so that minimum lies above 0.9.5
      // and at or below 1.0.0.
      var manager = Force("0.9.5");
      Assert.True(manager.showing);
      manager.OnUpdateClicked();
      Application.platform = RuntimePlatform.IPhonePlayer;
      // The first click uses the default platform's Android link, and the second uses the iOS link
      // after the platform changes to iPhone.
      manager.OnUpdateClicked();
      Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=com.example.games", "https://apps.apple.com/app/id0000000000" }, Application.openedURLs);
    }

    // Equal or newer version not shown; ForceUpdateResource Serialize/Deserialize round trip.
    [Fact]
    public void ForceUpdate_NotShownWhenCurrentAndRoundTrips () {
      foreach (var version in new[] { "1.0.0", "1.2" }) {
        // Each version needs a fresh host, because Force creates a new manager every time.
        Host.Start();
        Assert.False(Force(version).showing);
      }
      var data = new ForceUpdateData { downloadUrlAndroid = "a", downloadUrlIOS = "i", minSupportedVersion = "2.1" };
      // Serialize returns the data object, which the cast turns back into ForceUpdateData so its
      // three fields can be compared.
      var back = (ForceUpdateData)new ForceUpdateResource(data).Serialize();
      Assert.Equal(("a", "i", "2.1"), (back.downloadUrlAndroid, back.downloadUrlIOS, back.minSupportedVersion));
    }
  }
}
