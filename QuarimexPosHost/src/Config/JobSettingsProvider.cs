/*
 * Reads the scheduler job list once from Config/jobs.xml under the application base directory and
 * exposes it as two read-only lists, one of interval jobs and one of cron jobs. The singleton is
 * built lazily on the first read of Instance, so the file is parsed only at that moment. A missing
 * file, an unresolvable type name or bad interval text therefore surfaces from that first access.
 * Each XML element becomes a private settings object, and callers see it only through the shared
 * interface.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using midaRex.Pos.Common.Config.Interfaces;

namespace Quarimex.Pos.Host.Config.QuartzJobSettings
{
    /// <summary>
    /// Jobs listed in Config/jobs.xml beside the executable.
    /// </summary>
    public class JobSettingsProvider
    {
        /// <summary>
        /// Lazy in its default thread-safe mode runs the constructor at most once, even when
        /// several threads read Instance first at the same time. It caches an exception thrown by
        /// that constructor, so later reads rethrow it.
        /// </summary>
        private static readonly Lazy<JobSettingsProvider> LazyInstance = new Lazy<JobSettingsProvider>(
            () => new JobSettingsProvider(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "jobs.xml")));

        public static JobSettingsProvider Instance => LazyInstance.Value;

        public IReadOnlyList<IIntervalJobSettings> IntervalJobs { get; }
        public IReadOnlyList<ICronJobSettings> CronJobs { get; }

        private JobSettingsProvider(string path)
        {
            var root = XDocument.Load(path).Root;
            // A missing refireCount becomes 0 and a missing repeatCount becomes -1. A missing
            // interval or type attribute passes null and throws, and throwOnError makes an unknown
            // type name fail the whole load. Example: interval="00:05:00" parses to five minutes.
            IntervalJobs = root.Elements("intervalJob").Select(e => (IIntervalJobSettings)new IntervalJobSettings
            {
                JobType = Type.GetType((string)e.Attribute("type"), true),
                Name = (string)e.Attribute("name"),
                Interval = TimeSpan.Parse((string)e.Attribute("interval")),
                RefireCount = (int?)e.Attribute("refireCount") ?? 0,
                RepeatCount = (int?)e.Attribute("repeatCount") ?? -1
            }).ToList();
            CronJobs = root.Elements("cronJob").Select(e => (ICronJobSettings)new CronJobSettings
            {
                JobType = Type.GetType((string)e.Attribute("type"), true),
                Name = (string)e.Attribute("name"),
                Cron = (string)e.Attribute("cron"),
                HangfireCron = (bool?)e.Attribute("hangfireCron") ?? false,
                DataItems = e.Elements("data").ToDictionary(d => (string)d.Attribute("key"), d => (string)d.Attribute("value"))
            }).ToList();
        }

        private class IntervalJobSettings : IIntervalJobSettings
        {
            public Type JobType { get; set; }
            public string Name { get; set; }
            public TimeSpan Interval { get; set; }
            public int RefireCount { get; set; }
            public int RepeatCount { get; set; }
        }

        private class CronJobSettings : ICronJobSettings
        {
            public Type JobType { get; set; }
            public string Name { get; set; }
            public string Cron { get; set; }
            public IDictionary<string, string> DataItems { get; set; }
            public bool HangfireCron { get; set; }
        }
    }
}
