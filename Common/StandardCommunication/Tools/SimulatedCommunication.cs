using System.Collections.Generic;
using System.IO;

namespace ZALNERO.Common.StandardCommunication.Tools
{
    /// <summary>
    /// The simulation link: a simulated device with a connected probe that keeps what it is told. It
    /// answers the probe status and transducers with its probe, the serial numbers and calibration
    /// dates with those last set, raises the calibration-saved event when the calibration is
    /// written, and acknowledges every other command by returning its parameters.
    /// </summary>
    public class SimulatedCommunication : IStandardCommunication
    {
        private const ushort SetCalibrationMode = 0x0730;
        private const ushort CalibrationDataSaved = 0x14C0;
        private const ushort GetTransducers = 0x074E, GetProbeStatus = 0x074F, SetSerialNumber = 0x07D0, SetCalibrationDate = 0x07D1;
        private const ushort GetSerialNumbers = 0x07D2, GetCalibrationDates = 0x07D3;
        private const short OwaProbe = 0xE02;
        private readonly int[] serialNumbers = new int[4];
        private uint calibrationDate;
        private readonly Dictionary<ushort, NewEventDelegate> receivers = new Dictionary<ushort, NewEventDelegate>();

        public SimulatedCommunication(string hardwareName)
        {
            this.ProductInformation = new ProductInformation { Product = hardwareName };
        }

        public ProductInformation ProductInformation { get; private set; }
        public IList<long> FindDevices() { return new List<long> { 1 }; }

        public bool Connect(long serial)
        {
            this.Serial = serial;
            return this.Connected = true;
        }

        public void Disconnect() { this.Connected = false; }
        public bool Connected { get; private set; }
        public long Serial { get; private set; }

        /// <summary>
        /// Answers the queries from the state and stores what the set commands send; the reply to any other command
        /// is the request. A write of the calibration (mode 0, 1) is confirmed by the saved event with no errors.
        /// </summary>
        public void SendCommand(ushort command, ref Parameters parameters)
        {
            if (!this.Connected)
                throw new DeviceNotFoundException();
            var request = parameters;
            var reply = new Parameters();
            switch (command)
            {
                case GetProbeStatus:
                    reply.WriteInt16Values(0, 0, 1);
                    break;
                case GetTransducers:
                    reply.WriteInt16Values(0, 0, OwaProbe, 0, 0, 0);
                    break;
                case SetSerialNumber:
                    int serial = request.ReadInt32();
                    this.serialNumbers[request.ReadInt16()] = serial;
                    break;
                case GetSerialNumbers:
                    foreach (int unitSerial in this.serialNumbers)
                        reply.Write(unitSerial);
                    break;
                case SetCalibrationDate:
                    this.calibrationDate = request.ReadUInt32();
                    break;
                case GetCalibrationDates:
                    for (int i = 0; i < 3; i++)
                        reply.Write(this.calibrationDate);
                    break;
                default:
                    if (command == SetCalibrationMode && request.ReadInt16() == 0 && request.ReadInt16() == 1)
                        this.GetEventReicever(CalibrationDataSaved)?.Invoke(CalibrationDataSaved, new Parameters(), null, 0);
                    reply = parameters;
                    break;
            }
            reply.ResetPosition();
            parameters = reply;
        }

        public void SendCommand(ushort command, ref Parameters parameters, Stream sendData, int dataLength) { this.SendCommand(command, ref parameters); }
        public void SendCommand(ushort command, ref Parameters parameters, Stream receiveData) { this.SendCommand(command, ref parameters); }

        public void SetEventReceiver(ushort command, NewEventDelegate eventReciever) { lock (this.receivers) this.receivers[command] = eventReciever; }
        public void SetEventReceiver(ushort command, NewRealtimeEventDelegate eventReciever) { }

        public NewEventDelegate GetEventReicever(ushort command)
        {
            NewEventDelegate receiver;
            lock (this.receivers) return this.receivers.TryGetValue(command, out receiver) ? receiver : null;
        }

        public void RemoveEventReceiver(ushort command) { lock (this.receivers) this.receivers.Remove(command); }

        public event SurpriseRemovedDelegate SurpriseRemoved { add { } remove { } }
        public TimeoutHandlerDelegate TimeoutHandler { get; set; }
        public UnknownEventDelegate UnknownEvent { get; set; }
        public int DataOutSize { get { return 64; } }
        public T GetInterface<T>() where T : class { return this as T; }
    }
}
