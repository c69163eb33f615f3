/*
 * Asks for an activation check of a guest's external id, giving the id's type, a card track and
 * number, an organization and the acting user.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Front.Data;

namespace jalneLio.Service.Contracts.Data.Guests
{
    /// <summary>
    /// Запрос метода ExternalIdActivationCheck
    /// </summary>
    [DataContract]
    public class ExternalIdActivationRequest
    {
        [DataMember(IsRequired = true)]
        public string ExternalId { get; set; }

        [DataMember(IsRequired = true)]
        public JalneLioExternalIdType ExternalIdType { get; set; }

        [DataMember(IsRequired = true)]
        public string Track { get; set; }

        [DataMember(IsRequired = true)]
        public string CardNumber { get; set; }

        [DataMember(IsRequired = true)]
        public Guid OrganizationId { get; set; }

        [DataMember(IsRequired = true)]
        public string User { get; set; }

        public override string ToString()
        {
            // Prints ExternalId under the label phone and leaves out ExternalIdType and
            // CardNumber. For example, id X, track T, org O and user U give
            // phone:X,track:T,org:O,user:U.
            return $"phone:{ExternalId},track:{Track},org:{OrganizationId},user:{User}";
        }
    }
}
