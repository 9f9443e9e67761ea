/*
 * Lets Json.NET read DateTime values given as text in any of several formats, and write them back
 * in the last format of the list.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;

namespace BaseLine.Classes
{
    /// <summary>Reads dates written in any of the given formats.</summary>
    public class CustomDateFormatConverter : JsonConverter
    {
        private readonly string[] _formats;

        public CustomDateFormatConverter(string[] formats)
        {
            _formats = formats;
        }

        public override bool CanConvert(Type objectType) => objectType == typeof(DateTime);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A value the reader has already parsed as a DateTime is returned unchanged. Any other
            // value is taken as text that must match one of _formats exactly, in the invariant
            // culture.
            if (reader.Value is DateTime data)
                return data;
            return DateTime.ParseExact(reader.Value.ToString(), _formats, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(((DateTime)value).ToString(_formats[_formats.Length - 1], CultureInfo.InvariantCulture));
        }
    }
}
