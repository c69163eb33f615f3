/*
 * Guest-side entities are linked by Guid ids rather than object references: cards, wallets and
 * certificates hold a guest id, and a guest holds an optional ReferrerId. Every property is
 * virtual, which NHibernate needs to build lazy-loading proxies.
 */
using System;

namespace Quarimex.Pos.Domain.BO
{
    public class Guest : Entity
    {
        public virtual string Name { get; set; }
        public virtual string Phone { get; set; }
        public virtual string Email { get; set; }
        public virtual decimal DiscountPercent { get; set; }
        public virtual bool IsDeleted { get; set; }
        public virtual Guid? ReferrerId { get; set; }
    }

    public class GuestCard : Entity
    {
        public virtual Guid GuestId { get; set; }
        public virtual string Number { get; set; }
        public virtual string Track { get; set; }
    }

    public class Wallet : Entity
    {
        public virtual Guid GuestId { get; set; }
        public virtual string Name { get; set; }
        public virtual decimal Balance { get; set; }
        public virtual bool IsActive { get; set; }
        public virtual bool IsDeleted { get; set; }
    }

    public class Certificate : Entity
    {
        public virtual string Number { get; set; }
        public virtual decimal Balance { get; set; }
        public virtual bool IsActivated { get; set; }
        public virtual bool IsBlocked { get; set; }
        public virtual string BlockReason { get; set; }
        public virtual bool IsDeleted { get; set; }
        public virtual DateTime? ExpiresOn { get; set; }
        /// <summary>
        /// Both links are nullable, so a certificate can exist with no guest and no order.
        /// </summary>
        public virtual Guid? GuestId { get; set; }
        public virtual Guid? OrderId { get; set; }
    }
}
