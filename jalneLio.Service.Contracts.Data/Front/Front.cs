/*
 * Contract types for the front: the kinds of external id, an empty base for import results, the
 * reasons a request can be refused, and JalneLioException, which adds an optional FaultReason to a
 * BusinessProcessException.
 */
using System.Runtime.Serialization;
using jalneLio.Common.Exceptions;

namespace jalneLio.Service.Contracts.Front.Data
{
    public enum JalneLioExternalIdType
    {
        Phone = 0,
        Email = 1
    }
}

namespace jalneLio.Service.Contracts.Front.Data.Guests
{
    [DataContract]
    public class BaseImportResult
    {
    }
}

namespace jalneLio.Service.Contracts.Front
{
    /// <summary>
    /// Why the front's request was refused, for the front to react on.
    /// </summary>
    public enum FaultReason
    {
        Unknown = 0,
        GuestNotFound = 1,
        NotEnoughMoney = 2,
        CertificateNotValid = 3
    }
}

namespace jalneLio.Service.Contracts.Front.Exceptions
{
    public class JalneLioException : BusinessProcessException
    {
        /// <summary>
        /// The reason parameter is optional, so an exception thrown without one has a null
        /// FaultReason, not Unknown, and readers have to handle both.
        /// </summary>
        public JalneLioException(string message, string endUserMessage, FaultReason? reason = null)
            : base(message, endUserMessage)
        {
            FaultReason = reason;
        }

        public FaultReason? FaultReason { get; }
    }
}
