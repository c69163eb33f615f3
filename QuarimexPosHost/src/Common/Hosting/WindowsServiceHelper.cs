using System;
using System.ServiceProcess;
using System.Threading;
using jalneLio.Common.Logging;
using jalneLio.Common.WcfCommon;

namespace jalneLio.Common
{
    public static class WindowsServiceHelper
    {
        private static readonly ILog Log = BraratroBizLogManager.GetLogger(typeof(WindowsServiceHelper));

        /// <summary>
        /// Runs as a Windows service when a service manager started the process; otherwise runs in
        /// the console until Ctrl+C or process termination. Mono reports UserInteractive as false,
        /// so the platform is checked too.
        /// </summary>
        public static void RunAsServiceOrConsole(ServiceWithStartCancellation service)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT && !Environment.UserInteractive)
            {
                ServiceBase.Run(service);
                return;
            }

            // The events are left undisposed: a late Ctrl+C may still set them.
            var stopRequested = new ManualResetEventSlim();
            var stopped = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) =>
            {
                e.Cancel = true;
                stopRequested.Set();
            };
            EventHandler onExit = (s, e) =>
            {
                stopRequested.Set();
                stopped.Wait(TimeSpan.FromSeconds(30));
            };
            AppDomain.CurrentDomain.ProcessExit += onExit;

            service.StartInConsole();
            Log.Info($"{service.ServiceName} is running in the console. Press Ctrl+C to stop.");
            stopRequested.Wait();

            Log.Info($"Stopping {service.ServiceName}...");
            service.StopInConsole();
            AppDomain.CurrentDomain.ProcessExit -= onExit;
            stopped.Set();
        }
    }
}
