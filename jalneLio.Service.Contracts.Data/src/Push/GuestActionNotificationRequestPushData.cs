/*
 * Push payload for a guest action that adds a sender, a phone and a text to the common transaction
 * header. The enum notification type is converted to its name string before it reaches the base
 * constructor. The three extra fields are exposed as data members and under lower-case JSON names
 * for Newtonsoft.
 */
namespace jalneLio.Service.Contracts.Data.Push
{
    using System;
    using System.Runtime.Serialization;
    using jalneLio.Common.Enums;
    using Newtonsoft.Json;

    [DataContract]
    public class GuestActionNotificationRequestPushData : CommonTransactionPushDataDto
    {
        public GuestActionNotificationRequestPushData(
            Guid id,
            Guid organizationId,
            Guid? uocId,
            Guid customerId,
            string sender,
            string phone,
            string text,
            string subscriptionPassword, string changedOn,
            GuestSubscriptionNotificationTypes notificationType,
            string transactionType) :
                base(organizationId, uocId, customerId, notificationType.ToString(), transactionType, changedOn,
                subscriptionPassword)
        {
            // Replaces the random Id that the base constructor generated, so the payload carries
            // the caller's id.
            Id = id;
            Sender = sender;
            Phone = phone;
            Text = text;
        }

        [DataMember]
        [JsonProperty("sender")]
        public string Sender { get; set; }

        [DataMember]
        [JsonProperty("phone")]
        public string Phone { get; set; }

        [DataMember]
        [JsonProperty("text")]
        public string Text { get; set; }
    }
}
