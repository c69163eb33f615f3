/*
 * Push payload for a changed guest category binding, adding a category id to the common
 * transaction header. The same id is written to two properties, so the JSON key whose first letter
 * is Cyrillic and the Latin "categoryId" key carry equal values. Receivers reading either key get
 * the same value.
 */
namespace jalneLio.Service.Contracts.Data.Push
{
	using System;
	using System.Runtime.Serialization;
	using jalneLio.Common.Enums;
	using Newtonsoft.Json;

	[DataContract]
	public class GuestCategoryBindingChangedSubscriptionNotificationPushData : CommonTransactionPushDataDto
	{
        public GuestCategoryBindingChangedSubscriptionNotificationPushData(
            Guid id,
            Guid organizationId,
            Guid? uocId,
            GuestSubscriptionNotificationTypes notificationType,
            Guid customerId,
            string transactionType,
            string subscriptionPassword,
            string changedOn,
            Guid categoryId)
        : base(organizationId, uocId, customerId, notificationType.ToString(), transactionType, changedOn, subscriptionPassword)
		{
            // The supplied id overrides the random one that the base constructor assigned.
            Id = id;
            CategoryId = categoryId;
        #pragma warning disable
            CategoryIdObsolete = categoryId;
        }

		[DataMember]
        [JsonProperty("сategoryId")]
        [Obsolete("Current field contains Cyrillic 'с', use CategoryId field instead.")]
        public Guid CategoryIdObsolete { get; set; }

		[DataMember]
        [JsonProperty("categoryId")]
        public Guid CategoryId { get; set; }
    }
}
