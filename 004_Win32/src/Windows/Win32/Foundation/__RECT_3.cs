/*
 * Stores three RECT values inline and views them as a span over the fields, which relies on Item0
 * to Item2 lying next to each other.
 */
using System.Diagnostics.CodeAnalysis;

namespace Windows.Win32.Foundation;

public struct __RECT_3
{
    private const int SpanLength = 3;

    public RECT Item0;
    public RECT Item1;
    public RECT Item2;

    [UnscopedRef]
    public global::System.Span<global::Windows.Win32.Foundation.RECT> AsSpan() =>
        global::System.Runtime.InteropServices.MemoryMarshal.CreateSpan(ref Item0, 3);

    [UnscopedRef]
    public readonly global::System.ReadOnlySpan<global::Windows.Win32.Foundation.RECT> AsReadOnlySpan() =>
        global::System.Runtime.InteropServices.MemoryMarshal.CreateReadOnlySpan(in global::System.Runtime.CompilerServices.Unsafe.AsRef(in Item0), 3);

    public static implicit operator __RECT_3(global::System.ReadOnlySpan<global::Windows.Win32.Foundation.RECT> value)
    {
        __RECT_3 result;
        global::System.Runtime.CompilerServices.Unsafe.SkipInit(out result);

        value.CopyTo(result.AsSpan());

        int wrote = value.Length;
        // Zeroes the slots the input did not fill, since SkipInit left them unset: a one-element
        // span leaves Item1 and Item2 zero, and more than three makes CopyTo throw.
        result.AsSpan().Slice(wrote, 3 - wrote).Clear();

        return result;
    }

    public readonly int Length => 3;
}
