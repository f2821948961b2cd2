namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>One level of a DP-IO test with its pass criteria.</summary>
    public class DPIoPoint
    {
        public string LevelGuid { get; set; }
        public int L1 { get; set; }
        public bool Mandatory { get; set; }
        public int ResidualNoise { get; set; }
        public int SignalNoiseRelation { get; set; }
        public int Stability { get; set; }
    }
}
