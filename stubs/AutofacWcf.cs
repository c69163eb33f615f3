// Stands in for the Autofac.Wcf package (Autofac.Integration.Wcf), which is not served:
// a service behaviour whose instance provider resolves the service contract from a lifetime scope.
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Autofac.Integration.Wcf
{
    public static class ServiceHostBaseExtensions
    {
        public static void AddDependencyInjectionBehavior<TContract>(this ServiceHostBase host, ILifetimeScope scope)
        {
            host.Description.Behaviors.Add(new DependencyInjectionServiceBehavior(typeof(TContract), scope));
        }
    }

    public class DependencyInjectionServiceBehavior : IServiceBehavior
    {
        private readonly Type contractType;
        private readonly ILifetimeScope scope;

        public DependencyInjectionServiceBehavior(Type contractType, ILifetimeScope scope)
        {
            this.contractType = contractType;
            this.scope = scope;
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            var provider = new LifetimeScopeInstanceProvider(contractType, scope);
            foreach (var endpoint in serviceDescription.Endpoints)
            {
                if (endpoint.Contract.ContractType != contractType)
                    continue;
                foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers)
                    foreach (var endpointDispatcher in channelDispatcher.Endpoints)
                        if (endpointDispatcher.ContractName == endpoint.Contract.Name && endpointDispatcher.ContractNamespace == endpoint.Contract.Namespace)
                            endpointDispatcher.DispatchRuntime.InstanceProvider = provider;
            }
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
            Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }
    }

    public class LifetimeScopeInstanceProvider : IInstanceProvider
    {
        private readonly Type contractType;
        private readonly ILifetimeScope scope;

        public LifetimeScopeInstanceProvider(Type contractType, ILifetimeScope scope)
        {
            this.contractType = contractType;
            this.scope = scope;
        }

        /// <summary>
        /// Resolves straight from the scope passed in. Autofac's own provider begins a child
        /// lifetime scope per instance context and disposes it in ReleaseInstance, which is empty
        /// here, so these instances live as long as the given scope.
        /// </summary>
        public object GetInstance(InstanceContext instanceContext) => scope.Resolve(contractType);

        public object GetInstance(InstanceContext instanceContext, Message message) => scope.Resolve(contractType);

        public void ReleaseInstance(InstanceContext instanceContext, object instance)
        {
        }
    }
}
