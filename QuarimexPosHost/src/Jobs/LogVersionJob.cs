/*
 * Scheduled job that calls ConfigurationHelper.LogVersionAndTimeZone on every run and leaves the
 * given execution context and exception handler unused.
 */
using braratroBiz.Common.Logging;
using jalneLio.Common;
using jalneLio.Common.Hibernate.Jobs;
using jalneLio.Common.Hibernate.PeriodicalTasks;
using jalneLio.Common.PC.Config;

namespace Quarimex.Pos.Host.Jobs
{
	public sealed class LogVersionJob : BaseJob
	{
		protected override void ExecuteInternal(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler)
		{
			ConfigurationHelper.LogVersionAndTimeZone();
		}
	}
}
