/*
 * Asks to delete a guest's external id by phone number and the organization's external identifier,
 * on behalf of a named user.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class ExternalIdDeletionRequest
    {
        [DataMember(IsRequired = true)]
        public string Phone { get; set; }

        [DataMember(IsRequired = true)]
        public string OrganizationExternalId { get; set; }

        [DataMember(IsRequired = true)]
        public string User { get; set; }

        public override string ToString()
        {
            // Formats the request as phone:P,org:E,user:U.
            return $"phone:{Phone},org:{OrganizationExternalId},user:{User}";
        }
    }
}
