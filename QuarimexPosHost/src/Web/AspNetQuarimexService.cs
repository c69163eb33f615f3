/*
 * Starts the ASP.NET Core web host as the service's start step and returns the
 * dependency-injection scope that the host's startup built.
 */
using System.Threading;
using Quarimex.Pos.Host.Web.Auth;
using midaRex.Pos.Common.Services;
using jalneLio.Common.Exceptions;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;

namespace Quarimex.Pos.Host.Web
{
    public class AspNetQuarimexService : BaseQuarimexService
    {
        private readonly string[] args;

        public AspNetQuarimexService(string[] args)
        {
            this.args = args;
        }

        protected override Autofac.ILifetimeScope CallBeforeInit(CancellationTokenSource cancellationTokenSource)
        {
            Log.Debug($"Start Asp.Net core services...");
            // Kestrel listens on port 7001 on every network interface.
            var webHost = WebHost.CreateDefaultBuilder(args)
                .UseUrls("http://*:7001")
                .UseKestrel()
                .UseStartup<Startup>()
                .Build();

            // A stop of the web host, also the one a failed pipeline asks for, cancels the start.
            webHost.Services.GetRequiredService<IApplicationLifetime>().ApplicationStopping.Register(cancellationTokenSource.Cancel);
            // RunAsync is not awaited, so the host keeps running in the background. This thread
            // blocks on the semaphore that Startup releases when pipeline setup ends, and only
            // then reads the static Scope.
            webHost.RunAsync(cancellationTokenSource.Token);
            Startup.InitFinished.Wait();
            return Startup.Scope;
        }
        
        protected override void CallAfterInit(CancellationTokenSource cancellationTokenSource)
        {            
        }
    }
}
