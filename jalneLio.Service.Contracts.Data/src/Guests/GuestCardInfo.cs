/*
 * Describes one magnetic card of a guest: its id, track, number, expiry date, card type,
 * activation state, and the organization or network it belongs to.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class GuestCardInfo
    {
        [DataMember(IsRequired = true, Name = "id")]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true, Name = "track")]
        public string Track { get; set; }

        [DataMember(IsRequired = true, Name = "number")]
        public string Number { get; set; }

        /// <summary>
        /// The member is marked required but is nullable, so it must be present in the payload yet
        /// may carry null.
        /// </summary>
        [DataMember(IsRequired = true, Name = "validToDate")]
        public DateTime? ValidToDate { get; set; }

        [DataMember(IsRequired = true, Name = "type")]
        public MagnetCardType Type { get; set; }

        [DataMember(IsRequired = true, Name = "isActivated")]
        public bool IsActivated { get; set; }

        /// <summary>
        /// The wire name is spelled organizationOrNetwordId, so clients must send and read that
        /// exact spelling. Changing it would change the contract.
        /// </summary>
        [DataMember(IsRequired = true, Name = "organizationOrNetwordId")]
        public Guid OrganizationOrNetworkId { get; set; }

        /// <summary>
        /// This is a string, unlike OrganizationOrNetworkId, which is a Guid.
        /// </summary>
        [DataMember(IsRequired = true, Name = "networkId")]
        public string NetworkId { get; set; }

        [DataMember(IsRequired = true, Name = "organizationName")]
        public string OrganizationName { get; set; }
    }
}
