/*
 * Records one marketing campaign inside a program trace: its id, its name and its binding traces,
 * kept in the order given.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.LoyaltyTrace
{
    [DataContract]
    public sealed class MarketingCampaignTrace
    {
        public MarketingCampaignTrace(Guid id, string name, IList<BindingTrace> bindings)
        {
            Id = id;
            Name = name;
            // The bindings list is stored by reference, not copied.
            Bindings = bindings;
        }

        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "bindings")]
        public IList<BindingTrace> Bindings { get; set; }
    }
}
