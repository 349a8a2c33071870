using System.Collections.Generic;

namespace Extensions {
    public static class DictionaryE {

        /// Returns a new dictionary holding |a|'s entries, with |b|'s added over them: where both
        /// have a key, b's value wins. Neither argument is changed.
        public static Dictionary<K, V> Merge<K, V> (Dictionary<K, V> a, Dictionary<K, V> b) {
            var merged = new Dictionary<K, V>(a, a.Comparer);
            foreach (KeyValuePair<K, V> pair in b) {
                merged[pair.Key] = pair.Value;
            }
            return merged;
        }
    }
}
