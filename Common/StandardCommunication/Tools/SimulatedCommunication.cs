using System.Collections.Generic;
using System.IO;

namespace ZALNERO.Common.StandardCommunication.Tools
{
    /// <summary>
    /// The simulation link: a simulated device that acknowledges each command by returning its
    /// parameters and raises the calibration-saved event when the calibration is written.
    /// </summary>
    public class SimulatedCommunication : IStandardCommunication
    {
        private const ushort SetCalibrationMode = 0x0730;
        private const ushort CalibrationDataSaved = 0x14C0;
        private readonly Dictionary<ushort, NewEventDelegate> receivers = new Dictionary<ushort, NewEventDelegate>();
        private readonly Dictionary<ushort, NewRealtimeEventDelegate> realtimeReceivers = new Dictionary<ushort, NewRealtimeEventDelegate>();

        public SimulatedCommunication(string hardwareName)
        {
            this.HardwareTypeId = hardwareName;
            this.ProductInformation = new ProductInformation { Product = hardwareName };
        }

        public string HardwareTypeId { get; private set; }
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

        /// <summary>The reply is the request; a write of the calibration (mode 0, 1) is confirmed by the saved event with no errors.</summary>
        public void SendCommand(ushort command, ref Parameters parameters)
        {
            if (!this.Connected)
                throw new DeviceNotFoundException();
            var request = parameters;
            if (command == SetCalibrationMode && request.ReadInt16() == 0 && request.ReadInt16() == 1)
                this.GetEventReicever(CalibrationDataSaved)?.Invoke(CalibrationDataSaved, new Parameters(), null, 0);
            parameters.ResetPosition();
        }

        public void SendCommand(ushort command, ref Parameters parameters, Stream sendData, int dataLength) { this.SendCommand(command, ref parameters); }
        public void SendCommand(ushort command, ref Parameters parameters, Stream receiveData) { this.SendCommand(command, ref parameters); }

        public void SetEventReceiver(ushort command, NewEventDelegate eventReciever) { lock (this.receivers) this.receivers[command] = eventReciever; }
        public void SetEventReceiver(ushort command, NewRealtimeEventDelegate eventReciever) { lock (this.receivers) this.realtimeReceivers[command] = eventReciever; }
        public IEnumerable<ushort> GetKnownEvents() { lock (this.receivers) return new List<ushort>(this.receivers.Keys); }

        public NewEventDelegate GetEventReicever(ushort command)
        {
            NewEventDelegate receiver;
            lock (this.receivers) return this.receivers.TryGetValue(command, out receiver) ? receiver : null;
        }

        public NewRealtimeEventDelegate GetRealtimeEventReicever(ushort command)
        {
            NewRealtimeEventDelegate receiver;
            lock (this.receivers) return this.realtimeReceivers.TryGetValue(command, out receiver) ? receiver : null;
        }

        public void RemoveEventReceiver(ushort command)
        {
            lock (this.receivers)
            {
                this.receivers.Remove(command);
                this.realtimeReceivers.Remove(command);
            }
        }

        public event SurpriseRemovedDelegate SurpriseRemoved { add { } remove { } }
        public TimeoutHandlerDelegate TimeoutHandler { get; set; }
        public UnknownEventDelegate UnknownEvent { get; set; }
        public int DataInSize { get { return 64; } }
        public int DataOutSize { get { return 64; } }
        public T GetInterface<T>() where T : class { return this as T; }
    }
}
