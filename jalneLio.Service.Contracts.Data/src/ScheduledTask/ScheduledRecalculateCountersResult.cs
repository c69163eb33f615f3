/*
 * Result of a recalculate-counters task. Both members are required, so a null Date must still
 * appear explicitly in the data.
 */
namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class ScheduledRecalculateCountersResult
    {
        [DataMember(IsRequired = true)]
        public DateTime? Date { get; set; }

        [DataMember(IsRequired = true)]
        public int Processed { get; set; }
    }
}
