/*
 * One wallet of a legal entity, holding its type, balance and sender name. All three are required
 * when deserializing.
 */
namespace jalneLio.Service.Contracts.Data.SMS
{
	using System.Runtime.Serialization;

	[DataContract]
	public sealed class LegalEntityWallet
	{
		[DataMember(IsRequired = true)]
		public LegalEntityWalletType WalletType { get; set; }

		[DataMember(IsRequired = true)]
		public int Balance { get; set; }

		[DataMember(IsRequired = true)]
		public string Sender { get; set; }
	}
}
