/*
 * Starts the POS host process. It hooks process and system event logging, tunes the thread pool,
 * sets up trace and log4net output and loads app settings. It then runs either the ASP.NET Core
 * service or the WCF service, depending on the UseWcf setting. The WCF path first builds an
 * Autofac container from the modules in this assembly and hands a main lifetime scope to the
 * service. Handlers attached at startup are detached again when the process exits.
 */
using Autofac;
using Quarimex.Pos.Contracts;
using Quarimex.Pos.Host.Web;
using Quarimex.Pos.Host.Web.Auth;
using midaRex.Pos.Common.Config;
using midaRex.Pos.Common.DI;
using jalneLio.Common;
using jalneLio.Common.AspNetCore.Data;
using jalneLio.Common.AspNetCore.Middleware.Filters;
using jalneLio.Common.Logging;
using jalneLio.Common.Logging.Log4Net;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Formatters;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using Quarimex.Pos.Host.Web.Extensions;
using jalneLio.Common.AspNetCore.Middleware;
using Microsoft.Extensions.Primitives;

namespace Quarimex.Pos.Host
{
    public class Program
    {
        /// <summary>
        /// Fetched before the Log4Net wrapper is installed, so early failures go through this first
        /// logger; Main fetches it again once logging is configured.
        /// </summary>
        private static ILog log = BraratroBizLogManager.GetLogger(typeof(WcfQuarimexService));
        private const string ProductName = "midaRex";

        public static void Main(string[] args)
        {
            

            // Hooked first so that unhandled exceptions during the rest of startup still reach the
            // log.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // A failure to attach is logged, and startup continues without these diagnostic
            // handlers.
            try
            {
                SystemEvents.EventsThreadShutdown += SystemEventsOnEventsThreadShutdown;
                SystemEvents.PowerModeChanged += SystemEventsOnPowerModeChanged;
                SystemEvents.TimeChanged += SystemEventsOnTimeChanged;
            }
            catch (Exception e)
            {
                log.Error("Failed to attach SystemEvents handlers", e);
            }

            AppDomain.CurrentDomain.ProcessExit += CurrentDomainOnProcessExit;
            // Raises the minimum worker and I/O completion thread counts to 200, so the pool
            // creates threads up to that number on demand instead of ramping up gradually.
            ThreadPool.SetMinThreads(200, 200);
            ThreadPool.SetMaxThreads(50000, 50000);
            // Trace and log paths are set before the Log4Net wrapper is installed, and the logger
            // is fetched again afterwards so later messages go through it.
            ConfigureTrace();
            SetLogsPath();
            BraratroBizLogManager.SetLogManager(new Log4NetLogManagerWrapper(), true);
            log = BraratroBizLogManager.GetLogger(typeof(WcfQuarimexService));
            
            InitializeAppSettingsProvider();

            // When UseWcf is false, the ASP.NET Core service runs. When it is true, the DI
            // container is built and the WCF service runs inside a main scope; the container and
            // scope are disposed once RunAsServiceOrConsole returns.
            if (!AppSettingsProvider.Instance.GetBoolValue("UseWcf"))
            {
                WindowsServiceHelper.RunAsServiceOrConsole(new AspNetQuarimexService(args));
            }
            else
            {
                using (var container = DiHelper.BuildContainer(RegisterAssembly))
                {
                    using (var scope = container.BeginMainScope().SetScopeLocatorProvider())
                    {
                        WindowsServiceHelper.RunAsServiceOrConsole(new WcfQuarimexService(scope));
                    }
                }
            }
        }

        /// <summary>
        /// Registers every Autofac module found in the executing assembly; it is passed to
        /// DiHelper.BuildContainer as the registration callback.
        /// </summary>
        internal static void RegisterAssembly(ContainerBuilder builder)
        {
            var assembly = Assembly.GetExecutingAssembly();
            builder.RegisterAssemblyModules(assembly);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // The exception object need not be an Exception, in which case the cast yields null.
            log.TryError("Unexpected error. ", e.ExceptionObject as Exception);
        }

        private static void ConfigureTrace()
        {
            Trace.AutoFlush = true;
            Trace.Listeners.Remove("Default");
            // Replaces the default listener with a file listener named unhandledLogger under the
            // product's application data folder; AutoFlush writes each trace line immediately.
            Trace.Listeners.Add(new TextWriterTraceListener(Path.Combine(CommonConstants.GetAppDataLocation(ProductName), "iikocard-trace.log"), "unhandledLogger"));
        }

        private static void SetLogsPath()
        {
            // The log4net config is read from the install folder, while log files go to a Logs
            // folder under application data.
            var configPath  = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Config\log4net\log4net.config");
            var logsFilepath = Path.Combine(CommonConstants.GetAppDataLocation(ProductName), "Logs");
            BraratroBizLogManager.SetLogsPath(configPath, logsFilepath);
        }

        private static void InitializeAppSettingsProvider()
        {
            // Both sections are required; a missing or key-less section stops startup with
            // ConfigurationErrorsException. Overridable settings are added first, and a key
            // present in both sections holds the values from both.
            var nameValues = new NameValueCollection();

            foreach (string sectionName in new List<string> { "overridableAppSettings", "immutableAppSettings" })
            {
                if (ConfigurationManager.GetSection(sectionName) is NameValueCollection section && section.HasKeys())
                    nameValues.Add(section);
                else
                    throw new ConfigurationErrorsException($"Config file error: section '{sectionName}' is missing or empty");
            }

            AppSettingsProvider.Initialize(nameValues);
        }

        private static void SystemEventsOnPowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            log.Debug($"PowerMode changed to '{e.Mode}'");
        }

        private static void SystemEventsOnEventsThreadShutdown(object sender, EventArgs e)
        {
            log.Debug("EventsThreadShutdown event raised by system");
        }

        private static void SystemEventsOnTimeChanged(object sender, EventArgs e)
        {
            log.Debug("TimeChanged event raised by system");
        }

        private static void CurrentDomainOnProcessExit(object sender, EventArgs e)
        {
            // Unsubscribes the handlers Main attached, this one included. Each SystemEvents detach
            // runs separately, so one failure does not skip the rest.
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            AppDomain.CurrentDomain.ProcessExit -= CurrentDomainOnProcessExit;
            SafeDetachEventHandler(() => SystemEvents.PowerModeChanged -= SystemEventsOnPowerModeChanged);
            SafeDetachEventHandler(() => SystemEvents.EventsThreadShutdown -= SystemEventsOnEventsThreadShutdown);
            SafeDetachEventHandler(() => SystemEvents.TimeChanged -= SystemEventsOnTimeChanged);
        }

        private static void SafeDetachEventHandler(Action detachHandler)
        {
            try
            {
                detachHandler.Invoke();
            }
            catch (Exception e)
            {
                log.Error("Failed to detach event handlers", e);
            }
        }

        private static IWebHostBuilder CreateWebHostBuilder(string[] args)
        {
            // Builds a Kestrel host that listens on port 7001 on all interfaces and is configured
            // by Startup.
            return WebHost.CreateDefaultBuilder(args)
                .UseUrls("http://*:7001")
                .UseKestrel()
                .UseStartup<Startup>();
        }
    }
}
