/*
 * Result of a guest category change-mode task run: a processed creation date and a specific login
 * info id, serialized under lower-case contract names.
 */
namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class GuestCategoryChangeModeExecResult
    {
        [DataMember(Name = "processedCreationDate")]
        public DateTime ProcessedCreationDate { get; set; }

        [DataMember(Name = "processedSpecificLoginInfoId")]
        public Guid ProcessedSpecificLoginInfoId { get; set; }
    }
}
