/*
 * User id-and-name pair with its own contract name; it inherits the required members.
 */
namespace jalneLio.Service.Contracts.Data.UserGroup
{
	using System.Runtime.Serialization;

	[DataContract(Name = "userIdNameInfo")]
	[KnownType(typeof(UserIdNameInfo))]
	public sealed class UserIdNameInfo : IdNameEntity
	{
	}
}
