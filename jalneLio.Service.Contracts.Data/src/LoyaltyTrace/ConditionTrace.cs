/*
 * Records one condition inside a binding trace, by its id and short type name. It has the same
 * shape as ActionTrace but is a separate type.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.LoyaltyTrace
{
    [DataContract]
    public sealed class ConditionTrace
    {
        public ConditionTrace(Guid id, string shortTypeName)
        {
            Id = id;
            ShortTypeName = shortTypeName;
        }

        [DataMember(Name = "shortTypeName")]
        public string ShortTypeName { get; set; }
        [DataMember(Name = "id")]
        public Guid Id { get; set; }
    }
}
