using System;
using System.Collections.Generic;

namespace midaRex.Pos.Common.Config.Interfaces
{
    public interface IJobSettings
    {
        Type JobType { get; }
        string Name { get; }
    }

    public interface IIntervalJobSettings : IJobSettings
    {
        TimeSpan Interval { get; }
        int RefireCount { get; }
        /// <summary>Negative: repeat forever.</summary>
        int RepeatCount { get; }
    }

    public interface ICronJobSettings : IJobSettings
    {
        string Cron { get; }
        IDictionary<string, string> DataItems { get; }
        /// <summary>True when Cron is written in the five-field (minute-first) format.</summary>
        bool HangfireCron { get; }
    }
}
