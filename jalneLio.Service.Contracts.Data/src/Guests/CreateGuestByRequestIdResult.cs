/*
 * Holds the guest token from creating a guest by request id. The private setter leaves the
 * constructor as its only source in code.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class CreateGuestByRequestIdResult
    {
        public CreateGuestByRequestIdResult(string guestToken)
        {
            GuestToken = guestToken;
        }

        [DataMember(IsRequired = true)]
        public string GuestToken { get; private set; }
    }
}
