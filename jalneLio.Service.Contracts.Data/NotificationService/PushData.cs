/*
 * Data contracts for pushes. Each DataMember Name fixes a camel-case wire name, such as
 * "customerId" for CustomerId. PushDataDto holds the fields every push shares, and
 * TransactionPushDataDto adds the transaction type, change time and subscription password.
 */
using System;
using System.Runtime.Serialization;

namespace NotificationService.Contracts.Data.Request.Data
{
    /// <summary>
    /// Common part of every push: whom it concerns and of which kind it is.
    /// </summary>
    [DataContract]
    public abstract class PushDataDto
    {
        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "organizationId")]
        public Guid OrganizationId { get; set; }

        [DataMember(Name = "uocId")]
        public Guid? UocId { get; set; }

        [DataMember(Name = "customerId")]
        public Guid CustomerId { get; set; }

        /// <summary>
        /// A plain string, so nothing here checks the value against the notification type enum.
        /// </summary>
        [DataMember(Name = "notificationType")]
        public string NotificationType { get; set; }
    }
}

namespace NotificationService.Contracts.Data.Push
{
    using NotificationService.Contracts.Data.Request.Data;

    [DataContract]
    public abstract class TransactionPushDataDto : PushDataDto
    {
        [DataMember(Name = "transactionType")]
        public string TransactionType { get; set; }

        /// <summary>
        /// Kept as a string, so its date format is whatever the sender puts in; nothing here parses
        /// it.
        /// </summary>
        [DataMember(Name = "changedOn")]
        public string ChangedOn { get; set; }

        [DataMember(Name = "subscriptionPassword")]
        public string SubscriptionPassword { get; set; }
    }
}
