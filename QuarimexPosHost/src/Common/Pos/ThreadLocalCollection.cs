using System.Collections.Generic;
using System.Threading;

namespace midaRex.Pos.Common
{
    /// <summary>
    /// Named values of the current request, kept per thread and async flow. Each write copies the
    /// map, so a value set in one flow never shows in a parallel one.
    /// </summary>
    public static class ThreadLocalCollection
    {
        private static readonly AsyncLocal<Dictionary<string, object>> Values = new AsyncLocal<Dictionary<string, object>>();

        public static void SetValue(string key, object value)
        {
            var values = Values.Value == null ? new Dictionary<string, object>() : new Dictionary<string, object>(Values.Value);
            values[key] = value;
            Values.Value = values;
        }

        public static void SetIfHasValue(string key, object value)
        {
            if (!string.IsNullOrEmpty(value?.ToString()))
                SetValue(key, value);
        }

        public static object GetValue(string key)
        {
            object value = null;
            Values.Value?.TryGetValue(key, out value);
            return value;
        }
    }
}
