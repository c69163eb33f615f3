/*
 * Required pair of wallet type and sender name: the wallet fields without the balance.
 */
namespace jalneLio.Service.Contracts.Data.SMS
{
	using System.Runtime.Serialization;

	[DataContract]
	public sealed class LegalEntityWalletSetting {
		[DataMember(IsRequired = true)]
		public LegalEntityWalletType WalletType { get; set; }

		[DataMember(IsRequired = true)]
		public string Sender { get; set; }
	}
}
