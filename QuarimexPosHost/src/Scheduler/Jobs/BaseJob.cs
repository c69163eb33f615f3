/*
 * Gives every Quartz job a common run wrapper. Execute builds a slim context holding the job name,
 * the current refire count and the refire limit read from the merged job data, then runs the
 * subclass work. Any exception goes to a handler that logs it and decides whether Quartz refires
 * the job. Execute itself completes synchronously.
 */
using System;
using System.Threading.Tasks;
using jalneLio.Common.Hibernate.PeriodicalTasks;
using jalneLio.Common.Logging;
using Quartz;

namespace jalneLio.Common.Hibernate.Jobs
{
    /// <summary>
    /// Runs ExecuteInternal; a failure goes to the exception handler, which logs it and has Quartz
    /// refire the job up to the refire count from the job data.
    /// </summary>
    public abstract class BaseJob : IJob
    {
        /// <summary>
        /// Job data key that JobTemplate writes and the slim context reads back as the refire
        /// limit.
        /// </summary>
        public const string RefireCountKey = "RefireCount";

        protected abstract void ExecuteInternal(ISlimJobExecutionContext context, IJobExceptionHandler exceptionHandler);

        public Task Execute(IJobExecutionContext context)
        {
            var slimContext = new SlimJobExecutionContext(context);
            var exceptionHandler = new RefiringJobExceptionHandler(BraratroBizLogManager.GetLogger(GetType()));
            try
            {
                ExecuteInternal(slimContext, exceptionHandler);
            }
            catch (Exception e)
            {
                exceptionHandler.Handle(slimContext, e);
            }
            return Task.CompletedTask;
        }

        private sealed class SlimJobExecutionContext : ISlimJobExecutionContext
        {
            public SlimJobExecutionContext(IJobExecutionContext context)
            {
                JobName = context.JobDetail.Key.Name;
                RefireCount = context.RefireCount;
                // Without the key the limit is 0, so a failure is logged once and never refired.
                MaxRefireCount = context.MergedJobDataMap.ContainsKey(RefireCountKey) ? context.MergedJobDataMap.GetInt(RefireCountKey) : 0;
            }

            public string JobName { get; }
            public int RefireCount { get; }
            public int MaxRefireCount { get; }
        }

        private sealed class RefiringJobExceptionHandler : IJobExceptionHandler
        {
            private readonly ILog log;

            public RefiringJobExceptionHandler(ILog log)
            {
                this.log = log;
            }

            public void Handle(ISlimJobExecutionContext context, Exception exception)
            {
                // With a limit of 2, attempts with RefireCount 0 and 1 are refired immediately,
                // while the third attempt (RefireCount 2) is only logged.
                var refire = context.RefireCount < context.MaxRefireCount;
                log.Error($"Job {context.JobName} failed (attempt {context.RefireCount + 1}){(refire ? ", refiring" : "")}", exception);
                if (refire)
                    throw new JobExecutionException(exception, true);
            }
        }
    }
}
