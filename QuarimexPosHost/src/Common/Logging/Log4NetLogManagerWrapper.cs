/*
 * Adapts log4net to the program's ILogManager. Each requested logger wraps the log4net logger for
 * the same type and sends each level to the log4net call of that level.
 */
using System;

namespace jalneLio.Common.Logging.Log4Net
{
    public class Log4NetLogManagerWrapper : ILogManager
    {
        public ILog GetLogger(Type type)
        {
            return new Log4NetLog(log4net.LogManager.GetLogger(type));
        }

        private sealed class Log4NetLog : LogBase
        {
            private readonly log4net.ILog log;

            public Log4NetLog(log4net.ILog log)
            {
                this.log = log;
            }

            protected override void Write(LogLevel level, object message, Exception exception)
            {
                switch (level)
                {
                    case LogLevel.Debug: log.Debug(message, exception); break;
                    // Unlike LogBase.Forward, this keeps the exception at Info level, because
                    // log4net's Info accepts one.
                    case LogLevel.Info: log.Info(message, exception); break;
                    case LogLevel.Warn: log.Warn(message, exception); break;
                    default: log.Error(message, exception); break;
                }
            }
        }
    }
}
