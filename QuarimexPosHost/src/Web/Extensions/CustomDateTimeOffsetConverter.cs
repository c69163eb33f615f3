/*
 * Makes Json.NET write and read TimeSpan values as XML Schema duration strings, so 1 hour 30
 * minutes becomes "PT1H30M".
 */
using System;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Quarimex.Pos.Host.Web.Extensions
{
    //This is needed because TimeSpan is serialized in different format than xml timespan format

    public class CustomDateTimeOffsetConverter : JsonConverter<TimeSpan>
    {
        public override void WriteJson(JsonWriter writer, TimeSpan value, JsonSerializer serializer)
        {
            JToken.FromObject(XmlConvert.ToString(value)).WriteTo(writer);
        }

        public override TimeSpan ReadJson(JsonReader reader, Type objectType, TimeSpan existingValue, bool hasExistingValue,
            JsonSerializer serializer)
        {
            // A null, blank or non-string token, such as a number, reads as TimeSpan.Zero instead
            // of failing.
            var s = reader.Value as string;
            if (string.IsNullOrWhiteSpace(s))
                return TimeSpan.Zero;
            return XmlConvert.ToTimeSpan(s);
        }
    }
}
