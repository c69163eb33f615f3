/*
 * Full user group view: id, name, active flag, and its organizations and users as id-and-name
 * lists. Every member is required, so both lists must be present when deserialized.
 */
namespace jalneLio.Service.Contracts.Data.UserGroup
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	[DataContract(Name = "userGroupInfo")]
	[KnownType(typeof(UserGroupInfo))]
	public class UserGroupInfo
	{
		[DataMember(IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(IsRequired = true)]
		public string Name { get; set; }

		[DataMember(IsRequired = true)]
		public bool IsActive { get; set; }

		[DataMember(IsRequired = true)]
		public List<OrganizationIdNameInfo> Organizations { get; set; }

		[DataMember(IsRequired = true)]
		public List<UserIdNameInfo> Users { get; set; }
	}
}
