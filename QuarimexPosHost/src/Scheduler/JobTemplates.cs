/*
 * Describes scheduled jobs as templates, each producing a Quartz job detail and a matching trigger
 * under the template's name, so the trigger targets that job. The base class stores the refire
 * limit in the job data under BaseJob.RefireCountKey. Subclasses only choose the schedule: either
 * a simple interval or a cron expression, with five-field cron strings converted to the Quartz
 * form.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using jalneLio.Common.Hibernate.Jobs;
using Quartz;

namespace jalneLio.Base.Configuration.Quartz
{
    public interface IJobTemplate
    {
        string Name { get; }
        IJobDetail CreateJob();
        ITrigger CreateTrigger();
    }

    public abstract class JobTemplate : IJobTemplate
    {
        private readonly Type jobType;
        private readonly int refireCount;

        protected JobTemplate(Type jobType, string name, int refireCount)
        {
            this.jobType = jobType;
            this.refireCount = refireCount;
            Name = name;
        }

        public string Name { get; }

        public virtual IJobDetail CreateJob()
        {
            return JobBuilder.Create(jobType).WithIdentity(Name).UsingJobData(BaseJob.RefireCountKey, refireCount).Build();
        }

        public ITrigger CreateTrigger()
        {
            // ForJob(Name) ties the trigger to the job that CreateJob builds under the same
            // identity, so the two are scheduled as a pair.
            return WithSchedule(TriggerBuilder.Create().WithIdentity(Name).ForJob(Name)).Build();
        }

        protected abstract TriggerBuilder WithSchedule(TriggerBuilder trigger);
    }

    public class IntervalJobTemplate : JobTemplate
    {
        private readonly TimeSpan interval;
        private readonly int repeatCount;

        /// <param name="repeatCount">Negative: repeat forever.</param>
        public IntervalJobTemplate(Type jobType, string name, TimeSpan interval, int refireCount, int repeatCount)
            : base(jobType, name, refireCount)
        {
            this.interval = interval;
            this.repeatCount = repeatCount;
        }

        protected override TriggerBuilder WithSchedule(TriggerBuilder trigger)
        {
            // Starts at once; a repeatCount of 3 gives four firings in total, the first plus three
            // repeats.
            return trigger.StartNow().WithSimpleSchedule(s =>
            {
                s.WithInterval(interval);
                if (repeatCount < 0)
                    s.RepeatForever();
                else
                    s.WithRepeatCount(repeatCount);
            });
        }
    }

    public class CronJobTemplate : JobTemplate
    {
        private readonly string cron;
        private readonly IDictionary<string, string> dataItems;

        /// <param name="dataItems">Put into the job data map.</param>
        /// <param name="hangfireCron">True when cron has the five fields "minute hour day month weekday".</param>
        public CronJobTemplate(Type jobType, string name, string cron, IDictionary<string, string> dataItems, bool hangfireCron, int refireCount)
            : base(jobType, name, refireCount)
        {
            this.cron = hangfireCron ? ToQuartzCron(cron) : cron;
            this.dataItems = dataItems;
        }

        /// <summary>
        /// The data items are put after the base job data, so an item named RefireCount would
        /// replace the refire limit.
        /// </summary>
        public override IJobDetail CreateJob()
        {
            var job = base.CreateJob();
            foreach (var item in dataItems)
                job.JobDataMap.Put(item.Key, item.Value);
            return job;
        }

        protected override TriggerBuilder WithSchedule(TriggerBuilder trigger)
        {
            return trigger.WithCronSchedule(cron);
        }

        /// <summary>
        /// Quartz adds a seconds field, wants "?" in one of the day fields and numbers weekdays
        /// 1 (Sunday) to 7 instead of 0 to 6.
        /// </summary>
        private static string ToQuartzCron(string fiveFieldCron)
        {
            var f = fiveFieldCron.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Each weekday number n becomes n % 7 + 1, so 0 and 7 (Sunday) map to 1 and 1 (Monday)
            // maps to 2; a range such as 1-5 becomes 2-6.
            var weekday = Regex.Replace(f[4], @"\d+", m => (int.Parse(m.Value) % 7 + 1).ToString());
            var day = f[2];
            // Quartz needs '?' in exactly one of the two day fields. For example, '0 6 * * *'
            // becomes '0 0 6 * * ?', and '30 2 * * 1' becomes '0 30 2 ? * 2'.
            if (weekday == "*")
                weekday = "?";
            else
                day = "?";
            return $"0 {f[0]} {f[1]} {day} {f[3]} {weekday}";
        }
    }
}
