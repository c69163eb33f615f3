/*
 * Returns an entity type's single row, or null when none exist; several rows make SingleOrDefault
 * throw.
 */
using System.Linq;
using NHibernate;

namespace jalneLio.Common.Hibernate
{
    public static class SessionExtensions
    {
        public static T TryGetSingleton<T>(this ISession session) where T : class
        {
            return session.Query<T>().SingleOrDefault();
        }
    }
}
