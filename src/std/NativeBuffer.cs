/*
 * Treats a 24-byte native string object as opaque and manages it through NativeModule calls:
 * CopyFrom clears the target and then assigns from the source, and Release tidies away its
 * storage.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [UnsafeValueType]
    [NativeCppClass]
    public struct NativeBuffer
    {
        [SpecialName]
        public static unsafe void CopyFrom(NativeBuffer* target, NativeBuffer* source)
        {
            // The ints at offsets 16 and 20 are zeroed before TidyString, so it sees cleared
            // fields rather than whatever bytes the target held.
            byte* raw = (byte*)target;
            *(int*)(raw + 16) = 0;
            *(int*)(raw + 20) = 0;
            NativeModule.TidyString(target, false, 0u);
            NativeModule.AssignString(target, source, 0u, uint.MaxValue);
        }

        [SpecialName]
        public static unsafe void Release(NativeBuffer* target)
        {
            NativeModule.TidyString(target, true, 0u);
        }
    }

    [NativeCppClass]
    internal struct NativeRecord
    {
        [SpecialName]
        public static unsafe void CopyNoOp(NativeRecord* target, NativeRecord* source)
        {
        }
    }
}
