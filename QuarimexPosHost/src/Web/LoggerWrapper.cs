/*
 * Implements the Microsoft.Extensions.Logging ILogger<T> interface for type T; it reports every
 * log level as enabled and hands out no scope object.
 */
using System;
using Microsoft.Extensions.Logging;
using jalneLio.Common.Logging;

namespace Quarimex.Pos.Host.Web
{
    public class LoggerWrapper<T> : ILogger<T>
    {
        private readonly ILog logger = BraratroBizLogManager.GetLogger(typeof(T));

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            return true;
        }

        public IDisposable BeginScope<TState>(TState state)
        {
            return null;
        }
    }
}
