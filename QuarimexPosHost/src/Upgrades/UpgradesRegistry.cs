/*
 * Registers one schema upgrade, version 1, which runs NHibernate's SchemaUpdate against the mapped
 * configuration and turns any errors it collected into a single exception.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.DBManagement;
using NHibernate.Cfg;
using NHibernate.Tool.hbm2ddl;

namespace Quarimex.Pos.Upgrades
{
    public class UpgradesRegistry : IUpgradesRegistry
    {
        public IEnumerable<IUpgrade> Upgrades { get; } = new IUpgrade[] { new CreateSchemaUpgrade() };
    }

    /// <summary>Creates the tables of the mapped entities.</summary>
    public class CreateSchemaUpgrade : IUpgrade
    {
        public int Version => 1;

        public void Apply(Configuration configuration)
        {
            var schemaUpdate = new SchemaUpdate(configuration);
            // The first argument keeps the DDL script off the console and the second applies it to
            // the database. SchemaUpdate only adds missing tables and columns.
            schemaUpdate.Execute(false, true);
            // SchemaUpdate collects its failures instead of throwing them.
            if (schemaUpdate.Exceptions.Count > 0)
                throw new AggregateException("Database schema creation failed.", schemaUpdate.Exceptions);
        }
    }
}
