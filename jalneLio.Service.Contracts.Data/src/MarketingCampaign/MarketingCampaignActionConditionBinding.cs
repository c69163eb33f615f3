using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
    /// <summary>
    /// Привязка - обертка: условие + действия
    /// </summary>
    [DataContract]
    public class MarketingCampaignActionConditionBinding
    {
        /// <summary>
        /// DataContractSerializer runs no constructor, so deserialized instances never get the
        /// empty lists set below. Actions and Conditions hold only what the payload carries.
        /// </summary>
        private MarketingCampaignActionConditionBinding()
        { }

        /// <summary>
        /// Each call generates a fresh Id and starts with empty lists, so callers can add items
        /// right away.
        /// </summary>
        public MarketingCampaignActionConditionBinding(Guid marketingCampaignId)
        {
            Id = Guid.NewGuid();
            MarketingCampaignId = marketingCampaignId;
            Actions = new List<MarketingCampaignAction>();
            Conditions = new List<MarketingCampaignActionCondition>();
        }

        /// <summary>
        /// Optional, so a payload without it leaves Id as Guid.Empty.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        public Guid MarketingCampaignId { get; set; }

        [DataMember(IsRequired = true)]
        public int Priority { get; set; }

        /// <summary>
        /// Флаг обозначающий что выполнение последующих блоков запрещено в случае если условие выполняется
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool StopFurtherExecution { get; set; }

        /// <summary>
        /// список Действий
        /// </summary>
        [DataMember(IsRequired = true)]
        public List<MarketingCampaignAction> Actions { get; set; }

        /// <summary>
        /// список Условий
        /// </summary>
        [DataMember(IsRequired = true)]
        public List<MarketingCampaignActionCondition> Conditions { get; set; }

        /// <summary>
        /// Секция с условиями
        /// </summary>
        [DataMember(IsRequired = false)]
        public ActionConditionSection Section { get; set; }

    }
}
