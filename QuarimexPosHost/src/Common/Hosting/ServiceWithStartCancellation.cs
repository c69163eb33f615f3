/*
 * A Windows service base whose OnStart returns at once while StartServices runs on a thread-pool
 * task. OnStop cancels the shared token, waits for that task, then calls StopServices. Startup
 * stages that check CancellationTokenSource.Token can therefore end early when a stop arrives.
 */
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;

namespace jalneLio.Common.WcfCommon
{
    /// <summary>
    /// Starts in the background so that a stop requested during startup cancels the stages that
    /// have not run yet.
    /// </summary>
    public abstract class ServiceWithStartCancellation : ServiceBase
    {
        private Task startTask = Task.CompletedTask;

        protected CancellationTokenSource CancellationTokenSource { get; private set; } = new CancellationTokenSource();

        protected abstract void StartServices();

        protected abstract void StopServices();

        protected override void OnStart(string[] args)
        {
            // A fresh source for each start, so a token cancelled by an earlier stop does not
            // cancel the next start.
            CancellationTokenSource = new CancellationTokenSource();
            startTask = Task.Run(() => StartServices());
        }

        protected override void OnStop()
        {
            CancellationTokenSource.Cancel();
            // Waiting keeps StopServices from overlapping an unfinished StartServices. A failed
            // start makes Wait throw AggregateException before StopServices runs.
            startTask.Wait();
            StopServices();
        }

        protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
        {
            HandlePowerEvent(powerStatus);
            return true;
        }

        protected virtual void HandlePowerEvent(PowerBroadcastStatus powerStatus)
        {
        }

        internal void StartInConsole() => OnStart(new string[0]);

        internal void StopInConsole() => OnStop();
    }
}
