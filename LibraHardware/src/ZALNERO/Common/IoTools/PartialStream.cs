/*
 * Exposes a read-only window of another stream, StartPosition onward and Length bytes long. It
 * translates positions and seeks to the base stream and trims reads at the window's end. Reads
 * move the base stream itself, so the window and the base stream share one position. Writing and
 * SetLength throw NotSupportedException.
 */
using System;

namespace ZALNERO.Common.IoTools
{
	class PartialStream : System.IO.Stream
	{
		private System.IO.Stream baseStream;
		public System.IO.Stream BaseStream
		{
			get { return baseStream; }
			set { baseStream = value; }
		}

		private long startPosition;
		public long StartPosition
		{
			get
			{
				return startPosition;
			}
			set
			{
				startPosition = value;
			}
		}

		long length;
		public PartialStream(System.IO.Stream baseStream, long startPosition, long length)
		{
			this.baseStream = baseStream;
			this.startPosition = startPosition;
			this.length = length;
		}
		public override bool CanRead
		{
			get { return baseStream.CanRead; }
		}

		public override bool CanSeek
		{
			get { return baseStream.CanSeek; }
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override void Flush()
		{
			baseStream.Flush();
		}

		public override long Length
		{
			get { return length; }
		}

		public override long Position
		{
			get
			{
				return baseStream.Position - startPosition;
			}
			set
			{
				baseStream.Position = value + startPosition;
			}
		}

		public override int Read( byte[] buffer, int offset, int count )
		{
			// Example with start 100 and length 50: at base position 140 a count of 20 passes 150
			// and becomes 10. Past 150, count turns negative and the check below returns 0.
			if( baseStream.Position + count > startPosition + length )
			{
				count = (int)( startPosition + length - baseStream.Position );
			}

			// Reads nothing while the base stream sits before the window or past its end.
			if( baseStream.Position < startPosition || count < 0 )
			{
				return 0;
			}
			else
			{
				return baseStream.Read( buffer, offset, count );
			}
		}

		public override long Seek( long offset, System.IO.SeekOrigin origin )
		{
			switch( origin )
			{
			case System.IO.SeekOrigin.Begin:
				// Begin is relative to the window start, and Current passes through unchanged. End
				// maps offset 0 to start+length: with base length 500, that is seek(150 - 500,
				// End), which lands at 150.
				baseStream.Seek( offset + startPosition, origin );
				break;
			case System.IO.SeekOrigin.Current:
				baseStream.Seek( offset, origin );
				break;
			case System.IO.SeekOrigin.End:
				baseStream.Seek( ( startPosition + length ) - baseStream.Length + offset, origin );
				break;
			default:
				break;
			}

			// Returns the window-relative position; unknown origins leave the stream where it is.
			return Position;
		}

		public override void SetLength( long value )
		{
			throw new NotSupportedException( "Set length is not supported." );
		}

		public override void Write( byte[] buffer, int offset, int count )
		{
			throw new NotSupportedException( "Write is not supported." );
		}
	}
}
