/*
 * Supplies the SQL Server dialect and driver to NHibernate, and creates or backs up the database.
 * The factory passes its connection strings and test flag to the helper and initializer it
 * creates, and subclasses can replace both. The initializer runs its batches on the master
 * connection and creates the database named by the connection string's initial catalog only when
 * it is missing. In a test environment it drops that database first.
 */
using System.Data.SqlClient;
using System.IO;
using braratroBiz.Common.Hibernate.DAL.Providers;
using jalneLio.Common;
using jalneLio.Common.Hibernate.DAL;
using NHibernate.Cfg.Loquacious;
using NHibernate.Dialect;
using NHibernate.Driver;

namespace braratroBiz.MsSql
{
    public class MsSqlForPosSpecificFactory : IVendorSpecificFactory
    {
        protected readonly string ConnectionString;
        protected readonly string MasterConnectionString;
        protected readonly bool IsTestEnvironment;

        public MsSqlForPosSpecificFactory(string connectionString, string masterConnectionString, bool isTestEnvironment)
        {
            ConnectionString = connectionString;
            MasterConnectionString = masterConnectionString;
            IsTestEnvironment = isTestEnvironment;
        }

        public virtual IConnectionStringHelper GetConnectionStringHelper() => new MsSqlConnectionStringHelper(ConnectionString);

        public void ApplySpecifics(IDbIntegrationConfigurationProperties db)
        {
            db.Dialect<MsSql2008Dialect>();
            db.Driver<SqlClientDriver>();
        }

        public virtual IDbInitializer GetDbInitializer() => new MsSqlDbInitializer(ConnectionString, MasterConnectionString, IsTestEnvironment);
    }

    public class MsSqlConnectionStringHelper : IConnectionStringHelper
    {
        private readonly string connectionString;

        public MsSqlConnectionStringHelper(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public string GetConnectionString() => connectionString;
    }

    public class MsSqlDbInitializer : IDbInitializer
    {
        // Database names are identifiers, so they are quoted on the server from a parameter.
        private const string DropSql = @"IF DB_ID(@name) IS NOT NULL
BEGIN
    DECLARE @drop nvarchar(max) = N'ALTER DATABASE ' + QUOTENAME(@name) + N' SET SINGLE_USER WITH ROLLBACK IMMEDIATE; DROP DATABASE ' + QUOTENAME(@name);
    EXEC(@drop);
END;
";

        protected readonly string ConnectionString;
        protected readonly string MasterConnectionString;
        protected readonly bool IsTestEnvironment;

        public MsSqlDbInitializer(string connectionString, string masterConnectionString, bool isTestEnvironment)
        {
            ConnectionString = connectionString;
            MasterConnectionString = masterConnectionString;
            IsTestEnvironment = isTestEnvironment;
        }

        /// <summary>
        /// Read from Initial Catalog on each use; for example, "Data Source=.;Initial Catalog=Pos"
        /// gives Pos.
        /// </summary>
        protected string DatabaseName => new SqlConnectionStringBuilder(ConnectionString).InitialCatalog;

        public virtual void InitializeDatabase()
        {
            // An empty fragment leaves the file placement to the server's defaults.
            CreateDatabase("");
        }

        public void BackupDatabase(string folder)
        {
            // The file name is the database name, an underscore and SystemTime.Now formatted as
            // yyyyMMdd_HHmmss, so backups taken in different seconds get different names.
            var path = Path.Combine(folder, $"{DatabaseName}_{SystemTime.Now:yyyyMMdd_HHmmss}.bak");
            Execute(ConnectionString, "BACKUP DATABASE @name TO DISK = @path", new SqlParameter("@name", DatabaseName), new SqlParameter("@path", path));
        }

        /// <param name="fileClauseSql">SQL expression appended to the CREATE DATABASE statement.</param>
        protected void CreateDatabase(string fileClauseSql, params SqlParameter[] parameters)
        {
            // The name travels as @name and is quoted by QUOTENAME on the server, so the dynamic
            // statement never splices a raw identifier. The DB_ID check makes a repeat run do
            // nothing.
            var createSql = @"IF DB_ID(@name) IS NULL
BEGIN
    DECLARE @create nvarchar(max) = N'CREATE DATABASE ' + QUOTENAME(@name)" + fileClauseSql + @";
    EXEC(@create);
END;";
            // @name always takes slot 0 and the caller's parameters follow it, so callers must not
            // pass their own @name.
            var allParameters = new SqlParameter[parameters.Length + 1];
            allParameters[0] = new SqlParameter("@name", DatabaseName);
            parameters.CopyTo(allParameters, 1);
            // In a test environment the drop runs first in the same batch, after forcing
            // single-user mode with immediate rollback of other connections, so the create starts
            // from no database.
            Execute(MasterConnectionString, (IsTestEnvironment ? DropSql : "") + createSql, allParameters);
        }

        /// <summary>
        /// Opens a fresh connection for each batch and disposes it afterwards; no rows are read.
        /// </summary>
        protected static void Execute(string connectionString, string sql, params SqlParameter[] parameters)
        {
            using (var connection = new SqlConnection(connectionString))
            using (var command = new SqlCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
