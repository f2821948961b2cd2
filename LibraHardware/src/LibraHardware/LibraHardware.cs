/*
 * Implements the Libra device on top of GenericHardware. It opens the USB channel for a product
 * ID, wraps that channel in a MultiCommunication that carries every command and event, and hands
 * out the device's fixed helper objects by interface type. Connect runs a fixed sequence: link,
 * PC-controlled mode, batched-event receiver, then each registered hardware user; Disconnect
 * undoes it. Boot and Reset load a DSP program for a measurement group, read the device setup to
 * program the TEOAE click-level ceiling, then hand the group to actions registered for it. Static
 * helpers let measurements send commands and convert packed device dates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Seldavex.Common.HardwareTools.Auxillary;
using ZALNERO.Common.CommunicationTools.Extentions;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Auxiliary;
using ZALNERO.Common.GeneralHardware.Auxiliary.Calibration;
using ZALNERO.Common.GeneralHardware.Impedance;
using ZALNERO.Common.GeneralHardware.Impedance.Calibration;
using ZALNERO.Common.GeneralHardware.TEOAE;
using ZALNERO.Common.GeneralHardware.TEOAE.Calibration;
using ZALNERO.Common.StandardCommunication;
using ZALNERO.Common.StandardCommunication.Tools;
using ZALNERO.Libra.Common.LibraHardware.Auxiliary;
using ZALNERO.Libra.Common.LibraHardware.Calibration;
using ZALNERO.Libra.Common.LibraHardware.Impedance;
using ZALNERO.Libra.Common.LibraHardware.TEOAE;
using ZALNERO.Libra.Common.Simulated;
using IProbeStatusMonitor = ZALNERO.Common.GeneralHardware.Auxiliary.IProbeStatusMonitor;
using MaximalReader = ZALNERO.Libra.Common.LibraHardware.Impedance.MaximalReader;
using MeasurementGroup = ZALNERO.Common.GeneralHardware.MeasurementGroup;
using ICalibrationInformation = ZALNERO.Common.GeneralHardware.HardwareCalibration.ICalibrationInformation;
using ICalibrationData = ZALNERO.Common.GeneralHardware.Calibration.ICalibrationData;

namespace ZALNERO.Libra.Common.LibraHardware {
    internal sealed class LibraHardware : GenericHardware, IGeneralHardware, ICommunicationControl, IBoot {
        #region common

        private readonly CalibrationData calibrationData;
        private readonly ICalibrationInformation calibrationInformation;
        private readonly IDeviceSpecs deviceSpecs;
        private readonly LoggerManager loggerManager;
        private readonly MaximalReader maximalReader;
        private readonly IMicrophoneTest microphoneTest;
        /// <summary>
        /// Objects told about every Connect and Disconnect. The constructor fills it with the
        /// calibration setup first and versionInfo second.
        /// </summary>
        private readonly List<IHardwareUser> hardwareUsers = new List<IHardwareUser>();
        /// <summary>
        /// The same object as Communication, kept with its own type so ConnectionType can compare
        /// its ActiveConnection with usbComm.
        /// </summary>
        private readonly MultiCommunication multiComm;
        private readonly ProbeStatusMonitor probeStatusMonitor;
        private readonly IPuretoneTest puretoneTest;
        private readonly SetTestEar setTestEar;
        private readonly ShoulderBoxButton shoulderBoxButton;
        private readonly IStandardCommunication usbComm;
        private readonly VersionInfo versionInfo;

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="pid">The USB product ID of the hardware to create</param>
        internal LibraHardware(int pid) {
            ProductId = pid;
            // -1 means no device until Connect copies the serial from the communication layer.
            Serial = -1;
            BootedModuleId = MeasurementGroup.NullGroup;

            // A failing driver load does not abort construction: the error is traced and a
            // VoidCommunication is used instead, so the object always exists.
            try {
                usbComm = HardwareLogic.CreateUsbHardware(pid);
            }
            catch (Exception e) {
                Trace.WriteLine("Error loading USB driver (" + e.GetType().Name + "): " + e.Message);
                usbComm = new VoidCommunication();
            }

            // Communication and multiComm refer to one wrapper around usbComm, and every later
            // command goes through it.
            Communication = multiComm = new MultiCommunication(usbComm);
            
            // Added first, so it is connected and disconnected before versionInfo.
            hardwareUsers.Add(calibrationManager.CalibrationSetup);
            

            // These helpers get this instance and are returned as the same objects by
            // GetInterface.
            probeStatusMonitor = new ProbeStatusMonitor(this);
            maximalReader = new MaximalReader(this, probeStatusMonitor);
            setTestEar = new SetTestEar(this);
            shoulderBoxButton = new ShoulderBoxButton(this);

            loggerManager = new LoggerManager(Properties.Resources.ResourceManager, this);
            loggerManager.Loggers += TraceLogger.LogAction;


            calibrationInformation = new CalibrationInformation(this);

            // Events that have no registered receiver are passed to UnknownEvent.
            Communication.UnknownEvent = UnknownEvent;
            // License queries use the same wrapper as all other commands.
            license.Communication = Communication;
            calibrationData = new CalibrationData(this);
            puretoneTest = new PuretoneTest(this);
            microphoneTest = new MicrophoneTest(this);

            versionInfo = new VersionInfo();
            hardwareUsers.Add(versionInfo);
            deviceSpecs = new DeviceSpecs(this);
        }

        /// <summary>
        ///     Raised when connection with the hardware is unexpectedly lost
        /// </summary>
        public override event ConnectionLostDelegate ConnectionLost = () => { };

        /// <summary>
        /// Sends a command to the hardware
        /// </summary>
        /// <param name="command">Command to sent</param>
        /// <param name="parameters">Optional command parameters, to be sent along</param>
        /// <param name="addExtraTime">Whether to allow extra time for the command to return</param>
        public void SendCommand(Command command, ref Parameters parameters, bool addExtraTime = false) {
            if (Communication == null || Communication.Connected == false) {
                throw new HardwareNotConnectedException();
            }

            // Gives the reply an extra 2000 ms wait through the timeout handler. The handler is
            // reset to null after the send, so later commands use the default wait.
            if (addExtraTime) {
                Communication.TimeoutHandler = (wait) => wait.WaitOne(2000);
            }

            Communication.SendCommand((ushort)command, ref parameters);

            Communication.TimeoutHandler = null;
        }

        /// <summary>
        ///     Returns a list of the serial numbers of all available hardware
        /// </summary>
        public override IList<long> DetectedHardware {
            // Asks the communication layer for device serials, with no connection required.
            get { return Communication.FindDevices(); }
        }

        /// <summary>
        /// <see cref="GenericHardware.Connect"/>
        /// </summary>
        public override bool Connect(long serialNumber) {
            if (Connected) {
                // When already connected, serial 0 accepts the current device. Any other serial
                // fails without reconnecting and leaves Serial as it is.
                if (serialNumber == 0 || Serial == serialNumber) {
                    return true;
                }

                return false;
            }

            // A failed link returns before Serial or any event hook is touched.
            if (!Communication.Connect(serialNumber)) {
                return false;
            }

            Serial = Communication.Serial;

            // Attached on each successful connect and detached in Disconnect, so a connect and
            // disconnect pair leaves no extra subscription.
            Communication.SurpriseRemoved += currentComm_SurpriseRemoved;

            // The device is switched to PC control, and the receiver for batched events is
            // installed, before any hardware user is connected.
            SetConnectionType(PcConnectionType.PcControlled);
            SetEventReceiver(Events.ReceiveMultipleEvents, MultipleEvents);

            // Users connect in insertion order: calibration setup, then versionInfo.
            foreach (var hwUser in hardwareUsers) {
                hwUser.Connect(this);
            }
            shoulderBoxButton.Connect();

            // Base-class notification comes last, after every helper is connected.
            NotifyConnected();

            return true;
        }

        /// <summary>
        /// Signals that a DSP reset is about to be performed. Hardware state is lost
        /// </summary>
        public event Action DspReset = () => { };

        /// <summary>
        /// <see cref="GenericHardware.Disconnect"/>
        /// </summary>
        public override void Disconnect() {

            // Errors while stopping the probe monitor or the running measurement are swallowed, so
            // the rest of the teardown still runs.
            try {
                if (Connected) {
                    probeStatusMonitor.Stop();

                    if ((runningMeasurement != null) && (runningMeasurement.Running)) {
                        runningMeasurement.Stop();
                    }
                }
            }
            catch (Exception) {
            }

            // Hardware users are disconnected even when the device was not connected.
            foreach (var hwUser in hardwareUsers) {
                hwUser.Disconnect(this);
            }
            runningMeasurement = null;

            Communication.SurpriseRemoved -= currentComm_SurpriseRemoved;

            // Returning the device to PcConnectionType.None is tried only while the link is still
            // up, and a failure there is ignored.
            if (Communication.Connected) {
                try {
                    SetConnectionType(PcConnectionType.None);
                }
                catch {
                }
            }

            // The link and the calibration manager are closed last, after the device has been
            // released.
            Communication.Disconnect();
            calibrationManager.Disconnect();
        }


        public override ConnectionType ConnectionType {
            get {
                if (!Connected) {
                    throw new HardwareNotConnectedException();
                }
                // Any active connection other than the USB channel is reported as Wireless.
                return (multiComm.ActiveConnection != usbComm) ? ConnectionType.Wireless : ConnectionType.Usb;
            }
        }

        public override string ProductName {
            // Null when Communication is null.
            get { return Communication?.ProductInformation.Product; }
        }

        public override int ProductId { get; }

        /// <summary>
        /// <see cref="GenericHardware.CreateMeasurement"/>
        /// </summary>
        public override T CreateMeasurement<T>() {
            // A non-interface T returns default(T) (null for a class) without asking the base
            // class.
            if (!typeof(T).IsInterface) {
                return default(T);
            }

            // Two measurement kinds are built here, a new object on each call; all other
            // interfaces go to the base class.
            if (typeof(T) == typeof(IClickMonitorCalibration)) {
                return (T)(object)new ClickMonitorCalibration(this);
            }

            if (typeof(T) == typeof(ITEOAEMeasurement)) {
                return (T)(object)new TeoaeMeasurement(this);
            }

            return base.CreateMeasurement<T>();
        }

        /// <summary>
        /// Creates or retrieves one of the hardware's fixed measurement interfaces
        /// </summary>
        public override T GetInterface<T>() {
            // Fixed helpers created in the constructor: each call returns the same instance.
            if (typeof(T) == typeof(IProbeStatusMonitor)) {
                return (T)(object)probeStatusMonitor;
            }

            if (typeof(T) == typeof(IMaximalReader)) {
                return (T)(object)maximalReader;
            }

            if (typeof(T) == typeof(ISetTestEar)) {
                return (T)(object)setTestEar;
            }

            if (typeof(T) == typeof(IShoulderBoxButton)) {
                return (T)(object)shoulderBoxButton;
            }

            if (typeof(T) == typeof(ILoggerManager)) {
                return (T)(object)loggerManager;
            }

            if (typeof(T) == typeof(ICalibrationInformation)) {
                return (T)(object)calibrationInformation;
            }

            if (typeof(T) == typeof(ICalibrationData)) {
                return (T)(object)calibrationData;
            }

            if (typeof(T) == typeof(IPuretoneTest)) {
                return (T)(object)puretoneTest;
            }

            if (typeof(T) == typeof(IMicrophoneTest)) {
                return (T)(object)microphoneTest;
            }

            if (typeof(T) == typeof(IVersionInfo)) {
                return (T)(object)versionInfo;
            }

            if (typeof(T) == typeof(IDeviceSpecs)) {
                return (T)(object)deviceSpecs;
            }

            // HardwareId is answered with a value, not with a helper object.
            if (typeof(T) == typeof(HardwareId)) {
                return (T)(object)HardwareId.Libra;
            }

            // IBoot is answered with this instance itself.
            if (typeof(T) == typeof(IBoot)) {
                return (T)(object)this;
            }

            // Last, the communication layer is asked. A result that differs from default(T) wins;
            // otherwise the base class decides.
            T enumeratorInterface = Communication.GetInterfaceHelper<T>();
            return (object)enumeratorInterface != (object)default(T) ? enumeratorInterface : base.GetInterface<T>();
        }

        #endregion common

        #region DSP related

        /// <summary>
        /// resets the dsp bootcode
        /// </summary>
        public void Reset() {
            // Listeners are warned first because the reboot discards hardware state.
            DspReset();
            var oldGroup = BootedModuleId;
            // Clearing the group before rebooting means BootedModuleId stays NullGroup if Boot
            // throws. A Reset while NullGroup is booted raises both events but sends nothing.
            BootedModuleId = MeasurementGroup.NullGroup;

            Boot(oldGroup);
        }

        /// <summary>
        /// boots the dsp with a module
        /// </summary>
        /// <param name="measurementGroup">the module to boot</param>
        public void Boot(MeasurementGroup measurementGroup) {
            // Raised before the group is checked, so it fires for NullGroup and also for groups
            // that then throw NotSupportedException.
            AttemptDspBooted(measurementGroup);

            var parameters = new Parameters();
            byte bootProgram;
            // OAE and TEOAE each send a one-byte program selector. NullGroup returns with nothing
            // sent and BootedModuleId unchanged.
            switch (measurementGroup) {
                case MeasurementGroup.OAE:
                    bootProgram = (byte)BootProgram.OAE;
                    parameters.Write(bootProgram);
                    break;
                case MeasurementGroup.TEOAE:
                    bootProgram = (byte)BootProgram.TEOAE;
                    parameters.Write(bootProgram);
                    break;
                case MeasurementGroup.NullGroup:
                    return;
                default:
                    throw new NotSupportedException("DSP firmware not supported: " + measurementGroup);
            }
            // Sent directly on Communication, without the connection check in the SendCommand
            // wrappers.
            Communication.SendCommand((ushort)Command.BootDsp, ref parameters);
            // The setup is read after the boot to program the click level. BootedModuleId and the
            // booted actions are updated only once both commands have succeeded.
            SetModuleParameters();
            BootedModuleId = measurementGroup;
            bootedActions.ReportBooted(measurementGroup);
        }

        /// <summary>
        /// Signals the module that should be loaded (if any) to load
        /// </summary>
        public event Action<MeasurementGroup> AttemptDspBooted = (c) => { };
        /// <summary>
        /// Holds the actions from RegisterDspBooted; ReportBooted receives each group that was
        /// booted successfully.
        /// </summary>
        private readonly BootedActions bootedActions = new BootedActions();

        /// <summary>
        /// The MeasurementGroup currently loaded in DSP
        /// </summary>
        public MeasurementGroup BootedModuleId { get; private set; }

        /// <summary>
        /// Only stores the action. When it runs, and in what order, is decided by BootedActions on
        /// ReportBooted.
        /// </summary>
        public void RegisterDspBooted(MeasurementGroup activeGroup, BootPriority priority, Action action) {

            bootedActions.RegisterDspBooted(activeGroup, priority, action);
        }

        public event CommunicationChangedDelegate CommunicationChangedDelegate = c => {};

        bool IGeneralHardware.Connected {
            get { return Connected; }
        }

        IMeasurement IGeneralHardware.RunningMeasurement {
            get { return RunningMeasurement; }
        }

        T IGeneralHardware.GetInterface<T>() {
            return GetInterface<T>();
        }

        /// <summary>
        /// Static forms take the channel explicitly, for callers such as MeasurementBase that hold
        /// only an IStandardCommunication.
        /// </summary>
        internal static void SetEventReceiver(IStandardCommunication comm, Events eventId,
            NewEventDelegate eventReciever) {
            comm.SetEventReceiver((ushort)eventId, eventReciever);
        }

        internal static void RemoveEventReceiver(IStandardCommunication comm, Events eventId) {
            comm.RemoveEventReceiver((ushort)eventId);
        }

        /// <summary>
        /// Throws HardwareNotConnectedException for a null or disconnected channel before anything
        /// is sent.
        /// </summary>
        internal static void SendCommand(IStandardCommunication comm, Command command, ref Parameters parameters) {

            if (comm == null || comm.Connected == false) {
                throw new HardwareNotConnectedException();
            }

            comm.SendCommand((ushort)command, ref parameters);
        }

        /// <summary>
        /// Unpacks the FAT/DOS date-time layout. The low 16 bits hold the date (7 bits for years
        /// since 1980, 4 for month, 5 for day) and the high 16 bits hold the time (5 bits hour, 6
        /// bits minute, 5 bits seconds/2). Example: 0x53D6506F gives date 0x506F, which is year
        /// 40+1980=2020, month 3, day 15, and time 0x53D6, which is 10:30:44.
        /// </summary>
        internal static DateTime ReadRawDate(uint rawDate) {
            uint date = rawDate & 0xffff;
            int time = (int)(rawDate >> 16); // important that the right shift is unsigned. 
            int year = (int)(date >> 9) + 1980;
            int month = (int)(date >> 5) & 15;
            int day = (int)(date & 31);
            int hour = time >> 11;
            int minute = (time >> 5) & 63;
            int second = ((time & 31) * 2);

            // A zero month or day yields default(DateTime). Other out-of-range fields, such as
            // month 13, still make the DateTime constructor throw.
            if (year == 0 || month == 0 || day == 0) {
                return default(DateTime);
            }

            return new DateTime(year, month, day, hour, minute, second);
        }

        /// <summary>
        /// Inverse of ReadRawDate: hour, minute and seconds/2 land at bits 27, 21 and 16 of the
        /// result. Odd seconds round down, so 10:30:45 reads back as 10:30:44.
        /// </summary>
        internal static uint WriteRawDate(DateTime dateTime) {
            return (uint)(0 + ((dateTime.Year - 1980) << 9) + (dateTime.Month << 5) +
                                      dateTime.Day + (dateTime.Hour << 27) + (dateTime.Minute << 21) +
                                      ((dateTime.Second / 2) << 16));
        }

        /// <summary>
        /// Instance forms use this hardware's own Communication and skip the connection check.
        /// </summary>
        internal void SetEventReceiver(Events eventId, NewEventDelegate eventReciever) {
            Communication.SetEventReceiver((ushort)eventId, eventReciever);
        }

        internal void RemoveEventReceiver(Events eventId) {
            Communication.RemoveEventReceiver((ushort)eventId);
        }

        /// <summary>
        /// The reply payload is written into receiveData; SetModuleParameters uses this overload.
        /// </summary>
        private void SendCommand(Command command, ref Parameters parameters, Stream receiveData) {

            if (Communication == null || Communication.Connected == false) {
                throw new HardwareNotConnectedException();
            }

            Communication.SendCommand((ushort)command, ref parameters, receiveData);
        }


        /// <summary>
        /// Runs when the device disappears. A DeviceNotFoundException from stopping the measurement
        /// is ignored; any other exception propagates, and then ConnectionLost is not raised.
        /// </summary>
        private void currentComm_SurpriseRemoved() {
            try {
                runningMeasurement?.Stop();
            }
            catch (DeviceNotFoundException) {
            }
            runningMeasurement = null;
            ConnectionLost();
        }

        private void SetConnectionType(PcConnectionType connectionType) {
            var parameters = new Parameters();

            parameters.Write((ushort)connectionType);
            // The 2000 ms wait installed here covers both PcControlled and None. The call below
            // also clears the handler after sending.
            Communication.TimeoutHandler = (wait) => wait.WaitOne(2000);
            SendCommand(Command.SetPCConnection, ref parameters, connectionType == PcConnectionType.PcControlled);
            Communication.TimeoutHandler = null;

        }

        /// <summary>
        /// Clears the parameters that came with the event and returns true only when the command
        /// has the WirelessEvent bit set.
        /// </summary>
        private static bool UnknownEvent(ushort command, ref Parameters parameters, Stream data, int dataLength) {
            parameters.Clear();

            return ((command & (ushort)Events.WirelessEvent) != 0);
        }

        /// <summary>
        /// Splits a batched event into 32-byte records. Bytes 0-1 are the event code and the rest
        /// builds that event's Parameters; each record goes to the receiver registered for its
        /// code, if any, with no data stream. A tail under 32 bytes is not read: dataLength 70
        /// gives two records and leaves 6 bytes.
        /// </summary>
        private void MultipleEvents(ushort command, Parameters parameters, Stream data, int dataLength) {

            var buffer = new byte[32];

            for (int length = dataLength; length >= 32; length -= 32) {
                data.Read(buffer, 0, 32);

                var eventParameters = new Parameters();
                eventParameters.CopyFrom(buffer, 2);

                var eventCode = BitConverter.ToUInt16(buffer, 0);
                Communication.GetEventReicever(eventCode)?.Invoke(eventCode, eventParameters, null, 0);

                
            }
        }

        /// <summary>
        /// Reads the setup block, skips the unneeded fields in their fixed order, and sends the
        /// TEOAE maximal click level as the difference of two setup bytes times 100. Example: 61
        /// and 36 give (61-36)*100 = 2500; a larger restriction gives a negative value. Any change
        /// in field sizes shifts every later read.
        /// </summary>
        private void SetModuleParameters() {
            var parameters = new Parameters();
            var stream = new MemoryStream();

            SendCommand(Command.GetSetup, ref parameters, stream);

            // The reply leaves the position at its end, so the stream is rewound before reading.
            stream.Position = 0;
            var reader = new BinaryReader(stream);
            reader.ReadByte(); // GainRefOae;
            reader.ReadByte(); // GainRefTeOae;
            reader.ReadByte(); // MinGain;
            reader.ReadByte(); // MaxGain;
            reader.ReadInt16(); // MinStim;
            reader.ReadInt16(); // MaxStim;
            reader.ReadByte(); // ClickDynamics;
            byte maximalClickLevel = reader.ReadByte(); // MaximalClickLevel1 (for AR hardware = 61)
            reader.ReadBytes(2 * 3); // MaximalClickLevel2 - 3;
            reader.ReadInt32(); // MinFreq;
            reader.ReadInt32(); // MaxFreq;
            reader.ReadByte(); // MinAmplitude;
            byte probeInUseCilckLevelRestriction = reader.ReadByte(); // ProbeInUseClickLevelRestriction (for Libra 36)

            parameters = new Parameters();
            parameters.Write((short)((maximalClickLevel - probeInUseCilckLevelRestriction) * 100));

            Communication.SendCommand((ushort)Command.SetTeoaeMaximalClickLevel, ref parameters);
        }
        #endregion DSP related
    }
}
