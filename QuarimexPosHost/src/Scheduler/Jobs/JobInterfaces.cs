using System;

namespace jalneLio.Common.Hibernate.PeriodicalTasks
{
    public interface ISlimJobExecutionContext
    {
        string JobName { get; }
        /// <summary>How many times this run has been refired so far.</summary>
        int RefireCount { get; }
        int MaxRefireCount { get; }
    }

    public interface IJobExceptionHandler
    {
        void Handle(ISlimJobExecutionContext context, Exception exception);
    }
}
