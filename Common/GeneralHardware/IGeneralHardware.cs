/*
 * Declares one instrument: its connection, made by serial number and reported by events, and
 * generic access to its interfaces, measurements and the running measurement.
 */
using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware
{
    /// <summary>One instrument: connection, interfaces and measurements.</summary>
    public interface IGeneralHardware
    {
        string ProductName { get; }
        int ProductId { get; }
        IList<long> DetectedHardware { get; }
        long Serial { get; }
        /// <summary>
        /// A flags enum whose Serial member is zero, so Serial is also the value with no flag set.
        /// </summary>
        ConnectionType ConnectionType { get; }
        bool Connected { get; }
        IMeasurement RunningMeasurement { get; }
        event ConnectionEstablishedDelegate ConnectionEstablished;
        event ConnectionLostDelegate ConnectionLost;
        bool Connect(long serial);
        void Disconnect();
        T GetInterface<T>();
        T CreateMeasurement<T>();
    }
}
