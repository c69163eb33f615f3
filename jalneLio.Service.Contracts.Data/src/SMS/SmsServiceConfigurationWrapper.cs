/*
 * Holds SMS provider settings together with a broken flag, and refuses to return the settings
 * while the flag is set. The settings sit in a private serialized field, so they still travel over
 * the wire even though the public property guards reads.
 */
namespace jalneLio.Service.Contracts.Data.SMS
{
    using System.Runtime.Serialization;
    using jalneLio.Service.Contracts.Exceptions;

    [DataContract]
    public class SmsServiceConfigurationWrapper
    {
        [DataMember(IsRequired = false)]
        SmsServiceConfiguration configuration;

        public SmsServiceConfigurationWrapper(bool isBroken, SmsServiceConfiguration configuration = null)
        {
            IsBroken = isBroken;
            this.configuration = configuration;
        }

        [DataMember(IsRequired = false)]
        public bool IsBroken { get; private set; }

        public SmsServiceConfiguration Configuration
        {
            get
            {
                // For example, a wrapper built with isBroken true throws on every Configuration
                // read, even if a configuration object was also passed in.
                if (IsBroken)
                {
                    throw new SmsProviderConfigurationInvalidException();
                }
                return configuration;
            }
        }
    }
}
