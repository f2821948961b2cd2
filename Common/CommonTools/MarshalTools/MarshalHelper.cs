using System;
using System.Runtime.InteropServices;

namespace ZALNERO.Common.CommonTools.MarshalTools
{
    /// <summary>Copies marshalled structures from and into byte buffers.</summary>
    public static class MarshalHelper
    {
        /// <summary>Reads a <typeparamref name="T"/> laid out at <paramref name="offset"/> of <paramref name="buffer"/>.</summary>
        public static T ReadStructure<T>(byte[] buffer, int offset)
        {
            GCHandle handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject() + offset, typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>Writes <paramref name="value"/> into <paramref name="buffer"/> at <paramref name="offset"/>.</summary>
        public static void WriteStructure<T>(T value, byte[] buffer, int offset = 0)
        {
            int size = Marshal.SizeOf(typeof(T));
            IntPtr memory = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(value, memory, false);
                Marshal.Copy(memory, buffer, offset, size);
            }
            finally
            {
                Marshal.FreeHGlobal(memory);
            }
        }
    }
}
