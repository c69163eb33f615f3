/*
 * Connection settings for an SMS provider: company, login, password, API key, gate and port.
 * Outside code can set them only through the constructor, because the setters are private; the
 * data contract serializer can still write them. Company, Gate and Port are required, while the
 * login, password and API key are optional.
 */
namespace jalneLio.Service.Contracts.Data.SMS
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SmsServiceConfiguration
    {
        public SmsServiceConfiguration(string company, string login, string password, string apiKey, string gate, int port)
        {
            Company = company;
            Login = login;
            Password = password;
            ApiKey = apiKey;
            Gate = gate;
            Port = port;
        }

        [DataMember(IsRequired = true)]
        public string Company { get; private set; }

        [DataMember(IsRequired = false)]
        public string Login { get; private set; }

        [DataMember(IsRequired = false)]
        public string Password { get; private set; }

        [DataMember(IsRequired = false)]
        public string ApiKey { get; private set; }

        [DataMember(IsRequired = true)]
        public string Gate { get; private set; }

        [DataMember(IsRequired = true)]
        public int Port { get; private set; }
    }
}
