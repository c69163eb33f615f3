/*
 * Summarizes a marketing campaign: its activity flags, period, origin network or organization,
 * user-facing name and description, image, stored flag and short link.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
    [DataContract]
    public class MarketingCampaignInfo
    {
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        public bool IsActive { get; set; }

        /// <summary>
        /// This flag is kept separate from IsActive, so the two can disagree. Whoever fills this
        /// object sets both.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsActiveByDates { get; set; }

        [DataMember(IsRequired = true)]
        public DateTime PeriodFrom { get; set; }

        /// <summary>
        /// PeriodTo is nullable while PeriodFrom is not, so a campaign can have a start date and no
        /// end date.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTime? PeriodTo { get; set; }

        /// <summary>
        /// Конфигурация сети для публичного доступа
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid? OriginNetworkId { get; set; }

        /// <summary>
        /// id организации, для которой можно просматривать акции из банка
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid? OriginOrganizationId { get; set; }

        [DataMember(IsRequired = true)]
        public string DescriptionForUsers { get; set; }

        [DataMember(IsRequired = true)]
        public string NameForUserText { get; set; }

        [DataMember(IsRequired = true)]
        public string ImageUrl { get; set; }

        [DataMember(IsRequired = true)]
        public bool IsStored { get; set; }

        [DataMember(IsRequired = true)]
        public string ShortUrl { get; set; }
    }
}
