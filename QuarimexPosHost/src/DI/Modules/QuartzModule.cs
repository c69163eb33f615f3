/*
 * Registers one job template for each job that JobSettingsProvider.Instance lists: interval jobs
 * become IntervalJobTemplate and cron jobs become CronJobTemplate, built from that job's settings.
 */
using midaRex.Pos.Common.Config.Interfaces;
using midaRex.Pos.Common.DI.Modules;
using Quarimex.Pos.Host.Config.QuartzJobSettings;
using Autofac;
using jalneLio.Base.Configuration.Quartz;
using midaRex.Pos.Common.DI;

namespace Quarimex.Pos.Host.DI.Modules
{
    public class QuartzModule : AbstractModule
    {
        protected override void Load(ContainerBuilder builder)
        {
            foreach (IIntervalJobSettings job in JobSettingsProvider.Instance.IntervalJobs)
            {
                // A foreach gives a fresh loop variable each pass, so each lambda reads its own
                // job's settings when resolved.
                builder.RegisterJobTemplate(c => new IntervalJobTemplate(job.JobType, job.Name, job.Interval, job.RefireCount, job.RepeatCount));
            }
            foreach (ICronJobSettings job in JobSettingsProvider.Instance.CronJobs)
            {
                // The final argument is a fixed 0 for every cron template.
                builder.RegisterJobTemplate(c => new CronJobTemplate(job.JobType, job.Name, job.Cron, job.DataItems, job.HangfireCron, 0));
            }
        }
    }
}
