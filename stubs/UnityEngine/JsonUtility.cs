// Stand-ins for UnityEngine.JsonUtility and UnityEngine.ISerializationCallbackReceiver, on Newtonsoft.Json with Unity's
// serialization rules: public fields and [SerializeField] non-public fields (base classes' too), never properties;
// only [Serializable] game types, primitives, enums (as ints), strings (null as ""), arrays and List<T>; serialization callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore,
        };

        public static string ToJson(object obj)
        {
            if (obj == null)
                return string.Empty;
            return JsonConvert.SerializeObject(obj, Formatting.None, settings);
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
                return default(T);
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        private sealed class NullAsEmptyString : IValueProvider
        {
            private readonly IValueProvider field;

            public NullAsEmptyString(IValueProvider field) { this.field = field; }
            public object GetValue(object target) { return field.GetValue(target) ?? string.Empty; }
            public void SetValue(object target, object value) { field.SetValue(target, value ?? string.Empty); }
        }

        private sealed class UnityContractResolver : DefaultContractResolver
        {
            private static bool IsGameType(Type t)
            {
                // Fields holding engine objects (anything derived from UnityEngine.Object) fail
                // this test and are skipped, whereas Unity's JsonUtility writes them as an
                // instance ID.
                return (t.IsClass || (t.IsValueType && !t.IsPrimitive && !t.IsEnum)) && t.IsDefined(typeof(SerializableAttribute), false)
                    && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t);
            }

            private static bool IsSerializable(Type t)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string))
                    return true;
                Type element = t.IsArray ? t.GetElementType()
                    : (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) ? t.GetGenericArguments()[0] : null;
                if (element != null)
                    return !element.IsArray && !(element.IsGenericType && element.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(element);
                return IsGameType(t) && !t.IsAbstract;
            }

            protected override JsonContract CreateContract(Type objectType)
            {
                JsonContract contract = IsGameType(objectType) ? CreateObjectContract(objectType) : base.CreateContract(objectType);
                if (contract is JsonObjectContract && objectType.IsClass && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
                {
                    contract.OnSerializingCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    contract.OnDeserializedCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return contract;
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                List<JsonProperty> properties = new List<JsonProperty>();
                if (!IsGameType(type))
                    return base.CreateProperties(type, memberSerialization);
                List<Type> hierarchy = new List<Type>();
                for (Type t = type; t != null && t.Assembly != typeof(object).Assembly; t = t.BaseType)
                    hierarchy.Insert(0, t);
                foreach (Type t in hierarchy)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Auto-property backing fields are skipped here even when marked [field:
                        // SerializeField], which Unity serializes.
                        if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsDefined(typeof(CompilerGeneratedAttribute), false)
                            || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)) || !IsSerializable(field.FieldType)
                            || properties.Any(p => p.PropertyName == field.Name))
                            continue;
                        JsonProperty property = CreateProperty(field, memberSerialization);
                        property.Readable = true;
                        property.Writable = true;
                        if (field.FieldType == typeof(string))
                            property.ValueProvider = new NullAsEmptyString(property.ValueProvider);
                        properties.Add(property);
                    }
                }
                return properties;
            }
        }
    }
}
