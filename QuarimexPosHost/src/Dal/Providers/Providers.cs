namespace braratroBiz.Common.Hibernate.DAL.Providers
{
    public interface IConnectionStringHelper
    {
        string GetConnectionString();
    }

    public interface IDbInitializer
    {
        /// <summary>Creates the database if it is missing; in a test environment drops it first.</summary>
        void InitializeDatabase();

        void BackupDatabase(string folder);
    }
}
