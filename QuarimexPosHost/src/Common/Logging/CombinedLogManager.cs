/*
 * Fans log output out to several log managers. Each logger it returns holds one inner logger per
 * manager and forwards every write to all of them in registration order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace jalneLio.Common.Logging
{
    /// <summary>
    /// Writes every message to the loggers of all log managers registered in the container.
    /// </summary>
    public class CombinedLogManager : ILogManager
    {
        private readonly ILogManager[] managers;

        public CombinedLogManager(IEnumerable<ILogManager> managers)
        {
            // Copied once, so the set of managers is fixed at construction.
            this.managers = managers.ToArray();
        }

        public ILog GetLogger(Type type)
        {
            // The inner loggers are fetched on every call, so each call yields a new combined
            // logger.
            return new CombinedLog(managers.Select(m => m.GetLogger(type)).ToArray());
        }

        private sealed class CombinedLog : LogBase
        {
            private readonly ILog[] logs;

            public CombinedLog(ILog[] logs)
            {
                this.logs = logs;
            }

            protected override void Write(LogLevel level, object message, Exception exception)
            {
                foreach (var log in logs)
                    Forward(log, level, message, exception);
            }
        }
    }
}
