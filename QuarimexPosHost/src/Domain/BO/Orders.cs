/*
 * Order and payment entities. A payment points to its order, and optionally to a wallet or
 * certificate, by id. An order's items are held as one JSON string.
 */
using System;

namespace Quarimex.Pos.Domain.BO
{
    public enum OrderStatus
    {
        /// <summary>
        /// With no explicit values, the numbers follow declaration order (Open is 0), so inserting
        /// a member shifts every later number.
        /// </summary>
        Open,
        Closed,
        Aborted,
        Refunded
    }

    public class Order : Entity
    {
        public virtual string Number { get; set; }
        public virtual Guid? GuestId { get; set; }
        public virtual decimal Sum { get; set; }
        public virtual decimal DiscountSum { get; set; }
        public virtual OrderStatus Status { get; set; }
        public virtual Guid? CertificateId { get; set; }
        public virtual string ItemsJson { get; set; }
    }

    public enum PaymentStatus
    {
        Hold,
        Cancelled,
        Refunded
    }

    public class Payment : Entity
    {
        public virtual Guid OrderId { get; set; }
        public virtual Guid? WalletId { get; set; }
        public virtual Guid? CertificateId { get; set; }
        public virtual decimal Sum { get; set; }
        public virtual PaymentStatus Status { get; set; }
        public virtual DateTime CreatedOn { get; set; }
    }
}
