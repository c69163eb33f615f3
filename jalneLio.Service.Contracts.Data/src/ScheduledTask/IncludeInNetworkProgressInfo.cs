/*
 * Data contract snapshot of an include-in-network scheduled task: id, current and old CRM ids,
 * status, last run time, total time, fail and execution counters, stage and error text. The public
 * constructor fills every member from its arguments, one to one.
 */
namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
	using System;
	using System.Runtime.Serialization;
	using jalneLio.Common.Enums.ScheduledTasks;

	[DataContract]
	public class IncludeInNetworkProgressInfo
	{
		/// <summary>
		/// The protected parameterless constructor lets derived types start from default values.
		/// </summary>
		protected IncludeInNetworkProgressInfo()
		{
		}

		public IncludeInNetworkProgressInfo(
			int id,
			string crmId,
			string oldCrmId,
			ScheduledTaskStatus status,
			DateTimeOffset? lastExecuted,
			long totalExecutionTime,
			int fails,
			int executions,
			string stage,
			string error)
		{
			this.Id = id;
			this.CrmId = crmId;
			this.OldCrmId = oldCrmId;
			this.Status = status;
			this.LastExecuted = lastExecuted;
			this.TotalExecutionTime = totalExecutionTime;
			this.Fails = fails;
			this.Executions = executions;
			this.Stage = stage;
			this.Error = error;
		}

		/// <summary>
		/// Id, Status, Fails and Executions are required. The other members may be absent and then
		/// keep defaults such as null or zero.
		/// </summary>
		[DataMember(IsRequired = true)]
		public int Id { get; set; }

		[DataMember(IsRequired = false)]
		public string CrmId { get; set; }

		[DataMember(IsRequired = false)]
		public string OldCrmId { get; set; }

		[DataMember(IsRequired = true)]
		public ScheduledTaskStatus Status { get; set; }

		[DataMember(IsRequired = false)]
		public DateTimeOffset? LastExecuted { get; set; }

		[DataMember(IsRequired = false)]
		public long TotalExecutionTime { get; set; }

		[DataMember(IsRequired = true)]
		public int Fails { get; set; }

		[DataMember(IsRequired = true)]
		public int Executions { get; set; }

		[DataMember(IsRequired = false)]
		public string Stage { get; set; }

		[DataMember(IsRequired = false)]
		public string Error { get; set; }
	}
}
