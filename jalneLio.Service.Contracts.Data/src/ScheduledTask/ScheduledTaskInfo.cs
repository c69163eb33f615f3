namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
	using System;
	using System.Runtime.Serialization;
	using jalneLio.Common.Enums.ScheduledTasks;

	/// <summary>
	/// Read model of one scheduled task for display and control. It only holds data and computes
	/// nothing.
	/// </summary>
	[DataContract]
	public class ScheduledTaskInfo
	{
		/// <summary>
		/// Конструктор для клиента.
		/// </summary>
		public ScheduledTaskInfo()
		{
		}

		/// <summary>
		/// Конструктор с полями для удобства создания объекта.
		/// </summary>
		/// <param name="id">PK задачи</param>
		/// <param name="taskType">Тип задачи</param>
		/// <param name="priority">Приоритет</param>
		/// <param name="createdOn">Дата создания</param>
		/// <param name="companyName">Название компании</param>
		/// <param name="user">Пользователь</param>
		/// <param name="status">Статус</param>
		/// <param name="lastExecuted">Дата последней сессии</param>
		/// <param name="executionTime">Время выполнения текущей сессии</param>
		/// <param name="totalExecutionTime">Время выполнения всех сессий</param>
		/// <param name="fails">Количество подряд беспощадных ошибок</param>
		/// <param name="totalFails">Количество всего беспощадных ошибок</param>
		/// <param name="maxFails">Максимальное количество подряд беспощадных ошибок для статуса ошибки</param>
		/// <param name="executions">Количество запусков</param>
		/// <param name="batchSize">Размер батча</param>
		/// <param name="stage">Текущий этап задачи</param>
		/// <param name="progress">Общий прогресс для этапа</param>
		/// <param name="parameters">Сериализованные параметры выполнения</param>
		/// <param name="error">Сериализованные объекты ошибок</param>
		/// <param name="results">Сериализованные результаты выполнения</param>
		/// <param name="description">Описание задачи</param>
		/// <param name="sessionType">Способ обработки сессии</param>
		/// <param name="waitLockTimeout">Сколько ждать блокировок</param>
		/// <param name="statusName">Имя статуса</param>
		/// <param name="canManageTask">Можно ли управлять задачей</param>
		public ScheduledTaskInfo(int id, string taskType, byte priority, DateTimeOffset createdOn, string companyName, string user, ScheduledTaskStatus status,
			string statusName, DateTimeOffset? lastExecuted, int? executionTime, long totalExecutionTime, int fails, int totalFails, int maxFails, int executions,
			int batchSize, string stage, int progress,
			string parameters, string error, string results, string description, SessionType sessionType,
			int? waitLockTimeout, string statistics, bool canManageTask, bool canBeRestored)
		{
			// Arguments are copied one-to-one with no validation. StatusName is taken as given,
			// not derived from Status.
			this.Id = id;
			this.TaskType = taskType;
			this.Priority = priority;
			this.CreatedOn = createdOn;
			this.CompanyName = companyName;
			this.User = user;
			this.Status = status;
			this.StatusName = statusName;
			this.LastExecuted = lastExecuted;
			// Milliseconds in an int?, so one session can hold up to int.MaxValue, about 24.8
			// days.
			this.ExecutionTime = executionTime;
			this.TotalExecutionTime = totalExecutionTime;
			this.Fails = fails;
			this.TotalFails = totalFails;
			this.MaxFails = maxFails;
			this.Executions = executions;
			this.BatchSize = batchSize;
			this.Stage = stage;
			this.Progress = progress;
			// Parameters, Error, Results and Statistics stay serialized text, and this type never
			// parses them.
			this.Parameters = parameters;
			this.Error = error;
			this.Results = results;
			this.Description = description;
			this.SessionType = sessionType;
			this.WaitLockTimeout = waitLockTimeout;
			this.Statistics = statistics;
			this.CanManageTask = canManageTask;
            this.CanBeRestored = canBeRestored;
		}

		#region Properties

		/// <summary>
		/// IsRequired members must appear in incoming data or DataContractSerializer rejects it;
		/// required strings may still be nil.
		/// </summary>
		[DataMember(IsRequired = true)]
		public int Id { get; set; }

		/// <summary>
		/// A string, not an enum, so task types arrive by name and new ones need no contract
		/// change.
		/// </summary>
		[DataMember(IsRequired = true)]
		public string TaskType { get; set; }

		/// <summary>
		/// A byte, so priority is limited to 0 to 255.
		/// </summary>
		[DataMember(IsRequired = true)]
		public byte Priority { get; set; }

		/// <summary>
		/// Дата создания задачи, заполняется автоматически при добавлении в пул.
		/// </summary>
		[DataMember(IsRequired = true)]
		public DateTimeOffset CreatedOn { get; set; }

		[DataMember(IsRequired = true)]
		public string CompanyName { get; set; }

		/// <summary>
		/// Пользователь, добавивший задачу в пул.
		/// </summary>
		[DataMember(IsRequired = true)]
		public string User { get; set; }

		[DataMember(IsRequired = true)]
		public ScheduledTaskStatus Status { get; set; }

		[DataMember(IsRequired = true)]
		public string StatusName { get; set; }

		/// <summary>
		/// Дата последней сессии.
		/// </summary>
		[DataMember(IsRequired = false)]
		public DateTimeOffset? LastExecuted { get; set; }

		/// <summary>
		/// Время выполнения задачи сессии, для складирования реального результата запуска</summary>
		/// <example>После 30 секунд выполнения задачи это поле примет значение 30000.</example>
		[DataMember(IsRequired = false)]
		public int? ExecutionTime { get; set; }

		/// <summary>
		/// Время выполнения всех сессий по этой задаче, для отображения истории в интерфейсе
		/// </summary>
		/// <remarks>
		/// Храним как число с типом long, потому что в int в этом смысле можно поместить даже не известно какие сроки
		/// выполнения (2^31 / 24 / 3600 / 1000 = 24 дня, а в long -- 2^63)
		/// </remarks>
		[DataMember(IsRequired = false)]
		public long TotalExecutionTime { get; set; }

		/// <summary>
		/// Количество беспощадных ошибок подряд
		/// </summary>
		[DataMember(IsRequired = true)]
		public int Fails { get; set; }

		/// <summary>
		/// Количество беспощадных ошибок по этой задаче
		/// </summary>
		[DataMember(IsRequired = true)]
		public int TotalFails { get; set; }

		/// <summary>
		/// Максимальное количество беспощадных ошибок, после которого задача должна переводиться в <see cref="ScheduledTaskStatus.Faulted" />.
		/// </summary>
		[DataMember(IsRequired = true)]
		public int MaxFails { get; set; }

		/// <summary>
		/// Счётчик запусков
		/// </summary>
		[DataMember(IsRequired = true)]
		public int Executions { get; set; }

		/// <summary>
		/// Размер одной порции, для стадий, поддерживающих батчи
		/// </summary>
		[DataMember(IsRequired = true)]
		public int BatchSize { get; set; }

		/// <summary>
		/// Каким образом в этой задаче обрабатывается сессия
		/// </summary>
		[DataMember(IsRequired = false)]
		public SessionType SessionType { get; set; }

		/// <summary>
		/// Сколько ждать блокировок обмена
		/// </summary>
		[DataMember(IsRequired = false)]
		public int? WaitLockTimeout { get; set; }

		/// <summary>
		/// Текущая стадия выполнения задачи.
		/// </summary>
		[DataMember(IsRequired = false)]
		public string Stage { get; set; }

		/// <summary>
		/// Прогресс выполнения текущей стадии
		/// </summary>
		[DataMember(IsRequired = true)]
		public int Progress { get; set; }

		/// <summary>
		/// Сериализованные параметры выполнения.
		/// </summary>
		[DataMember(IsRequired = false)]
		public string Parameters { get; set; }

		/// <summary>
		/// Сериализованные объекты ошибок, возникших при выполнении.
		/// </summary>
		[DataMember(IsRequired = false)]
		public string Error { get; set; }

		/// <summary>
		/// Сериализованные результаты выполнения задачи.
		/// </summary>
		[DataMember(IsRequired = false)]
		public string Results { get; set; }

		/// <summary>
		/// Статистика, отображаемая в интерфейсе и хранящаяся в базе
		/// </summary>
		[DataMember(IsRequired = false)]
		public string Statistics { get; set; }

		/// <summary>
		/// Описание задачи
		/// </summary>
		[DataMember(IsRequired = false)]
		public string Description { get; set; }

		/// <summary>
		/// Supplied by whoever builds this object; nothing here ties it to Status.
		/// </summary>
		[DataMember(IsRequired = true)]
		public bool CanManageTask { get; set; }

        /// <summary>
        /// Likewise supplied from outside and independent of Status.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool CanBeRestored { get; set; }

		#endregion
	}
}
