using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware.Impedance
{
    /// <summary>Reads the maximal output levels.</summary>
    public interface IMaximalReader
    {
        IEnumerable<IMaximalInfo> GetMaximal(OutputType outputType);
    }
}
