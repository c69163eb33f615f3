/*
 * Collects the entities NHibernate saves or flushes as dirty and, once their transaction commits,
 * passes each distinct one to Repositories so its repository raises EntityChanged.
 * AfterTransactionBegin opens a list, OnSave and OnFlushDirty fill the newest list, and
 * AfterTransactionCompletion removes it. A transaction that did not commit is dropped without
 * raising anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Type;
using Quarimex.Pos.Domain;

namespace jalneLio.Common.Hibernate.DAL
{
    /// <summary>
    /// One instance serves every session, so the saved and updated entities are kept per thread,
    /// one list per open transaction (a transaction opened inside another gets its own list).
    /// </summary>
    public class ReadWriteEntitiesInterceptor : EmptyInterceptor
    {
        /// <summary>
        /// A ThreadStatic field starts null on every thread, so the property below creates the list
        /// lazily for each thread.
        /// </summary>
        [ThreadStatic]
        private static List<KeyValuePair<ITransaction, List<object>>> openTransactions;

        private static List<KeyValuePair<ITransaction, List<object>>> OpenTransactions =>
            openTransactions ?? (openTransactions = new List<KeyValuePair<ITransaction, List<object>>>());

        public override void AfterTransactionBegin(ITransaction tx)
        {
            OpenTransactions.Add(new KeyValuePair<ITransaction, List<object>>(tx, new List<object>()));
        }

        public override bool OnSave(object entity, object id, object[] state, string[] propertyNames, IType[] types)
        {
            Collect(entity);
            // Returning false tells NHibernate the state arrays were not modified.
            return false;
        }

        public override bool OnFlushDirty(object entity, object id, object[] currentState, object[] previousState, string[] propertyNames, IType[] types)
        {
            Collect(entity);
            return false;
        }

        public override void AfterTransactionCompletion(ITransaction tx)
        {
            // Searched from the end so the innermost matching transaction is closed; a transaction
            // that was never registered is ignored.
            var index = OpenTransactions.FindLastIndex(p => p.Key == tx);
            if (index < 0)
                return;
            var changed = OpenTransactions[index].Value;
            OpenTransactions.RemoveAt(index);

            if (tx.WasCommitted)
                foreach (var entity in changed.Distinct())
                    Repositories.RaiseEntityChanged(entity);
        }

        private static void Collect(object entity)
        {
            // Entities changed while this thread has no open transaction are not collected.
            if (OpenTransactions.Count > 0)
                OpenTransactions[OpenTransactions.Count - 1].Value.Add(entity);
        }
    }
}
