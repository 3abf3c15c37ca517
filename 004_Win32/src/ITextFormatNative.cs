/*
 * Exposes a managed IDWriteTextFormat implementation to native DirectWrite callers as a COM
 * object. Each static ABI_ method is a native entry point. It recovers the managed object behind
 * the COM dispatch pointer, forwards the call to the matching interface method, and catches every
 * exception so that none crosses into native code. Setters and the name-copying getters return 0
 * (S_OK) or the exception's HRESULT. Value getters return the value, or a fallback chosen per
 * return type when the call throws. TextFormatMarshaller supplies ComWrappers with an interface ID
 * and the address of a fixed-address static vtable.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Foundation;
using Windows.Win32.Foundation.InteropServices;
using Windows.Win32.Graphics.DirectWrite;
using static System.Runtime.InteropServices.ComWrappers;

/// <summary>
/// Marks this interface as the implementation used when an IDynamicInterfaceCastable object is cast
/// to it at run time. Its static members are the native-callable entry points for the text format
/// interface.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal unsafe interface ITextFormatNative : IDWriteTextFormat
{
	/// <summary>
	/// FixedAddressValueType keeps this static struct at one address for the life of the process,
	/// so a raw pointer to it, as taken with Unsafe.AsPointer, stays valid when handed to native
	/// code.
	/// </summary>
	[FixedAddressValueType]
	public static readonly TextFormatVtable Vtable;

	/// <summary>
	/// UnmanagedCallersOnly lets native code call this through a function pointer with the
	/// member-function calling convention, but it cannot be called from managed code. An exception
	/// escaping such a method ends the process, which is why the body is wrapped in try/catch.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static int ABI_SetTextAlignment(ComInterfaceDispatch* __this_native, DWRITE_TEXT_ALIGNMENT textAlignment)
	{
		int __result;
		try
		{
			// Maps the dispatch pointer that ComWrappers gave native code back to the managed
			// object that implements the interface.
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__this.SetTextAlignment(textAlignment);
			// Zero is S_OK, the HRESULT that tells the native caller the call succeeded.
			__result = 0;
		}
		catch (global::System.Exception __exception__)
		{
			// Returns the exception's HResult, so the native caller sees a failure code instead of
			// an unwinding exception.
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static int ABI_SetParagraphAlignment(ComInterfaceDispatch* __this_native, DWRITE_PARAGRAPH_ALIGNMENT paragraphAlignment)
	{
		int __result;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__this.SetParagraphAlignment(paragraphAlignment);
			__result = 0;
		}
		catch (global::System.Exception __exception__)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static int ABI_SetWordWrapping(ComInterfaceDispatch* __this_native, DWRITE_WORD_WRAPPING wordWrapping)
	{
		int __result;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__this.SetWordWrapping(wordWrapping);
			__result = 0;
		}
		catch (global::System.Exception __exception__)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static int ABI_SetReadingDirection(ComInterfaceDispatch* __this_native, DWRITE_READING_DIRECTION readingDirection)
	{
		int __result;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__this.SetReadingDirection(readingDirection);
			__result = 0;
		}
		catch (global::System.Exception __exception__)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static int ABI_SetFlowDirection(ComInterfaceDispatch* __this_native, DWRITE_FLOW_DIRECTION flowDirection)
	{
		int __result;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__this.SetFlowDirection(flowDirection);
			__result = 0;
		}
		catch (global::System.Exception __exception__)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static int ABI_SetIncrementalTabStop(ComInterfaceDispatch* __this_native, float incrementalTabStop)
	{
		int __result;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__this.SetIncrementalTabStop(incrementalTabStop);
			__result = 0;
		}
		catch (global::System.Exception __exception__)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	/// <summary>
	/// trimmingOptions is a raw struct pointer passed through unchanged. The trimming sign arrives
	/// as a native COM pointer and must be wrapped before the managed method can use it.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static int ABI_SetTrimming(ComInterfaceDispatch* __this_native, DWRITE_TRIMMING* trimmingOptions, void* __trimmingSign_native)
	{
		IDWriteInlineObject __trimmingSign_managed = default;
		int __result;
		try
		{
			// The conversion sits inside the try, so a failure while wrapping the trimming sign is
			// also reported as an HRESULT.
			__trimmingSign_managed = ComInterfaceMarshaller<IDWriteInlineObject>.ConvertToManaged(__trimmingSign_native);
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__this.SetTrimming(trimmingOptions, __trimmingSign_managed);
			__result = 0;
		}
		catch (global::System.Exception __exception__)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	/// <summary>
	/// All three values are forwarded unchanged; any check on their ranges is left to the managed
	/// implementation.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static int ABI_SetLineSpacing(ComInterfaceDispatch* __this_native, DWRITE_LINE_SPACING_METHOD lineSpacingMethod, float lineSpacing, float baseline)
	{
		int __result;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__this.SetLineSpacing(lineSpacingMethod, lineSpacing, baseline);
			__result = 0;
		}
		catch (global::System.Exception __exception__)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	/// <summary>
	/// Getters return the value itself instead of an HRESULT, so a failure can only be reported
	/// through a fallback value. The initializer below is never what gets returned, because both
	/// the try and the catch assign the result.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static DWRITE_TEXT_ALIGNMENT ABI_GetTextAlignment(ComInterfaceDispatch* __this_native)
	{
		DWRITE_TEXT_ALIGNMENT __result = DWRITE_TEXT_ALIGNMENT.DWRITE_TEXT_ALIGNMENT_LEADING;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__result = __this.GetTextAlignment();
		}
		catch (global::System.Exception __exception__)
		{
			// On exception this returns default(DWRITE_TEXT_ALIGNMENT), the enum's zero value.
			__result = ExceptionAsDefaultMarshaller<DWRITE_TEXT_ALIGNMENT>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static DWRITE_PARAGRAPH_ALIGNMENT ABI_GetParagraphAlignment(ComInterfaceDispatch* __this_native)
	{
		DWRITE_PARAGRAPH_ALIGNMENT __result = DWRITE_PARAGRAPH_ALIGNMENT.DWRITE_PARAGRAPH_ALIGNMENT_NEAR;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__result = __this.GetParagraphAlignment();
		}
		catch (global::System.Exception __exception__)
		{
			__result = ExceptionAsDefaultMarshaller<DWRITE_PARAGRAPH_ALIGNMENT>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static DWRITE_WORD_WRAPPING ABI_GetWordWrapping(ComInterfaceDispatch* __this_native)
	{
		DWRITE_WORD_WRAPPING __result = DWRITE_WORD_WRAPPING.DWRITE_WORD_WRAPPING_WRAP;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__result = __this.GetWordWrapping();
		}
		catch (global::System.Exception __exception__)
		{
			__result = ExceptionAsDefaultMarshaller<DWRITE_WORD_WRAPPING>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static DWRITE_READING_DIRECTION ABI_GetReadingDirection(ComInterfaceDispatch* __this_native)
	{
		DWRITE_READING_DIRECTION __result = DWRITE_READING_DIRECTION.DWRITE_READING_DIRECTION_LEFT_TO_RIGHT;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__result = __this.GetReadingDirection();
		}
		catch (global::System.Exception __exception__)
		{
			__result = ExceptionAsDefaultMarshaller<DWRITE_READING_DIRECTION>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static DWRITE_FLOW_DIRECTION ABI_GetFlowDirection(ComInterfaceDispatch* __this_native)
	{
		DWRITE_FLOW_DIRECTION __result = DWRITE_FLOW_DIRECTION.DWRITE_FLOW_DIRECTION_TOP_TO_BOTTOM;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__result = __this.GetFlowDirection();
		}
		catch (global::System.Exception __exception__)
		{
			__result = ExceptionAsDefaultMarshaller<DWRITE_FLOW_DIRECTION>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	/// <summary>
	/// A float getter signals failure by returning NaN. A caller can detect it only by comparing
	/// the result with itself.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static float ABI_GetIncrementalTabStop(ComInterfaceDispatch* __this_native)
	{
		float __result = default;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__result = __this.GetIncrementalTabStop();
		}
		catch (global::System.Exception __exception__)
		{
			// NaN is used here because zero or any other finite value could be a real tab stop.
			__result = ExceptionAsNaNMarshaller<float>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	/// <summary>
	/// The length is returned directly, with no separate status.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static uint ABI_GetFontFamilyNameLength(ComInterfaceDispatch* __this_native)
	{
		uint __result = default;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__result = __this.GetFontFamilyNameLength();
		}
		catch (global::System.Exception __exception__)
		{
			// On exception the HRESULT's bit pattern is returned as a uint. For example, an
			// HResult of -2147467259 comes back as the length 2147500037.
			__result = ExceptionAsHResultMarshaller<uint>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	/// <summary>
	/// Converts the caller's character buffer pointer to a PWSTR and passes it to the managed
	/// method together with nameSize. The managed method is expected to write the name into the
	/// caller's memory.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static int ABI_GetFontFamilyName(ComInterfaceDispatch* __this_native, char* __fontFamilyName_native, uint nameSize)
	{
		PWSTR __fontFamilyName_managed = default;
		int __result;
		try
		{
			__fontFamilyName_managed = PWSTRMarshaller.ConvertToManaged(__fontFamilyName_native);
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__this.GetFontFamilyName(__fontFamilyName_managed, nameSize);
			__result = 0;
		}
		catch (global::System.Exception __exception__)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static DWRITE_FONT_WEIGHT ABI_GetFontWeight(ComInterfaceDispatch* __this_native)
	{
		// DWRITE_FONT_WEIGHT is initialized from the literal 0. As in the other getters, this
		// value is overwritten on both the success and the failure paths.
		DWRITE_FONT_WEIGHT __result = 0;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__result = __this.GetFontWeight();
		}
		catch (global::System.Exception __exception__)
		{
			__result = ExceptionAsDefaultMarshaller<DWRITE_FONT_WEIGHT>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static DWRITE_FONT_STYLE ABI_GetFontStyle(ComInterfaceDispatch* __this_native)
	{
		DWRITE_FONT_STYLE __result = DWRITE_FONT_STYLE.DWRITE_FONT_STYLE_NORMAL;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__result = __this.GetFontStyle();
		}
		catch (global::System.Exception __exception__)
		{
			__result = ExceptionAsDefaultMarshaller<DWRITE_FONT_STYLE>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static DWRITE_FONT_STRETCH ABI_GetFontStretch(ComInterfaceDispatch* __this_native)
	{
		DWRITE_FONT_STRETCH __result = DWRITE_FONT_STRETCH.DWRITE_FONT_STRETCH_UNDEFINED;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__result = __this.GetFontStretch();
		}
		catch (global::System.Exception __exception__)
		{
			__result = ExceptionAsDefaultMarshaller<DWRITE_FONT_STRETCH>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static float ABI_GetFontSize(ComInterfaceDispatch* __this_native)
	{
		float __result = default;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__result = __this.GetFontSize();
		}
		catch (global::System.Exception __exception__)
		{
			__result = ExceptionAsNaNMarshaller<float>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	/// <summary>
	/// Follows the same pattern as ABI_GetFontFamilyNameLength, including returning the HRESULT as
	/// a uint on exception.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static uint ABI_GetLocaleNameLength(ComInterfaceDispatch* __this_native)
	{
		uint __result = default;
		try
		{
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__result = __this.GetLocaleNameLength();
		}
		catch (global::System.Exception __exception__)
		{
			__result = ExceptionAsHResultMarshaller<uint>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}

	/// <summary>
	/// Same buffer handling as ABI_GetFontFamilyName: the caller's pointer and nameSize go straight
	/// to the managed method.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static int ABI_GetLocaleName(ComInterfaceDispatch* __this_native, char* __localeName_native, uint nameSize)
	{
		PWSTR __localeName_managed = default;
		int __result;
		try
		{
			__localeName_managed = PWSTRMarshaller.ConvertToManaged(__localeName_native);
			var __this = ComInterfaceDispatch.GetInstance<IDWriteTextFormat>(__this_native);
			__this.GetLocaleName(__localeName_managed, nameSize);
			__result = 0;
		}
		catch (global::System.Exception __exception__)
		{
			__result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
		}
		return __result;
	}
}

/// <summary>
/// Supplies ComWrappers with the two static members required by IIUnknownInterfaceType: the
/// interface ID to answer QueryInterface with, and the vtable to expose.
/// </summary>
internal unsafe class TextFormatMarshaller : IIUnknownInterfaceType
{
	/// <summary>
	/// Returns the address of a FixedAddressValueType static field, which keeps this pointer stable
	/// across calls.
	/// </summary>
	public static void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ITypographyNative.Vtable);

	/// <summary>
	/// Builds the interface ID from 16 raw bytes using the Guid constructor that reads them in
	/// Guid's own byte layout.
	/// </summary>
	public static System.Guid Iid { get; } = new System.Guid((ReadOnlySpan<byte>)[43, 17, 241, 85, 194, 29, 60, 75, 149, 65, 244, 104, 148, 237, 133, 182]);
}
