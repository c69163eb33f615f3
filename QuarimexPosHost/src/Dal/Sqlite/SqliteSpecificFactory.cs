using System.Data.Common;
using System.IO;
using braratroBiz.Common.Hibernate.DAL.Providers;
using jalneLio.Common;
using jalneLio.Common.Hibernate.DAL;
using NHibernate.Cfg.Loquacious;
using NHibernate.Dialect;

namespace braratroBiz.SQLite
{
    public class SqliteSpecificFactory : IVendorSpecificFactory
    {
        private readonly SqliteConnectionStringHelper connectionStringHelper;
        private readonly bool isTestEnvironment;

        // SQLite has no master database; masterConnectionString is not used.
        public SqliteSpecificFactory(string connectionString, string masterConnectionString, bool isTestEnvironment)
        {
            connectionStringHelper = new SqliteConnectionStringHelper(connectionString);
            this.isTestEnvironment = isTestEnvironment;
        }

        public IConnectionStringHelper GetConnectionStringHelper() => connectionStringHelper;

        public void ApplySpecifics(IDbIntegrationConfigurationProperties db)
        {
            db.Dialect<SQLiteDialect>();
            db.Driver<MonoSqliteDriver>();
        }

        public IDbInitializer GetDbInitializer() => new SqliteDbInitializer(connectionStringHelper.FilePath, isTestEnvironment);
    }

    /// <summary>
    /// A relative Data Source is a file in the application data folder; an absolute one is kept.
    /// </summary>
    public class SqliteConnectionStringHelper : IConnectionStringHelper
    {
        private readonly string connectionString;

        public SqliteConnectionStringHelper(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            FilePath = (string)builder["Data Source"];
            if (!Path.IsPathRooted(FilePath))
                FilePath = Path.Combine(CommonConstants.GetAppDataLocation("midaRex"), FilePath);
            builder["Data Source"] = FilePath;
            // Each unit of work opens its own transaction; enlisting in an ambient one (WCF mode) locks the file.
            builder["Enlist"] = "false";
            this.connectionString = builder.ConnectionString;
        }

        public string FilePath { get; }

        public string GetConnectionString() => connectionString;
    }

    public class SqliteDbInitializer : IDbInitializer
    {
        private readonly string filePath;
        private readonly bool isTestEnvironment;

        public SqliteDbInitializer(string filePath, bool isTestEnvironment)
        {
            this.filePath = filePath;
            this.isTestEnvironment = isTestEnvironment;
        }

        // The driver creates a missing file when it first connects.
        public void InitializeDatabase()
        {
            if (isTestEnvironment)
                File.Delete(filePath);
        }

        public void BackupDatabase(string folder)
        {
            var backupName = $"{Path.GetFileNameWithoutExtension(filePath)}_{SystemTime.Now:yyyyMMdd_HHmmss}{Path.GetExtension(filePath)}";
            File.Copy(filePath, Path.Combine(folder, backupName));
        }
    }
}
