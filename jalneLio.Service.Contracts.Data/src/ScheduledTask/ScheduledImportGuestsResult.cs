namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
	using System.Runtime.Serialization;

	/// <summary>
	/// Processed is computed, not serialized: it is rebuilt from the three counters, e.g. 10
	/// imported + 3 existing + 2 failed = 15.
	/// </summary>
	[DataContract]
	public class ScheduledImportGuestsResult
	{
		/// <summary>
		/// Количество успешно загруженных гостей
		/// </summary>
		[DataMember]
		public int Imported { get; set; }

		/// <summary>
		/// Количество гостей, которые уже существуют
		/// </summary>
		[DataMember]
		public int Exists { get; set; }

		/// <summary>
		/// Количество гостей, которые не удалось довести до приложения из-за недостачающих данных (телефон и прочее.)
		/// </summary>
		[DataMember]
		public int Failed { get; set; }

		/// <summary>
		/// Количество обработанных гостей всего.
		/// </summary>
		public int Processed => this.Imported + this.Exists + this.Failed;
	}
}
