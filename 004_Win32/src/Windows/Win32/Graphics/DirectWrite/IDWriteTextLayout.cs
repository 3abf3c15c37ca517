using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.DirectWrite;

/// <summary>Represents a block of text after it has been fully analyzed and formatted.</summary>
/// <remarks>
/// <para>For more information, see the documentation of <a href="https://learn.microsoft.com/windows/win32/api/dwrite/nn-dwrite-idwritetextlayout">IDWriteTextLayout</a>.</para>
/// </remarks>
[GeneratedComInterface]
[Guid("53737037-6D14-410B-9BFE-0B182BB70961")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public partial interface IDWriteTextLayout : IDWriteTextFormat
{
	void SetMaxWidth(float maxWidth);

	void SetMaxHeight(float maxHeight);

	void SetFontCollection(IDWriteFontCollection fontCollection, DWRITE_TEXT_RANGE textRange);

	void SetFontFamilyName(PCWSTR fontFamilyName, DWRITE_TEXT_RANGE textRange);

	void SetFontWeight(DWRITE_FONT_WEIGHT fontWeight, DWRITE_TEXT_RANGE textRange);

	void SetFontStyle(DWRITE_FONT_STYLE fontStyle, DWRITE_TEXT_RANGE textRange);

	void SetFontStretch(DWRITE_FONT_STRETCH fontStretch, DWRITE_TEXT_RANGE textRange);

	void SetFontSize(float fontSize, DWRITE_TEXT_RANGE textRange);

	void SetUnderline(
		BOOL hasUnderline,
		DWRITE_TEXT_RANGE textRange);

	void SetStrikethrough(
		BOOL hasStrikethrough,
		DWRITE_TEXT_RANGE textRange);

	void SetDrawingEffect(
		[MarshalAs(UnmanagedType.Interface)] object drawingEffect,
		DWRITE_TEXT_RANGE textRange);

	void SetInlineObject(IDWriteInlineObject inlineObject, DWRITE_TEXT_RANGE textRange);

	void SetTypography(IDWriteTypography typography, DWRITE_TEXT_RANGE textRange);

	void SetLocaleName(PCWSTR localeName, DWRITE_TEXT_RANGE textRange);

	[MethodImpl(MethodImplOptions.PreserveSig)]
	float GetMaxWidth();

	[MethodImpl(MethodImplOptions.PreserveSig)]
	float GetMaxHeight();

	unsafe void GetFontCollection(uint currentPosition,
	out IDWriteFontCollection fontCollection,
	[Optional] DWRITE_TEXT_RANGE* textRange);

	unsafe void GetFontFamilyNameLength(uint currentPosition,
	out uint nameLength,
	[Optional] DWRITE_TEXT_RANGE* textRange);

	unsafe void GetFontFamilyName(uint currentPosition,
	PWSTR fontFamilyName,
	uint nameSize,
	[Optional] DWRITE_TEXT_RANGE* textRange);

	unsafe void GetFontWeight(uint currentPosition,
	DWRITE_FONT_WEIGHT* fontWeight,
	[Optional] DWRITE_TEXT_RANGE* textRange);

	unsafe void GetFontStyle(uint currentPosition,
	DWRITE_FONT_STYLE* fontStyle,
	[Optional] DWRITE_TEXT_RANGE* textRange);

	unsafe void GetFontStretch(uint currentPosition,
	DWRITE_FONT_STRETCH* fontStretch,
	[Optional] DWRITE_TEXT_RANGE* textRange);

	unsafe void GetFontSize(uint currentPosition,
	out float fontSize,
	[Optional] DWRITE_TEXT_RANGE* textRange);

	unsafe void GetUnderline(uint currentPosition,
	BOOL* hasUnderline,
	[Optional] DWRITE_TEXT_RANGE* textRange);

	unsafe void GetStrikethrough(uint currentPosition,
	BOOL* hasStrikethrough,
	[Optional] DWRITE_TEXT_RANGE* textRange);

	unsafe void GetDrawingEffect(
	uint currentPosition,
	[MarshalAs(UnmanagedType.Interface)] out object drawingEffect,
	[Optional] DWRITE_TEXT_RANGE* textRange);

	unsafe void GetInlineObject(
	uint currentPosition,
	out IDWriteInlineObject inlineObject,
	[Optional] DWRITE_TEXT_RANGE* textRange);

	unsafe void GetTypography(
	uint currentPosition,
	out IDWriteTypography typography,
	[Optional] DWRITE_TEXT_RANGE* textRange);

	unsafe void GetLocaleNameLength(
	uint currentPosition,
	out uint nameLength,
	[Optional] DWRITE_TEXT_RANGE* textRange);

	unsafe void GetLocaleName(
	uint currentPosition,
	PWSTR localeName,
	uint nameSize,
	[Optional] DWRITE_TEXT_RANGE* textRange);

	unsafe void Draw(
	[Optional] void* clientDrawingContext,
	IDWriteTextRenderer renderer,
	float originX,
	float originY);

	unsafe void GetLineMetrics(
	[Optional] DWRITE_LINE_METRICS* lineMetrics, uint maxLineCount,
	out uint actualLineCount);

	unsafe void GetMetrics(DWRITE_TEXT_METRICS* textMetrics);

	unsafe void GetOverhangMetrics(DWRITE_OVERHANG_METRICS* overhangs);

	unsafe void GetClusterMetrics(
		[Optional] DWRITE_CLUSTER_METRICS* clusterMetrics, uint maxClusterCount,
	out uint actualClusterCount);

	void DetermineMinWidth(out float minWidth);

	unsafe void HitTestPoint(float pointX,
				   float pointY,
				   BOOL* isTrailingHit,
				   BOOL* isInside,
				   DWRITE_HIT_TEST_METRICS* hitTestMetrics);

	unsafe void HitTestTextPosition(
		uint textPosition,
		BOOL isTrailingHit,
		out float pointX,
		out float pointY,
		DWRITE_HIT_TEST_METRICS* hitTestMetrics);

	unsafe void HitTestTextRange(uint textPosition, uint textLength, float originX, float originY,
	[Optional] DWRITE_HIT_TEST_METRICS* hitTestMetrics, uint maxHitTestMetricsCount,
	out uint actualHitTestMetricsCount);
}
