/*
 * Runs the POS Windows service startup and shutdown. StartServices calls the subclass hook
 * CallBeforeInit to get a lifetime scope, configures the application, calls CallAfterInit, then
 * starts listeners, command processing, the Quartz scheduler and time synchronisation from that
 * scope, checking for cancellation between stages. A failure during startup is logged and
 * StopService stops whatever scheduler the field already holds. Stopping failures and restart
 * requests end the process through Environment.Exit.
 */
using System;
using System.ServiceProcess;
using System.Threading;
using Autofac;
using Quarimex.Pos.Domain;
using jalneLio.Base.Configuration.Quartz;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using jalneLio.Common.PC.Config;
using jalneLio.Common.TimeSyncer;
using jalneLio.Common.WcfCommon;
using midaRex.Pos.Common;
using midaRex.Pos.Common.Services;
using midaRex.Pos.Synchronization.Helpers;
using jalneLio.Common.Exceptions;
using RabbitMqClient;
using Quarimex.Pos.Domain.BO;
using midaRex.Pos.Synchronization.Services;

namespace Quarimex.Pos.Host
{
    public abstract class BaseQuarimexService : ServiceWithStartCancellation
    {
        protected readonly ILog Log;

        /// <summary>
        /// Stays null until AfterWebInit returns, so a start that fails or is cancelled before then
        /// leaves nothing for StopService to stop.
        /// </summary>
        private ISchedulerHost schedulerHost;

        /// <summary>
        /// Called first; the scope it returns supplies every component resolved in AfterWebInit.
        /// </summary>
        protected abstract ILifetimeScope CallBeforeInit(CancellationTokenSource cancellationTokenSource);
        protected abstract void CallAfterInit(CancellationTokenSource cancellationTokenSource);
        
        protected BaseQuarimexService()
        {
            Log = BraratroBizLogManager.GetLogger(GetType());
            ServiceName = "QuarimexPosService";
            CanHandlePowerEvent = true;
        }

        protected override void StartServices()
        {
            try
            {
                var version = typeof(WcfQuarimexService).Assembly.GetName().Version;
                Log.Debug($"Configuring midaRex POS Service version {version}...");

                var lifetimeScope = CallBeforeInit(CancellationTokenSource);
                // A cancelled start returns silently after the finished stage, without undoing
                // what that stage already started.
                if (CancellationTokenSource.IsCancellationRequested)
                    return;

                Init(CancellationTokenSource.Token);
                if (CancellationTokenSource.IsCancellationRequested)
                    return;

                CallAfterInit(CancellationTokenSource);
                if (CancellationTokenSource.IsCancellationRequested)
                    return;

                // Assigned only after every stage has run without cancellation or exception.
                schedulerHost = AfterWebInit(version, lifetimeScope);

                Log.Debug("midaRex POS Service host ready.");
            }
            catch (Exception e)
            {
                LogExceptionHelper.LogException(Log, "Fatal error. Exception while starting midaRexPOS service.", e);
                Log.Debug("Trying to stop services...");
                StopService(schedulerHost);
            }
        }

        /// <summary>
        /// Order: POS state, RabbitMQ listeners, offline-start record, restart hook, server
        /// commands, settings hook, then Quartz and the two time synchronisers.
        /// </summary>
        private ISchedulerHost AfterWebInit(Version assemblyVersion, ILifetimeScope lifetimeScope)
        {
            var state = lifetimeScope.Resolve<PosServerState>();
            StartupHelper.InitPosState(lifetimeScope.Resolve<ISessionManager>(), state, assemblyVersion, Log);

            StartRmqListeners(lifetimeScope);

            lifetimeScope.Resolve<PosMonitoringService>().LogOfflineStart(SystemTime.UtcNow);
            // A restart request from the configuration service ends the process with exit code 0.
            lifetimeScope.Resolve<QuarimexPosConfigurationService>().PosRestartRequested += (s,a) => PosServiceRestart();
            StartRequestCommandProcessing(lifetimeScope);
            // Later PosSettings changes move the sync base URI to the new host and port.
            Repositories.PosSettings.EntityChanged += PosSettings_EntityChanged;

            var quartz = StartQuartz(lifetimeScope);
            lifetimeScope.Resolve<BaseTimeSynchronizer>().StartTimer(true);
            lifetimeScope.Resolve<TimeResynchronizer>().Start();
            return quartz;
        }

        private void Init(CancellationToken cancellationToken)
        {
            ConfigurationHelper.SubstituteLogManager();
            // Wait(cancellationToken) throws OperationCanceledException if the token is cancelled
            // during configuration, and the catch in StartServices then logs it as a fatal error.
            ConfigurationHelper.Configure(cancellationToken).Wait(cancellationToken);
        }

        protected override void HandlePowerEvent(PowerBroadcastStatus powerStatus)
        {
            // Each listed status is only logged; any other status is ignored.
            switch (powerStatus)
            {
                case PowerBroadcastStatus.PowerStatusChange:
                case PowerBroadcastStatus.QuerySuspend:
                case PowerBroadcastStatus.QuerySuspendFailed:
                case PowerBroadcastStatus.ResumeAutomatic:
                case PowerBroadcastStatus.ResumeCritical:
                case PowerBroadcastStatus.ResumeSuspend:
                case PowerBroadcastStatus.Suspend:
                    Log.Debug($"PowerBroadcastStatus changed to '{powerStatus}'");
                    break;
            }
        }

        private static void PosServiceRestart()
        {
            Environment.Exit(0);
        }

        private ISchedulerHost StartQuartz(ILifetimeScope scope)
        {
            Log.Debug("Start quartz...");

            // Resolved by the name "schedulerHost", so the container has to register the scheduler
            // under that key.
            var schedulerHost = scope.ResolveNamed<ISchedulerHost>("schedulerHost");
            schedulerHost.Start();
            return schedulerHost;
        }

        private void StartRequestCommandProcessing(ILifetimeScope scope)
        {
            Log.Debug("Starting request commands from Main.");
            var commandsService = scope.Resolve<ServerCommandsService>();
            // Commands from Main are processed before an update response is sent, and both calls
            // are made during startup.
            commandsService.ProcessServerCommands();
            commandsService.SendUpdateResponseIfNeeded();
            Log.Debug("Requesting commands from Main finished.");
        }
        
        private void StartRmqListeners(ILifetimeScope scope)
        {
            Log.Debug("Start RabbitMQ listeners...");
            var rmqHost = scope.Resolve<RabbitMqListenerHoster>();
            rmqHost.StartAll();
        }
        
        private static void PosSettings_EntityChanged(object sender, ChangeEntityEventArgs<PosSettings> e)
        {
            SyncUriHolder.Instance.UpdateBaseUri(e.ChangedEntity.MainServerHost, e.ChangedEntity.BizPortToSync);
        }

        protected override void StopServices()
        {
            StopService(schedulerHost);
        }

        private void StopService(ISchedulerHost host)
        {
            try
            {
                Log.Debug("Stopping quartz.");
                // The null check covers a startup that failed before a scheduler was stored.
                host?.Stop(true);
                Log.Debug("midaRex POS service has stopped successfully.");
            }
            catch (Exception e)
            {
                LogExceptionHelper.LogException(Log, "Fatal error. Exception while stopping midaRexPOS service.", e);
                Environment.Exit(-1);   //Some critical problems during stopping. Have to kill process and restart service
            }
        }
    }
}
