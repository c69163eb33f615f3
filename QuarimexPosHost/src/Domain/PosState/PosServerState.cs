namespace midaRex.Pos.Common
{
    /// <summary>What the running POS server knows about itself; one instance per main scope.</summary>
    public class PosServerState
    {
        public string Version { get; set; }
        public bool SettingsExist { get; set; }
        public bool Synchronized { get; set; }
    }
}
