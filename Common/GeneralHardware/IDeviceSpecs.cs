namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>The specifications of the hardware.</summary>
    public interface IDeviceSpecs
    {
        T GetSpecifications<T>();
    }
}
