/*
 * Monitoring records: each event stores a type, a free-form data string and a UTC creation time
 * taken from SystemTime. QuarimexFaultEvent is the shape of a fault event's data.
 */
using System;
using jalneLio.Common;

namespace Quarimex.Pos.Domain.BO.Monitoring
{
    public enum EventType
    {
        QuarimexFault,
        OfflineStart,
        FrontMonitoring
    }

    /// <summary>Domain copy of the contract's fault reason; members keep the same names.</summary>
    public enum QuarimexFaultReason
    {
        /// <summary>
        /// Explicit values keep each member's number fixed even if members are reordered or added.
        /// </summary>
        Unknown = 0,
        GuestNotFound = 1,
        NotEnoughMoney = 2,
        CertificateNotValid = 3,
        WalletNotAvailable = 4
    }

    public class MonitoringEvent : Entity
    {
        /// <summary>
        /// Parameterless constructor for NHibernate to materialize rows; code creating events uses
        /// the public one, which stamps CreatedOn.
        /// </summary>
        protected MonitoringEvent()
        {
        }

        public MonitoringEvent(EventType type, string data)
        {
            Type = type;
            Data = data;
            CreatedOn = SystemTime.UtcNow;
        }

        public virtual EventType Type { get; set; }
        public virtual string Data { get; set; }
        public virtual DateTime CreatedOn { get; set; }
    }

    /// <summary>The data of a QuarimexFault event.</summary>
    public class QuarimexFaultEvent
    {
        public QuarimexFaultReason Type { get; set; }
        public string ErrorMessage { get; set; }
    }
}
