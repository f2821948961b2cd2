using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    /// <summary>Reads and writes the serial numbers of the units.</summary>
    public interface ISerialNumber
    {
        string GetSerialNumber(UnitType unitType);
        void SetSerialNumber(UnitType unitType, string serialNumber);
        IEnumerable<UnitType> GetUnitList();
    }
}
