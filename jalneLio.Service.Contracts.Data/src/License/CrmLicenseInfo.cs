/*
 * Holds license data for one CRM id: licensed modules as objects, all module ids as strings, a
 * cloud flag and an optional UocId.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.License
{
    [DataContract]
    public class CrmLicenseInfo
    {
        [DataMember]
        public string CrmId { get; set; }

        [DataMember]
        public LicenseModule[] LicenseModules { get; set; }

        [DataMember]
        public string[] AllLicenseModuleIds { get; set; }

        [DataMember]
        public bool IsCloud { get; set; }

        [DataMember]
        public Guid? UocId { get; set; }
    }
}
