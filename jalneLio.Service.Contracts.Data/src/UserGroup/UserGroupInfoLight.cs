/*
 * Light user group view holding only the id, name and active flag, without the organization and
 * user lists.
 */
namespace jalneLio.Service.Contracts.Data.UserGroup
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>   
	///     Модель данных группы пользователей
	/// </summary>
	[DataContract(Name = "userGroupInfoLight")]
	[KnownType(typeof(UserGroupInfoLight))]
	public class UserGroupInfoLight
	{
		/// <summary>
		/// This private constructor stops outside code from creating an empty instance. The
		/// DataContract serializer does not call constructors when deserializing.
		/// </summary>
		private UserGroupInfoLight()
		{
		}

		public UserGroupInfoLight(Guid id, string name, bool isActive)
		{
			this.Id = id;
			this.Name = name;
			this.IsActive = isActive;
		}

		[DataMember(IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(IsRequired = true)]
		public string Name { get; set; }

		[DataMember(IsRequired = true)]
		public bool IsActive { get; set; }
	}
}
