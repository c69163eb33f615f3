/*
 * Tracks the main server's clock. BaseTimeSynchronizer asks the server for its UTC time on a
 * 30-minute timer and stores the difference to the local clock in SystemTime.Offset.
 * TimeResynchronizer repeats that request whenever the system reports a time change. A failure or
 * a missing server address is only logged, and the last offset stays in place.
 */
using System;
using System.Threading;
using jalneLio.Common.Logging;
using midaRex.Pos.Synchronization.Helpers;
using midaRex.Pos.Synchronization.Services;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace jalneLio.Common.TimeSyncer
{
    /// <summary>
    /// Keeps SystemTime.Offset equal to the difference between the main server's UTC time and the
    /// local clock. An unreachable or not yet configured main server is only logged.
    /// </summary>
    public class BaseTimeSynchronizer : IDisposable
    {
        private static readonly TimeSpan Period = TimeSpan.FromMinutes(30);
        private readonly ILog log = BraratroBizLogManager.GetLogger(typeof(BaseTimeSynchronizer));
        private readonly Timer timer;

        public BaseTimeSynchronizer()
        {
            // Created without a due time, so nothing runs until StartTimer is called.
            timer = new Timer(_ => Synchronize());
        }

        public void StartTimer(bool immediately)
        {
            // Example: immediately true fires now and then every 30 minutes, while false waits 30
            // minutes first. Calling it again reschedules the same timer rather than adding one.
            timer.Change(immediately ? TimeSpan.Zero : Period, Period);
        }

        public void Synchronize()
        {
            var baseUri = SyncUriHolder.Instance.BaseUri;
            if (baseUri == null)
            {
                log.Debug("Time is not synchronized: the main server address is not set yet");
                return;
            }

            try
            {
                var serverUtc = JsonConvert.DeserializeObject<DateTime>(MainServerClient.Get("time"),
                    new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });
                // Example: a server time of 12:00:05 UTC against a local 12:00:00 UTC gives
                // +00:00:05. The request's round-trip time ends up inside the offset.
                SystemTime.Offset = serverUtc - DateTime.UtcNow;
                log.Debug($"Time synchronized with the main server, offset {SystemTime.Offset}");
            }
            catch (Exception e)
            {
                log.Warn($"Time synchronization with {baseUri} failed: {e.Message}");
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }

    /// <summary>
    /// Synchronizes the time again whenever the system clock is changed.
    /// </summary>
    public class TimeResynchronizer : IDisposable
    {
        private readonly BaseTimeSynchronizer synchronizer;

        public TimeResynchronizer(BaseTimeSynchronizer synchronizer)
        {
            this.synchronizer = synchronizer;
        }

        public void Start()
        {
            SystemEvents.TimeChanged += OnTimeChanged;
        }

        private void OnTimeChanged(object sender, EventArgs e)
        {
            synchronizer.Synchronize();
        }

        public void Dispose()
        {
            // SystemEvents is static, so detaching is needed to release this object and its
            // synchronizer.
            SystemEvents.TimeChanged -= OnTimeChanged;
        }
    }
}
