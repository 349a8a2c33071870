/*
 * Holds config values in four string-keyed dictionaries, one per value type. ConfigManager keeps
 * one instance for loaded values and one for overrides, and reads colors from the strings
 * dictionary and vector parts from floats.
 */
using UnityEngine;
using System.Collections.Generic;
using Interfaces;

namespace ConfigSystem {
[System.Serializable]
public class ConfigData : SerializedData {

    #region Public Properties

    public Dictionary<string, string> 	strings 	= new Dictionary<string, string>();
    public Dictionary<string, int>		ints		= new Dictionary<string, int>();
    public Dictionary<string, float> 	floats 		= new Dictionary<string, float>();
    public Dictionary<string, bool> 	bools 		= new Dictionary<string, bool>();
    #endregion

    #region Public Methods

    /// <summary>
    /// Each dictionary is replaced by what Extensions.DictionaryE.Merge returns for the current and
    /// incoming dictionaries; data must be non-null, since its fields are read directly.
    /// </summary>
    public void Merge (ConfigData data) {
        strings = Extensions.DictionaryE.Merge(strings, data.strings);
        ints = Extensions.DictionaryE.Merge(ints, data.ints);
        floats = Extensions.DictionaryE.Merge(floats, data.floats);
        bools = Extensions.DictionaryE.Merge(bools, data.bools);
    }
    #endregion
}
}
