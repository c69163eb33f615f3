/*
 * Result of a company deletion task, kept in public fields rather than properties; the
 * DataContract serializer handles both.
 */
namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
    using System.Runtime.Serialization;

    [DataContract]
    public class CompanyDeletionResult
    {
        [DataMember]
        public bool IsLoginEntriesFilled;

        [DataMember]
        public bool IsLegalEntitiesFilled;

        [DataMember]
        public int SavedEntitiesCount;
    }
}
