/*
 * Logging helpers. One writes an exception at error level. The other keeps a correlation id per
 * async flow, so a value set during a request travels along its awaits but does not reach
 * unrelated flows.
 */
using System;
using System.Threading;

namespace jalneLio.Common.Logging
{
    public static class LogExceptionHelper
    {
        public static void LogException(ILog log, string message, Exception e)
        {
            log.Error(message, e);
        }
    }

    /// <summary>
    /// Correlation id of the current request, kept per async flow.
    /// </summary>
    public static class ThroughCorrelationId
    {
        private static readonly AsyncLocal<string> Current = new AsyncLocal<string>();

        public static string CorrelationId
        {
            get => Current.Value;
            set => Current.Value = value;
        }

        public static void GenerateCorrelationIdIfEmpty()
        {
            // The new id is 32 hex digits without dashes.
            if (string.IsNullOrEmpty(Current.Value))
                Current.Value = Guid.NewGuid().ToString("N");
        }
    }
}
