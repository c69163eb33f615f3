/*
 * Data contract row for a legal entity's SMS account: name, organization count, balance,
 * per-wallet sender names, email, provider and provider settings. Only LegalEntityId is required;
 * any other member may be missing on deserialization and then keeps its default.
 */
namespace jalneLio.Service.Contracts.Data.SMS
{
	using System;
	using System.Runtime.Serialization;

	[DataContract]
	public sealed class LegalEntityBalanceItem
	{
		[DataMember(IsRequired = true)]
		public Guid LegalEntityId { get; set; }

		[DataMember(IsRequired = false)]
		public string LegalEntityName { get; set; }

		[DataMember(IsRequired = false)]
		public int OrganizationCount { get; set; }

		[DataMember(IsRequired = false)]
		public int SmsBalance { get; set; }

		/// <summary>
		/// Имя отправителя подписочного кошелька
		/// </summary>
		[DataMember(IsRequired = false)]
		public string SubscriptionSmsSenderName { get; set; }

		/// <summary>
		/// Имя отправителя кошелька на доставку
		/// </summary>
		[DataMember(IsRequired = false)]
		public string DeliverySmsSenderName { get; set; }

		/// <summary>
		/// Имя отправителя сервисного кошелька
		/// </summary>
		[DataMember(IsRequired = false)]
		public string ServiceSmsSenderName { get; set; }

		[DataMember(IsRequired = false)]
		public string LegalEntityEmail { get; set; }

		[DataMember(IsRequired = false)]
		public SmsProviders SmsProvider { get; set; }

        [DataMember(IsRequired = false)]
        public bool UseCustomProviderConfiguration { get; set; }

        /// <summary>
        /// The wrapper's Configuration getter throws when IsBroken is set, so check IsBroken before
        /// reading the settings.
        /// </summary>
        [DataMember(IsRequired = false)]
        public SmsServiceConfigurationWrapper SmsServiceConfiguration {get;set;}
	}
}
