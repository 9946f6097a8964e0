// Stand-in for Unity's asset serialization (engine): how ScriptableObject assets are read from JSON.
// Fields only, as Unity serializes them: public ones and [SerializeField] private ones, not [NonSerialized].
// TypeNameHandling.Auto ("$type": "Namespace.Type, Assembly" where a field holds a subclass).
// A field of a UnityEngine.Object type holds either a string (a Resources path, loaded with Resources.Load)
// or, for a ScriptableObject, the object inline; null/absent ones get blank placeholders afterwards.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal static class UnityJson
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ContractResolver = new FieldsResolver(),
            Converters = { new ObjectReferenceConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        private sealed class FieldsResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                if (Placeholders.IsSystemType(type)) return base.CreateProperties(type, memberSerialization);
                return Placeholders.SerializedFields(type).Select(f =>
                {
                    JsonProperty p = CreateProperty(f, memberSerialization);
                    p.Readable = p.Writable = true;
                    return p;
                }).ToList();
            }
        }

        private sealed class ObjectReferenceConverter : JsonConverter
        {
            public override bool CanWrite => false;

            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                if (reader.TokenType == JsonToken.String) return Resources.Load((string)reader.Value, objectType);
                if (reader.TokenType == JsonToken.StartObject && typeof(ScriptableObject).IsAssignableFrom(objectType))
                {
                    JObject jo = JObject.Load(reader);
                    Type type = objectType;
                    string typeName = (string)jo["$type"];
                    if (typeName != null)
                    {
                        jo.Remove("$type");
                        type = Type.GetType(typeName, true);
                    }
                    var so = (ScriptableObject)Activator.CreateInstance(type, true);
                    so.name = type.Name;
                    using (var r = jo.CreateReader()) serializer.Populate(r, so);
                    return so;
                }
                throw new JsonSerializationException("A " + objectType.Name + " field takes a Resources path or null, at " + reader.Path);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
        }
    }
}
