/*
 * Loads Mono's SQLite provider by assembly and type names. Parameters are written with an @ prefix
 * in both the SQL text and the parameter objects, and multiple open readers are reported as
 * unsupported.
 */
using NHibernate.Driver;

namespace braratroBiz.SQLite
{
    /// <summary>
    /// Mono's own SQLite provider, loaded from the GAC at run time.
    /// </summary>
    public class MonoSqliteDriver : ReflectionBasedDriver
    {
        public MonoSqliteDriver()
            : base(
                "Mono.Data.Sqlite, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756",
                "Mono.Data.Sqlite.SqliteConnection",
                "Mono.Data.Sqlite.SqliteCommand")
        {
        }

        public override bool UseNamedPrefixInSql => true;

        public override bool UseNamedPrefixInParameter => true;

        public override string NamedPrefix => "@";

        public override bool SupportsMultipleOpenReaders => false;
    }
}
