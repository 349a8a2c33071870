// Stand-in for FullSerializer (JSON serializer): hands the JSON to Newtonsoft.Json, keeping derived types in "$type".
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace FullSerializer {
    public sealed class fsData {
        internal readonly JToken token;
        internal fsData(JToken token) { this.token = token; }
    }

    public static class fsJsonParser {
        /// <summary>
        /// Malformed JSON makes Json.NET throw here. FullSerializer's parser reports it in an
        /// fsResult instead.
        /// </summary>
        public static fsData Parse(string input) => new fsData(JToken.Parse(input));
    }

    public static class fsJsonPrinter {
        public static string CompressedJson(fsData data) => data.token.ToString(Formatting.None);
    }

    public struct fsResult {
        string _error;

        public bool Failed => _error != null;

        internal static fsResult Fail(string error) => new fsResult { _error = error };

        /// <summary>
        /// This stub never produces warnings, so this throws only on a failure.
        /// </summary>
        public fsResult AssertSuccessWithoutWarnings() {
            if (Failed) throw new Exception(_error);
            return this;
        }
    }

    // Public fields and properties, as FullSerializer writes them; "$type" holds the full type
    // name (no assembly) when the object's type is not the storage type.
    public class fsSerializer {
        static readonly JsonSerializerSettings _settings = new JsonSerializerSettings {
            TypeNameHandling = TypeNameHandling.Auto,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            SerializationBinder = new TypeNames(),
        };

        public fsResult TrySerialize(Type storageType, object instance, out fsData data) {
            data = null;
            try {
                data = new fsData(JToken.Parse(JsonConvert.SerializeObject(instance, storageType, _settings)));
                return default;
            } catch (Exception e) {
                return fsResult.Fail(e.Message);
            }
        }

        public fsResult TryDeserialize(fsData data, Type storageType, ref object result) {
            try {
                result = data.token.ToObject(storageType, JsonSerializer.Create(_settings));
                return default;
            } catch (Exception e) {
                return fsResult.Fail(e.Message);
            }
        }

        sealed class TypeNames : ISerializationBinder {
            public void BindToName(Type serializedType, out string assemblyName, out string typeName) {
                assemblyName = null;
                typeName = serializedType.FullName;
            }

            public Type BindToType(string assemblyName, string typeName) =>
                AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null)
                ?? throw new JsonSerializationException("Unknown type in $type: " + typeName);
        }
    }
}
