namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Результат выполнения задачи <see cref="jalneLio.Common.Enums.ScheduledTasks.ScheduledTaskType.IncludeOrganizationInNetwork" /> для конкретной
    /// организации.
    /// </summary>
    [DataContract]
    public class IncludeOrganizationInNetworkExecResult : MigrateToNetworkConflicts
    {
        /// <summary>
        /// Есть ли в организации гость-счетчики?
        /// </summary>
        [DataMember]
        public bool? IsOrganizationHaveGuestCounters { get; set; }

        /// <summary>
        /// Пустая ли организация (нет ли в организации гостей)?
        /// </summary>
        [DataMember]
        public bool? IsOrganizationEmpty { get; set; }
    }
}
