/*
 * Records commands to a stream instead of sending them to a device. Each plain SendCommand writes
 * the command and then parameters.Parameters8 through a BinaryWriter over the stream given to the
 * constructor. The connection members report a fixed state: always connected, serial 0, and no
 * devices found. Bulk send and receive throw NotSupportedException, and the event members either
 * do nothing or return empty results.
 */
using System;
namespace ZALNERO.Libra.Common.LibraHardware
{
	using System.Collections.Generic;
	using System.IO;

	using ZALNERO.Common.StandardCommunication;

	class CommandLogger : IStandardCommunication
	{
		/// <summary>
		/// The writer and the stream field both refer to logStream. Nothing in this class flushes
		/// or disposes either of them, so the caller keeps ownership of logStream.
		/// </summary>
		public CommandLogger( Stream logStream )
		{
			writer = new BinaryWriter( logStream );
			stream = logStream;
		}

		public string HardwareTypeId
		{
			get { return ""; }
		}

		public IList<long> FindDevices()
		{
			return new long[0];
		}

		/// <summary>
		/// Connect succeeds for any serial, and Connected is always true, so callers that check the
		/// connection before sending go straight on to logging.
		/// </summary>
		public bool Connect( long serial )
		{
			return true;
		}

		public void Disconnect()
		{
		}

		public bool Connected
		{
			get { return true; }
		}

		public long Serial
		{
			get { return 0; }
		}

		private Stream stream;
		private BinaryWriter writer;

		/// <summary>
		/// A record is the command followed by Parameters8, with no separator or length prefix, so
		/// reading the log back depends on the sizes BinaryWriter uses for these two types.
		/// </summary>
		public void SendCommand( ushort command, ref Parameters parameters )
		{
			writer.Write( command );
			writer.Write( parameters.Parameters8 );
		}

		public void SendCommand( ushort command, ref Parameters parameters, System.IO.Stream sendData, int dataLength )
		{
			throw new NotSupportedException( "Bulk data cannot be sent when using the command-logger." );
		}

		public void SendCommand( ushort command, ref Parameters parameters, System.IO.Stream receiveData )
		{
			throw new NotSupportedException( "Bulk data cannot be received when using the command-logger." );
		}

		public void SetEventReceiver( ushort command, NewEventDelegate eventReciever )
		{
		}

		public void SetEventReceiver( ushort command, NewRealtimeEventDelegate eventReciever )
		{
		}

		#region IStandardCommunication Members


		public IEnumerable<ushort> GetKnownEvents()
		{
			yield break;
		}

		public NewEventDelegate GetEventReicever( ushort command )
		{
			return null;
		}

		public NewRealtimeEventDelegate GetRealtimeEventReicever( ushort command )
		{
			return null;
		}

		public void RemoveEventReceiver( ushort command )
		{
		}

		#endregion

		public void SendDummyEventResponses( ushort command )
		{
		}

		#region IStandardCommunication Members

		public event ZALNERO.Common.StandardCommunication.SurpriseRemovedDelegate SurpriseRemoved;

		#endregion

		#region IStandardCommunication Members

		public TimeoutHandlerDelegate TimeoutHandler { get; set; }

		public UnknownEventDelegate UnknownEvent
		{
			get { throw new Exception("The method or operation is not implemented."); }
			set { }
		}

		public ProductInformation ProductInformation { get { throw new Exception("The method or operation is not implemented."); } }

		public int DataInSize { get { throw new Exception("The method or operation is not implemented."); } }

		public int DataOutSize { get { throw new Exception("The method or operation is not implemented."); } }

		/// <summary>
		/// Returns null for every requested T.
		/// </summary>
		public T GetInterface<T>() where T : class
		{
			return default(T);
		}
		#endregion
	}
}
