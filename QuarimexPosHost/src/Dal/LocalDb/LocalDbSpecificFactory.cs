/*
 * Adapts the SQL Server setup to LocalDB. The factory hands out a helper that reads the instance
 * name from the data source, and an initializer that keeps the database file in a named folder
 * under the application data location. Initialization can first cap the instance's maximum server
 * memory through the master connection, and then it creates the database with an explicit data
 * file. A separate helper restarts an instance by running the SqlLocalDB tool.
 */
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using braratroBiz.Common.Hibernate.DAL.Providers;
using braratroBiz.MsSql;
using jalneLio.Common;

namespace braratroBiz.LocalDb
{
    public class LocalDbSpecificFactory : MsSqlForPosSpecificFactory
    {
        private readonly int? memoryLimitMb;
        private readonly string liteDbFolderName;

        public LocalDbSpecificFactory(string connectionString, string masterConnectionString, int? memoryLimitMb, string liteDbFolderName, bool isTestEnvironment)
            : base(connectionString, masterConnectionString, isTestEnvironment)
        {
            this.memoryLimitMb = memoryLimitMb;
            this.liteDbFolderName = liteDbFolderName;
        }

        public override IConnectionStringHelper GetConnectionStringHelper() => new LocalDbConnectionStringHelper(ConnectionString);

        /// <summary>
        /// The folder is the application data location for midaRex joined with liteDbFolderName;
        /// the connection strings and test flag pass through unchanged.
        /// </summary>
        public override IDbInitializer GetDbInitializer() =>
            new LocalDbInitializer(ConnectionString, MasterConnectionString, memoryLimitMb, Path.Combine(CommonConstants.GetAppDataLocation("midaRex"), liteDbFolderName), IsTestEnvironment);
    }

    public class LocalDbConnectionStringHelper : MsSqlConnectionStringHelper
    {
        public LocalDbConnectionStringHelper(string connectionString)
            : base(connectionString)
        {
        }

        /// <summary>The instance of a "(localdb)\name" data source.</summary>
        public string GetInstanceName()
        {
            var dataSource = new SqlConnectionStringBuilder(GetConnectionString()).DataSource;
            // Takes everything after the first backslash, so "(localdb)\pos" yields "pos"; with no
            // backslash, IndexOf gives -1 and the whole data source comes back.
            return dataSource.Substring(dataSource.IndexOf('\\') + 1);
        }
    }

    /// <summary>
    /// Keeps the database files in the given folder and, when a limit is set, caps the instance's memory.
    /// </summary>
    public class LocalDbInitializer : MsSqlDbInitializer
    {
        private readonly int? memoryLimitMb;
        private readonly string folder;

        public LocalDbInitializer(string connectionString, string masterConnectionString, int? memoryLimitMb, string folder, bool isTestEnvironment)
            : base(connectionString, masterConnectionString, isTestEnvironment)
        {
            this.memoryLimitMb = memoryLimitMb;
            this.folder = folder;
        }

        public override void InitializeDatabase()
        {
            // Advanced options are shown first because max server memory is one of them; the limit
            // is passed as a parameter.
            if (memoryLimitMb.HasValue)
                Execute(MasterConnectionString, @"EXEC sp_configure N'show advanced options', 1; RECONFIGURE;
EXEC sp_configure N'max server memory (MB)', @memoryLimitMb; RECONFIGURE;", new SqlParameter("@memoryLimitMb", memoryLimitMb.Value));

            Directory.CreateDirectory(folder);
            // This fragment is appended inside the server-side string that builds CREATE DATABASE,
            // and it doubles any quotes in the path. For example, folder C:\data and database Pos
            // give FILENAME = N'C:\data\Pos.mdf'.
            CreateDatabase(@" + N' ON (NAME = ' + QUOTENAME(@name) + N', FILENAME = N''' + REPLACE(@file, N'''', N'''''') + N''')'",
                new SqlParameter("@file", Path.Combine(folder, DatabaseName + ".mdf")));
        }
    }

    public static class LocalDbInstanceHelper
    {
        public static void RestartInstance(string instanceName, bool waitForStart)
        {
            // The stop always waits for its process to exit so that the start does not race it;
            // only the wait on the start is optional.
            RunSqlLocalDb("stop", instanceName, true);
            RunSqlLocalDb("start", instanceName, waitForStart);
        }

        private static void RunSqlLocalDb(string command, string instanceName, bool wait)
        {
            var startInfo = new ProcessStartInfo("SqlLocalDB", $"{command} \"{instanceName}\"") { UseShellExecute = false, CreateNoWindow = true };
            using (var process = Process.Start(startInfo))
            {
                if (wait)
                    process.WaitForExit();
            }
        }
    }
}
