using System.Collections.Generic;
using System.IO;

namespace ZALNERO.Common.StandardCommunication
{
    /// <summary>
    /// A link to one instrument: commands with a parameter block (and optional bulk data) and events from the device.
    /// </summary>
    public interface IStandardCommunication
    {
        IList<long> FindDevices();
        bool Connect(long serial);
        void Disconnect();
        bool Connected { get; }
        long Serial { get; }

        /// <summary>Sends a command; the device's reply replaces <paramref name="parameters"/>.</summary>
        void SendCommand(ushort command, ref Parameters parameters);
        void SendCommand(ushort command, ref Parameters parameters, Stream sendData, int dataLength);
        void SendCommand(ushort command, ref Parameters parameters, Stream receiveData);

        void SetEventReceiver(ushort command, NewEventDelegate eventReciever);
        void SetEventReceiver(ushort command, NewRealtimeEventDelegate eventReciever);
        NewEventDelegate GetEventReicever(ushort command);
        void RemoveEventReceiver(ushort command);

        event SurpriseRemovedDelegate SurpriseRemoved;
        TimeoutHandlerDelegate TimeoutHandler { get; set; }
        UnknownEventDelegate UnknownEvent { get; set; }
        ProductInformation ProductInformation { get; }
        int DataOutSize { get; }
        T GetInterface<T>() where T : class;
    }
}
