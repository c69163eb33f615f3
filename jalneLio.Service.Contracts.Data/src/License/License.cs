/*
 * Pairs a company id, stored as a short, with the numeric ids of its licensed modules.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.License
{
    [DataContract]
    public class License
    {
        [DataMember]
        public short CompanyId { get; set; }

        [DataMember]
        public int[] LicenseModules { get; set; }
    }
}
