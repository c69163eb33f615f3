/*
 * Reports how many guests were included in a subscription, the SMS balance, and whether an SMS
 * balance notice should be shown.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class IncludeGuestsInSubscriptionResult
    {
        [DataMember]
        public int Count { get; set; }

        [DataMember]
        public bool ShowSmsBalanceNotification { get; set; }

        [DataMember]
        public int SmsBalance { get; set; }
    }
}
