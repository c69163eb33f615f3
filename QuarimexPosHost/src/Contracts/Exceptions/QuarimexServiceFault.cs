/*
 * Fault body and its reason codes. The constructor fills only the two messages, so FaultReason
 * stays Unknown (0) until it is set.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Exceptions
{
    /// <summary>The fault body the front receives: the technical message, the message to show and the reason.</summary>
    [DataContract]
    public class QuarimexServiceFault
    {
        public QuarimexServiceFault(string errorMessage, string frontMessage)
        {
            ErrorMessage = errorMessage;
            FrontMessage = frontMessage;
        }

        [DataMember(Name = "errorMessage")]
        public string ErrorMessage { get; set; }

        [DataMember(Name = "frontMessage")]
        public string FrontMessage { get; set; }

        [DataMember(Name = "faultReason")]
        public QuarimexFaultReason FaultReason { get; set; }
    }

    /// <summary>
    /// Explicit numbers fix the wire values. FaultReasonConverter maps by member name, so a new
    /// front reason needs a member of the same name here or it arrives as Unknown.
    /// </summary>
    public enum QuarimexFaultReason
    {
        Unknown = 0,
        GuestNotFound = 1,
        NotEnoughMoney = 2,
        CertificateNotValid = 3,
        WalletNotAvailable = 4
    }
}
