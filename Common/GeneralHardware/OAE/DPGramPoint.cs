namespace ZALNERO.Common.GeneralHardware.OAE
{
    /// <summary>One frequency of a DP-gram with its pass criteria.</summary>
    public class DPGramPoint
    {
        public string FrequencyGuid { get; set; }
        public int F2 { get; set; }
        public bool Mandatory { get; set; }
        public int ResidualNoise { get; set; }
        public int MinimumLevel { get; set; }
        public int SignalNoiseRelation { get; set; }
        public int Stability { get; set; }
    }
}
