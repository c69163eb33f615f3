/*
 * Registers database access with Autofac: a vendor-specific factory picked from the "db.type"
 * setting, an NHibernate session manager and a database manager. The factory is created once per
 * main scope, and the other two registrations resolve it. Each of those two builds its own
 * NHibernate Configuration through ConfigureNHibernate. The connection string comes from the
 * factory, the timeout from settings, and the vendor factory's tweaks are applied before the
 * shared isolation, batching and cache settings. The mapping assembly depends on whether the
 * factory is the SQLite one.
 */
using Autofac;
using Quarimex.Pos.Upgrades;
using braratroBiz.Common.Logging;
using braratroBiz.LocalDb;
using braratroBiz.MsSql;
using braratroBiz.SQLite;
using midaRex.Pos.Common.DI;
using midaRex.Pos.Common.DI.Modules;
using midaRex.Pos.Dal.Hibernate.Mappings.MsSql;
using midaRex.Pos.Dal.Hibernate.Mappings.Sqlite;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.PC;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Cfg.Loquacious;
using NHibernate.Connection;
using NHibernate.Transaction;
using System;
using braratroBiz.Common.Hibernate.DAL.Providers;
using jalneLio.Common.DBManagement;
using jalneLio.Common.Logging;

namespace Quarimex.Pos.Host.DI.Modules
{
	public class HibernateModule : AbstractModule
	{
		protected override void Load(ContainerBuilder builder)
		{
			builder.Register(c => GetFactory()).SingleInstanceForMainScope().As<IVendorSpecificFactory>();

			builder.RegisterType<UpgradesRegistry>().As<IUpgradesRegistry>();

			// HibernateSessionManager
			builder.RegisterType<ReadWriteEntitiesInterceptor>().AsSelf().InstancePerLifetimeScope().As<IInterceptor>().PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies);

			// Registered as itself and as ISessionManager, each also under the name
			// "sessionManager". The connection string passed here is the same one
			// ConfigureNHibernate writes into the configuration.
			builder.Register(c => new HibernateSessionManager(ConfigureNHibernate(c.Resolve<IVendorSpecificFactory>()), c.Resolve<IVendorSpecificFactory>().GetConnectionStringHelper().GetConnectionString())).SingleInstanceForMainScope().AsSelf().Named<HibernateSessionManager>("sessionManager").As<ISessionManager>().Named<ISessionManager>("sessionManager").PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies);

			// A separate ConfigureNHibernate call gives the database manager its own Configuration
			// object, alongside the shared factory, the upgrades registry and the session manager.
			builder.Register(c => new DatabaseManager(ConfigureNHibernate(c.Resolve<IVendorSpecificFactory>()), c.Resolve<IVendorSpecificFactory>(), c.Resolve<IUpgradesRegistry>(), c.Resolve<ISessionManager>())).SingleInstanceForMainScope().AsSelf().As<IDatabaseManager>();
		}

		private static Configuration ConfigureNHibernate(IVendorSpecificFactory vendorSpecificFactory)
		{
			var conf = new Configuration();
			conf.DataBaseIntegration(db =>
			{
				db.ConnectionString = vendorSpecificFactory.GetConnectionStringHelper().GetConnectionString();
				// The setting must fit in a byte (0–255) for the cast to keep its value.
				db.Timeout = (byte)AbstractModule.SettingsProvider.GetIntValue("db.command_timeout");
				db.ConnectionProvider<DriverConnectionProvider>();
				// Vendor specifics are applied before the lines below, so any isolation level,
				// insert ordering, batch size or transaction factory the vendor sets is
				// overwritten by them.
				vendorSpecificFactory.ApplySpecifics(db);
				db.IsolationLevel = System.Data.IsolationLevel.Serializable;
				db.OrderInserts = true;
				// With OrderInserts on, inserts for the same entity type are grouped so they can
				// go out in batches of up to 50 statements.
				db.BatchSize = 50;
				db.TransactionFactory<AdoNetTransactionFactory>();
			});
			conf.Cache(cache =>
			{
				cache.UseQueryCache = false;
				cache.UseMinimalPuts = true;
			});
			// Only a SqliteSpecificFactory gets the SQLite mappings; LocalDb and MsSql factories
			// both load the MsSql mapping assembly.
			conf.AddAssembly(vendorSpecificFactory is SqliteSpecificFactory ? typeof(PosMappingsSqlite).Assembly : typeof(PosMappingsMsSql).Assembly);

			return conf;
		}

		/// <summary>
		/// The names the "db.type" setting is converted to; each value has its own case in
		/// GetFactory.
		/// </summary>
		private enum AllowedDbTypes
		{
			LocalDb,
			MsSql,
			Sqlite
		}

		private static IVendorSpecificFactory GetFactory()
		{
			var dbType = AbstractModule.SettingsProvider.GetStringValue("db.type").ToEnum<AllowedDbTypes>();

      // Read once and passed unchanged to whichever factory is built.
      var isTestEnvironment = AbstractModule.SettingsProvider.GetBoolValue("IsTestEnvironment");

      IVendorSpecificFactory vendorSpecificFactory;
			switch (dbType)
			{
				case AllowedDbTypes.LocalDb:
					string localDbConnectionString = AbstractModule.SettingsProvider.GetStringValue("db.connection_string");
					string localDbConnectionStringMaster = AbstractModule.SettingsProvider.GetStringValue("db.connection_string.master");
					int? memoryLimitMb = AbstractModule.SettingsProvider.GetNullableIntValue("db.memoryLimitMb");
					string liteDbFolderName = AbstractModule.SettingsProvider.GetStringValue("db.liteDbFolderName");
					vendorSpecificFactory = new LocalDbSpecificFactory(localDbConnectionString, localDbConnectionStringMaster, memoryLimitMb, liteDbFolderName, isTestEnvironment);
					break;
				case AllowedDbTypes.MsSql:
					string msSqlConnectionString = AbstractModule.SettingsProvider.GetStringValue("db.connection_string");
					string msSqlConnectionStringMaster = AbstractModule.SettingsProvider.GetStringValue("db.connection_string.master");

					vendorSpecificFactory = new MsSqlForPosSpecificFactory(msSqlConnectionString, msSqlConnectionStringMaster, isTestEnvironment);
					break;
				case AllowedDbTypes.Sqlite:
					// SQLite gets no master connection string, so null is passed in its place.
					vendorSpecificFactory = new SqliteSpecificFactory(AbstractModule.SettingsProvider.GetStringValue("db.connection_string"), null, isTestEnvironment);
					break;
				default:
					// Reached only for an enum value that has no case above.
					throw new ArgumentOutOfRangeException($"Unsupported dbType value: {dbType}.");
			}
			return vendorSpecificFactory;
		}
	}
}
