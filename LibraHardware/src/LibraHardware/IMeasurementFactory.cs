namespace ZALNERO.Libra.Common.LibraHardware
{
    /// <summary>
    /// Serves the interfaces and creates the measurements of one group of hardware functions.
    /// </summary>
    internal interface IMeasurementFactory
    {
        T GetInterface<T>();

        T CreateMeasurement<T>();
    }
}
