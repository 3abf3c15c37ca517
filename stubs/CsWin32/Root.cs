// Stand-in for the helper types that the Microsoft.Windows.CsWin32 source generator writes into
// namespace Windows.Win32 for part 004's declarations: the SafeHandle classes its friendly
// overloads return (each releases its handle through the matching PInvoke function), the
// fixed-size inline arrays of generated structs, and VariableLengthInlineArray<T> for structs that
// end in a variable-length array.
using System;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;

namespace Windows.Win32
{
    /// <summary>Owns a BSTR and frees it with SysFreeString.</summary>
    public class SysFreeStringSafeHandle : SafeHandle
    {
        public SysFreeStringSafeHandle() : base(IntPtr.Zero, true)
        {
        }

        public SysFreeStringSafeHandle(IntPtr preexistingHandle, bool ownsHandle = true) : base(IntPtr.Zero, ownsHandle)
        {
            SetHandle(preexistingHandle);
        }

        public override bool IsInvalid => handle == IntPtr.Zero;

        protected override bool ReleaseHandle()
        {
            PInvoke.SysFreeString((BSTR)handle);
            return true;
        }
    }

    /// <summary>Owns a menu handle and destroys it with DestroyMenu.</summary>
    public class DestroyMenuSafeHandle : SafeHandle
    {
        public DestroyMenuSafeHandle() : base(IntPtr.Zero, true)
        {
        }

        public DestroyMenuSafeHandle(IntPtr preexistingHandle, bool ownsHandle = true) : base(IntPtr.Zero, ownsHandle)
        {
            SetHandle(preexistingHandle);
        }

        public override bool IsInvalid => handle == IntPtr.Zero;

        protected override bool ReleaseHandle() => PInvoke.DestroyMenu((UI.WindowsAndMessaging.HMENU)handle);
    }

    /// <summary>Owns a GDI object and deletes it with DeleteObject.</summary>
    public class DeleteObjectSafeHandle : SafeHandle
    {
        public DeleteObjectSafeHandle() : base(IntPtr.Zero, true)
        {
        }

        public DeleteObjectSafeHandle(IntPtr preexistingHandle, bool ownsHandle = true) : base(IntPtr.Zero, ownsHandle)
        {
            SetHandle(preexistingHandle);
        }

        public override bool IsInvalid => handle == IntPtr.Zero;

        protected override bool ReleaseHandle() => PInvoke.DeleteObject((Graphics.Gdi.HGDIOBJ)handle);
    }

    public unsafe struct __float_6
    {
        public fixed float Value[6];
    }

    public unsafe struct __char_14
    {
        public fixed char Value[14];
    }

    public unsafe struct __char_260
    {
        public fixed char Value[260];
    }

    /// <summary>The first element of a trailing array whose length the native side sets.</summary>
    public struct VariableLengthInlineArray<T>
        where T : unmanaged
    {
        public T e0;
    }

    /// <summary>
    /// Marshal.InitHandle of .NET 5+, which net48 and the Polyfill package lack: stores the raw
    /// handle in the SafeHandle (SafeHandle.SetHandle).
    /// </summary>
    public static class MarshalInitHandlePolyfill
    {
        private static readonly global::System.Reflection.MethodInfo SetHandle =
            typeof(SafeHandle).GetMethod("SetHandle", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic)!;

        extension(Marshal)
        {
            public static void InitHandle(SafeHandle safeHandle, IntPtr handle) => SetHandle.Invoke(safeHandle, new object[] { handle });
        }
    }
}

namespace Windows.Win32.System.Variant
{
    /// <summary>The VARIANT type tags (the ones the code names).</summary>
    public enum VARENUM : ushort
    {
        VT_EMPTY = 0,
        VT_NULL = 1,
        VT_I4 = 3,
        VT_BSTR = 8,
        VT_BOOL = 11,
        VT_UNKNOWN = 13,
        VT_LPWSTR = 31,
    }
}

namespace Windows.Win32.System.Com
{
    /// <summary>The SAFEARRAY feature flags (the struct's fFeatures).</summary>
    [Flags]
    public enum ADVANCED_FEATURE_FLAGS : ushort
    {
        FADF_AUTO = 0x1,
        FADF_STATIC = 0x2,
        FADF_EMBEDDED = 0x4,
        FADF_FIXEDSIZE = 0x10,
        FADF_RECORD = 0x20,
        FADF_HAVEIID = 0x40,
        FADF_HAVEVARTYPE = 0x80,
        FADF_BSTR = 0x100,
        FADF_UNKNOWN = 0x200,
        FADF_DISPATCH = 0x400,
        FADF_VARIANT = 0x800,
    }
}

namespace Windows.Win32.System.Com.StructuredStorage
{
    /// <summary>
    /// A PROPVARIANT: the type tag and the value that follows it, here only the string form the
    /// code sets (part 004's own PROPVARIANT is the .NET 7+ ComWrappers view and is left out).
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 24)]
    public unsafe struct PROPVARIANT
    {
        [FieldOffset(0)]
        public Windows.Win32.System.Variant.VARENUM vt;

        /// <summary>The value of a VT_LPWSTR variant (freed by PropVariantClear with CoTaskMemFree).</summary>
        [FieldOffset(8)]
        public char* pwszVal;
    }
}
