/*
 * Passes every member of the link interface on to ActiveConnection, which only the constructor
 * sets. Its one behaviour of its own is CommandSent, raised with each command just before any of
 * the three send overloads passes it on. Events, the timeout handler and the unknown-event handler
 * are stored on the active link itself. This class therefore keeps no state beyond that link and
 * the CommandSent subscribers.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZALNERO.Common.StandardCommunication.Tools
{
    /// <summary>A communication that passes everything on to its active link, the USB link.</summary>
    public class MultiCommunication : IStandardCommunication
    {
        /// <summary>
        /// Every member below reads ActiveConnection at the moment it is called.
        /// </summary>
        public MultiCommunication(IStandardCommunication usb)
        {
            this.ActiveConnection = usb;
        }

        /// <summary>The link in use.</summary>
        public IStandardCommunication ActiveConnection { get; private set; }

        /// <summary>Raised with each command and its parameters before it is sent.</summary>
        public event Action<ushort, Parameters> CommandSent;

        public IList<long> FindDevices() { return this.ActiveConnection.FindDevices(); }
        public bool Connect(long serial) { return this.ActiveConnection.Connect(serial); }
        public void Disconnect() { this.ActiveConnection.Disconnect(); }
        public bool Connected { get { return this.ActiveConnection.Connected; } }
        public long Serial { get { return this.ActiveConnection.Serial; } }

        public void SendCommand(ushort command, ref Parameters parameters)
        {
            // The event runs before the send, so handlers see the request rather than the reply
            // that replaces parameters afterwards. The struct is passed by value, so a handler
            // cannot swap the caller's block. With no subscribers the call is skipped.
            this.CommandSent?.Invoke(command, parameters);
            this.ActiveConnection.SendCommand(command, ref parameters);
        }

        public void SendCommand(ushort command, ref Parameters parameters, Stream sendData, int dataLength)
        {
            // This overload keeps the same order as the plain send: it notifies first, then sends
            // along with the outgoing data stream.
            this.CommandSent?.Invoke(command, parameters);
            this.ActiveConnection.SendCommand(command, ref parameters, sendData, dataLength);
        }

        public void SendCommand(ushort command, ref Parameters parameters, Stream receiveData)
        {
            this.CommandSent?.Invoke(command, parameters);
            this.ActiveConnection.SendCommand(command, ref parameters, receiveData);
        }

        public void SetEventReceiver(ushort command, NewEventDelegate eventReciever) { this.ActiveConnection.SetEventReceiver(command, eventReciever); }
        public void SetEventReceiver(ushort command, NewRealtimeEventDelegate eventReciever) { this.ActiveConnection.SetEventReceiver(command, eventReciever); }
        public NewEventDelegate GetEventReicever(ushort command) { return this.ActiveConnection.GetEventReicever(command); }
        public void RemoveEventReceiver(ushort command) { this.ActiveConnection.RemoveEventReceiver(command); }

        /// <summary>
        /// No handler list is kept here. Subscribing and unsubscribing go straight to the active
        /// link's event.
        /// </summary>
        public event SurpriseRemovedDelegate SurpriseRemoved
        {
            add { this.ActiveConnection.SurpriseRemoved += value; }
            remove { this.ActiveConnection.SurpriseRemoved -= value; }
        }

        /// <summary>
        /// The handler is read from and written to the active link, not kept here.
        /// </summary>
        public TimeoutHandlerDelegate TimeoutHandler
        {
            get { return this.ActiveConnection.TimeoutHandler; }
            set { this.ActiveConnection.TimeoutHandler = value; }
        }

        public UnknownEventDelegate UnknownEvent
        {
            get { return this.ActiveConnection.UnknownEvent; }
            set { this.ActiveConnection.UnknownEvent = value; }
        }

        public ProductInformation ProductInformation { get { return this.ActiveConnection.ProductInformation; } }
        public int DataOutSize { get { return this.ActiveConnection.DataOutSize; } }
        /// <summary>
        /// Any interface is looked up on the active link rather than on this class.
        /// </summary>
        public T GetInterface<T>() where T : class { return this.ActiveConnection.GetInterface<T>(); }
    }
}
