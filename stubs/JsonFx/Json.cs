// Stand-in for JsonFx.Json (JsonFx 1.x): JsonWriter.Serialize and JsonReader.Deserialize<T>, handing on to
// Newtonsoft.Json. Public fields and public read/write properties are written (get-only ones are not);
// enums are written as numbers (the game server's error codes are numbers, not names) and read from numbers
// or names; unknown members are skipped; a member read gets a new value (a list the class fills in is
// replaced, not added to); text that is not JSON, an empty answer included, raises JsonDeserializationException.
using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
    public class JsonDeserializationException : Exception
    {
        public JsonDeserializationException(string message, Exception innerException) : base(message, innerException) { }
    }

    internal sealed class JsonFxContractResolver : DefaultContractResolver
    {
        internal static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new JsonFxContractResolver(),
            MissingMemberHandling = MissingMemberHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateParseHandling = DateParseHandling.None,
        };

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            if (member is PropertyInfo info && info.GetSetMethod() == null) property.Ignored = true;
            return property;
        }
    }

    public static class JsonWriter
    {
        public static string Serialize(object value) => JsonConvert.SerializeObject(value, JsonFxContractResolver.settings);
    }

    public static class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                throw new JsonDeserializationException("Empty input: no JSON value to read.", null);
            try
            {
                return JsonConvert.DeserializeObject<T>(value, JsonFxContractResolver.settings);
            }
            catch (JsonException e)
            {
                throw new JsonDeserializationException(e.Message, e);
            }
        }
    }
}
