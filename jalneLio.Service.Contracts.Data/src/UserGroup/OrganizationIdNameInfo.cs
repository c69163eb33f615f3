/*
 * Organization id-and-name pair with its own contract name, distinct from the user pair.
 */
namespace jalneLio.Service.Contracts.Data.UserGroup
{
	using System.Runtime.Serialization;

	[DataContract(Name = "organizationIdNameInfo")]
	[KnownType(typeof(OrganizationIdNameInfo))]
	public sealed class OrganizationIdNameInfo : IdNameEntity
	{
	}
}
