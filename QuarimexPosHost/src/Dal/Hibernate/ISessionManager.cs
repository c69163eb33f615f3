/*
 * Declares transacted session access with and without a result, plus event arguments that carry
 * one changed entity to handlers.
 */
using System;
using NHibernate;

namespace jalneLio.Common.Domain.DAL
{
    public interface ISessionManager
    {
        T CallTransacted<T>(Func<ISession, T> func);
        void RunTransacted(Action<ISession> action);
    }

    public class ChangeEntityEventArgs<T> : EventArgs
    {
        public ChangeEntityEventArgs(T changedEntity)
        {
            ChangedEntity = changedEntity;
        }

        public T ChangedEntity { get; }
    }
}
