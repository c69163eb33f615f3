/*
 * Reads the organization settings row through the given session; null when none has been stored
 * yet.
 */
using jalneLio.Common.Hibernate;
using NHibernate;
using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Domain
{
    public static class OrganizationSettingsManager
    {
        public static OrganizationSettings TryGetSettings(ISession session)
        {
            return session.TryGetSingleton<OrganizationSettings>();
        }
    }
}
