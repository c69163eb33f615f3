/*
 * Current SMS balance paired with a low-balance limit. Both are set by the constructor and
 * serialized as data members.
 */
namespace jalneLio.Service.Contracts.Data.SMS
{
	using System.Runtime.Serialization;

	[DataContract]
	public class SmsBalanceInfo
	{
		public SmsBalanceInfo(int currentBalance, int lowBalanceLimit)
		{
			this.CurrentBalance = currentBalance;
			this.LowBalanceLimit = lowBalanceLimit;
		}

		[DataMember]
		public int CurrentBalance { get; set; }

		[DataMember]
		public int LowBalanceLimit { get; set; }
	}
}
