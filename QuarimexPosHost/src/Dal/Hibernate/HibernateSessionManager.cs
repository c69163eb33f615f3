/*
 * Opens an NHibernate session for each call and runs the caller's work inside one transaction. It
 * commits on success, and on any exception it rolls back before rethrowing. The session factory is
 * built from the given configuration on first use rather than in the constructor, and each session
 * is opened with the container-set interceptor.
 */
using System;
using jalneLio.Common.Domain.DAL;
using NHibernate;
using NHibernate.Cfg;

namespace jalneLio.Common.Hibernate.DAL
{
    public class HibernateSessionManager : ISessionManager
    {
        private readonly Lazy<ISessionFactory> sessionFactory;

        public HibernateSessionManager(Configuration configuration, string connectionString)
        {
            // The connection string is written into the configuration only when the factory is
            // first needed; the lazy value then keeps that one factory for all later calls.
            sessionFactory = new Lazy<ISessionFactory>(() => configuration
                .SetProperty(NHibernate.Cfg.Environment.ConnectionString, connectionString)
                .BuildSessionFactory());
        }

        // Set by the container (PropertiesAutowired).
        public IInterceptor Interceptor { get; set; }

        public T CallTransacted<T>(Func<ISession, T> func)
        {
            using (var session = sessionFactory.Value.WithOptions().Interceptor(Interceptor).OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                try
                {
                    var result = func(session);
                    transaction.Commit();
                    return result;
                }
                catch
                {
                    // Rollback is attempted only while the transaction is still active; the
                    // original exception is rethrown either way.
                    if (transaction.IsActive)
                        transaction.Rollback();
                    throw;
                }
            }
        }

        public void RunTransacted(Action<ISession> action)
        {
            // Reuses the transacted path with a null result, so actions and functions share the
            // same commit and rollback handling.
            CallTransacted<object>(session =>
            {
                action(session);
                return null;
            });
        }
    }
}
