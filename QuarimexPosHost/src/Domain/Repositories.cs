/*
 * Routes entities to per-type repositories so that changes committed and reported by the
 * interceptor reach each type's EntityChanged subscribers. The non-generic base lets one static
 * table hold every repository and call it with an untyped entity, and each generic repository
 * casts the entity back. Repositories keeps one static instance per listed entity type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Domain.DAL;
using NHibernate;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Monitoring;

namespace Quarimex.Pos.Domain
{
    public abstract class Repository
    {
        internal abstract Type EntityType { get; }

        internal abstract void RaiseEntityChanged(object entity);
    }

    public class Repository<T> : Repository where T : class
    {
        /// <summary>Raised after the transaction that saved or updated the entity has committed.</summary>
        public event EventHandler<ChangeEntityEventArgs<T>> EntityChanged;

        internal override Type EntityType => typeof(T);

        public void Add(ISession session, T entity)
        {
            session.Save(entity);
        }

        internal override void RaiseEntityChanged(object entity)
        {
            // The cast holds because Repositories routes an entity only to the repository
            // registered for its class.
            EntityChanged?.Invoke(this, new ChangeEntityEventArgs<T>((T)entity));
        }
    }

    public static class Repositories
    {
        public static readonly Repository<PosSettings> PosSettings = new Repository<PosSettings>();
        public static readonly Repository<OrganizationSettings> OrganizationSettings = new Repository<OrganizationSettings>();
        public static readonly Repository<Guest> Guest = new Repository<Guest>();
        public static readonly Repository<GuestCard> GuestCard = new Repository<GuestCard>();
        public static readonly Repository<Wallet> Wallet = new Repository<Wallet>();
        public static readonly Repository<Certificate> Certificate = new Repository<Certificate>();
        public static readonly Repository<Order> Order = new Repository<Order>();
        public static readonly Repository<Payment> Payment = new Repository<Payment>();
        public static readonly Repository<Combo> Combo = new Repository<Combo>();
        public static readonly Repository<MonitoringEvent> MonitoringEvent = new Repository<MonitoringEvent>();

        /// <summary>
        /// Static initializers run in textual order, so the fields above already exist here. Keying
        /// by entity type means two repositories for one type would make ToDictionary throw during
        /// type initialization.
        /// </summary>
        private static readonly Dictionary<Type, Repository> ByEntityType = new Repository[]
        {
            PosSettings, OrganizationSettings, Guest, GuestCard, Wallet, Certificate, Order, Payment, Combo, MonitoringEvent
        }.ToDictionary(r => r.EntityType);

        public static void RaiseEntityChanged(object entity)
        {
            // GetClass resolves a lazy proxy to its real class, so proxies still find their
            // repository; entities of unlisted types are ignored.
            if (ByEntityType.TryGetValue(NHibernateUtil.GetClass(entity), out var repository))
                repository.RaiseEntityChanged(entity);
        }
    }
}
