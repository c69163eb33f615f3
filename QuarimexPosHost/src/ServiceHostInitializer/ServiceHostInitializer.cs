/*
 * Builds a WCF ServiceHost around a single TContractImpl instance resolved from the Autofac
 * lifetime scope, then attaches Autofac's dependency-injection behavior for TContract using that
 * same scope; Initialize is the entry point.
 */
using Autofac;
using Autofac.Integration.Wcf;
using System.ServiceModel;

namespace Quarimex.Pos.Host.ServiceHostInitializer
{
    class ServiceHostInitializer<TContractImpl, TContract> : IServiceHostInitializer
    {
        private readonly ILifetimeScope lifetimeScope;

        public ServiceHostInitializer(ILifetimeScope lifetimeScope)
        {
            this.lifetimeScope = lifetimeScope;
        }

        public ServiceHost Initialize()
        {
            var serviceHost = CreateServiceHost();
            serviceHost.AddDependencyInjectionBehavior<TContract>(lifetimeScope);
            return serviceHost;
        }

        private ServiceHost CreateServiceHost()
        {
            return new ServiceHost(lifetimeScope.Resolve<TContractImpl>());
        }
    }
}
