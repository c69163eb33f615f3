/*
 * Opens one WCF service host per registered initializer, in enumeration order, and logs each
 * opened endpoint. Opened hosts are kept in the list so they stay referenced. If a host fails to
 * open, the exception leaves StartAll and the remaining initializers are not run.
 */
using System.Collections.Generic;
using System.ServiceModel;
using jalneLio.Common.Logging;
using Quarimex.Pos.Host.ServiceHostInitializer;

namespace jalneLio.Common.WcfCommon
{
    public class WcfServiceHoster
    {
        private static readonly ILog Log = BraratroBizLogManager.GetLogger(typeof(WcfServiceHoster));

        private readonly IEnumerable<IServiceHostInitializer> initializers;
        private readonly List<ServiceHost> hosts = new List<ServiceHost>();

        public WcfServiceHoster(IEnumerable<IServiceHostInitializer> initializers)
        {
            this.initializers = initializers;
        }

        public void StartAll()
        {
            foreach (var initializer in initializers)
            {
                var host = initializer.Initialize();
                // Added before Open, because service behaviors are applied when the host opens.
                host.Description.Behaviors.Add(new WebFaultErrorHandler());
                host.Open();
                hosts.Add(host);
                foreach (var endpoint in host.Description.Endpoints)
                    Log.Info($"WCF endpoint {endpoint.Address} ({endpoint.Contract.Name}) is open");
            }
        }
    }
}
