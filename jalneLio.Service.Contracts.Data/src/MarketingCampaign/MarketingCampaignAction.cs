using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
    /// <summary>
    /// Обертка действия над контекстом:
    ///     IS_BIRTHDAY или
    ///     ADD_SUM (1.0)   или
    ///     INIT_PROGRAMM ...
    /// </summary>
    [DataContract]
    public class MarketingCampaignAction
    {
        /// <summary>
        /// Required members must be present when read; a missing element fails deserialization
        /// instead of taking a default.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Required yet nullable: the element must appear but may be nil.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid? BindingId { get; set; }

        [DataMember(IsRequired = true)]
        public string TypeName { get; set; }

        [DataMember(IsRequired = true)]
        public string Settings { get; set; }

        [DataMember(IsRequired = true)]
        public string Description { get; set; }

        /// <summary>
        /// Name, Section and AnyWarnings may be absent. AnyWarnings is sent as "anyWarnings",
        /// unlike the other members.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Секция в которой должно выполняться действие
        /// </summary>
        [DataMember(IsRequired = false)]
        public ActionConditionSection Section { get; set; }

        /// <summary>
        /// Наличие предупреждений об некорректном заполнении полей
        /// </summary>
        [DataMember(Name = "anyWarnings", IsRequired = false)]
        public bool AnyWarnings { get; set; }
    }
}
