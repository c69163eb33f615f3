/*
 * Gives Autofac modules short access to the settings set by AppSettingsProvider.Initialize.
 */
using midaRex.Pos.Common.Config;

namespace midaRex.Pos.Common.DI.Modules
{
    public abstract class AbstractModule : Autofac.Module
    {
        public static AppSettingsProvider SettingsProvider => AppSettingsProvider.Instance;
    }
}
