/*
 * Reports calibration dates by asking the device for its stored calibration times and keeping the
 * earliest usable one. The last date starts at 1 January 1980 and is replaced step by step by up
 * to three raw dates read from the reply. If the command or any read fails, the date already held
 * is kept. The next date is derived as one year after the last.
 */
using System;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;
using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Libra.Common.LibraHardware.Calibration
{
    internal class CalibrationInformation : ICalibrationInformation
    {
        private readonly IHardware hardware;

        public CalibrationInformation(IHardware hardware)
        {
            this.hardware = hardware;
        }

        public DateTime LastCalibrationDate
        {
            get
            {
                // Fallback returned when the command fails or the first read cannot be decoded.
                var latestDate = new DateTime(1980, 1, 1);
                var parameters = new Parameters();
                try
                {
                    hardware.Communication.SendCommand((ushort)Command.GetTimeOfCalibration, ref parameters);
                }
                catch (Exception)
                {
                }

                try
                {
                    // The first date is taken as is, with no year check, so a reply holding a
                    // single date yields exactly that date.
                    latestDate = LibraHardware.ReadRawDate(parameters.Read<uint>());
                }
                catch (Exception)
                {
                }

                try
                {
                    DateTime date = LibraHardware.ReadRawDate(parameters.Read<uint>());
                    // A later value replaces the held one only if it is earlier and falls after
                    // 2000. For example, if the first date is 2021-05-01 and this one is
                    // 2019-03-10, the result becomes 2019-03-10.
                    if (date < latestDate && date.Year > 2000)
                        latestDate = date;
                }
                catch (Exception)
                {
                }

                try
                {
                    DateTime date = LibraHardware.ReadRawDate(parameters.Read<uint>());
                    if (date < latestDate && date.Year > 2000)
                        latestDate = date;
                }
                catch (Exception)
                {
                }

                return latestDate;
            }
        }

        public DateTime NextCalibrationDate
        {
            // Re-queries the device on each get, because it reads LastCalibrationDate again.
            get { return LastCalibrationDate.AddYears(1); }
            set { }
        }

        public string CalibrationContact
        {
            get { throw new Exception("The method or operation is not implemented."); }
            set { throw new Exception("The method or operation is not implemented."); }
        }
    }
}
