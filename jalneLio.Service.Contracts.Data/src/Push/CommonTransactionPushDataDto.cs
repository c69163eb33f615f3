/*
 * Fills the shared header of a transaction push payload: organization, optional uoc and customer
 * ids, the notification and transaction type strings, the change time and the subscription
 * password. All of these are properties inherited from TransactionPushDataDto.
 */
namespace jalneLio.Service.Contracts.Data.Push
{
    using System;
    using NotificationService.Contracts.Data.Push;
    using NotificationService.Contracts.Data.Request.Data;

    public class CommonTransactionPushDataDto : TransactionPushDataDto
    {
        public CommonTransactionPushDataDto(Guid organizationId, Guid? uocId, Guid customerId, string notificationType,
            string transactionType, string changedOn, string subscriptionPassword)
        {
            // A new random Id is set on every construction. Derived payloads overwrite it
            // afterwards, because their constructor bodies run after this one.
            Id = Guid.NewGuid();
            OrganizationId = organizationId;
            UocId = uocId;
            CustomerId = customerId;
            NotificationType = notificationType;
            TransactionType = transactionType;
            ChangedOn = changedOn;
            SubscriptionPassword = subscriptionPassword;
        }
    }
}
