/*
 * Per-vendor hooks: the connection string helper, the NHibernate dialect and driver settings, and
 * the database initializer.
 */
using braratroBiz.Common.Hibernate.DAL.Providers;
using NHibernate.Cfg.Loquacious;

namespace jalneLio.Common.Hibernate.DAL
{
    public interface IVendorSpecificFactory
    {
        IConnectionStringHelper GetConnectionStringHelper();
        void ApplySpecifics(IDbIntegrationConfigurationProperties db);
        IDbInitializer GetDbInitializer();
    }
}
