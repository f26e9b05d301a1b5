using System;
using System.Runtime.InteropServices;

/// <summary>
/// The native string routines behind std.NativeBuffer's 24-byte layout: below a capacity of 16 the
/// characters and a closing NUL lie in the first 16 bytes, else offset 0 points to heap memory that
/// holds them; the length is the int at offset 16, the capacity the int at offset 20.
/// </summary>
internal static unsafe class NativeModule
{
    private static byte* Caracteres(byte* raw)
    {
        return *(int*)(raw + 20) < 16 ? raw : *(byte**)raw;
    }

    internal static void TidyString(std.NativeBuffer* target, bool built, uint newSize)
    {
        byte* raw = (byte*)target;
        if (built && *(int*)(raw + 20) >= 16)
        {
            byte* heap = *(byte**)raw;
            Buffer.MemoryCopy(heap, raw, 16, newSize);
            Marshal.FreeHGlobal((IntPtr)heap);
        }
        *(int*)(raw + 20) = 15;
        *(uint*)(raw + 16) = newSize;
        raw[newSize] = 0;
    }

    internal static void AssignString(std.NativeBuffer* target, std.NativeBuffer* source, uint offset, uint count)
    {
        byte* raw = (byte*)source;
        uint length = *(uint*)(raw + 16);
        if (offset > length)
        {
            throw new ArgumentOutOfRangeException(nameof(offset));
        }
        AssignString(target, Caracteres(raw) + offset, Math.Min(count, length - offset));
    }

    internal static void AssignString(std.NativeBuffer* target, byte* characters, uint count)
    {
        byte* raw = (byte*)target;
        if (count > *(uint*)(raw + 20))
        {
            TidyString(target, true, 0u);
            *(IntPtr*)raw = Marshal.AllocHGlobal((int)count + 1);
            *(uint*)(raw + 20) = count;
        }
        byte* destino = Caracteres(raw);
        Buffer.MemoryCopy(characters, destino, count, count);
        *(uint*)(raw + 16) = count;
        destino[count] = 0;
    }
}
