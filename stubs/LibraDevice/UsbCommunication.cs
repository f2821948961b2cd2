// Stand-in for the USB driver: a link to the one in-memory Libra of this process (LibraDevice) instead of a USB device.

using System;
using System.Collections.Generic;
using System.IO;
using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Common.UsbCommunication
{
    /// <summary>
    /// A link to the instrument with the given USB product id. Commands go to <see cref="LibraDevice"/>, whose
    /// reply replaces the parameters; its events reach the receivers set here.
    /// </summary>
    public class UsbCommunication : IStandardCommunication
    {
        private readonly int productId;
        private readonly Dictionary<ushort, NewEventDelegate> receivers = new Dictionary<ushort, NewEventDelegate>();
        private readonly Dictionary<ushort, NewRealtimeEventDelegate> realtimeReceivers = new Dictionary<ushort, NewRealtimeEventDelegate>();

        /// <summary>A link for <paramref name="productId"/>; the second argument has no effect on the stand-in.</summary>
        public UsbCommunication(int productId, bool unused)
        {
            this.productId = productId;
        }

        public bool Connected { get; private set; }
        public long Serial { get; private set; }
        public ProductInformation ProductInformation => LibraDevice.Instance.ProductInformation;
        public int DataOutSize => 4096;
        public TimeoutHandlerDelegate TimeoutHandler { get; set; }
        public UnknownEventDelegate UnknownEvent { get; set; }
        public event SurpriseRemovedDelegate SurpriseRemoved;

        /// <summary>The serial of the stand-in when this link is for its product id.</summary>
        public IList<long> FindDevices()
        {
            return productId == LibraDevice.ProductId ? new List<long> { LibraDevice.Instance.Serial } : new List<long>();
        }

        /// <summary>Connects to the device with <paramref name="serial"/>, or to any for 0 or -1 (CalibrationLyra asks with -1).</summary>
        public bool Connect(long serial)
        {
            if (FindDevices().Count == 0 || (serial != 0 && serial != -1 && serial != LibraDevice.Instance.Serial))
                return false;
            Serial = LibraDevice.Instance.Serial;
            Connected = true;
            LibraDevice.Instance.Attach(this);
            return true;
        }

        public void Disconnect()
        {
            LibraDevice.Instance.Detach(this);
            Connected = false;
        }

        public void SendCommand(ushort command, ref Parameters parameters)
        {
            SendCommand(command, ref parameters, null, 0);
        }

        /// <summary>Sends a command with <paramref name="dataLength"/> bytes read from <paramref name="sendData"/>.</summary>
        public void SendCommand(ushort command, ref Parameters parameters, Stream sendData, int dataLength)
        {
            if (!Connected)
                throw new DeviceNotFoundException();
            parameters = LibraDevice.Instance.Execute(command, parameters, sendData, dataLength);
        }

        /// <summary>Sends a command whose bulk reply the device writes to <paramref name="receiveData"/>.</summary>
        public void SendCommand(ushort command, ref Parameters parameters, Stream receiveData)
        {
            SendCommand(command, ref parameters, receiveData, 0);
        }

        public void SetEventReceiver(ushort command, NewEventDelegate eventReciever)
        {
            lock (receivers)
                receivers[command] = eventReciever;
        }

        public void SetEventReceiver(ushort command, NewRealtimeEventDelegate eventReciever)
        {
            lock (receivers)
                realtimeReceivers[command] = eventReciever;
        }

        public NewEventDelegate GetEventReicever(ushort command)
        {
            lock (receivers)
                return receivers.TryGetValue(command, out var receiver) ? receiver : null;
        }

        public NewRealtimeEventDelegate GetRealtimeEventReicever(ushort command)
        {
            lock (receivers)
                return realtimeReceivers.TryGetValue(command, out var receiver) ? receiver : null;
        }

        public void RemoveEventReceiver(ushort command)
        {
            lock (receivers)
            {
                receivers.Remove(command);
                realtimeReceivers.Remove(command);
            }
        }

        public T GetInterface<T>() where T : class
        {
            return this as T;
        }

        /// <summary>The device was unplugged.</summary>
        internal void OnSurpriseRemoved()
        {
            Connected = false;
            SurpriseRemoved?.Invoke();
        }

        /// <summary>Hands an event of the device to its receiver, else to <see cref="UnknownEvent"/>.</summary>
        internal void OnEvent(ushort command, Parameters parameters, Stream data, int dataLength)
        {
            NewEventDelegate receiver = GetEventReicever(command);
            NewRealtimeEventDelegate realtimeReceiver = GetRealtimeEventReicever(command);
            if (receiver != null)
                receiver(command, parameters, data, dataLength);
            else if (realtimeReceiver != null)
                realtimeReceiver(command, parameters.Parameters8);
            else
                UnknownEvent?.Invoke(command, ref parameters, data, dataLength);
        }
    }
}
