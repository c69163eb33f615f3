/*
 * Decimal amount paired with a currency name, used as a history parameter value.
 */
namespace jalneLio.Service.Contracts.Data.TransactionHistory
{
	public sealed class HistoryCurrencyValue
	{
		public decimal Value { get; set; }

		public string CurrencyName { get; set; }
	}
}
