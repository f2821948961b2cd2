/*
 * An exception that keeps the failed command and the device's error code as properties and also
 * shows both in hex in its message.
 */
using System;

namespace ZALNERO.Common.StandardCommunication
{
    /// <summary>The device answered a command with an error code.</summary>
    public class CommandFailedException : Exception
    {
        /// <summary>
        /// For example, command 0x12 with error 5 gives "Command 0x0012 failed with error
        /// 0x00000005."
        /// </summary>
        public CommandFailedException(ushort command, uint errorCode)
            : base(string.Format("Command 0x{0:X4} failed with error 0x{1:X8}.", command, errorCode))
        {
            Command = command;
            ErrorCode = errorCode;
        }

        public ushort Command { get; private set; }
        public uint ErrorCode { get; private set; }
    }
}
