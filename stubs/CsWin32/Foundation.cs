// Stand-in for the base types that the Microsoft.Windows.CsWin32 source generator writes into
// namespace Windows.Win32.Foundation (no package registry serves the generator here): HRESULT,
// BOOL, RECT and WIN32_ERROR as small plain structs with the members the code calls. They only
// carry values; the Windows calls they travel through cannot run on Mono.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Windows.Win32.Foundation
{
    /// <summary>A COM/Win32 result code: negative values are failures.</summary>
    [DebuggerDisplay("{Value}")]
    public readonly partial struct HRESULT : IEquatable<HRESULT>
    {
        public readonly int Value;

        public HRESULT(int value) => Value = value;

        public static readonly HRESULT S_OK = new HRESULT(0);

        public bool Succeeded => Value >= 0;

        public bool Failed => Value < 0;

        /// <summary>Throws the exception that matches a failure code; returns the code otherwise.</summary>
        public HRESULT ThrowOnFailure(IntPtr errorInfo = default)
        {
            Marshal.ThrowExceptionForHR(Value, errorInfo);
            return this;
        }

        public static implicit operator int(HRESULT value) => value.Value;

        public static explicit operator HRESULT(int value) => new HRESULT(value);

        public static bool operator ==(HRESULT left, HRESULT right) => left.Value == right.Value;

        public static bool operator !=(HRESULT left, HRESULT right) => !(left == right);

        public bool Equals(HRESULT other) => Value == other.Value;

        public override bool Equals(object? obj) => obj is HRESULT other && Equals(other);

        public override int GetHashCode() => Value;

        public override string ToString() => string.Format("0x{0:X8}", Value);
    }

    /// <summary>The 32-bit Win32 boolean: zero is false, anything else true.</summary>
    [DebuggerDisplay("{Value}")]
    public readonly partial struct BOOL : IEquatable<BOOL>
    {
        public readonly int Value;

        public BOOL(int value) => Value = value;

        public BOOL(bool value) => Value = value ? 1 : 0;

        public static implicit operator bool(BOOL value) => value.Value != 0;

        public static implicit operator BOOL(bool value) => new BOOL(value);

        public static explicit operator BOOL(int value) => new BOOL(value);

        public static bool operator ==(BOOL left, BOOL right) => left.Value == right.Value;

        public static bool operator !=(BOOL left, BOOL right) => !(left == right);

        public bool Equals(BOOL other) => Value == other.Value;

        public override bool Equals(object? obj) => obj is BOOL other && Equals(other);

        public override int GetHashCode() => Value;
    }

    /// <summary>A rectangle by its edges (right and bottom exclusive).</summary>
    public partial struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;

        public RECT(int left, int top, int right, int bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }

        public RECT(Rectangle value) : this(value.Left, value.Top, value.Right, value.Bottom)
        {
        }

        public readonly int X => left;

        public readonly int Y => top;

        public readonly int Width => right - left;

        public readonly int Height => bottom - top;

        public readonly bool IsEmpty => left == 0 && top == 0 && right == 0 && bottom == 0;

        public static RECT FromXYWH(int x, int y, int width, int height) => new RECT(x, y, x + width, y + height);

        public static implicit operator Rectangle(RECT value) => Rectangle.FromLTRB(value.left, value.top, value.right, value.bottom);

        public static implicit operator RECT(Rectangle value) => new RECT(value);
    }

    /// <summary>Win32 error codes (the ones the code names).</summary>
    public enum WIN32_ERROR : uint
    {
        NO_ERROR = 0,
        ERROR_SUCCESS = 0,
        ERROR_MORE_DATA = 234,
        ERROR_NOT_CONNECTED = 2250,
    }
}
