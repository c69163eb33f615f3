/*
 * Scheduled job that calls LogsCompressor.CompressLogs on each run and leaves the given execution
 * context and exception handler unused.
 */
using braratroBiz.Common.Logging;
using jalneLio.Common;
using jalneLio.Common.Hibernate.Jobs;
using jalneLio.Common.Hibernate.PeriodicalTasks;
using jalneLio.Common.Logging;

namespace Quarimex.Pos.Host.Jobs
{
	public sealed class LogCompressorJob : BaseJob
	{
		protected override void ExecuteInternal(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler)
		{
			LogsCompressor.CompressLogs();
		}
	}
}
