namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>Tells the hardware which ear is tested.</summary>
    public interface ISetTestEar
    {
        void SetTestEarSide(Ear ear);
    }
}
