namespace jalneLio.Common.Enums
{
    public enum Sex
    {
        NotSpecified = 0,
        Male = 1,
        Female = 2
    }

    public enum PersonalDataConsentStatus
    {
        NotSpecified = 0,
        Given = 1,
        Revoked = 2
    }

    public enum SourceOfChange
    {
        Unknown = 0,
        Pos = 1,
        Web = 2,
        Import = 3
    }

    /// <summary>
    /// Sent by name as the notification type of a push.
    /// </summary>
    public enum GuestSubscriptionNotificationTypes
    {
        GuestActionNotification = 0,
        GuestCategoryBindingChanged = 1,
        GuestMagnetCardChanged = 2
    }
}

namespace jalneLio.Common.Enums.ScheduledTasks
{
    public enum ScheduledTaskType
    {
        IncludeOrganizationInNetwork = 0
    }

    public enum ScheduledTaskStatus
    {
        New = 0,
        Running = 1,
        Completed = 2,
        Stopped = 3,
        Faulted = 4
    }

    /// <summary>
    /// How a task's work is split into database sessions.
    /// </summary>
    public enum SessionType
    {
        SingleSession = 0,
        SessionPerBatch = 1
    }
}
