// Stand-in for the Libra instrument: one device per process, kept in memory, that answers each command from its
// state and from the request. Each area of commands is in its own file (LibraDevice.*.cs) and adds its handlers to
// the one table in its Add...Commands method, which the constructor calls.

using System;
using System.Collections.Generic;
using System.IO;
using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Common.UsbCommunication
{
    /// <summary>The stand-in Libra: its state, its command table and its events.</summary>
    public sealed partial class LibraDevice
    {
        /// <summary>The USB product id of the Libra.</summary>
        public const int ProductId = 0x15;

        /// <summary>The environment variable that sets the serial number (default 100001).</summary>
        public const string SerialSetting = "LIBRA_DEVICE_SERIAL";

        /// <summary>Error code of a command the device does not know.</summary>
        private const uint UnknownCommandError = 1;

        /// <summary>The one device of this process.</summary>
        public static readonly LibraDevice Instance = new LibraDevice();

        /// <summary>Answers a command from its request and bulk data; returns the reply.</summary>
        private delegate Parameters CommandHandler(Parameters request, Stream data, int dataLength);

        private readonly Dictionary<ushort, CommandHandler> handlers = new Dictionary<ushort, CommandHandler>();
        private readonly List<UsbCommunication> links = new List<UsbCommunication>();

        private LibraDevice()
        {
            Serial = long.TryParse(Environment.GetEnvironmentVariable(SerialSetting), out long serial) ? serial : 100001;
            ProductInformation = new ProductInformation { Manufacturer = "ZALNERO", Product = "Libra" };
            AddConnectionCommands();
            AddVersionCommands();
            AddFirmwareCommands();
            AddCalibrationCommands();
            AddLicenseCommands();
            AddOaeCommands();
            AddTeoaeCommands();
            AddProbeCommands();
        }

        public long Serial { get; }

        public ProductInformation ProductInformation { get; }

        /// <summary>Runs one command; a command without a handler fails as on the device.</summary>
        internal Parameters Execute(ushort command, Parameters request, Stream data, int dataLength)
        {
            lock (handlers)
            {
                if (!handlers.TryGetValue(command, out CommandHandler handler))
                    throw new CommandFailedException(command, UnknownCommandError);
                request.Position = 0;
                return handler(request, data, dataLength);
            }
        }

        /// <summary>Sends an event to every connected link.</summary>
        internal void RaiseEvent(ushort command, Parameters parameters, Stream data, int dataLength)
        {
            UsbCommunication[] connected;
            lock (links)
                connected = links.ToArray();
            foreach (UsbCommunication link in connected)
                link.OnEvent(command, parameters, data, dataLength);
        }

        internal void Attach(UsbCommunication link)
        {
            lock (links)
            {
                if (!links.Contains(link))
                    links.Add(link);
            }
        }

        internal void Detach(UsbCommunication link)
        {
            lock (links)
                links.Remove(link);
        }
    }
}
