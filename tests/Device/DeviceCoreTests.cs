/*
 * Exercises the device library against the device served by the shared LibraDevice.Instance,
 * always through the interfaces got from GetInterface on an IGeneralHardware. Most tests run
 * inside WithLibra, which connects by the device's serial and disconnects in a finally block. The
 * tests read or set fields of that one shared instance to check what reached the device, and they
 * restore every field they change. The xUnit collection makes them run one after another with the
 * other classes that share the device, so connect, boot and calibration state never interleave.
 * The last test runs on the simulated hardware, which needs no device.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Seldavex.Common.HardwareTools.Auxillary;
using Xunit;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Auxiliary;
using ZALNERO.Common.GeneralHardware.Calibration;
using ZALNERO.Common.GeneralHardware.Common.Calibration;
using ZALNERO.Common.GeneralHardware.HardwareCalibration;
using ZALNERO.Common.GeneralHardware.OAE.Calibration;
using ZALNERO.Common.License;
using ZALNERO.Common.License.Enumerators;
using ZALNERO.Common.StandardCommunication.Tools;
using ZALNERO.Common.UsbCommunication;
using ZALNERO.Libra.Common.LibraHardware;
using ZALNERO.Libra.Common.LibraHardware.Calibration;
using CommonTransducerType = ZALNERO.Common.GeneralHardware.Common.TransducerType;
using CommonOutput = ZALNERO.Common.GeneralHardware.Common.OutputTransducer;

namespace Tests.Device
{
    /// <summary>The core jobs of the device library on the stand-in Libra, through the interfaces the programs ask for.</summary>
    [Collection("LibraDevice")]
    public class DeviceCoreTests
    {
        /// <summary>
        /// One device object shared by every test here and by the measurement tests; whatever a
        /// test changes on it persists into the next.
        /// </summary>
        private static readonly LibraDevice Device = LibraDevice.Instance;

        /// <summary>Runs <paramref name="test"/> on a freshly connected Libra and disconnects it afterwards.</summary>
        internal static void WithLibra(Action<IGeneralHardware> test)
        {
            // A fresh hardware object per call, so event handlers attached by one test never
            // outlive it.
            IGeneralHardware hardware = LibraHardwareCreator.CreateHardware();
            Assert.True(hardware.Connect(Device.Serial));
            try
            {
                test(hardware);
            }
            finally
            {
                // In finally so a failed assert still disconnects and the next connect starts
                // clean.
                hardware.Disconnect();
            }
        }

        [Fact]
        public void ConnectPutsTheDeviceUnderPcControlInCalibrationModeReadsItsVersionsAndUnplugLosesIt()
        {
            IGeneralHardware hardware = LibraHardwareCreator.CreateHardware();
            int established = 0, lost = 0;
            hardware.ConnectionEstablished += () => established++;
            hardware.ConnectionLost += () => lost++;

            // Only the one device is detected, so a serial one higher is refused before anything
            // is connected.
            Assert.Equal(new[] { Device.Serial }, hardware.DetectedHardware.ToArray());
            Assert.False(hardware.Connect(Device.Serial + 1));
            // -1 is any device, as the calibration programs ask for it.
            Assert.True(hardware.Connect(-1));

            // Exactly one ConnectionEstablished for the Connect(-1) above; the refused Connect
            // raised none.
            Assert.Equal(1, established);
            Assert.Equal("Libra", hardware.ProductName);
            Assert.Equal(Device.Serial, hardware.Serial);
            // Another device's serial fails and keeps the connected one.
            Assert.False(hardware.Connect(Device.Serial + 1));
            Assert.Equal(Device.Serial, hardware.Serial);
            // Connecting again to the serial already connected succeeds.
            Assert.True(hardware.Connect(Device.Serial));
            Assert.Equal(ConnectionType.Usb, hardware.ConnectionType);
            // The numbers the device holds once connect has run; the boot and calibration tests
            // compare with these same values.
            Assert.Equal(2, Device.PcConnection);
            Assert.Equal(1, Device.BootedProgram);
            Assert.Equal(CommonTransducerType.OwaProbe, hardware.GetInterface<ICalibrationSetup>()[CommonOutput.ProbeMic]);
            IVersionInfo versions = hardware.GetInterface<IVersionInfo>();
            Assert.Equal(new Version(Device.HardwareMajor, Device.HardwareMinor), versions.HardwareVersion);
            // The firmware version is put together from four device values, and its last part is
            // the later of the MCU and DSP dates.
            Assert.Equal(new Version(Device.HardwareMajor, Device.McuVersion, Device.DspVersion, Math.Max(Device.McuDate, Device.DspDate)), versions.FirmwareVersion);

            // Unplugging raises ConnectionLost exactly once and leaves the object disconnected, so
            // ConnectionType throws instead of answering.
            Device.Unplug();
            Assert.Equal(1, lost);
            Assert.False(hardware.Connected);
            Assert.Throws<HardwareNotConnectedException>(() => hardware.ConnectionType);
        }

        [Fact]
        public void SerialNumbersAreSetAndReadPerUnit()
        {
            WithLibra(hardware =>
            {
                ISerialNumber serials = hardware.GetInterface<ISerialNumber>();
                // Read first, so the assert below proves that writing the probe set's serial left
                // the mainboard's serial alone.
                string mainboard = serials.GetSerialNumber(UnitType.Mainboard);
                serials.SetSerialNumber(UnitType.ProbeSet, "12345");
                Assert.Equal("12345", serials.GetSerialNumber(UnitType.ProbeSet));
                Assert.Equal(mainboard, serials.GetSerialNumber(UnitType.Mainboard));
                // The unit list comes in this order: probe set first, then mainboard.
                Assert.Equal(new[] { UnitType.ProbeSet, UnitType.Mainboard }, serials.GetUnitList().ToArray());
            });
        }

        [Fact]
        public void SaveStampsTheCalibrationDatesReportsEepromErrorsAndReloadReadsTheSetup()
        {
            WithLibra(hardware =>
            {
                ICalibrationManager manager = hardware.GetInterface<ICalibrationManager>();
                ICalibrationInformation information = hardware.GetInterface<ICalibrationInformation>();
                // Leaving calibration mode boots the device's other program (5 here); turning it
                // back on brings back program 1, the same one connect leaves.
                manager.SetCalibrationMode(false);
                Assert.Equal(5, Device.BootedProgram);
                manager.SetCalibrationMode(true);
                Assert.Equal(1, Device.BootedProgram);

                // A good save stamps the last calibration date with the current time (within the
                // last 3 seconds) and sets the next date exactly one year after it.
                manager.Save();
                Assert.Equal(ErrorCodeSave.None, manager.ErrorCodeSave);
                Assert.Equal(1, Device.CalibrationMode);
                Assert.InRange(information.LastCalibrationDate, DateTime.Now.AddSeconds(-3), DateTime.Now);
                Assert.Equal(information.LastCalibrationDate.AddYears(1), information.NextCalibrationDate);

                // Both EEPROM error flags are set and the probe transducer is cleared, so Save
                // must throw IOException and ErrorCodeSave must hold both flags together.
                Device.EepromErrors = LibraDevice.ProbeEepromError | LibraDevice.CableEepromError;
                Device.ProbeTransducer = 0;
                try
                {
                    Assert.Throws<IOException>(() => manager.Save());
                    Assert.Equal(ErrorCodeSave.ProbeEeprom | ErrorCodeSave.CableEeprom, manager.ErrorCodeSave);
                    // Reload reads the setup back from the device, where the probe transducer is
                    // now 0, so the probe microphone reports Undefined.
                    manager.Reload();
                    Assert.Equal(CommonTransducerType.Undefined, hardware.GetInterface<ICalibrationSetup>()[CommonOutput.ProbeMic]);
                }
                finally
                {
                    // Puts the shared device back as the other tests expect it, whether or not the
                    // asserts above passed.
                    Device.EepromErrors = 0;
                    Device.ProbeTransducer = LibraDevice.OwaProbe;
                }
            });
        }

        [Fact]
        public void CalibrationDataGoesToAFileAndBackToTheDevice()
        {
            string path = Path.GetTempFileName();
            // The real blocks are taken straight from the device before connecting, so they can be
            // compared after they have been overwritten and restored.
            byte[] mainboard = Device.GetCalibrationBlock(LibraDevice.MainboardUnit);
            byte[] probe = Device.GetCalibrationBlock(LibraDevice.ProbeSetUnit);
            try
            {
                WithLibra(hardware =>
                {
                    ICalibrationData data = hardware.GetInterface<ICalibrationData>();
                    string serial = hardware.GetInterface<ISerialNumber>().GetSerialNumber(UnitType.Mainboard);
                    // Writes every calibration block to the file; the blocks are then overwritten
                    // with a 5000-byte block of zeros and a single byte, so only a correct restore
                    // from the file brings back the original bytes.
                    data.GetAllCalibrationData(path);
                    Device.SetCalibrationBlock(LibraDevice.MainboardUnit, new byte[5000]);
                    Device.SetCalibrationBlock(LibraDevice.ProbeSetUnit, new byte[1]);

                    data.SetAllCalibrationData(path);

                    Assert.Equal(mainboard, Device.GetCalibrationBlock(LibraDevice.MainboardUnit));
                    Assert.Equal(probe, Device.GetCalibrationBlock(LibraDevice.ProbeSetUnit));
                    // The mainboard serial is still the same after the restore.
                    Assert.Equal(serial, hardware.GetInterface<ISerialNumber>().GetSerialNumber(UnitType.Mainboard));
                    // This device has no shoulder box calibration to export.
                    Assert.Throws<NotSupportedException>(() => data.GetShoulderBoxCalibrationData(path));
                });
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void SetupProgramsTheCableAndWritesTheDefaultDpoaeCalibrationOfAConnectedProbe()
        {
            WithLibra(hardware =>
            {
                ICalibrationSetup setup = hardware.GetInterface<ICalibrationSetup>();
                IDpoaeSetup dpoae = hardware.GetInterface<IDpoaeSetup>();
                // The DPOAE setup offers two outputs, and channel 2 reports the probe type the
                // device was set up with.
                Assert.Equal(new[] { OutputTransducer.ProbeIpsi, OutputTransducer.ProbeCh2 }, dpoae.SupportedOutputs.ToArray());
                Assert.Equal(TransducerType.OwaProbe, dpoae[OutputTransducer.ProbeCh2]);

                // Programming the cable stores its type on the device and turns the probe status
                // on.
                setup.ProgramCableType(CableType.OwaCable, CommonTransducerType.OwaProbe);
                Assert.Equal((short)CableType.OwaCable, Device.CableType);
                Assert.True(setup.ProbeStatusOn);

                dpoae.SetDefaultCalibrations(OutputTransducer.ProbeCh2);
                // The default DPOAE calibration for channel 2 puts 250 in entry 10 of the device's
                // table for that channel.
                Assert.Equal((short)250, Device.GetDpoaeCalibration(2, 10));

                // With the probe microphone set to Undefined, the ipsi output shows no transducer,
                // and writing defaults for it leaves entry 0 of table 1 unset (null).
                setup[CommonOutput.ProbeMic] = CommonTransducerType.Undefined;
                Assert.Equal(TransducerType.Undefined, dpoae[OutputTransducer.ProbeIpsi]);
                dpoae.SetDefaultCalibrations(OutputTransducer.ProbeIpsi);
                Assert.Null(Device.GetDpoaeCalibration(1, 0));
                // Apply sends the Undefined probe to the device as 0; programming the cable again
                // restores the OWA probe, so the shared device ends up as it started.
                setup.Apply();
                Assert.Equal(0, Device.ProbeTransducer);
                setup.ProgramCableType(CableType.OwaCable, CommonTransducerType.OwaProbe);
                Assert.Equal(LibraDevice.OwaProbe, Device.ProbeTransducer);
            });
        }

        [Fact]
        public void TheDeviceLicensesNothingAndRefusesKeys()
        {
            WithLibra(hardware =>
            {
                ILicense license = hardware.GetInterface<ILicense>();
                // The real device licenses nothing and refuses any key; the simulated hardware
                // below counts as licensed.
                Assert.False(license.IsLicensedGeneral(GeneralTypes.ConnectorIA, GeneralTypes.All));
                Assert.False(license.SetLicenseKey("0123456789ABCDEF0123456789ABCDEF"));
            });
        }

        [Fact]
        public void BootRunsTheActionsOfTheGroupByPriorityAndLoggingTracesTheCommands()
        {
            WithLibra(hardware =>
            {
                IBoot boot = hardware.GetInterface<IBoot>();
                var actions = new List<string>();
                // Two actions for OAE and one for TEOAE. Booting OAE runs only the OAE actions,
                // high priority first, whatever order they were registered in; Reset raises
                // DspReset and then runs the same actions again, which gives high, low, reset,
                // high, low.
                boot.RegisterDspBooted(MeasurementGroup.OAE, BootPriority.Low, () => actions.Add("low"));
                boot.RegisterDspBooted(MeasurementGroup.TEOAE, BootPriority.High, () => actions.Add("teoae"));
                boot.RegisterDspBooted(MeasurementGroup.OAE, BootPriority.High, () => actions.Add("high"));
                boot.DspReset += () => actions.Add("reset");
                boot.Boot(MeasurementGroup.OAE);
                boot.Reset();
                Assert.Equal(new[] { "high", "low", "reset", "high", "low" }, actions);
                Assert.Equal(MeasurementGroup.OAE, boot.BootedModuleId);
                // Booting the OAE group leaves the device's maximal click level at 2500.
                Assert.Equal(2500, Device.MaximalClickLevel);

                // Logging is written to System.Diagnostics.Trace, so a listener on a StringWriter
                // catches it; it is removed in finally so it does not go on collecting output from
                // later tests.
                var log = new StringWriter();
                var listener = new TextWriterTraceListener(log);
                Trace.Listeners.Add(listener);
                try
                {
                    hardware.GetInterface<ILoggerManager>().EnableLogging = true;
                    hardware.GetInterface<ISerialNumber>().GetSerialNumber(UnitType.Mainboard);
                    hardware.GetInterface<ILoggerManager>().EnableLogging = false;
                    DateTime date = hardware.GetInterface<ICalibrationInformation>().LastCalibrationDate;
                }
                finally
                {
                    Trace.Listeners.Remove(listener);
                }
                // While logging was on, the serial read traced its command as "0x07D2: " followed
                // directly by a line break; after logging was turned off, the later read left no
                // trace, so 0x07D3 must not appear.
                Assert.Contains("0x07D2: " + Environment.NewLine, log.ToString());
                Assert.DoesNotContain("0x07D3", log.ToString());
            });
        }

        [Fact]
        public void ErrorCodesTranslateToTheirTextsOrNumbers()
        {
            // A known code is printed in hex without leading zeros, followed by its type text and
            // its info text.
            Assert.Equal("Error code: 0x2010002\nError type: The instrument is busy testing\nError info: The probe is not connected",
                ErrorCodeTranslator.Translate(0x02010002));
            // With no text known, both parts fall back to plain numbers: 0x0003 gives the type 3
            // and 0x7777 gives the info 30583.
            Assert.Equal("Error code: 0x77770003\nError type: 3\nError info: 30583", ErrorCodeTranslator.Translate(0x77770003));
        }

        [Fact]
        public void NotAKnotSplineOfACubicHasItsSecondDerivatives()
        {
            // A not-a-knot cubic spline reproduces a cubic exactly, so for y = x³ the second
            // derivatives at the knots are 6x: 0, 6, 18, 24, 36; rounding to 6 places absorbs
            // floating-point error.
            double[] x = { 0, 1, 3, 4, 6 };
            new Spline().spline_NAK(x, x.Select(v => v * v * v).ToArray(), out double[] y2);
            Assert.Equal(x.Select(v => 6 * v).ToArray(), y2.Select(v => Math.Round(v, 6)).ToArray());
        }

        [Fact]
        public void SimulatedHardwareConnectsAnswersFromItsStateAndItsLinkCountsAsLicensed()
        {
            // The simulated hardware needs no device and ignores the shared instance; Connect(-1)
            // gives serial 1.
            IGeneralHardware hardware = LibraHardwareCreator.CreateSimulatedHardware();
            int established = 0;
            hardware.ConnectionEstablished += () => established++;
            Assert.True(hardware.Connect(-1));
            Assert.Equal(1, established);
            Assert.Equal(1, hardware.Serial);
            Assert.Equal("Simulation", hardware.ProductName);
            Assert.True(hardware.GetInterface<ILicense>().IsLicensedGeneral(GeneralTypes.ConnectorIA, GeneralTypes.All));
            // Counts as licensed although the license key it returns is empty.
            Assert.Equal("", hardware.GetInterface<ILicense>().GetLicenseKey());
            Assert.Equal(CommonTransducerType.OwaProbe, hardware.GetInterface<ICalibrationSetup>()[CommonOutput.ProbeMic]);
            // Save and SetSerialNumber work against the simulation's own state, so the values read
            // back match what was just written.
            hardware.GetInterface<ICalibrationManager>().Save();
            Assert.InRange(hardware.GetInterface<ICalibrationInformation>().LastCalibrationDate, DateTime.Now.AddSeconds(-3), DateTime.Now);
            hardware.GetInterface<ISerialNumber>().SetSerialNumber(UnitType.Mainboard, "777");
            Assert.Equal("777", hardware.GetInterface<ISerialNumber>().GetSerialNumber(UnitType.Mainboard));
            hardware.Disconnect();
        }
    }
}
