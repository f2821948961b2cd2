/*
 * Carries one band's status as plain public fields, which the band-data delegate hands to its
 * subscribers.
 */
namespace ZALNERO.Common.GeneralHardware.TEOAE
{
    /// <summary>The status of one TEOAE band.</summary>
    public class BandData
    {
        public int band;
        public int start;
        public int end;
        public double signal;
        public double noise;
        public int sumconfidence;
        public bool pass;
    }
}
