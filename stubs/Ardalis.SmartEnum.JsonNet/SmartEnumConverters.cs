// Stand-in for the Ardalis.SmartEnum.JsonNet package (not served here): the two Newtonsoft.Json
// converters the entities name, written from their callers, on the served Ardalis.SmartEnum.
// SmartEnumValueConverter writes a smart enum as its value, SmartEnumNameConverter as its name.
using System;
using Newtonsoft.Json;

namespace Ardalis.SmartEnum.JsonNet
{
    public class SmartEnumValueConverter<TEnum, TValue> : JsonConverter<TEnum>
        where TEnum : SmartEnum<TEnum, TValue>
        where TValue : IEquatable<TValue>, IComparable<TValue>
    {
        public override TEnum ReadJson(JsonReader reader, Type objectType, TEnum existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            var value = serializer.Deserialize<TValue>(reader);
            if (!SmartEnum<TEnum, TValue>.TryFromValue(value, out var result))
                throw new JsonSerializationException($"Error converting value '{value}' to a smart enum '{typeof(TEnum).Name}'.");
            return result;
        }

        public override void WriteJson(JsonWriter writer, TEnum value, JsonSerializer serializer)
        {
            if (value == null)
                writer.WriteNull();
            else
                serializer.Serialize(writer, value.Value);
        }
    }

    public class SmartEnumNameConverter<TEnum, TValue> : JsonConverter<TEnum>
        where TEnum : SmartEnum<TEnum, TValue>
        where TValue : IEquatable<TValue>, IComparable<TValue>
    {
        public override TEnum ReadJson(JsonReader reader, Type objectType, TEnum existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            var name = (string)reader.Value;
            if (!SmartEnum<TEnum, TValue>.TryFromName(name, out var result))
                throw new JsonSerializationException($"Error converting value '{name}' to a smart enum '{typeof(TEnum).Name}'.");
            return result;
        }

        public override void WriteJson(JsonWriter writer, TEnum value, JsonSerializer serializer)
        {
            if (value == null)
                writer.WriteNull();
            else
                writer.WriteValue(value.Name);
        }
    }
}
