/*
 * Registers an IPropertyPlaceholderSource that reads formatted XML app settings from "midaRex" and
 * "overridableAppSettings". A new instance is created per resolve.
 */
using Autofac;
using midaRex.Pos.Common.DI.Modules;
using jalneLio.Common;

namespace Quarimex.Pos.Host.DI.Modules
{
    public class OverrideConfigSupportModule : AbstractModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.Register(c => new AppSettingsFormattedXmlPropertyPlaceholderSource("midaRex", "overridableAppSettings")).As<IPropertyPlaceholderSource>();
        }
    }
}
