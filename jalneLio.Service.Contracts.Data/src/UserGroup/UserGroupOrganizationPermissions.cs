/*
 * Holds one organization's permissions for a user group as a serializable data contract.
 */
namespace jalneLio.Service.Contracts.Data.UserGroup
{
	using System;
	using Data.Accounts;
	using System.Runtime.Serialization;

	/// <summary>
	/// Serialized data uses this contract name, so renaming the class leaves the wire format
	/// unchanged.
	/// </summary>
	[DataContract(Name = "userGroupOrganizationPermissions")]
	[KnownType(typeof(UserGroupOrganizationPermissions))]
	public class UserGroupOrganizationPermissions
	{
		/// <summary>
		/// IsRequired makes deserialization fail if this member is absent; the two members below
		/// behave likewise.
		/// </summary>
		[DataMember(IsRequired = true)]
		public BraratroBizPermissions Permissions { get; set; }

		[DataMember(IsRequired = true)]
		public Guid OrganizationId { get; set; }

		[DataMember(IsRequired = true)]
		public string OrganizationName { get; set; }

		/// <summary>
		/// One-line log text, e.g. Rights:&lt;Permissions&gt;, OrganizationId:&lt;guid&gt;,
		/// OrganizationName:&lt;name&gt;. A null name prints as empty.
		/// </summary>
		public override string ToString()
		{
			return $"Rights:{this.Permissions}, OrganizationId:{this.OrganizationId}, OrganizationName:{this.OrganizationName}";
		}
	}
}
