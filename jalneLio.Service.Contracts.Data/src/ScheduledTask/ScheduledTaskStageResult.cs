/*
 * Tracks one stage of a scheduled task across sessions: creation time, total execution
 * milliseconds, failures, progress, iteration count and the last error. StartIteration must run
 * before SetSuccess or SetError, because both measure elapsed time from LastSessionStart, which
 * only StartIteration sets.
 */
namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
	using System;
	using System.Runtime.Serialization;
	using jalneLio.Common;

	[DataContract]
	public class ScheduledTaskStageResult
	{
		public ScheduledTaskStageResult()
		{
		}

		/// <summary>
		/// StartedOn records when the stage object was created, not when a session began.
		/// LastSessionStart stays at its default until StartIteration is called.
		/// </summary>
		public ScheduledTaskStageResult(string stage)
		{
			this.Stage = stage;
			this.StartedOn = SystemTime.NowOffset;
			this.ExecutionTime = 0;
		}

		[DataMember]
		public string Stage { get; set; }

		[DataMember(IsRequired = true)]
		public DateTimeOffset StartedOn { get; set; }

		[DataMember(IsRequired = true)]
		public DateTimeOffset LastSessionStart { get; set; }

		[DataMember(IsRequired = false)]
		public int ExecutionTime { get; set; }

		[DataMember(IsRequired = true)]
		public int Fails { get; set; }

		[DataMember(IsRequired = true)]
		public int Progress { get; set; }

		[DataMember]
		public int Iterations { get; set; }

		[DataMember]
		public string LastErrorMessage { get; set; }

		public void StartIteration()
		{
			this.Iterations++;
			this.LastSessionStart = SystemTime.NowOffset;
		}

		public void ReportProgress(int progress)
		{
			// Progress adds up: reporting 10 and then 5 gives 15.
			this.Progress += progress;
		}

		public void SetSuccess()
		{
			// Adds this session's elapsed milliseconds, truncated to int. For example, a session
			// started at 12:00:00.000 and closed at 12:00:01.500 adds 1500.
			this.ExecutionTime += (int)(SystemTime.NowOffset - this.LastSessionStart).TotalMilliseconds;
		}

		public void SetError(string errorMessage)
		{
			// Uses the same elapsed-time accounting as SetSuccess, then counts the failure. Only
			// the latest error message is kept, overwriting any earlier one.
			this.ExecutionTime += (int)(SystemTime.NowOffset - this.LastSessionStart).TotalMilliseconds;
			this.Fails++;
			this.LastErrorMessage = errorMessage;
		}
	}
}
