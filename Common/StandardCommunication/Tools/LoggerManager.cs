/*
 * Logs each command a hardware sends while logging is on. Enabling subscribes Log to the
 * CommandSent event of the hardware's MultiCommunication, and disabling unsubscribes it. Log turns
 * the command code into its resource text, or a hex code, followed by the parameter bytes.
 */
using System;
using System.Resources;
using ZALNERO.Common.GeneralHardware;

namespace ZALNERO.Common.StandardCommunication.Tools
{
    /// <summary>Logs the commands a hardware sends through its loggers while logging is enabled.</summary>
    public class LoggerManager : ILoggerManager
    {
        private readonly ResourceManager resources;
        private readonly ICommunicationControl hardware;
        private bool enableLogging;

        /// <param name="resources">Texts of the commands, keys "Command_<i>code</i>".</param>
        /// <param name="hardware">The hardware whose commands are logged.</param>
        public LoggerManager(ResourceManager resources, ICommunicationControl hardware)
        {
            this.resources = resources;
            this.hardware = hardware;
        }

        /// <summary>Receives each log line.</summary>
        public event Action<string> Loggers = delegate { };

        public bool EnableLogging
        {
            get { return this.enableLogging; }
            set
            {
                var communication = this.hardware.Communication as MultiCommunication;
                // A repeated value returns early, so Log is never subscribed twice. Without a
                // MultiCommunication the flag stays as it was.
                if (value == this.enableLogging || communication == null)
                    return;
                if (value)
                    communication.CommandSent += this.Log;
                else
                    communication.CommandSent -= this.Log;
                this.enableLogging = value;
            }
        }

        private void Log(ushort command, Parameters parameters)
        {
            // Example: command 0x0730 with no resource text, or with null resources, logs "0x0730:
            // " followed by the hyphen-separated parameter bytes.
            string name = this.resources?.GetString("Command_" + command) ?? "0x" + command.ToString("X4");
            this.Loggers(name + ": " + BitConverter.ToString(parameters.Parameters8));
        }
    }
}
