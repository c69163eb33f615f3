/*
 * Autofac module that wires the POS host: services, request pipeline, synchronisation, scheduling
 * and WCF hosting. Almost every component is a single instance for the main scope, so controllers,
 * services and hosters are shared across requests. Each of the three ServiceHostInitializer
 * registrations pairs a controller with its contract under the common IServiceHostInitializer
 * service, so resolving all initializers yields all three. Every registration in the container
 * also gets an ILog constructor parameter that resolves to a logger for the type declaring that
 * constructor.
 */
using System.Linq;
using Autofac;
using Autofac.Core;
using jalneLio.Base.Configuration.Quartz;
using jalneLio.Common.Logging;
using jalneLio.Common.TimeSyncer;
using jalneLio.Common.WcfCommon;
using RabbitMqClient;
using braratroBiz.Auth.Security;
using Quarimex.Pos.Contracts;
using Quarimex.Pos.Host.ServiceHostInitializer;
using midaRex.Pos.Common;
using midaRex.Pos.Common.DI;
using midaRex.Pos.Common.DI.Modules;
using midaRex.Pos.Common.RequestPipeline;
using midaRex.Pos.Common.Services;
using midaRex.Pos.Synchronization.Metrics;
using midaRex.Pos.Synchronization.Services;

namespace Quarimex.Pos.Host.DI.Modules
{
    /// <summary>Services, request pipeline, synchronisation, access tokens and the WCF hosts of the POS API.</summary>
    public class PosHostModule : AbstractModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            // Exposed only through this closed generic interface, so consumers must request
            // exactly that type.
            builder.RegisterType<AccessTokenService>().SingleInstanceForMainScope().As<IAccessTokenService<IAccessTokenData, IAccessToken>>();
            builder.RegisterType<SharedCacheProvider>().SingleInstanceForMainScope().As<ISharedCacheProvider>();
            builder.RegisterType<ExecTimeMetricService>().SingleInstanceForMainScope().As<IExecTimeMetricService>();
            builder.RegisterType<PosApiPipelineBuilder>().SingleInstanceForMainScope().As<IPosApiPipelineBuilder>();

            // These four are registered AsSelf only, so they resolve by their concrete types.
            builder.RegisterType<QuarimexPosConfigurationService>().SingleInstanceForMainScope().AsSelf();
            builder.RegisterType<PosMonitoringService>().SingleInstanceForMainScope().AsSelf();
            builder.RegisterType<UniformSynchronizeService>().SingleInstanceForMainScope().AsSelf();
            builder.RegisterType<ServerCommandsService>().SingleInstanceForMainScope().AsSelf();

            // The POS and guest services are reached only through their interfaces.
            builder.RegisterType<QuarimexPosService>().SingleInstanceForMainScope().As<IQuarimexPosService>();
            builder.RegisterType<QuarimexGuestService>().SingleInstanceForMainScope().As<IQuarimexGuestService>();

            // WCF mode: one ServiceHost per initializer, each over its single controller instance.
            builder.RegisterType<QuarimexPosController>().SingleInstanceForMainScope().AsSelf();
            builder.RegisterType<QuarimexPosGuestsController>().SingleInstanceForMainScope().AsSelf();
            builder.RegisterType<QuarimexPosConfigurationController>().SingleInstanceForMainScope().AsSelf();
            // These three carry no lifetime call, so Autofac's default applies and each resolution
            // builds a new initializer. Registering all three under one service means a
            // single-instance resolve returns only the last registered one.
            builder.RegisterType<ServiceHostInitializer<QuarimexPosController, IQuarimexService>>().As<IServiceHostInitializer>();
            builder.RegisterType<ServiceHostInitializer<QuarimexPosGuestsController, IQuarimexGuestsService>>().As<IServiceHostInitializer>();
            builder.RegisterType<ServiceHostInitializer<QuarimexPosConfigurationController, IQuarimexPosConfigurationService>>().As<IServiceHostInitializer>();

            // Server state, listeners, hosters and time synchronisers are shared single instances
            // resolved by concrete type.
            builder.RegisterType<PosServerState>().SingleInstanceForMainScope().AsSelf();
            builder.RegisterType<RabbitMqListenerHoster>().SingleInstanceForMainScope().AsSelf();
            builder.RegisterType<WcfServiceHoster>().SingleInstanceForMainScope().AsSelf();
            builder.RegisterType<BaseTimeSynchronizer>().SingleInstanceForMainScope().AsSelf();
            builder.RegisterType<TimeResynchronizer>().SingleInstanceForMainScope().AsSelf();
            // Registered only under the key schedulerHost, so it resolves by that name, not by
            // plain ISchedulerHost.
            builder.RegisterType<QuartzSchedulerHost>().SingleInstanceForMainScope().Named<ISchedulerHost>("schedulerHost");
        }

        /// <summary>An ILog constructor parameter gets the logger of the type that asks for it.</summary>
        protected override void AttachToComponentRegistration(IComponentRegistry componentRegistry, IComponentRegistration registration)
        {
            // Concat keeps the parameters already supplied and adds the ILog one at the end.
            // p.Member.DeclaringType is the type whose constructor declares the parameter, so each
            // component gets a logger for its own type.
            registration.Preparing += (s, e) => e.Parameters = e.Parameters.Concat(new[]
            {
                new ResolvedParameter((p, c) => p.ParameterType == typeof(ILog), (p, c) => BraratroBizLogManager.GetLogger(p.Member.DeclaringType))
            });
        }
    }
}
