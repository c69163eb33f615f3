// Both marker types sit in the host assembly, which embeds the one set of hbm.xml mappings.
namespace midaRex.Pos.Dal.Hibernate.Mappings.Sqlite
{
    public sealed class PosMappingsSqlite
    {
    }
}

namespace midaRex.Pos.Dal.Hibernate.Mappings.MsSql
{
    public sealed class PosMappingsMsSql
    {
    }
}
