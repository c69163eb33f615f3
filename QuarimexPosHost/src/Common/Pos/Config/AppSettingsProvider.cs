/*
 * Holds the application settings for the whole process. Instance stays null until Initialize runs.
 * Values come from a copy of the given collection, so SetValue never changes the caller's
 * collection.
 */
using System.Collections.Specialized;

namespace midaRex.Pos.Common.Config
{
    public class AppSettingsProvider
    {
        private readonly NameValueCollection values;

        private AppSettingsProvider(NameValueCollection values)
        {
            this.values = values;
        }

        public static AppSettingsProvider Instance { get; private set; }

        public static void Initialize(NameValueCollection values)
        {
            Instance = new AppSettingsProvider(new NameValueCollection(values));
        }

        public string GetStringValue(string key) => values[key];

        /// <summary>
        /// A missing key throws, because bool.Parse and int.Parse reject null.
        /// </summary>
        public bool GetBoolValue(string key) => bool.Parse(values[key]);

        public int GetIntValue(string key) => int.Parse(values[key]);

        public int? GetNullableIntValue(string key)
        {
            var value = values[key];
            // Example: "" or a missing key gives null, "15" gives 15, and "x" throws.
            return string.IsNullOrEmpty(value) ? (int?)null : int.Parse(value);
        }

        public void SetValue(string key, string value) => values[key] = value;
    }
}
