/*
 * Body of updateSettings: a login and password, the main server host, and an integer port for
 * synchronisation, under fixed JSON names.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract]
    public class QuarimexPosSettings
    {
        [DataMember(Name = "login")]
        public string Login { get; set; }

        [DataMember(Name = "password")]
        public string Password { get; set; }

        [DataMember(Name = "mainServerHost")]
        public string MainServerHost { get; set; }

        [DataMember(Name = "bizPortToSync")]
        public int BizPortToSync { get; set; }
    }
}
