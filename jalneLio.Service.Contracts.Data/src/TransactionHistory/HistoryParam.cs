/*
 * Keyed history description value that holds string, decimal and currency forms side by side.
 */
namespace jalneLio.Service.Contracts.Data.TransactionHistory
{
	public sealed class HistoryParam
	{
		public string Key { get; set; }

		public string StringValue { get; set; }

		public decimal DecimalValue { get; set; }

		public HistoryCurrencyValue CurrencyValue { get; set; }
	}
}
