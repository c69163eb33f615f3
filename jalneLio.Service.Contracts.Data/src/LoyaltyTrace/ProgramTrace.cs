/*
 * Records one loyalty program by name with its marketing campaign traces. It sits between
 * LoyaltyTraceCalculation and MarketingCampaignTrace.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.LoyaltyTrace
{
    [DataContract]
    public sealed class ProgramTrace
    {
        public ProgramTrace(string name, IList<MarketingCampaignTrace> marketingCampaignTraces)
        {
            Name = name;
            // The list is serialized under the name marketingCampaigns.
            MarketingCampaigns = marketingCampaignTraces;
        }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "marketingCampaigns")]
        public IList<MarketingCampaignTrace> MarketingCampaigns { get; set; }
    }
}
