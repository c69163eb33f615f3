/*
 * Records monitoring events through the repository; LogOfflineStart is a shortcut that stores an
 * OfflineStart event with its start time as text.
 */
using System;
using System.Globalization;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO.Monitoring;
using jalneLio.Common.Domain.DAL;

namespace midaRex.Pos.Common.Services
{
    /// <summary>Stores monitoring events, each in its own transaction.</summary>
    public class PosMonitoringService
    {
        private readonly ISessionManager sessionManager;

        public PosMonitoringService(ISessionManager sessionManager)
        {
            this.sessionManager = sessionManager;
        }

        public void LogOfflineStart(DateTime startedOn)
        {
            // The round-trip 'o' format keeps full precision and the DateTime kind, and the
            // invariant culture gives the same text on every machine.
            Add(EventType.OfflineStart, startedOn.ToString("o", CultureInfo.InvariantCulture));
        }

        public void Add(EventType type, string data)
        {
            sessionManager.RunTransacted(session => Repositories.MonitoringEvent.Add(session, new MonitoringEvent(type, data)));
        }
    }
}
