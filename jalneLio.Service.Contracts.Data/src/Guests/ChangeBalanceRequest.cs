using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public sealed class ChangeBalanceRequest
    {
        [DataMember(IsRequired = true)]
        public Guid LoginEntryId { get; set; }

        [DataMember(IsRequired = true)]
        public Guid OrganizationId { get; set; }

        /// <summary>
        /// No sign or range is imposed on Sum here.
        /// </summary>
        [DataMember(IsRequired = true)]
        public decimal Sum { get; set; }

        /// <summary>
        /// id конкретной программы лояльности, чей баланс будет пополняться.
        /// Если объект не передается, то будет использоваться организационная программа
        /// лояльности указанная в параметре <see cref="OrganizationId"/>.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid? SpecificLoginInfoId { get; set; }

        /// <summary>
        /// Comment and SpecificLoginInfoId may be absent, and both then read as null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Comment { get; set; }
    }
}
