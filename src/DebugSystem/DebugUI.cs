/*
 * Button handlers for the main debug window: two open other debug windows, and one applies a
 * language taken from config.
 */
using UnityEngine;
using System;
using Firebase.Analytics;
using ConfigSystem;
using DebugSystem;

namespace DebugSystem {
public class DebugUI : Behavior {

    #region Methods

    public void OnConfigClicked() {
        DebugManager.instance.ShowConfig();
    }

    public void OnCustomControlsClicked() {
        DebugManager.instance.ShowCustomControls();
    }

    public void OnLanguageControlClicked() {
        // A missing key logs an error and falls back to "Spanish"; the result becomes I2
        // Localization's current language.
        var language = ConfigManager.instance.String("settings.languageOverride", "Spanish");
        LogE.Log(this, "Got language: " + language);
        I2.Loc.LocalizationManager.CurrentLanguage = language;
    }
    #endregion
}
}
