/*
 * Brings the database up to the newest schema. It runs the vendor initializer, then reads the
 * highest recorded version from a one-column version table, creating that table and treating the
 * version as 0 when it is absent. It applies each registered upgrade above that version in
 * ascending order and records each number after the upgrade applies. Since only numbers above the
 * stored maximum run, a recorded upgrade is not applied again, and a run that stops midway resumes
 * after the last recorded number.
 */
using System;
using System.Linq;
using jalneLio.Common.DBManagement;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.DAL;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Engine;

namespace jalneLio.Common.PC
{
    public class DatabaseManager : IDatabaseManager
    {
        private const string VersionTable = "DatabaseVersion";

        private readonly Configuration configuration;
        private readonly IVendorSpecificFactory vendorSpecificFactory;
        private readonly IUpgradesRegistry upgradesRegistry;
        private readonly ISessionManager sessionManager;

        public DatabaseManager(Configuration configuration, IVendorSpecificFactory vendorSpecificFactory, IUpgradesRegistry upgradesRegistry, ISessionManager sessionManager)
        {
            this.configuration = configuration;
            this.vendorSpecificFactory = vendorSpecificFactory;
            this.upgradesRegistry = upgradesRegistry;
            this.sessionManager = sessionManager;
        }

        public void InitializeDatabase()
        {
            vendorSpecificFactory.GetDbInitializer().InitializeDatabase();

            var storedVersion = sessionManager.CallTransacted(session =>
            {
                if (!VersionTableExists(session))
                {
                    // The new table is empty, so returning 0 here matches what the COALESCE query
                    // below would read.
                    session.CreateSQLQuery($"CREATE TABLE {VersionTable} (Version INT NOT NULL)").ExecuteUpdate();
                    return 0;
                }
                // COALESCE turns an empty table into 0, and Convert.ToInt32 accepts whichever
                // numeric type the driver returns for the scalar.
                return Convert.ToInt32(session.CreateSQLQuery($"SELECT COALESCE(MAX(Version), 0) FROM {VersionTable}").UniqueResult());
            });

            // Example: with 3 stored and upgrades 2, 4 and 5 registered, 4 runs and then 5, and
            // each is recorded. Two upgrades with the same number both run, in OrderBy's stable
            // order.
            foreach (var upgrade in upgradesRegistry.Upgrades.Where(u => u.Version > storedVersion).OrderBy(u => u.Version))
            {
                // Apply runs outside the recording transaction, so the version row is written only
                // after Apply returns without throwing.
                upgrade.Apply(configuration);
                sessionManager.RunTransacted(session => session
                    .CreateSQLQuery($"INSERT INTO {VersionTable} (Version) VALUES (:version)")
                    .SetInt32("version", upgrade.Version)
                    .ExecuteUpdate());
            }
        }

        private static bool VersionTableExists(ISession session)
        {
            // Read on a connection of its own: SqlClient runs no metadata query on a connection
            // that holds a transaction.
            var connectionProvider = ((ISessionFactoryImplementor)session.SessionFactory).ConnectionProvider;
            var connection = connectionProvider.GetConnection();
            try
            {
                // Restrictions: catalog, schema, table name, table type (SqlClient and SQLite alike).
                return connection.GetSchema("Tables", new[] { null, null, VersionTable, null }).Rows.Count > 0;
            }
            finally
            {
                connectionProvider.CloseConnection(connection);
            }
        }
    }
}
