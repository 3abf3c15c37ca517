/*
 * Exposes a managed IDWriteTextLayout implementation to native DirectWrite callers through COM.
 * The runtime binds the interface at cast time. Its explicit IDWriteTextFormat members give the
 * inherited format methods a body that only throws. The static ABI_ methods are the real native
 * entry points. Each one receives the COM dispatch pointer and recovers the managed
 * IDWriteTextLayout behind it. It then converts any interface or BOOL arguments, forwards the
 * call, and turns the outcome into a native result: 0 on success, the exception's HRESULT on
 * failure, or NaN for the two float getters. The static Vtable field lives at a memory address
 * that never moves.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Foundation;
using Windows.Win32.Foundation.InteropServices;
using Windows.Win32.Graphics.DirectWrite;

/// <summary>
/// Lets the runtime use this interface's member bodies for an object that implements
/// IDynamicInterfaceCastable and reports this type when asked for IDWriteTextLayout or
/// IDWriteTextFormat.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal interface ITextLayoutDispatch : IDWriteTextLayout, IDWriteTextFormat
{
	/// <summary>
	/// FixedAddressValueType keeps this struct at one memory address for the life of the process.
	/// Ordinary statics may be moved by the garbage collector, so without it a native pointer to
	/// the table could go stale.
	/// </summary>
	[FixedAddressValueType]
	public static readonly TextLayoutVtable Vtable;

	/// <summary>
	/// The IDWriteTextFormat members below exist so that every inherited format member has a body
	/// in this interface. Reaching any of them through this type throws UnreachableException
	/// instead of returning a default value, so a call on the wrong path fails at once.
	/// </summary>
	void IDWriteTextFormat.SetTextAlignment(DWRITE_TEXT_ALIGNMENT textAlignment) => throw new UnreachableException();

	void IDWriteTextFormat.SetParagraphAlignment(DWRITE_PARAGRAPH_ALIGNMENT paragraphAlignment) => throw new UnreachableException();

	void IDWriteTextFormat.SetWordWrapping(DWRITE_WORD_WRAPPING wordWrapping) => throw new UnreachableException();

	void IDWriteTextFormat.SetReadingDirection(DWRITE_READING_DIRECTION readingDirection) => throw new UnreachableException();

	void IDWriteTextFormat.SetFlowDirection(DWRITE_FLOW_DIRECTION flowDirection) => throw new UnreachableException();

	void IDWriteTextFormat.SetIncrementalTabStop(float incrementalTabStop) => throw new UnreachableException();

	/// <summary>
	/// Members with pointer parameters are unsafe only because of their signatures. None of them
	/// dereference anything, because each body throws first, and out parameters are never assigned.
	/// </summary>
	unsafe void IDWriteTextFormat.SetTrimming(DWRITE_TRIMMING* trimmingOptions, IDWriteInlineObject trimmingSign) => throw new UnreachableException();

	void IDWriteTextFormat.SetLineSpacing(DWRITE_LINE_SPACING_METHOD lineSpacingMethod, float lineSpacing, float baseline) => throw new UnreachableException();

	DWRITE_TEXT_ALIGNMENT IDWriteTextFormat.GetTextAlignment() => throw new UnreachableException();

	DWRITE_PARAGRAPH_ALIGNMENT IDWriteTextFormat.GetParagraphAlignment() => throw new UnreachableException();

	DWRITE_WORD_WRAPPING IDWriteTextFormat.GetWordWrapping() => throw new UnreachableException();

	DWRITE_READING_DIRECTION IDWriteTextFormat.GetReadingDirection() => throw new UnreachableException();

	DWRITE_FLOW_DIRECTION IDWriteTextFormat.GetFlowDirection() => throw new UnreachableException();

	float IDWriteTextFormat.GetIncrementalTabStop() => throw new UnreachableException();

	unsafe void IDWriteTextFormat.GetTrimming(DWRITE_TRIMMING* trimmingOptions, out IDWriteInlineObject trimmingSign) => throw new UnreachableException();

	unsafe void IDWriteTextFormat.GetLineSpacing(DWRITE_LINE_SPACING_METHOD* lineSpacingMethod, out float lineSpacing, out float baseline) => throw new UnreachableException();

	void IDWriteTextFormat.GetFontCollection(out IDWriteFontCollection fontCollection) => throw new UnreachableException();

	uint IDWriteTextFormat.GetFontFamilyNameLength() => throw new UnreachableException();

	void IDWriteTextFormat.GetFontFamilyName(PWSTR fontFamilyName, uint nameSize) => throw new UnreachableException();

	DWRITE_FONT_WEIGHT IDWriteTextFormat.GetFontWeight() => throw new UnreachableException();

	DWRITE_FONT_STYLE IDWriteTextFormat.GetFontStyle() => throw new UnreachableException();

	DWRITE_FONT_STRETCH IDWriteTextFormat.GetFontStretch() => throw new UnreachableException();

	float IDWriteTextFormat.GetFontSize() => throw new UnreachableException();

	uint IDWriteTextFormat.GetLocaleNameLength() => throw new UnreachableException();

	void IDWriteTextFormat.GetLocaleName(PWSTR localeName, uint nameSize) => throw new UnreachableException();

	/// <summary>
	/// Native entry point for SetMaxWidth. UnmanagedCallersOnly lets native code call it through a
	/// function pointer, as a vtable slot needs. CallConvMemberFunction gives it the C++
	/// member-function convention used by COM vtable slots, with the interface pointer as the first
	/// argument.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_SetMaxWidth(ComWrappers.ComInterfaceDispatch* __this_native, float maxWidth)
	{
		try
		{
			// GetInstance maps the dispatch pointer that was handed to native code back to the
			// managed object it was created for. The call then runs on that object's
			// IDWriteTextLayout implementation.
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).SetMaxWidth(maxWidth);
			// 0 is S_OK, the COM success code.
			return 0;
		}
		catch (Exception exception)
		{
			// An exception must not escape an UnmanagedCallersOnly method, since the runtime then
			// terminates the process. It is returned as its HRESULT instead; for example, a thrown
			// ArgumentException yields E_INVALIDARG, 0x80070057.
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	/// <summary>
	/// Same shape as ABI_SetMaxWidth. The setters that follow differ only in which arguments they
	/// convert before forwarding.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_SetMaxHeight(ComWrappers.ComInterfaceDispatch* __this_native, float maxHeight)
	{
		try
		{
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).SetMaxHeight(maxHeight);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_SetFontCollection(ComWrappers.ComInterfaceDispatch* __this_native, void* __fontCollection_native, DWRITE_TEXT_RANGE textRange)
	{
		try
		{
			// The native interface pointer becomes a managed object before the forwarded call. If
			// this conversion throws, the catch reports it exactly like a failure of
			// SetFontCollection itself.
			IDWriteFontCollection fontCollection = ComInterfaceMarshaller<IDWriteFontCollection>.ConvertToManaged(__fontCollection_native);
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).SetFontCollection(fontCollection, textRange);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	/// <summary>
	/// PCWSTR is already a blittable wrapper around the native pointer, so it is passed on without
	/// conversion. The string stays in the caller's memory and is read from there during the call.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_SetFontFamilyName(ComWrappers.ComInterfaceDispatch* __this_native, PCWSTR fontFamilyName, DWRITE_TEXT_RANGE textRange)
	{
		try
		{
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).SetFontFamilyName(fontFamilyName, textRange);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_SetFontWeight(ComWrappers.ComInterfaceDispatch* __this_native, DWRITE_FONT_WEIGHT fontWeight, DWRITE_TEXT_RANGE textRange)
	{
		try
		{
			// DWRITE_TEXT_RANGE is a struct taken by value, so the callee gets its own copy of the
			// range and cannot change the caller's.
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).SetFontWeight(fontWeight, textRange);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_SetFontStyle(ComWrappers.ComInterfaceDispatch* __this_native, DWRITE_FONT_STYLE fontStyle, DWRITE_TEXT_RANGE textRange)
	{
		try
		{
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).SetFontStyle(fontStyle, textRange);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_SetFontStretch(ComWrappers.ComInterfaceDispatch* __this_native, DWRITE_FONT_STRETCH fontStretch, DWRITE_TEXT_RANGE textRange)
	{
		try
		{
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).SetFontStretch(fontStretch, textRange);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_SetFontSize(ComWrappers.ComInterfaceDispatch* __this_native, float fontSize, DWRITE_TEXT_RANGE textRange)
	{
		try
		{
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).SetFontSize(fontSize, textRange);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_SetUnderline(ComWrappers.ComInterfaceDispatch* __this_native, int __hasUnderline_native, DWRITE_TEXT_RANGE textRange)
	{
		try
		{
			// A COM BOOL arrives as a plain int. BOOLMarshaller wraps it so the managed method
			// receives the BOOL type its signature declares.
			BOOL hasUnderline = BOOLMarshaller.ConvertToManaged(__hasUnderline_native);
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).SetUnderline(hasUnderline, textRange);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_SetStrikethrough(ComWrappers.ComInterfaceDispatch* __this_native, int __hasStrikethrough_native, DWRITE_TEXT_RANGE textRange)
	{
		try
		{
			// Same int-to-BOOL step as in ABI_SetUnderline.
			BOOL hasStrikethrough = BOOLMarshaller.ConvertToManaged(__hasStrikethrough_native);
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).SetStrikethrough(hasStrikethrough, textRange);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_SetDrawingEffect(ComWrappers.ComInterfaceDispatch* __this_native, void* __drawingEffect_native, DWRITE_TEXT_RANGE textRange)
	{
		try
		{
			// The drawing effect is marshalled as object rather than as a specific interface,
			// because SetDrawingEffect accepts any COM object as the effect.
			object drawingEffect = ComInterfaceMarshaller<object>.ConvertToManaged(__drawingEffect_native);
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).SetDrawingEffect(drawingEffect, textRange);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_SetInlineObject(ComWrappers.ComInterfaceDispatch* __this_native, void* __inlineObject_native, DWRITE_TEXT_RANGE textRange)
	{
		try
		{
			// Converted the same way as the font collection; a conversion failure also surfaces as
			// the returned HRESULT.
			IDWriteInlineObject inlineObject = ComInterfaceMarshaller<IDWriteInlineObject>.ConvertToManaged(__inlineObject_native);
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).SetInlineObject(inlineObject, textRange);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_SetTypography(ComWrappers.ComInterfaceDispatch* __this_native, void* __typography_native, DWRITE_TEXT_RANGE textRange)
	{
		try
		{
			// Converted the same way as the inline object before forwarding.
			IDWriteTypography typography = ComInterfaceMarshaller<IDWriteTypography>.ConvertToManaged(__typography_native);
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).SetTypography(typography, textRange);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_SetLocaleName(ComWrappers.ComInterfaceDispatch* __this_native, PCWSTR localeName, DWRITE_TEXT_RANGE textRange)
	{
		try
		{
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).SetLocaleName(localeName, textRange);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	/// <summary>
	/// GetMaxWidth returns the float itself rather than an HRESULT, so this signature has no status
	/// slot in which to report an error.
	/// </summary>
	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe float ABI_GetMaxWidth(ComWrappers.ComInterfaceDispatch* __this_native)
	{
		try
		{
			return ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).GetMaxWidth();
		}
		catch (Exception exception)
		{
			// A failure is reported as NaN instead. That is the only failure signal a native
			// caller of this getter receives.
			return ExceptionAsNaNMarshaller<float>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe float ABI_GetMaxHeight(ComWrappers.ComInterfaceDispatch* __this_native)
	{
		try
		{
			return ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).GetMaxHeight();
		}
		catch (Exception exception)
		{
			// Same NaN convention as ABI_GetMaxWidth.
			return ExceptionAsNaNMarshaller<float>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_GetFontFamilyName(ComWrappers.ComInterfaceDispatch* __this_native, uint currentPosition, char* __fontFamilyName_native, uint nameSize, DWRITE_TEXT_RANGE* textRange)
	{
		try
		{
			// PWSTRMarshaller only wraps the char pointer; the buffer stays native and is not
			// copied. The layout writes the name straight into the caller's memory, with nameSize
			// forwarded unchanged beside it.
			PWSTR fontFamilyName = PWSTRMarshaller.ConvertToManaged(__fontFamilyName_native);
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).GetFontFamilyName(currentPosition, fontFamilyName, nameSize, textRange);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_GetFontWeight(ComWrappers.ComInterfaceDispatch* __this_native, uint currentPosition, DWRITE_FONT_WEIGHT* fontWeight, DWRITE_TEXT_RANGE* textRange)
	{
		try
		{
			// The output pointers fontWeight and textRange are forwarded as they are. The layout
			// writes results directly into the native caller's storage, and no copy-back step
			// follows.
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).GetFontWeight(currentPosition, fontWeight, textRange);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_GetFontStyle(ComWrappers.ComInterfaceDispatch* __this_native, uint currentPosition, DWRITE_FONT_STYLE* fontStyle, DWRITE_TEXT_RANGE* textRange)
	{
		try
		{
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).GetFontStyle(currentPosition, fontStyle, textRange);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_GetFontStretch(ComWrappers.ComInterfaceDispatch* __this_native, uint currentPosition, DWRITE_FONT_STRETCH* fontStretch, DWRITE_TEXT_RANGE* textRange)
	{
		try
		{
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).GetFontStretch(currentPosition, fontStretch, textRange);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_GetUnderline(ComWrappers.ComInterfaceDispatch* __this_native, uint currentPosition, BOOL* hasUnderline, DWRITE_TEXT_RANGE* textRange)
	{
		try
		{
			// Unlike the setters, the BOOL* output needs no BOOL conversion. The pointer goes
			// through untouched, and the value is written into the caller's own memory.
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).GetUnderline(currentPosition, hasUnderline, textRange);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_GetStrikethrough(ComWrappers.ComInterfaceDispatch* __this_native, uint currentPosition, BOOL* hasStrikethrough, DWRITE_TEXT_RANGE* textRange)
	{
		try
		{
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).GetStrikethrough(currentPosition, hasStrikethrough, textRange);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_GetLocaleName(ComWrappers.ComInterfaceDispatch* __this_native, uint currentPosition, char* __localeName_native, uint nameSize, DWRITE_TEXT_RANGE* textRange)
	{
		try
		{
			// Same wrapping as in ABI_GetFontFamilyName: the locale name is written into the
			// native buffer, not into a managed copy.
			PWSTR localeName = PWSTRMarshaller.ConvertToManaged(__localeName_native);
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).GetLocaleName(currentPosition, localeName, nameSize, textRange);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_Draw(ComWrappers.ComInterfaceDispatch* __this_native, void* clientDrawingContext, void* __renderer_native, float originX, float originY)
	{
		try
		{
			// clientDrawingContext is an opaque pointer and passes through untouched. Only the
			// renderer is converted into a managed IDWriteTextRenderer before the call.
			IDWriteTextRenderer renderer = ComInterfaceMarshaller<IDWriteTextRenderer>.ConvertToManaged(__renderer_native);
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).Draw(clientDrawingContext, renderer, originX, originY);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_GetMetrics(ComWrappers.ComInterfaceDispatch* __this_native, DWRITE_TEXT_METRICS* textMetrics)
	{
		try
		{
			// textMetrics points at caller-owned storage that the layout fills in place.
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).GetMetrics(textMetrics);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_GetOverhangMetrics(ComWrappers.ComInterfaceDispatch* __this_native, DWRITE_OVERHANG_METRICS* overhangs)
	{
		try
		{
			// overhangs is filled in place, the same way as textMetrics in ABI_GetMetrics.
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).GetOverhangMetrics(overhangs);
			return 0;
		}
		catch (Exception exception)
		{
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}

	[UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
	internal static unsafe int ABI_HitTestPoint(ComWrappers.ComInterfaceDispatch* __this_native, float pointX, float pointY, BOOL* isTrailingHit, BOOL* isInside, DWRITE_HIT_TEST_METRICS* hitTestMetrics)
	{
		try
		{
			// The point coordinates arrive by value. All three outputs are caller pointers
			// forwarded unchanged, so the hit-test results land directly in native memory.
			ComWrappers.ComInterfaceDispatch.GetInstance<IDWriteTextLayout>(__this_native).HitTestPoint(pointX, pointY, isTrailingHit, isInside, hitTestMetrics);
			return 0;
		}
		catch (Exception exception)
		{
			// As in every entry point here, failure becomes an HRESULT rather than an exception
			// crossing back into native code.
			return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
		}
	}
}
