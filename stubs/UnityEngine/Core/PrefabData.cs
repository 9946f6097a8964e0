// Stand-in for the engine's prefab serialization (part of Resources, see ApplyPrefabData): prefab data sets the
// fields the engine serializes (public and [SerializeField] ones) besides public properties, and a member of an
// Object type takes "./Child/Path" for an object inside the prefab made by an earlier entry or a placeholder (the
// GameObject, or its component of the member's type); any other string is an asset's Resources path.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static partial class Resources
    {
        private static JsonSerializer PrefabSerializer(GameObject template)
        {
            var settings = new JsonSerializerSettings { ContractResolver = new PrefabResolver() };
            settings.Converters.Add(new InPrefabReferenceConverter(template));
            return JsonSerializer.Create(settings);
        }

        private sealed class PrefabResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = base.GetSerializableMembers(objectType);
                var names = new HashSet<string>(members.Select(m => m.Name));
                members.AddRange(Placeholders.SerializedFields(objectType).Where(f => names.Add(f.Name)));
                return members;
            }

            // A Transform lists its children, but its data is its fields (RectTransform's sizeDelta...).
            protected override JsonContract CreateContract(Type objectType) =>
                typeof(Transform).IsAssignableFrom(objectType) ? CreateObjectContract(objectType) : base.CreateContract(objectType);

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (member is FieldInfo field && Placeholders.IsSerialized(field)) property.Writable = true;
                return property;
            }
        }

        private sealed class InPrefabReferenceConverter : JsonConverter
        {
            private readonly GameObject _root;

            public InPrefabReferenceConverter(GameObject root)
            {
                _root = root;
            }

            public override bool CanWrite => false;

            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                var path = reader.Value as string;
                if (path == null || !path.StartsWith("./"))
                    return UnityJson.Settings.Converters.First(c => c.CanConvert(objectType)).ReadJson(reader, objectType, existingValue, serializer);
                var target = _root.transform;
                foreach (var name in path.Substring(2).Split('/'))
                {
                    Transform next = null;
                    for (int i = 0; i < target.childCount && next == null; i++)
                        if (target.GetChild(i).name == name) next = target.GetChild(i);
                    target = next ?? throw new JsonSerializationException("No object " + path + " in the prefab " + _root.name);
                }
                return objectType == typeof(GameObject) ? target.gameObject : (object)target.GetComponent(objectType);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
        }
    }
}
