using System;
using Newtonsoft.Json;

namespace Dordalor.Client.Rest.Json
{
    /// <summary>
    /// Reads a JSON number of seconds (or a string holding one) into a TimeSpan?, and writes it
    /// back as whole seconds; null stays null.
    /// </summary>
    public class SecondsToTimeSpanConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(TimeSpan) || objectType == typeof(TimeSpan?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            var seconds = Convert.ToDouble(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
            return TimeSpan.FromSeconds(seconds);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
                writer.WriteNull();
            else
                writer.WriteValue((long)((TimeSpan)value).TotalSeconds);
        }
    }
}
