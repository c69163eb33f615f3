/*
 * Records one action inside a binding of a loyalty calculation trace, by its id and short type
 * name. BindingTrace holds lists of these.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.LoyaltyTrace
{
    [DataContract]
    public sealed class ActionTrace
    {
        public ActionTrace(Guid id, string shortTypeName)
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
