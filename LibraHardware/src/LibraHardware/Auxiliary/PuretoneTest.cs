namespace ZALNERO.Libra.Common.LibraHardware.Auxiliary
{
    using ZALNERO.Common.GeneralHardware.Auxiliary;

    /// <summary>
    /// The pure-tone test of the Libra.
    /// </summary>
    internal class PuretoneTest : IPuretoneTest
    {
        public PuretoneTest(LibraHardware hardware)
        {
        }
    }
}
