using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;

namespace Windows.Win32.Graphics.DirectWrite;

[GeneratedComInterface]
[Guid("DA20D8EF-812A-4C43-9802-62EC4ABD7ADD")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public partial interface IDWriteFontFamily : IDWriteFontList
{
	void GetFamilyNames(out IDWriteLocalizedStrings names);

	void GetFirstMatchingFont(
		DWRITE_FONT_WEIGHT weight,
		DWRITE_FONT_STRETCH stretch,
		DWRITE_FONT_STYLE style,
		out IDWriteFont matchingFont);

	void GetMatchingFonts(
		DWRITE_FONT_WEIGHT weight,
		DWRITE_FONT_STRETCH stretch,
		DWRITE_FONT_STYLE style,
		out IDWriteFontList matchingFonts);
}
