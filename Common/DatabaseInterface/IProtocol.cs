using System;

namespace SELDAVEX.Common.DatabaseInterface
{
    /// <summary>The protocol a session was run with.</summary>
    public interface IProtocol
    {
        /// <summary>Protocol settings, as XML.</summary>
        byte[] Settings { get; }

        /// <summary>The unique Id.</summary>
        Guid UniqueId { get; }

        /// <summary>The id of the module in which the protocol is run.</summary>
        Guid ModuleId { get; }

        /// <summary>The Id of the application in which the protocol is run.</summary>
        Guid ApplicationId { get; }

        /// <summary>Name of the protocol.</summary>
        string Name { get; }
    }
}
