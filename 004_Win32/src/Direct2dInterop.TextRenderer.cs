/*
 * Lets native DirectWrite code call into managed objects through COM vtables built with
 * ComWrappers. Each ABI_ method is an unmanaged entry point that takes a ComInterfaceDispatch
 * pointer and gets back the managed object behind it. It converts native arguments (int BOOLs,
 * pointer-plus-count arrays, raw COM interface pointers) into managed ones and calls the matching
 * managed interface method. It then returns 0 on success or a value converted from the exception.
 * Every entry point catches exceptions, so none escapes into native frames. The *Marshaller
 * classes pair an interface ID with the address of a static vtable field, and
 * [FixedAddressValueType] keeps that field at a stable address for Unsafe.AsPointer.
 */
using global::System;
using global::System.Diagnostics;
using global::System.Diagnostics.CodeAnalysis;
using global::System.Numerics;
using global::System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;
using global::System.Runtime.InteropServices.Marshalling;
using global::System.Threading;
using global::Windows.Win32.Foundation;
using global::Windows.Win32.Foundation.InteropServices;
using global::Windows.Win32.Graphics.Direct2D.Common;
using global::Windows.Win32.Graphics.DirectWrite;
using BOOL = global::Windows.Win32.Foundation.BOOL;
using ComInterfaceDispatch = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch;

#pragma warning disable
#nullable disable

/// <summary>Provides a managed implementation of the <see cref="OpaqueVtable"/> virtual method table.</summary>
[DynamicInterfaceCastableImplementation]
internal unsafe interface IOpaqueImplementation : IDWriteFontFileStream
{
    /// <summary>Represents the unmanaged virtual method table for this interface.</summary>
    [FixedAddressValueType]
    public static readonly OpaqueVtable Vtable;

    /// <summary>
    /// Native code can only call this through a function pointer, because UnmanagedCallersOnly
    /// forbids direct managed calls, and CallConvMemberFunction matches the member-call convention
    /// of a COM method. fragmentStart and fragmentContext go through as raw pointers, so the
    /// managed implementation writes its results straight into the caller's memory.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_ReadFileFragment(
        ComInterfaceDispatch* __this_native,
        void** fragmentStart,
        ulong fileOffset,
        ulong fragmentSize,
        void** fragmentContext)
    {
        // Starts at 0, but both the success branch and the catch branch assign it before the
        // return.
        int __retVal = default;
        // The try spans the whole call because a managed exception must not unwind out of an
        // UnmanagedCallersOnly method into native frames.
        try
        {
            // GetInstance finds the managed object that ComWrappers created this dispatch pointer
            // for and casts it to the interface whose method is being forwarded.
            ComInterfaceDispatch.GetInstance<IDWriteFontFileStream>(__this_native).ReadFileFragment(
                fragmentStart,
                fileOffset,
                fragmentSize,
                fragmentContext);
            // 0 is S_OK; the value is only set if the managed call returned without throwing.
            __retVal = 0;
        }
        catch (Exception __exception)
        {
            // Turns the exception into an HRESULT, so the native caller sees a failure code
            // instead of a crash.
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }

        return __retVal;
    }

    /// <summary>
    /// ReleaseFileFragment hands back the fragmentContext value that ReadFileFragment wrote
    /// earlier, so the implementation can free whatever it tied to that fragment.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_ReleaseFileFragment(ComInterfaceDispatch* __this_native, void* fragmentContext)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<IDWriteFontFileStream>(__this_native).ReleaseFileFragment(fragmentContext);
        }
        catch (Exception __exception)
        {
            // A void method has no slot to report failure, so the converted exception is discarded
            // and the native caller cannot tell the call failed.
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
        }
    }
}

/// <summary>Provides the interface ID and the managed <see cref="IDWriteFontFileLoaderVtable"/> virtual method table.</summary>
internal unsafe class FontFileStreamMarshaller : IIUnknownInterfaceType
{
    /// <summary>
    /// Unsafe.AsPointer on this static field gives a usable vtable address only because
    /// [FixedAddressValueType] stops the field from moving.
    /// </summary>
    public static void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in IDWriteFontFileLoaderCastable.Vtable);

    /// <summary>
    /// The interop layer pairs this ID with ManagedVirtualMethodTable, so a query for this ID is
    /// answered with the vtable above.
    /// </summary>
    public static Guid Iid { get; } = new Guid("727cad4e-d6af-4c9e-8a08-d695b11caa49");
}

/// <summary>Provides the interface ID and the managed <see cref="IDWriteFontFileVtable"/> virtual method table.</summary>
internal unsafe class FontFaceBaseMarshaller : IIUnknownInterfaceType
{
    /// <summary>
    /// Same pairing of ID and vtable address as the previous marshaller, for a different vtable
    /// field.
    /// </summary>
    public static void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in IDWriteFontFileCastable.Vtable);

    public static Guid Iid { get; } = new Guid("739d886a-cef5-47dc-8769-1a8b41bebbb0");
}

/// <summary>Provides the interface ID and the managed <see cref="FontFaceVtableType"/> virtual method table.</summary>
internal unsafe class FontFaceMarshaller : IIUnknownInterfaceType
{
    /// <summary>
    /// Points the COM wrapper at IFontFace.Vtable, whose slots are the ABI_ methods defined below.
    /// </summary>
    public static void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in IFontFace.Vtable);

    public static Guid Iid { get; } = new Guid("5f49804d-7024-4d43-bfa9-d25984f53849");
}

/// <summary>Provides a managed implementation of the <see cref="FontFaceVtableType"/> virtual method table.</summary>
[DynamicInterfaceCastableImplementation]
internal unsafe interface IFontFace : IDWriteFontFace
{
    /// <summary>Represents the unmanaged virtual method table for this interface.</summary>
    [FixedAddressValueType]
    public static readonly FontFaceVtableType Vtable;

    /// <summary>
    /// Returns the enum by value, so there is no HRESULT; on exception ExceptionAsDefaultMarshaller
    /// yields default(DWRITE_FONT_FACE_TYPE), which is the enum's zero value.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static DWRITE_FONT_FACE_TYPE ABI_GetType(ComInterfaceDispatch* __this_native)
    {
        DWRITE_FONT_FACE_TYPE __retVal = default;
        try
        {
            __retVal = ComInterfaceDispatch.GetInstance<IDWriteFontFace>(__this_native).GetType();
        }
        catch (Exception __exception)
        {
            __retVal = ExceptionAsDefaultMarshaller<DWRITE_FONT_FACE_TYPE>.ConvertToUnmanaged(__exception);
        }

        return __retVal;
    }

    /// <summary>
    /// The index comes back directly as the return value, with no out pointer.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static uint ABI_GetIndex(ComInterfaceDispatch* __this_native)
    {
        uint __retVal = default;
        try
        {
            __retVal = ComInterfaceDispatch.GetInstance<IDWriteFontFace>(__this_native).GetIndex();
        }
        catch (Exception __exception)
        {
            __retVal = ExceptionAsHResultMarshaller<uint>.ConvertToUnmanaged(__exception);
        }

        return __retVal;
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static DWRITE_FONT_SIMULATIONS ABI_GetSimulations(ComInterfaceDispatch* __this_native)
    {
        DWRITE_FONT_SIMULATIONS __retVal = default;
        try
        {
            __retVal = ComInterfaceDispatch.GetInstance<IDWriteFontFace>(__this_native).GetSimulations();
        }
        catch (Exception __exception)
        {
            __retVal = ExceptionAsDefaultMarshaller<DWRITE_FONT_SIMULATIONS>.ConvertToUnmanaged(__exception);
        }

        return __retVal;
    }

    /// <summary>
    /// BOOLMarshaller turns the managed BOOL into the native int form that a COM BOOL return
    /// expects.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_IsSymbolFont(ComInterfaceDispatch* __this_native)
    {
        int __retVal = default;
        try
        {
            __retVal = BOOLMarshaller.ConvertToUnmanaged(ComInterfaceDispatch.GetInstance<IDWriteFontFace>(__this_native).IsSymbolFont());
        }
        catch (Exception __exception)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }

        return __retVal;
    }

    /// <summary>
    /// fontFaceMetrics is passed through untouched, so the implementation fills the caller's struct
    /// in place.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_GetMetrics(ComInterfaceDispatch* __this_native, DWRITE_FONT_METRICS* fontFaceMetrics)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<IDWriteFontFace>(__this_native).GetMetrics(fontFaceMetrics);
        }
        catch (Exception __exception)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
        }
    }

    /// <summary>
    /// On exception the default marshaller returns 0, so a failed call looks like a face with no
    /// glyphs.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static ushort ABI_GetGlyphCount(ComInterfaceDispatch* __this_native)
    {
        ushort __retVal = default;
        try
        {
            __retVal = ComInterfaceDispatch.GetInstance<IDWriteFontFace>(__this_native).GetGlyphCount();
        }
        catch (Exception __exception)
        {
            __retVal = ExceptionAsDefaultMarshaller<ushort>.ConvertToUnmanaged(__exception);
        }

        return __retVal;
    }

    /// <summary>
    /// The native index array is copied into a managed ushort[] before the call. glyphMetrics stays
    /// a raw pointer that the implementation fills in place. The copy is one-way, so changes the
    /// implementation makes to glyphIndices never reach native memory.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_GetDesignGlyphMetrics(
        ComInterfaceDispatch* __this_native,
        ushort* __glyphIndices_native,
        uint glyphCount,
        DWRITE_GLYPH_METRICS* glyphMetrics,
        int __isSideways_native)
    {
        ushort[] glyphIndices = default;
        BOOL isSideways = default;
        int __retVal = default;
        int __managedGlyphIndices__numElements = default;
        try
        {
            // Unmarshal - Convert native data to managed data.
            isSideways = BOOLMarshaller.ConvertToManaged(__isSideways_native);
            // checked rejects counts above int.MaxValue; for example 3,000,000,000 throws
            // OverflowException, which the catch turns into an HRESULT instead of producing a
            // negative array length.
            __managedGlyphIndices__numElements = checked((int)glyphCount);
            // Allocates a managed ushort[] sized to the element count found above.
            glyphIndices = ArrayMarshaller<ushort, ushort>.AllocateContainerForManagedElements(__glyphIndices_native, __managedGlyphIndices__numElements);
            // Copies all glyphCount native ushorts into the new array.
            ArrayMarshaller<ushort, ushort>.GetUnmanagedValuesSource(__glyphIndices_native, __managedGlyphIndices__numElements).CopyTo(ArrayMarshaller<ushort, ushort>.GetManagedValuesDestination(glyphIndices));

            // glyphCount is forwarded unchanged next to the array, so the implementation gets both
            // the copied indices and the original count.
            ComInterfaceDispatch.GetInstance<IDWriteFontFace>(__this_native).GetDesignGlyphMetrics(glyphIndices, glyphCount, glyphMetrics, isSideways);
            __retVal = 0;
        }
        catch (Exception __exception)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }

        return __retVal;
    }

    /// <summary>
    /// Both directions: codePoints are copied into a managed uint[], the implementation fills a
    /// managed ushort[] of the same length, and that result is copied back into the native
    /// glyphIndices buffer.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_GetGlyphIndices(ComInterfaceDispatch* __this_native, uint* __codePoints_native, uint codePointCount, ushort* __glyphIndices_native)
    {
        uint[] codePoints = default;
        ushort[] glyphIndices = default;
        int __retVal = default;
        int __glyphIndices_native__numElements = default;
        int __managedCodePoints__numElements = default;
        try
        {
            // Unmarshal - Convert native data to managed data.
            System.Span<ushort> __glyphIndices_native__managedSpan = ArrayMarshaller<ushort, ushort>.GetManagedValuesDestination(glyphIndices);
            __glyphIndices_native__managedSpan.Clear();
            // Both element counts come from codePointCount because each code point maps to exactly
            // one glyph index; with 3 code points, 3 uints are read and 3 ushorts are written
            // back.
            __glyphIndices_native__numElements = checked((int)codePointCount);
            // Makes the managed array that the implementation fills.
            glyphIndices = ArrayMarshaller<ushort, ushort>.AllocateContainerForManagedElements(__glyphIndices_native, __glyphIndices_native__numElements);
            __managedCodePoints__numElements = checked((int)codePointCount);
            codePoints = ArrayMarshaller<uint, uint>.AllocateContainerForManagedElements(__codePoints_native, __managedCodePoints__numElements);
            // Copies the native code points into the managed array before the call.
            ArrayMarshaller<uint, uint>.GetUnmanagedValuesSource(__codePoints_native, __managedCodePoints__numElements).CopyTo(ArrayMarshaller<uint, uint>.GetManagedValuesDestination(codePoints));

            ComInterfaceDispatch.GetInstance<IDWriteFontFace>(__this_native).GetGlyphIndices(codePoints, codePointCount, glyphIndices);
            __retVal = 0;
            // Takes a span over the filled array. These steps run only after a successful call, so
            // if GetGlyphIndices throws, the native output buffer is left as it was.
            __glyphIndices_native__managedSpan = ArrayMarshaller<ushort, ushort>.GetManagedValuesDestination(glyphIndices);
            // Writes every result back: the destination is a span over the native buffer covering
            // the same number of elements.
            __glyphIndices_native__managedSpan.CopyTo(MemoryMarshal.CreateSpan(ref MemoryMarshal.GetReference(ArrayMarshaller<ushort, ushort>.GetUnmanagedValuesSource(__glyphIndices_native, __glyphIndices_native__numElements)), ArrayMarshaller<ushort, ushort>.GetUnmanagedValuesSource(__glyphIndices_native, __glyphIndices_native__numElements).Length));
        }
        catch (Exception __exception)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }

        return __retVal;
    }

    /// <summary>
    /// Same pattern as ReleaseFileFragment: the tableContext is handed back to the implementation,
    /// and any failure is swallowed.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static void ABI_ReleaseFontTable(ComInterfaceDispatch* __this_native, void* tableContext)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<IDWriteFontFace>(__this_native).ReleaseFontTable(tableContext);
        }
        catch (Exception __exception)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
        }
    }

    /// <summary>
    /// Converts the raw geometrySink COM pointer into a managed interface so the implementation can
    /// call the sink's methods to emit the outline. glyphAdvances and glyphOffsets stay raw
    /// pointers read directly from native memory.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_GetGlyphRunOutline(
        ComInterfaceDispatch* __this_native,
        float emSize,
        ushort* __glyphIndices_native,
        float* glyphAdvances,
        DWRITE_GLYPH_OFFSET* glyphOffsets,
        uint glyphCount,
        int __isSideways_native,
        int __isRightToLeft_native,
        void* __geometrySink_native)
    {
        ushort[] glyphIndices = default;
        BOOL isSideways = default;
        BOOL isRightToLeft = default;
        ID2D1SimplifiedGeometrySink geometrySink = default;
        int __retVal = default;
        int __managedGlyphIndices__numElements = default;
        try
        {
            // Unmarshal - Convert native data to managed data.
            geometrySink = ComInterfaceMarshaller<ID2D1SimplifiedGeometrySink>.ConvertToManaged(__geometrySink_native);
            // The native int is turned into the managed BOOL wrapper type, which is what the
            // managed signature takes.
            isRightToLeft = BOOLMarshaller.ConvertToManaged(__isRightToLeft_native);
            isSideways = BOOLMarshaller.ConvertToManaged(__isSideways_native);
            // Same overflow guard as in GetDesignGlyphMetrics: a count that does not fit in int
            // becomes an HRESULT failure.
            __managedGlyphIndices__numElements = checked((int)glyphCount);
            glyphIndices = ArrayMarshaller<ushort, ushort>.AllocateContainerForManagedElements(__glyphIndices_native, __managedGlyphIndices__numElements);
            ArrayMarshaller<ushort, ushort>.GetUnmanagedValuesSource(__glyphIndices_native, __managedGlyphIndices__numElements).CopyTo(ArrayMarshaller<ushort, ushort>.GetManagedValuesDestination(glyphIndices));

            // Apart from the copied glyphIndices, the arguments reach the implementation as
            // received or as converted above.
            ComInterfaceDispatch.GetInstance<IDWriteFontFace>(__this_native).GetGlyphRunOutline(
                emSize,
                glyphIndices,
                glyphAdvances,
                glyphOffsets,
                glyphCount,
                isSideways,
                isRightToLeft,
                geometrySink);
            __retVal = 0;
        }
        catch (Exception __exception)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }

        return __retVal;
    }

    /// <summary>
    /// renderingParams is wrapped as a managed IDWriteRenderingParams. renderingMode is an out
    /// pointer that the implementation writes through.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_GetRecommendedRenderingMode(
        ComInterfaceDispatch* __this_native,
        float emSize,
        float pixelsPerDip,
        DWRITE_MEASURING_MODE measuringMode,
        void* __renderingParams_native,
        DWRITE_RENDERING_MODE* renderingMode)
    {
        IDWriteRenderingParams renderingParams = default;
        int __retVal = default;
        try
        {
            // Unmarshal - Convert native data to managed data.
            renderingParams = ComInterfaceMarshaller<IDWriteRenderingParams>.ConvertToManaged(__renderingParams_native);

            ComInterfaceDispatch.GetInstance<IDWriteFontFace>(__this_native).GetRecommendedRenderingMode(
                emSize,
                pixelsPerDip,
                measuringMode,
                renderingParams,
                renderingMode);
            __retVal = 0;
        }
        catch (Exception __exception)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }

        return __retVal;
    }

    /// <summary>
    /// Every argument is a scalar or a raw pointer, so nothing needs converting before the
    /// forwarded call.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_GetGdiCompatibleMetrics(
        ComInterfaceDispatch* __this_native,
        float emSize,
        float pixelsPerDip,
        DWRITE_MATRIX* transform,
        DWRITE_FONT_METRICS* fontFaceMetrics)
    {
        int __retVal = default;
        try
        {
            ComInterfaceDispatch.GetInstance<IDWriteFontFace>(__this_native).GetGdiCompatibleMetrics(
                emSize,
                pixelsPerDip,
                transform,
                fontFaceMetrics);
            __retVal = 0;
        }
        catch (Exception __exception)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }

        return __retVal;
    }

    /// <summary>
    /// Uses the same one-way copy of glyphIndices and the same overflow guard as
    /// GetDesignGlyphMetrics, plus an extra BOOL for useGdiNatural.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_GetGdiCompatibleGlyphMetrics(
        ComInterfaceDispatch* __this_native,
        float emSize,
        float pixelsPerDip,
        DWRITE_MATRIX* transform,
        int __useGdiNatural_native,
        ushort* __glyphIndices_native,
        uint glyphCount,
        DWRITE_GLYPH_METRICS* glyphMetrics,
        int __isSideways_native)
    {
        BOOL useGdiNatural = default;
        ushort[] glyphIndices = default;
        BOOL isSideways = default;
        int __retVal = default;
        int __managedGlyphIndices__numElements = default;
        try
        {
            // Unmarshal - Convert native data to managed data.
            isSideways = BOOLMarshaller.ConvertToManaged(__isSideways_native);
            __managedGlyphIndices__numElements = checked((int)glyphCount);
            glyphIndices = ArrayMarshaller<ushort, ushort>.AllocateContainerForManagedElements(__glyphIndices_native, __managedGlyphIndices__numElements);
            ArrayMarshaller<ushort, ushort>.GetUnmanagedValuesSource(__glyphIndices_native, __managedGlyphIndices__numElements).CopyTo(ArrayMarshaller<ushort, ushort>.GetManagedValuesDestination(glyphIndices));
            // The conversions do not depend on each other, so converting useGdiNatural after the
            // array copy has no effect on the result.
            useGdiNatural = BOOLMarshaller.ConvertToManaged(__useGdiNatural_native);

            // transform and glyphMetrics go through as raw pointers; only glyphIndices and the two
            // BOOLs were converted.
            ComInterfaceDispatch.GetInstance<IDWriteFontFace>(__this_native).GetGdiCompatibleGlyphMetrics(
                emSize,
                pixelsPerDip,
                transform,
                useGdiNatural,
                glyphIndices,
                glyphCount,
                glyphMetrics,
                isSideways);
            __retVal = 0;
        }
        catch (Exception __exception)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }

        return __retVal;
    }
}

/// <summary>Provides the interface ID and the managed <see cref="TextRendererVtableType"/> virtual method table.</summary>
internal unsafe class TextRendererMarshaller : IIUnknownInterfaceType
{
    /// <summary>
    /// Exposes ITextRendererCallbacks.Vtable, whose slots are the ABI_Draw* entry points below.
    /// </summary>
    public static void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ITextRendererCallbacks.Vtable);

    public static Guid Iid { get; } = new Guid("ef8a8135-5cc6-45fe-8825-c5a0724eb819");
}

/// <summary>
/// Provides a managed implementation of the <see cref="TextRendererVtableType"/> virtual method table,
/// with IDWritePixelSnapping methods that are never reached through this interface.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal unsafe interface ITextRendererCallbacks : IDWriteTextRenderer, IDWritePixelSnapping
{
    /// <summary>Represents the unmanaged virtual method table for this interface.</summary>
    [FixedAddressValueType]
    public static readonly TextRendererVtableType Vtable;

    /// <summary>
    /// Throws if called; no ABI_ method in this interface forwards to it.
    /// </summary>
    unsafe void IDWritePixelSnapping.IsPixelSnappingDisabled(void* clientDrawingContext, Windows.Win32.Foundation.BOOL* isDisabled) => throw new UnreachableException();

    /// <summary>
    /// Also throws if called, the same as IsPixelSnappingDisabled.
    /// </summary>
    unsafe void IDWritePixelSnapping.GetCurrentTransform(void* clientDrawingContext, Windows.Win32.Graphics.DirectWrite.DWRITE_MATRIX* transform) => throw new UnreachableException();

    /// <summary>
    /// Also throws if called; pixelsPerDip is never assigned.
    /// </summary>
    unsafe void IDWritePixelSnapping.GetPixelsPerDip(void* clientDrawingContext, out float pixelsPerDip) => throw new UnreachableException();

    /// <summary>
    /// clientDrawingContext is passed through as the raw void* it arrived as. clientDrawingEffect
    /// is a COM pointer wrapped as a managed object so the implementation can inspect it.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_DrawUnderline(
        ComInterfaceDispatch* __this_native,
        void* clientDrawingContext,
        float baselineOriginX,
        float baselineOriginY,
        Windows.Win32.Graphics.DirectWrite.DWRITE_UNDERLINE* underline,
        void* __clientDrawingEffect_native)
    {
        object clientDrawingEffect = default;
        int __retVal = default;
        try
        {
            // Unmarshal - Convert native data to managed data.
            clientDrawingEffect = ComInterfaceMarshaller<object>.ConvertToManaged(__clientDrawingEffect_native);

            // underline goes through as a pointer to the native struct, so the implementation
            // reads it directly.
            ComInterfaceDispatch.GetInstance<IDWriteTextRenderer>(__this_native).DrawUnderline(
                clientDrawingContext,
                baselineOriginX,
                baselineOriginY,
                underline,
                clientDrawingEffect);
            __retVal = 0;
        }
        catch (Exception __exception)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }

        return __retVal;
    }

    /// <summary>
    /// Same conversions as DrawUnderline, carrying a DWRITE_STRIKETHROUGH pointer in place of the
    /// underline struct.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_DrawStrikethrough(
        ComInterfaceDispatch* __this_native,
        void* clientDrawingContext,
        float baselineOriginX,
        float baselineOriginY,
        Windows.Win32.Graphics.DirectWrite.DWRITE_STRIKETHROUGH* strikethrough,
        void* __clientDrawingEffect_native)
    {
        object clientDrawingEffect = default;
        int __retVal = default;
        try
        {
            // Unmarshal - Convert native data to managed data.
            clientDrawingEffect = ComInterfaceMarshaller<object>.ConvertToManaged(__clientDrawingEffect_native);

            ComInterfaceDispatch.GetInstance<IDWriteTextRenderer>(__this_native).DrawStrikethrough(
                clientDrawingContext,
                baselineOriginX,
                baselineOriginY,
                strikethrough,
                clientDrawingEffect);
            __retVal = 0;
        }
        catch (Exception __exception)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }

        return __retVal;
    }

    /// <summary>
    /// Converts four arguments before the call: the drawing effect and inline object become managed
    /// COM wrappers, and the two int flags become BOOL.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_DrawInlineObject(
        ComInterfaceDispatch* __this_native,
        void* clientDrawingContext,
        float originX,
        float originY,
        void* __inlineObject_native,
        int __isSideways_native,
        int __isRightToLeft_native,
        void* __clientDrawingEffect_native)
    {
        IDWriteInlineObject inlineObject = default;
        BOOL isSideways = default;
        BOOL isRightToLeft = default;
        object clientDrawingEffect = default;
        int __retVal = default;
        try
        {
            // Unmarshal - Convert native data to managed data.
            clientDrawingEffect = ComInterfaceMarshaller<object>.ConvertToManaged(__clientDrawingEffect_native);
            isRightToLeft = BOOLMarshaller.ConvertToManaged(__isRightToLeft_native);
            isSideways = BOOLMarshaller.ConvertToManaged(__isSideways_native);
            // The inline object is wrapped so the implementation can call its methods, for example
            // to draw it at originX and originY.
            inlineObject = ComInterfaceMarshaller<IDWriteInlineObject>.ConvertToManaged(__inlineObject_native);

            // clientDrawingContext is the only pointer passed through raw; the implementation gets
            // back whatever context the native caller supplied.
            ComInterfaceDispatch.GetInstance<IDWriteTextRenderer>(__this_native).DrawInlineObject(
                clientDrawingContext,
                originX,
                originY,
                inlineObject,
                isSideways,
                isRightToLeft,
                clientDrawingEffect);
            __retVal = 0;
        }
        catch (Exception __exception)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }

        return __retVal;
    }
}

/// <summary>Provides the interface ID and the managed <see cref="InlineObjectVtable"/> virtual method table.</summary>
internal unsafe class TextRendererSinkMarshaller : IIUnknownInterfaceType
{
    /// <summary>
    /// Exposes IInlineObjectCallbacks.Vtable for COM objects created with this ID.
    /// </summary>
    public static void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in IInlineObjectCallbacks.Vtable);

    /// <summary>
    /// The interop layer pairs this ID with the vtable address above.
    /// </summary>
    public static Guid Iid { get; } = new Guid("8339fde3-106f-47ab-8373-1c6295eb10b3");
}
