/*
 * Data contract for changing a legal entity's balance by a signed int amount with a comment. All
 * three members are required.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.SMS
{
	[DataContract]
	public sealed class LegalEntityBalanceChange
	{
		[DataMember(IsRequired = true)]
		public Guid LegalEntityId { get; set; }

		[DataMember(IsRequired = true)]
		public int BalanceChange { get; set; }

		[DataMember(IsRequired = true)]
		public string Comment { get; set; }
	}
}
