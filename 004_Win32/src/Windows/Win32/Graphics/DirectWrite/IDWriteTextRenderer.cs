using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.DirectWrite;

[GeneratedComInterface]
[Guid("EF8A8135-5CC6-45FE-8825-C5A0724EB819")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public partial interface IDWriteTextRenderer : IDWritePixelSnapping
{
	unsafe void DrawGlyphRun(
		[Optional]
#nullable disable
		void* clientDrawingContext,
		float baselineOriginX,
		float baselineOriginY,
		DWRITE_MEASURING_MODE measuringMode,
		in DWRITE_GLYPH_RUN glyphRun,
		DWRITE_GLYPH_RUN_DESCRIPTION* glyphRunDescription,
		[Optional]
		[MarshalAs(UnmanagedType.Interface)]
		object clientDrawingEffect);

	unsafe void DrawUnderline(
		[Optional]
		void* clientDrawingContext,
		float baselineOriginX,
		float baselineOriginY,
		DWRITE_UNDERLINE* underline,
		[Optional]
		[MarshalAs(UnmanagedType.Interface)]
		object clientDrawingEffect);

	unsafe void DrawStrikethrough(
		[Optional]
		void* clientDrawingContext,
		float baselineOriginX,
		float baselineOriginY,
		DWRITE_STRIKETHROUGH* strikethrough,
		[Optional]
		[MarshalAs(UnmanagedType.Interface)]
		object clientDrawingEffect);

	unsafe void DrawInlineObject(
		[Optional]
		void* clientDrawingContext,
		float originX,
		float originY,
		IDWriteInlineObject inlineObject,
		BOOL isSideways,
		BOOL isRightToLeft,
		[Optional]
		[MarshalAs(UnmanagedType.Interface)]
		object clientDrawingEffect);
}
