using System;
using System.IO;
using jalneLio.Common.Logging.Log4Net;

namespace jalneLio.Common.Logging
{
    /// <summary>
    /// Loggers handed out here follow the current manager, so loggers taken before
    /// SetLogManager (static fields) write through the manager set later.
    /// </summary>
    public static class BraratroBizLogManager
    {
        private static volatile ILogManager logManager = new Log4NetLogManagerWrapper();
        private static bool explicitlySet;

        public static string LogsPath { get; private set; }

        public static ILog GetLogger(Type type)
        {
            return new ManagedLog(type);
        }

        /// <param name="overwrite">False keeps a manager that was already set explicitly.</param>
        public static void SetLogManager(ILogManager manager, bool overwrite)
        {
            if (overwrite || !explicitlySet)
                logManager = manager;
            explicitlySet = true;
        }

        public static void SetLogsPath(string configPath, string logsFolder)
        {
            Directory.CreateDirectory(logsFolder);
            LogsPath = logsFolder;
            // The config file refers to the folder as %property{LogsPath}.
            log4net.GlobalContext.Properties["LogsPath"] = logsFolder;
            log4net.Config.XmlConfigurator.Configure(new FileInfo(configPath));
        }

        private sealed class ManagedLog : LogBase
        {
            private readonly Type type;
            private ILogManager owner;
            private ILog inner;

            public ManagedLog(Type type)
            {
                this.type = type;
            }

            protected override void Write(LogLevel level, object message, Exception exception)
            {
                var current = logManager;
                var log = inner;
                if (owner != current || log == null)
                {
                    log = current.GetLogger(type);
                    inner = log;
                    owner = current;
                }

                Forward(log, level, message, exception);
            }
        }
    }
}
