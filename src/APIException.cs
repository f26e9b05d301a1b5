/*
 * Opaque 76-byte native value type with no managed fields; both copying and releasing are
 * delegated to NativeModule routines.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 76)]
[UnsafeValueType]
[NativeCppClass]
internal struct APIException
{
    [SpecialName]
    public static unsafe void CopyFrom(APIException* target, APIException* source)
    {
        NativeModule.CopyApiException(target, source);
    }

    [SpecialName]
    public static unsafe void Release(APIException* target)
    {
        NativeModule.ReleaseApiException(target);
    }
}
