/*
 * Runs the device's calibration workflow over the hardware's command channel. On connection it
 * boots the DSP into its calibration program, waits for the status event that CalibrationSetup
 * raises, loads the setup and registers the handler for saved data. Save stamps the current time,
 * switches the calibration mode around a write, and blocks until CalibrationDataSaved reports
 * per-component results or 10 s pass. Results build up as flags in ErrorCodeSave, which Save turns
 * into an IOException. Serial connections skip all DSP booting.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Auxiliary;
using ZALNERO.Common.GeneralHardware.Impedance;
using ZALNERO.Common.StandardCommunication;
using ZALNERO.Libra.Common.LibraHardware.Calibration;

namespace ZALNERO.Libra.Common.LibraHardware.Calibration
{
    internal class CalibrationManager : ICalibrationManager
    {
        private readonly IHardware hardware;
        private readonly CalibrationSetup calibrationSetup;
        /// <summary>
        /// Written by BootDone on the status event and polled by BootDspForCalibration.
        /// </summary>
        private bool bootDone;
        private bool calibrationModeOn;
        /// <summary>
        /// Reset at the start of Save, set by CalibrationDataSaved, and waited on by Save.
        /// </summary>
        private readonly ManualResetEvent calibrationWritten = new ManualResetEvent(false);

        public event ExternalDataSaveDelegate ExternalDataSave = c => { };

        public CalibrationManager(IHardware hardware)
        {
            this.hardware = hardware;
            calibrationSetup = new CalibrationSetup(hardware);
            // Any probe or shoulder-box status change is taken as the sign that the boot finished.
            calibrationSetup.ProbeShoulderBoxStatusChanged += BootDone;
            hardware.ConnectionEstablished += Connect;
        }

        public CalibrationSetup CalibrationSetup
        {
            get { return calibrationSetup; }
        }

        public void Connect()
        {
            // Booting waits for a status event before Load runs. The CalibrationDataSaved receiver
            // must be registered before Save, or its wait always times out.
            SetCalibrationMode(true);
            calibrationSetup.Load();
            hardware.Communication.SetEventReceiver((ushort)Events.CalibrationDataSaved, CalibrationDataSaved);
        }

        public void Disconnect()
        {
            hardware.Communication.RemoveEventReceiver((ushort)Events.CalibrationDataSaved);
        }

        /// <summary>
        /// The flag is stored even on serial connections, where no boot command is sent.
        /// </summary>
        public void SetCalibrationMode(bool calibrationModeOn)
        {
            this.calibrationModeOn = calibrationModeOn;

            IGeneralHardware generalHardware = hardware as IGeneralHardware;

            if (generalHardware != null && generalHardware.ConnectionType == ConnectionType.Serial)
            {
                // Do not use calibration mode in serial connections.
                return;
            }

            if (calibrationModeOn)
            {
                BootDspForCalibration();
            }
            else
            {
                // Sends boot program code 5 and returns at once, without waiting for the status
                // event.
                BootDspForPowerSave();
            }
        }

        public void Import(XmlElement root, ImportExportOption options)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public XmlDocument Export(ImportExportOption options)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Export(XmlElement target, ImportExportOption options)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The device reloads its calibration data first, so the Load that follows reads the
        /// reloaded values.
        /// </summary>
        public void Reload()
        {
            var parameters = new Parameters();

            hardware.Communication.SendCommand((ushort)Command.ReloadCalibrationData, ref parameters);

            calibrationSetup.Load();
        }

        public void Save()
        {
            // Clearing the flags and resetting the event before any command is sent keeps results
            // from an earlier Save from leaking into this one.
            ErrorCodeSave = ErrorCodeSave.None;
            calibrationWritten.Reset();
            var parameters = new Parameters();

            parameters.Write(LibraHardware.WriteRawDate(DateTime.Now));
            hardware.Communication.SendCommand((ushort)Command.SetTimeOfCalibration, ref parameters);

            parameters.Clear();
            // Mode (0, 1) triggers the write. Afterwards (1, 0), the same mode
            // BootDspForCalibration sets after booting, is restored.
            parameters.Write((short)0);
            parameters.Write((short)1);
            hardware.Communication.SendCommand((ushort)Command.SetCalibrationMode, ref parameters);
            // The return value is not checked. If no event arrives within 10 s, ErrorCodeSave
            // stays None, so Save finishes without throwing.
            calibrationWritten.WaitOne(10000);
            parameters.Clear();
            parameters.Write((short)1);
            parameters.Write((short)0);
            hardware.Communication.SendCommand((ushort)Command.SetCalibrationMode, ref parameters);

            if (ErrorCodeSave != ErrorCodeSave.None)
            {
                // The message lists every flag the handler set.
                throw new IOException("Error saving data: " + ErrorCodeSave);
            }
        }

        public ErrorCodeSave ErrorCodeSave { get; set; }

        public CalibrationLoadFailed CalibrationLoadFailed { get; set; }

        private void BootDspForCalibration()
        {
            bootDone = false;
            var parameters = new Parameters();
            parameters.Write((byte)BootProgram.Calibration);
            hardware.Communication.SendCommand((ushort)Command.BootDsp, ref parameters);

            // Polls every 1 ms against a 10 s wall-clock deadline, because bootDone is set from
            // the event handler.
            var timeout = DateTime.Now.AddSeconds(10);
            while (!bootDone && timeout > DateTime.Now)
            {
                Thread.Sleep(1);
            }

            if (!bootDone)
            {
                throw new DspNotBootedException("Calibration Mode");
            }

            // Once the boot is confirmed, the calibration mode is set to (1, 0).
            parameters.Clear();
            parameters = new Parameters();
            parameters.Write((short)1);
            parameters.Write((short)0);
            hardware.Communication.SendCommand((ushort)Command.SetCalibrationMode, ref parameters);
        }

        private void BootDspForPowerSave()
        {
            bootDone = false;
            var parameters = new Parameters();
            parameters.Write((byte)5);
            hardware.Communication.SendCommand((ushort)Command.BootDsp, ref parameters);
        }

        private void BootDone(bool probeStatusOn, bool shoulderBoxStatusOn)
        {
            bootDone = true;
        }

        private void CalibrationDataSaved(ushort command, Parameters parameters, Stream data, int dataLength)
        {
            // The event payload holds four Int16 values in this order: signal type, shoulder box,
            // probe, cable. A nonzero value for a component counts as a failure for it.
            short signalType = parameters.ReadInt16();
            short shoulderBox = parameters.ReadInt16();
            short probe = parameters.ReadInt16();
            short cable = parameters.ReadInt16();
            // Per-component failures are only checked when the signal type is nonzero.
            if (signalType != 0)
            {
                if (calibrationSetup.ProbeStatusOn && probe != 0)
                {
                    ErrorCodeSave |= ErrorCodeSave.ProbeEeprom;
                }
                // ShoulderBoxStatusOn always returns false, so this flag is never set here.
                if (CalibrationSetup.ShoulderBoxStatusOn && shoulderBox != 0)
                {
                    ErrorCodeSave |= ErrorCodeSave.ShoulderBoxEeprom;
                }
                if (cable != 0)
                {
                    var cableType = (int)calibrationSetup.CableType;
                    // A cable failure is ignored while the cable type lies in -3..-1. For example,
                    // the initial value -2 leaves the flag unset, while a type of 0 sets it.
                    if (cableType < -3 || cableType > -1)
                        ErrorCodeSave |= ErrorCodeSave.CableEeprom;
                }
            }

            // Set in every case, including after errors, so that Save's wait is released.
            calibrationWritten.Set();
        }
    }
}
