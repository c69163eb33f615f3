/*
 * Answer of the configuration ping: the host version, the server clock, and flags telling whether
 * settings exist and whether the host is synchronised.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract]
    public class PingResult
    {
        [DataMember(Name = "version")]
        public string Version { get; set; }

        [DataMember(Name = "serverTime")]
        public DateTime ServerTime { get; set; }

        [DataMember(Name = "settingsExist")]
        public bool SettingsExist { get; set; }

        [DataMember(Name = "synchronized")]
        public bool Synchronized { get; set; }
    }
}
