/*
 * User group id and name with a list of per-organization permission entries. All three members are
 * required.
 */
namespace jalneLio.Service.Contracts.Data.UserGroup
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	[DataContract(Name = "userGroupPermissions")]
	[KnownType(typeof(UserGroupPermissions))]
	public class UserGroupPermissions
	{
		/// <summary>
		/// Private, so outside code must supply id, name and permissions through the public
		/// constructor.
		/// </summary>
		private UserGroupPermissions()
		{
		}

		public UserGroupPermissions(Guid id, string name, List<UserGroupOrganizationPermissions> permissions)
		{
			this.Id = id;
			this.Name = name;
			this.Permissions = permissions;
		}

		[DataMember(IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(IsRequired = true)]
		public string Name { get; set; }

		[DataMember(IsRequired = true)]
		public List<UserGroupOrganizationPermissions> Permissions { get; set; }
	}
}
