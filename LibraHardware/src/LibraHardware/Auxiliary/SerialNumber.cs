/*
 * Reads and writes unit serial numbers through the device's serial-number commands, and builds a
 * new number from the current time. GetSerialNumber fetches one reply holding several 32-bit
 * numbers and picks one by byte offset; SetSerialNumber sends the number together with its unit
 * type code.
 */
using System;
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.Auxiliary;
using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Libra.Common.LibraHardware.Auxiliary
{
    internal class SerialNumber : ISerialNumber
    {
        private IHardware hardware;

        public SerialNumber(IHardware hardware)
        {
            this.hardware = hardware;
        }

		public string GetSerialNumber(UnitType unitType)
        {
            Parameters parameters = new Parameters();
            hardware.Communication.SendCommand((ushort) Command.GetSerialNumber, ref parameters);
            // Offsets 4, 8 and 12 select the shoulderbox, mainboard and preamp-transducer numbers.
            // For any other unit type, the read starts wherever the reply's position stands after
            // the command.
            switch (unitType)
            {
                case UnitType.ShoulderboxSet:
                    parameters.Position = 4;
                    break;
                case UnitType.Mainboard:
                    parameters.Position = 8;
                    break;
                case UnitType.PreampTransducer:
                    parameters.Position = 12;
                    break;
            }

            return parameters.ReadInt32().ToString();
        }

        public void SetSerialNumber(UnitType unitType, string serialNumber)
        {
            Parameters parameters =	new Parameters();
            // Convert.ToInt32 throws FormatException or OverflowException for text that is not a
            // 32-bit integer; a null string gives 0.
            parameters.Write(Convert.ToInt32(serialNumber));
            parameters.Write((short) unitType);
            hardware.Communication.SendCommand((ushort) Command.SetSerialNumber, ref parameters);
        }

        public IEnumerable<UnitType> GetUnitList()
        {
            yield return UnitType.ProbeSet;
            yield return UnitType.Mainboard;
        }

        public string GenerateSerialNumber()
        {
            // The number is derived from DateTime.Now through LibraHardware.WriteRawDate and
            // returned as the decimal text of an unsigned 32-bit value.
            uint rawDate = LibraHardware.WriteRawDate(DateTime.Now);
            rawDate = (uint) rawDate.GetHashCode();
            return rawDate.ToString();
        }
    }
}
