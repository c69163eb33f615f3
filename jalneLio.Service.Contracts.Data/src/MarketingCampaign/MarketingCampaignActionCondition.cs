/*
 * Describes one condition attached to a binding: its type name, settings string, description and
 * optional name. It has the same shape as MarketingCampaignAction, minus the section and warning
 * flag.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
    /// <summary>
    /// Обертка для условия для контекста
    /// </summary>
    [DataContract]
    public class MarketingCampaignActionCondition
    {
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Marked required but nullable, so the member must be present but may be null.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid? BindingId { get; set; }

        [DataMember(IsRequired = true)]
        public string TypeName { get; set; }

        /// <summary>
        /// The settings travel as one string, and this type does not parse them.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Settings { get; set; }

        [DataMember(IsRequired = true)]
        public string Description { get; set; }

        [DataMember(IsRequired = false)]
        public string Name { get; set; }
    }
}
