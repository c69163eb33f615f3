/*
 * Small shared helpers: a per-product folder under the machine-wide application data location,
 * optional string formatting, and conversions between strings, enums and JSON. EnumUtils.Convert
 * goes through CommonExtensions.ToEnum, so a conversion works only when the source member's name
 * also exists in the target enum.
 */
using System;
using System.IO;

namespace jalneLio.Common
{
    public static class CommonConstants
    {
        /// <summary>
        /// The product's folder under the common application data folder, created if missing.
        /// </summary>
        public static string GetAppDataLocation(string product)
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), product);
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public static class Util
    {
        public static string GetMessage(string format, params object[] p)
        {
            // With no arguments the format comes back unchanged, so braces in it need no escaping.
            // With arguments, a brace mismatch makes string.Format throw.
            return p != null && p.Length > 0 ? string.Format(format, p) : format;
        }
    }

    public static class EnumUtils
    {
        /// <summary>
        /// Converts between enums that share member names.
        /// </summary>
        public static TTo Convert<TFrom, TTo>(TFrom value) where TFrom : struct where TTo : struct
        {
            return value.ToString().ToEnum<TTo>();
        }
    }

    public static class CommonExtensions
    {
        public static T ToEnum<T>(this string value) where T : struct
        {
            // Parsing ignores case, and a name the enum lacks throws.
            return (T)Enum.Parse(typeof(T), value, true);
        }

        public static string ToJson(this object value)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(value);
        }
    }
}
