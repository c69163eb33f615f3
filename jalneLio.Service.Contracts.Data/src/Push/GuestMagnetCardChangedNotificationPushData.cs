/*
 * Push payload for a guest's magnet card change, extending the common transaction header with the
 * card id, number, track and a deletion flag. Each added field is published as a data member and
 * under a lower-case JSON name. The enum notification type is passed down as its name string.
 */
namespace jalneLio.Service.Contracts.Data.Push
{
    using System;
    using System.Runtime.Serialization;
    using jalneLio.Common.Enums;
    using Newtonsoft.Json;

    [DataContract]
    public class GuestMagnetCardChangedNotificationPushData : CommonTransactionPushDataDto
    {
        public GuestMagnetCardChangedNotificationPushData(
            Guid id,
            Guid organizationId,
            Guid? uocId,
            GuestSubscriptionNotificationTypes notificationType,
            Guid customerId,
            string transactionType,
            string subscriptionPassword,
            string changedOn,
            Guid magnetCardId,
            string number,
            string track,
            bool isDeleted) : base(
                organizationId,
                uocId,
                customerId,
                notificationType.ToString(),
                transactionType,
                changedOn,
                subscriptionPassword)
        {
            // The base constructor has already run and set a random Id; the caller's id replaces
            // it here.
            Id = id;
            MagnetCardId = magnetCardId;
            Number = number;
            Track = track;
            IsDeleted = isDeleted;
        }

        /// <summary>
        /// The card id is serialized as JSON "magnetCardId" and is separate from the payload's own
        /// Id set above.
        /// </summary>
        [DataMember]
        [JsonProperty("magnetCardId")]
        public Guid MagnetCardId { get; set; }

        [DataMember]
        [JsonProperty("number")]
        public string Number { get; set; }

        [DataMember]
        [JsonProperty("track")]
        public string Track { get; set; }

        [DataMember]
        [JsonProperty("isDeleted")]
        public bool IsDeleted { get; set; }
    }
}
