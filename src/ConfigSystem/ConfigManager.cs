/*
 * Serves typed configuration values from two ConfigData sets: a base set loaded from the JSON
 * asset "config.parameters" when the singleton wakes, and an override set built up at runtime.
 * Every getter checks the overrides first, then the base set, and otherwise logs an error and
 * returns the caller's default. Adding or clearing overrides, the asset loading and inspector
 * validation all raise OnChanged so listeners can re-read their values. Until the asset callback
 * runs the base set is empty, so reads fall back to defaults.
 */
using UnityEngine;
using Extensions;
using System;
using Interfaces;
using I2.Loc;

namespace ConfigSystem {
[System.Serializable]
public class ConfigManager : Singleton<ConfigManager>, ISerializable {
    #region Public Events

    public delegate void Changed();
    public event Changed OnChanged;
    #endregion

    #region Public Properties

    public static string parametersAssetId = "config.parameters";

    /// <summary>
    /// Returns the live base instance, so edits made through it do not raise OnChanged.
    /// </summary>
    public ConfigData data { get {return _data;}}
    #endregion

    #region Private Properties

    [AdvancedInspector.Inspect]
    protected ConfigData _data = new ConfigData();

    [AdvancedInspector.Inspect]
    protected ConfigData _overrideData = new ConfigData();
    #endregion

    #region Public Methods

    /// <summary>
    /// An override wins even when the id is missing from the base set: with override "title"="A"
    /// and base "title"="B" the result is "A". A null id makes the dictionary lookup throw.
    /// </summary>
    public string String (string id, string defaultValue = null) {
        // Check for overrides
        if (_overrideData.strings.ContainsKey(id)) {
            return _overrideData.strings[id];
        }
        else if (!_data.strings.ContainsKey(id)) {
            LogE.ErrorFormat(this, "Could not find string with id: {0}. Returning default value instead.", id);
            return defaultValue;
        }

        return _data.strings[id];
    }

    /// <summary>
    /// Colors are stored as HTML-style strings in the strings dictionary and parsed by
    /// ColorE.FromHTML on each call; the default string is parsed the same way.
    /// </summary>
    public Color Color (string id, string defaultValue = "#FFFFFFFF") {
        // Check for overrides
        if (_overrideData.strings.ContainsKey(id)) {
            return Extensions.ColorE.FromHTML(_overrideData.strings[id]);
        }
        else if (!_data.strings.ContainsKey(id)) {
            LogE.ErrorFormat(this, "Could not find string with id: {0}. Returning default value instead.", id);
            return Extensions.ColorE.FromHTML(defaultValue);
        }

        return Extensions.ColorE.FromHTML(_data.strings[id]);
    }

    public int Int (string id, int defaultValue = 0) {
        // Check for overrides
        if (_overrideData.ints.ContainsKey(id)) {
            return _overrideData.ints[id];
        }
        else if (!_data.ints.ContainsKey(id)) {
            LogE.ErrorFormat(this, "Could not find int with id: {0}. Returning default value instead.", id);
            return defaultValue;
        }

        return _data.ints[id];
    }

    public float Float (string id, float defaultValue = 0) {
        // Check for overrides
        if (_overrideData.floats.ContainsKey(id)) {
            return _overrideData.floats[id];
        }
        else if (!_data.floats.ContainsKey(id)) {
            LogE.ErrorFormat(this, "Could not find float with id: {0}. Returning default value instead.", id);
            return defaultValue;
        }

        return _data.floats[id];
    }

    public bool Bool (string id, bool defaultValue = false) {
        // Check for overrides
        if (_overrideData.bools.ContainsKey(id)) {
            return _overrideData.bools[id];
        }
        else if (!_data.bools.ContainsKey(id)) {
            LogE.ErrorFormat(this, "Could not find bool with id: {0}. Returning default value instead.", id);
            return defaultValue;
        }

        return _data.bools[id];
    }

    /// <summary>
    /// Each component is a separate float lookup with a suffix: id "ui.offset" reads "ui.offset.x"
    /// and "ui.offset.y". A missing component logs its own error and takes that component of
    /// defaultValue.
    /// </summary>
    public Vector2 Vector2(string id, Vector2 defaultValue = default(Vector2)) {
        float x = Float(string.Format("{0}.x", id), defaultValue.x);
        float y = Float(string.Format("{0}.y", id), defaultValue.y);
         return new Vector2(x, y);
    }

    /// <summary>
    /// Same scheme as Vector2, with an added ".z" key.
    /// </summary>
    public Vector3 Vector3(string id, Vector3 defaultValue = default(Vector3)) {
        float x = Float(string.Format("{0}.x", id), defaultValue.x);
        float y = Float(string.Format("{0}.y", id), defaultValue.y);
        float z = Float(string.Format("{0}.z", id), defaultValue.z);
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// Merges into the existing overrides instead of replacing them, then notifies listeners.
    /// </summary>
    public void AddOverrides (ConfigData data) {
        _overrideData.Merge(data);
        TriggerChangedEvent();
    }

    /// <summary>
    /// A fresh instance drops all overrides at once, so getters fall back to the base set.
    /// </summary>
    public void ClearOverrides() {
        _overrideData = new ConfigData();
        TriggerChangedEvent();
    }
    #endregion

    #region Protected Methods

    /// <summary>
    /// The asset request is asynchronous. On success the parsed JSON replaces the base set and
    /// OnChanged fires; on failure only an error is logged and the base set stays as it was.
    /// </summary>
    protected override void AwakeBehavior () {
        base.AwakeBehavior();

        AssetSystem.AssetManager.instance.Require(parametersAssetId, "json").Then(
            delegate(AssetSystem.Asset response) {
                var rawData = response.contents as string;
                Deserialize(SerializationE.FromJson<ConfigData>(rawData));

                // Broadcast change
                TriggerChangedEvent();
            }).Catch(
            delegate(Exception error) {
                LogE.Error(this, "Could not get parameters for Config system. Asset system returned error: " + error);
            });
    }

    /// <summary>
    /// Raises OnChanged after inspector edits so listeners pick up the changed values.
    /// </summary>
    protected override void OnValidate () {
        base.OnValidate();

        // Broadcast change
        TriggerChangedEvent();
    }

    /// <summary>
    /// The null check avoids invoking an event with no subscribers, which would throw.
    /// </summary>
    public void TriggerChangedEvent () {
        if (OnChanged != null) OnChanged();
    }
    #endregion

    #region ISerializable

    public SerializedData Serialize () {
        // Returns the base set itself rather than a copy.
        return _data;
    }
    public void Deserialize (SerializedData rawData) {
        var data = rawData.Cast<ConfigData>();
        // Replaces the base set without raising OnChanged; the loader in AwakeBehavior raises it
        // afterwards.
        _data = data;
    }
    #endregion
}
}
