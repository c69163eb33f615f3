/*
 * Contracts for database setup and for numbered schema upgrades, each upgrade applied to an
 * NHibernate configuration.
 */
using System.Collections.Generic;
using NHibernate.Cfg;

namespace jalneLio.Common.DBManagement
{
    public interface IDatabaseManager
    {
        void InitializeDatabase();
    }

    public interface IUpgradesRegistry
    {
        IEnumerable<IUpgrade> Upgrades { get; }
    }

    public interface IUpgrade
    {
        int Version { get; }
        void Apply(Configuration configuration);
    }
}
