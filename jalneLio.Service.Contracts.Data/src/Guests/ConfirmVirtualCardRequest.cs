/*
 * Pairs an activation request id with its confirmation code. The setters are private, so in code
 * the values come only from the two-argument constructor.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class ConfirmVirtualCardRequest
    {
        /// <summary>
        /// Leaves Id as Guid.Empty and ConfirmationCode as null.
        /// </summary>
        public ConfirmVirtualCardRequest() { }

        public ConfirmVirtualCardRequest(Guid id, string confirmationCode)
        {
            Id = id;
            ConfirmationCode = confirmationCode;
        }

        /// <summary>
        /// Идентификатор запроса активации
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; private set; }

        /// <summary>
        /// Код подтверждения, приходящий по смс
        /// </summary>
        [DataMember(IsRequired = true)]
        public string ConfirmationCode { get; private set; }
    }
}
