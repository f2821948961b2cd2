using System;
using System.Runtime.InteropServices;

namespace ZALNERO.Common.StandardCommunication
{
    /// <summary>
    /// The parameter block of one command or event: values written and read little-endian at a read position.
    /// Works from its default state; the buffer is made on the first write.
    /// </summary>
    public struct Parameters
    {
        private byte[] buffer;
        private int length;
        private int position;

        /// <summary>Number of bytes written.</summary>
        public int Length { get { return length; } }

        /// <summary>The read position.</summary>
        public int Position { get { return position; } set { position = value; } }

        /// <summary>The bytes written, as one array.</summary>
        public byte[] Parameters8
        {
            get
            {
                var result = new byte[length];
                if (length > 0)
                    Array.Copy(buffer, result, length);
                return result;
            }
        }

        public void Clear()
        {
            length = 0;
            position = 0;
        }

        public void ResetPosition()
        {
            position = 0;
        }

        public void Skip(int bytes)
        {
            position += bytes;
        }

        /// <summary>Replaces the contents with the bytes of <paramref name="data"/> from <paramref name="offset"/>.</summary>
        public void CopyFrom(byte[] data, int offset)
        {
            Clear();
            WriteBytes(data, offset, data.Length - offset);
        }

        private void WriteBytes(byte[] data, int offset, int count)
        {
            if (buffer == null || buffer.Length < length + count)
            {
                var larger = new byte[Math.Max(64, (length + count) * 2)];
                if (buffer != null)
                    Array.Copy(buffer, larger, length);
                buffer = larger;
            }
            Array.Copy(data, offset, buffer, length, count);
            length += count;
        }

        public void Write(byte value) { WriteBytes(new[] { value }, 0, 1); }
        public void Write(sbyte value) { Write((byte)value); }
        public void Write(short value) { WriteBytes(BitConverter.GetBytes(value), 0, 2); }
        public void Write(ushort value) { WriteBytes(BitConverter.GetBytes(value), 0, 2); }
        public void Write(int value) { WriteBytes(BitConverter.GetBytes(value), 0, 4); }
        public void Write(uint value) { WriteBytes(BitConverter.GetBytes(value), 0, 4); }
        public void Write(long value) { WriteBytes(BitConverter.GetBytes(value), 0, 8); }
        public void Write(float value) { WriteBytes(BitConverter.GetBytes(value), 0, 4); }

        /// <summary>
        /// Converts <paramref name="value"/> (a number or an enum) to <typeparamref name="T"/> and writes it; an integer
        /// type keeps the low bytes of the rounded value, as a field of that size on the device does.
        /// </summary>
        public void Write<T>(object value) where T : struct
        {
            if (value is Enum)
                value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()));
            if (typeof(T) == typeof(float))
                Write(Convert.ToSingle(value));
            else if (typeof(T) == typeof(double))
                WriteBytes(BitConverter.GetBytes(Convert.ToDouble(value)), 0, 8);
            else
                WriteBytes(BitConverter.GetBytes(Convert.ToInt64(value)), 0, Marshal.SizeOf(typeof(T)));
        }

        /// <summary>Writes each value as a 16-bit integer.</summary>
        public void WriteInt16Values(params object[] values)
        {
            foreach (var value in values)
                Write<short>(value);
        }

        private byte[] Take(int count)
        {
            var result = new byte[8];
            if (buffer != null && position < length)
                Array.Copy(buffer, position, result, 0, Math.Min(count, length - position));
            position += count;
            return result;
        }

        public byte ReadByte() { return Take(1)[0]; }
        public short ReadInt16() { return BitConverter.ToInt16(Take(2), 0); }
        public ushort ReadUInt16() { return BitConverter.ToUInt16(Take(2), 0); }
        public int ReadInt32() { return BitConverter.ToInt32(Take(4), 0); }
        public uint ReadUInt32() { return BitConverter.ToUInt32(Take(4), 0); }
        public float ReadSingle() { return BitConverter.ToSingle(Take(4), 0); }

        /// <summary>Reads a value of the size of <typeparamref name="T"/>.</summary>
        public T Read<T>() where T : struct
        {
            var type = typeof(T).IsEnum ? Enum.GetUnderlyingType(typeof(T)) : typeof(T);
            object value;
            if (type == typeof(byte)) value = ReadByte();
            else if (type == typeof(sbyte)) value = unchecked((sbyte)ReadByte());
            else if (type == typeof(short)) value = ReadInt16();
            else if (type == typeof(ushort)) value = ReadUInt16();
            else if (type == typeof(int)) value = ReadInt32();
            else if (type == typeof(uint)) value = ReadUInt32();
            else if (type == typeof(float)) value = ReadSingle();
            else if (type == typeof(long)) value = BitConverter.ToInt64(Take(8), 0);
            else throw new NotSupportedException(typeof(T).Name);
            return typeof(T).IsEnum ? (T)Enum.ToObject(typeof(T), value) : (T)value;
        }
    }
}
