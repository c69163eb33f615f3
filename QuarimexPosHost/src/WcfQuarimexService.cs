/*
 * Windows service variant that uses the scope injected through its constructor and, once
 * configuration is done, starts the WCF hosts through WcfServiceHoster.
 */
using Autofac;
using jalneLio.Common.Logging;
using jalneLio.Common.WcfCommon;
using System.Threading;

namespace Quarimex.Pos.Host
{
    public sealed class WcfQuarimexService : BaseQuarimexService
    {
        private readonly ILifetimeScope scope;

        public WcfQuarimexService(ILifetimeScope scope)
        {
            this.scope = scope;
        }

        /// <summary>
        /// Returns the injected scope as is and ignores the cancellation source.
        /// </summary>
        protected override ILifetimeScope CallBeforeInit(CancellationTokenSource cancellationTokenSource)
        {
            return scope;
        }

        protected override void CallAfterInit(CancellationTokenSource cancellationTokenSource)
        {
            Log.Debug("Start WCF services...");

            var wcfHost = scope.Resolve<WcfServiceHoster>();
            wcfHost.StartAll();
        }
    }
}
