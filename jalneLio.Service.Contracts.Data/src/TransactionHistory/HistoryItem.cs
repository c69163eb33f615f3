/*
 * One transaction history entry: a CLR Type for the transaction, a description format with its
 * parameter values, the operation time and the place.
 */
using System;

namespace jalneLio.Service.Contracts.Data.TransactionHistory
{
	public sealed class HistoryItem : ITransactionInfo
	{
		public Type TransactionType { get; set; }

		public string DescriptionFormat { get; set; }

		public HistoryParam[] DescriptionParams { get; set; }

		public DateTime OperationTime { get; set; }

		public string Place { get; set; }
	}
}
