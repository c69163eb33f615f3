using System;

namespace jalneLio.Common
{
    /// <summary>
    /// Clock of the program. Offset is the difference to the reference clock (set by the time
    /// synchronizer) and is added to every reading.
    /// </summary>
    public static class SystemTime
    {
        public static TimeSpan Offset { get; set; }

        public static DateTime UtcNow => DateTime.UtcNow + Offset;

        public static DateTime Now => DateTime.Now + Offset;

        public static DateTimeOffset NowOffset => DateTimeOffset.Now + Offset;
    }
}
