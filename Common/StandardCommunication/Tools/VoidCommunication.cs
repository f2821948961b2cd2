/*
 * Implements the link with no device behind it. Lookups find nothing, connecting fails, and every
 * send throws DeviceNotFoundException, so callers get the same error as for a missing device.
 */
using System.Collections.Generic;
using System.IO;

namespace ZALNERO.Common.StandardCommunication.Tools
{
    /// <summary>A link to no device: it finds none, cannot connect and refuses every command.</summary>
    public class VoidCommunication : IStandardCommunication
    {
        public IList<long> FindDevices() { return new List<long>(); }
        public bool Connect(long serial) { return false; }
        public void Disconnect() { }
        public bool Connected { get { return false; } }
        /// <summary>
        /// The serial is always -1, since no connection is ever made.
        /// </summary>
        public long Serial { get { return -1; } }
        public void SendCommand(ushort command, ref Parameters parameters) { throw new DeviceNotFoundException(); }
        public void SendCommand(ushort command, ref Parameters parameters, Stream sendData, int dataLength) { throw new DeviceNotFoundException(); }
        public void SendCommand(ushort command, ref Parameters parameters, Stream receiveData) { throw new DeviceNotFoundException(); }
        public void SetEventReceiver(ushort command, NewEventDelegate eventReciever) { }
        public void SetEventReceiver(ushort command, NewRealtimeEventDelegate eventReciever) { }
        /// <summary>
        /// Receivers passed to SetEventReceiver are dropped, so this returns null even after one
        /// was set.
        /// </summary>
        public NewEventDelegate GetEventReicever(ushort command) { return null; }
        public void RemoveEventReceiver(ushort command) { }
        public event SurpriseRemovedDelegate SurpriseRemoved { add { } remove { } }
        /// <summary>
        /// These handlers are only stored; nothing in this class calls them.
        /// </summary>
        public TimeoutHandlerDelegate TimeoutHandler { get; set; }
        public UnknownEventDelegate UnknownEvent { get; set; }
        /// <summary>
        /// Callers get an empty object, with null Manufacturer and Product, instead of a null
        /// reference.
        /// </summary>
        public ProductInformation ProductInformation { get; } = new ProductInformation();
        public int DataOutSize { get { return 0; } }
        public T GetInterface<T>() where T : class { return null; }
    }
}
