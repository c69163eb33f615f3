/*
 * Settings entities; PosSettings holds the login, the password hash, and the main server host and
 * port used for synchronization.
 */
using System;

namespace Quarimex.Pos.Domain.BO
{
    public class PosSettings : Entity
    {
        public virtual string Login { get; set; }
        public virtual string PasswordHash { get; set; }
        public virtual string MainServerHost { get; set; }
        public virtual int BizPortToSync { get; set; }
        public virtual string LastReportedVersion { get; set; }
    }

    public class OrganizationSettings : Entity
    {
        public virtual string Name { get; set; }
        public virtual DateTime? LastSyncOn { get; set; }
    }
}
