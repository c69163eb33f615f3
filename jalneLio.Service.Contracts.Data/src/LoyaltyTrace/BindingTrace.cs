/*
 * Records one condition-action binding in a loyalty calculation trace: its actions and conditions,
 * whether it was satisfied, whether it stops further execution, and a text description of its
 * results. MarketingCampaignTrace holds lists of these binding traces.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.LoyaltyTrace
{
    [DataContract]
    public sealed class BindingTrace
    {
        /// <summary>
        /// The lists are stored as the references passed in, not as copies, so later changes made
        /// by the caller show up in the trace.
        /// </summary>
        public BindingTrace(Guid id, bool stopFurtherExecution, IList<ActionTrace> actions,
            IList<ConditionTrace> conditions,
            bool isSatisfied, string resultsDescription)
        {
            Id = id;
            StopFurtherExecution = stopFurtherExecution;
            Actions = actions;
            Conditions = conditions;
            IsSatisfied = isSatisfied;
            ResultsDescription = resultsDescription;
        }

        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "actions")]
        public IList<ActionTrace> Actions { get; set; }

        [DataMember(Name = "conditions")]
        public IList<ConditionTrace> Conditions { get; set; }

        [DataMember(Name = "isSatisfied")]
        public bool IsSatisfied { get; set; }

        /// <summary>
        /// Carries the flag of the same name from MarketingCampaignActionConditionBinding.
        /// </summary>
        [DataMember(Name = "stopFurtherExecution")]
        public bool StopFurtherExecution { get; set; }

        [DataMember(Name = "resultsDescription")]
        public string ResultsDescription { get; set; }
    }
}
