/*
 * Registers logging with Autofac: a log4net-backed ILogManager and a CombinedLogManager, each
 * created once per main scope.
 */
using Autofac;
using Quarimex.Pos.Host.Web;
using midaRex.Pos.Common.DI;
using midaRex.Pos.Common.DI.Modules;
using jalneLio.Common.Logging;
using jalneLio.Common.Logging.Log4Net;

namespace Quarimex.Pos.Host.DI.Modules
{
    public class LoggingModule : AbstractModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<Log4NetLogManagerWrapper>().SingleInstanceForMainScope().As<ILogManager>();
            builder.RegisterType<CombinedLogManager>().SingleInstanceForMainScope().AsSelf();

      // Any request for ILogger<T> gets a LoggerWrapper<T> with the same T.
      builder.RegisterGeneric(typeof(LoggerWrapper<>)).As(typeof(Microsoft.Extensions.Logging.ILogger<>));
        }
    }
}
