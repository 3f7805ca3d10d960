/*
 * Stands in for FullSerializer's fsSerializer: turns the game's saved objects into JSON and back,
 * handing the work to Newtonsoft.Json. What is saved: public fields, and fields or properties marked
 * [fsProperty] under the name given there; enums by name; a dictionary whose key is not a string,
 * number or enum (e.g. Position, LevelId) as a list of {"Key": ..., "Value": ...} objects. A type
 * without a parameterless constructor is made without running a constructor and then filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace FullSerializer
{
    public class fsSerializer
    {
        private static readonly JsonSerializer json = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Converters = { new StringEnumConverter() },
        });

        public fsResult TrySerialize<T>(T instance, out fsData data)
        {
            try
            {
                data = new fsData(instance == null ? JValue.CreateNull() : JToken.FromObject(instance, json));
                return fsResult.Success;
            }
            catch (Exception ex)
            {
                data = null;
                return fsResult.Fail(ex.Message);
            }
        }

        public fsResult TryDeserialize<T>(fsData data, ref T instance)
        {
            if (data == null)
            {
                return fsResult.Fail("no data to deserialize");
            }
            try
            {
                instance = data.Token.ToObject<T>(json);
                return fsResult.Success;
            }
            catch (Exception ex)
            {
                return fsResult.Fail(ex.Message);
            }
        }

        private class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (MemberInfo m in t.GetMembers(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        FieldInfo field = m as FieldInfo;
                        bool marked = m.IsDefined(typeof(fsPropertyAttribute), true);
                        if (marked && (field != null || m is PropertyInfo)
                            || field != null && field.IsPublic && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false))
                        {
                            members.Add(m);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                fsPropertyAttribute attribute = member.GetCustomAttribute<fsPropertyAttribute>(true);
                if (attribute != null)
                {
                    if (!string.IsNullOrEmpty(attribute.Name))
                    {
                        property.PropertyName = attribute.Name;
                    }
                    property.Readable = true;
                    property.Writable = !(member is PropertyInfo) || ((PropertyInfo)member).SetMethod != null;
                }
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType && !objectType.IsAbstract && objectType.GetConstructor(Type.EmptyTypes) == null)
                {
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                    contract.DefaultCreatorNonPublic = false;
                }
                return contract;
            }

            protected override JsonDictionaryContract CreateDictionaryContract(Type objectType)
            {
                JsonDictionaryContract contract = base.CreateDictionaryContract(objectType);
                Type key = contract.DictionaryKeyType;
                if (key != null && key != typeof(string) && !key.IsPrimitive && !key.IsEnum)
                {
                    contract.Converter = new PairListConverter(key, contract.DictionaryValueType);
                }
                return contract;
            }
        }

        /// <summary>A dictionary as [{"Key": k, "Value": v}, ...], for keys JSON names cannot hold.</summary>
        private class PairListConverter : JsonConverter
        {
            private readonly Type keyType;
            private readonly Type valueType;

            public PairListConverter(Type keyType, Type valueType)
            {
                this.keyType = keyType;
                this.valueType = valueType;
            }

            public override bool CanConvert(Type objectType)
            {
                return typeof(IDictionary).IsAssignableFrom(objectType);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteStartArray();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    writer.WriteStartObject();
                    writer.WritePropertyName("Key");
                    serializer.Serialize(writer, entry.Key, keyType);
                    writer.WritePropertyName("Value");
                    serializer.Serialize(writer, entry.Value, valueType);
                    writer.WriteEndObject();
                }
                writer.WriteEndArray();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                IDictionary dictionary = (IDictionary)Activator.CreateInstance(objectType);
                foreach (JToken pair in JArray.Load(reader))
                {
                    dictionary[pair["Key"].ToObject(keyType, serializer)] = pair["Value"].ToObject(valueType, serializer);
                }
                return dictionary;
            }
        }
    }
}
