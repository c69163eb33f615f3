/*
 * Abstract base for id-and-name pairs in user group contracts. Both members are required on
 * deserialization.
 */
namespace jalneLio.Service.Contracts.Data.UserGroup
{
	using System;
	using System.Runtime.Serialization;

	[DataContract(Name = "idNameEntity")]
	[KnownType(typeof(IdNameEntity))]
	public abstract class IdNameEntity
	{
		[DataMember(IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(IsRequired = true)]
		public string Name { get; set; }
	}
}
