/*
 * Pulls a JSON snapshot from the main server, writes it into the local database and then drops the
 * shared cache. Synchronize checks that PosSettings exists, then runs SynchronizeNow either on the
 * caller's thread or on a pool task whose failures only reach the log. SynchronizeNow downloads
 * and parses the snapshot before it takes the cache's write lock. Under that lock it runs Apply in
 * one RunTransacted call, sets the Synchronized flag and clears the cache. Apply upserts records
 * by id through Upsert, except cards, which are matched by number within their guest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NHibernate;
using NHibernate.Linq;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Host.Properties;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using midaRex.Pos.Common;

namespace midaRex.Pos.Synchronization.Services
{
    /// <summary>
    /// Downloads the main server's snapshot and upserts organisation, guests with cards and wallets,
    /// certificates and combos by id; the snapshot's values replace the local ones.
    /// </summary>
    public class UniformSynchronizeService
    {
        private readonly ISessionManager sessionManager;
        private readonly ISharedCacheProvider cacheProvider;
        /// <summary>
        /// Its Synchronized flag is set to true only after Apply has run without throwing, and
        /// nothing here sets it back to false.
        /// </summary>
        private readonly PosServerState state;
        private readonly ILog log;

        public UniformSynchronizeService(ISessionManager sessionManager, ISharedCacheProvider cacheProvider, PosServerState state, ILog log)
        {
            this.sessionManager = sessionManager;
            this.cacheProvider = cacheProvider;
            this.state = state;
            this.log = log;
        }

        /// <summary>Without PosSettings throws at once; in the background a failure is only logged.</summary>
        public void Synchronize(bool background)
        {
            // This check runs before the background branch, so a missing PosSettings always throws
            // to the caller instead of ending up in the log.
            if (sessionManager.CallTransacted(session => session.TryGetSingleton<PosSettings>()) == null)
                throw new BusinessProcessException("PosSettings does not exist. Synchronization is impossible.", Resources.PosSettingsDoesNotExist);

            if (!background)
            {
                SynchronizeNow();
                return;
            }
            // The task is neither awaited nor returned, so the call returns at once and a failure
            // shows only in the log.
            Task.Run(() =>
            {
                try
                {
                    SynchronizeNow();
                }
                catch (Exception e)
                {
                    log.Error("Background synchronization failed", e);
                }
            });
        }

        private void SynchronizeNow()
        {
            log.Info("Synchronization started");
            // The download and parsing happen outside the lock, so a slow main server does not
            // hold up requests. A property the JSON lacks leaves its list null, and Apply and the
            // closing log line treat that as empty.
            var snapshot = JsonConvert.DeserializeObject<Snapshot>(MainServerClient.Get("sync"));

            // The write lock keeps pipeline requests out while the data changes.
            cacheProvider.Lock.EnterWriteLock();
            try
            {
                // If RunTransacted throws, Synchronized is not set and the cache is not cleared.
                // The finally block still releases the lock and the exception propagates.
                sessionManager.RunTransacted(session => Apply(session, snapshot));
                state.Synchronized = true;
                // The cache is cleared while the lock is still held, so once requests resume no
                // cached value from before the apply can be read.
                cacheProvider.Clear();
            }
            finally
            {
                cacheProvider.Lock.ExitWriteLock();
            }
            log.InfoFormat("Synchronization finished: {0} guests, {1} certificates, {2} combos",
                snapshot.Guests?.Count ?? 0, snapshot.Certificates?.Count ?? 0, snapshot.Combos?.Count ?? 0);
        }

        private static void Apply(ISession session, Snapshot snapshot)
        {
            // The single organisation record is created on the first sync and overwritten on later
            // ones. A snapshot without Organization sets Name to null, and LastSyncOn comes from
            // the offset-corrected SystemTime clock.
            var organization = OrganizationSettingsManager.TryGetSettings(session);
            var isNew = organization == null;
            organization = organization ?? new OrganizationSettings();
            organization.Name = snapshot.Organization?.Name;
            organization.LastSyncOn = SystemTime.UtcNow;
            if (isNew)
                session.Save(organization);

            foreach (var g in snapshot.Guests ?? new List<GuestData>())
            {
                Upsert<Guest>(session, g.Id, e =>
                {
                    e.Name = g.Name;
                    e.Phone = g.Phone;
                    e.Email = g.Email;
                    e.DiscountPercent = g.DiscountPercent;
                    e.IsDeleted = g.IsDeleted;
                });

                // Cards carry no id: a card is the guest's card with that number.
                var cards = session.Query<GuestCard>().Where(c => c.GuestId == g.Id).ToList();
                // The guest's stored cards are read once and matched by exact Number. A match only
                // gets its Track replaced, and stored cards missing from the snapshot are kept.
                // For example, with 1001 and 1002 stored and 1002 and 1003 in the snapshot, 1002
                // gets the new track, 1003 is saved and 1001 stays.
                foreach (var c in g.Cards ?? new List<CardData>())
                {
                    var card = cards.FirstOrDefault(x => x.Number == c.Number);
                    if (card == null)
                        session.Save(new GuestCard { GuestId = g.Id, Number = c.Number, Track = c.Track });
                    else
                        card.Track = c.Track;
                }

                // GuestId is always set to the enclosing guest, so a stored wallet whose id now
                // appears under another guest moves to that guest.
                foreach (var w in g.Wallets ?? new List<WalletData>())
                    Upsert<Wallet>(session, w.Id, e =>
                    {
                        e.GuestId = g.Id;
                        e.Name = w.Name;
                        e.Balance = w.Balance;
                        e.IsActive = w.IsActive;
                        e.IsDeleted = w.IsDeleted;
                    });
            }

            foreach (var c in snapshot.Certificates ?? new List<CertificateData>())
                Upsert<Certificate>(session, c.Id, e =>
                {
                    e.Number = c.Number;
                    e.Balance = c.Balance;
                    e.IsActivated = c.IsActivated;
                    e.IsBlocked = c.IsBlocked;
                    e.BlockReason = c.BlockReason;
                    e.IsDeleted = c.IsDeleted;
                    e.ExpiresOn = c.ExpiresOn;
                    e.GuestId = c.GuestId;
                });

            foreach (var c in snapshot.Combos ?? new List<ComboData>())
                Upsert<Combo>(session, c.Id, e =>
                {
                    e.Name = c.Name;
                    e.Price = c.Price;
                    // The codes are stored as one comma-separated string: ["A1", "B2"] becomes
                    // "A1,B2", and a missing list becomes an empty string.
                    e.ProductCodes = string.Join(",", c.ProductCodes ?? new List<string>());
                });
        }

        /// <summary>
        /// Looks the entity up with session.Get. If none exists, a new T with that id is filled and
        /// saved; otherwise the loaded instance is filled in place and NHibernate writes the
        /// changes when the session flushes.
        /// </summary>
        private static void Upsert<T>(ISession session, Guid id, Action<T> fill) where T : Entity, new()
        {
            var entity = session.Get<T>(id);
            var isNew = entity == null;
            entity = entity ?? new T { Id = id };
            fill(entity);
            if (isNew)
                session.Save(entity);
        }

        /// <summary>
        /// Json.NET fills these private types by property name. Anything the JSON omits keeps its
        /// default, such as null lists, false flags and Guid.Empty ids.
        /// </summary>
        private class Snapshot
        {
            public OrganizationData Organization { get; set; }
            public List<GuestData> Guests { get; set; }
            public List<CertificateData> Certificates { get; set; }
            public List<ComboData> Combos { get; set; }
        }

        private class OrganizationData
        {
            public string Name { get; set; }
        }

        private class GuestData
        {
            public Guid Id { get; set; }
            public string Name { get; set; }
            public string Phone { get; set; }
            public string Email { get; set; }
            public decimal DiscountPercent { get; set; }
            public bool IsDeleted { get; set; }
            public List<CardData> Cards { get; set; }
            public List<WalletData> Wallets { get; set; }
        }

        private class CardData
        {
            public string Number { get; set; }
            public string Track { get; set; }
        }

        private class WalletData
        {
            public Guid Id { get; set; }
            public string Name { get; set; }
            public decimal Balance { get; set; }
            public bool IsActive { get; set; }
            public bool IsDeleted { get; set; }
        }

        private class CertificateData
        {
            public Guid Id { get; set; }
            public string Number { get; set; }
            public decimal Balance { get; set; }
            public bool IsActivated { get; set; }
            public bool IsBlocked { get; set; }
            public string BlockReason { get; set; }
            public bool IsDeleted { get; set; }
            public DateTime? ExpiresOn { get; set; }
            public Guid? GuestId { get; set; }
        }

        private class ComboData
        {
            public Guid Id { get; set; }
            public string Name { get; set; }
            public decimal Price { get; set; }
            public List<string> ProductCodes { get; set; }
        }
    }
}
