/*
 * SMS template text with a UseDefault flag; both are required members.
 */
namespace jalneLio.Service.Contracts.Data.SMS
{
	using System.Runtime.Serialization;

	[DataContract]
	public class SmsTemplateData
	{
		[DataMember(IsRequired = true)]
		public string Template { get; set; }

		[DataMember(IsRequired = true)]
		public bool UseDefault { get; set; }
	}
}
