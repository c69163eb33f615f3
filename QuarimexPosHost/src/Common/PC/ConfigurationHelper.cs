/*
 * Startup helpers that resolve through ServiceLocator.Current, so the locator must be set first.
 * Configure runs on the thread pool. It applies every override from all IPropertyPlaceholderSource
 * registrations to AppSettingsProvider.Instance, then initializes the database unless startup was
 * cancelled in between.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CommonServiceLocator;
using jalneLio.Common.DBManagement;
using jalneLio.Common.Logging;
using midaRex.Pos.Common.Config;

namespace jalneLio.Common.PC.Config
{
    public static class ConfigurationHelper
    {
        private static readonly ILog Log = BraratroBizLogManager.GetLogger(typeof(ConfigurationHelper));

        /// <summary>
        /// Routes all logging through the log managers registered in the container.
        /// </summary>
        public static void SubstituteLogManager()
        {
            // Overwrite is true, so this replaces any manager set earlier. Loggers already handed
            // out switch to the new manager on their next write.
            BraratroBizLogManager.SetLogManager(ServiceLocator.Current.GetInstance<CombinedLogManager>(), true);
        }

        /// <summary>
        /// Applies the setting overrides, then creates or upgrades the database.
        /// </summary>
        public static Task Configure(CancellationToken cancellationToken)
        {
            return Task.Run(() =>
            {
                foreach (var source in ServiceLocator.Current.GetAllInstances<IPropertyPlaceholderSource>())
                {
                    // When two sources give the same key, the value from the source enumerated
                    // later wins.
                    foreach (var property in source.GetProperties())
                    {
                        Log.Info($"Setting '{property.Key}' is overridden");
                        AppSettingsProvider.Instance.SetValue(property.Key, property.Value);
                    }
                }

                // Cancellation is checked only here, between the overrides and the database setup.
                // The token is not passed to InitializeDatabase.
                cancellationToken.ThrowIfCancellationRequested();
                ServiceLocator.Current.GetInstance<IDatabaseManager>().InitializeDatabase();
            }, cancellationToken);
        }

        public static void LogVersionAndTimeZone()
        {
            var timeZone = TimeZoneInfo.Local;
            Log.Info($"Version {typeof(ConfigurationHelper).Assembly.GetName().Version}, time zone {timeZone.Id} (UTC offset {timeZone.GetUtcOffset(DateTime.Now)})");
        }
    }
}
