/*
 * Wraps the token string returned when a Google card is created. The constructor sets it once.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class CreateGoogleCardResult
    {
        public CreateGoogleCardResult(string javaScriptWebToken)
        {
            JavaScriptWebToken = javaScriptWebToken;
        }

        [DataMember(IsRequired = true)]
        public string JavaScriptWebToken { get; private set; }
    }
}
