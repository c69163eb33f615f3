/*
 * Defines the logging contract used across the program, plus a base class that funnels every ILog
 * member into one abstract Write taking a level, a message and an optional exception.
 * Implementations only override Write. Forward replays a level onto another ILog, which is how
 * wrapping and combining loggers pass messages on.
 */
using System;

namespace jalneLio.Common.Logging
{
    public interface ILog
    {
        void Debug(object message);
        void Debug(object message, Exception exception);
        void Info(object message);
        void InfoFormat(string format, params object[] args);
        void Warn(object message);
        void Warn(object message, Exception exception);
        void Error(object message);
        void Error(object message, Exception exception);
        /// <summary>Logs an error and never throws.</summary>
        void TryError(string message, Exception exception);
    }

    public interface ILogManager
    {
        ILog GetLogger(Type type);
    }

    /// <summary>
    /// Implements every ILog member over a single Write.
    /// </summary>
    public abstract class LogBase : ILog
    {
        protected enum LogLevel
        {
            Debug,
            Info,
            Warn,
            Error
        }

        protected abstract void Write(LogLevel level, object message, Exception exception);

        public void Debug(object message) => Write(LogLevel.Debug, message, null);
        public void Debug(object message, Exception exception) => Write(LogLevel.Debug, message, exception);
        public void Info(object message) => Write(LogLevel.Info, message, null);
        /// <summary>
        /// Formatting happens before Write, so a malformed format, or "{0}" with no arguments,
        /// throws FormatException here.
        /// </summary>
        public void InfoFormat(string format, params object[] args) => Write(LogLevel.Info, string.Format(format, args), null);
        public void Warn(object message) => Write(LogLevel.Warn, message, null);
        public void Warn(object message, Exception exception) => Write(LogLevel.Warn, message, exception);
        public void Error(object message) => Write(LogLevel.Error, message, null);
        public void Error(object message, Exception exception) => Write(LogLevel.Error, message, exception);

        /// <summary>
        /// Any exception from Write is swallowed here, including one from a forwarded inner logger.
        /// In a combined logger, an exception like that also skips the loggers after the failing
        /// one.
        /// </summary>
        public void TryError(string message, Exception exception)
        {
            try
            {
                Write(LogLevel.Error, message, exception);
            }
            catch
            {
                // Logging must not bring the caller down.
            }
        }

        /// <summary>
        /// Maps a level back onto the matching call of another logger. Every level after Warn goes
        /// to Error.
        /// </summary>
        protected static void Forward(ILog log, LogLevel level, object message, Exception exception)
        {
            switch (level)
            {
                case LogLevel.Debug: log.Debug(message, exception); break;
                // ILog has no Info overload with an exception, so an exception passed at Info
                // level is dropped when forwarded.
                case LogLevel.Info: log.Info(message); break;
                case LogLevel.Warn: log.Warn(message, exception); break;
                default: log.Error(message, exception); break;
            }
        }
    }
}
