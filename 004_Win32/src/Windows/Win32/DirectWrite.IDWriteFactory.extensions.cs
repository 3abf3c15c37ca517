using System;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.DirectWrite;

namespace Windows.Win32;

/// <summary>
/// These helpers wrap the IDWriteFactory methods that take raw pointers. Each overload pins its
/// managed arguments only for the duration of the native call and derives the count arguments from
/// the buffers it is given.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_DirectWrite_IDWriteFactory_Extensions
{
	/// <summary>
	/// Creates a font collection using a custom font collection loader.
	/// </summary>
	/// <param name="collectionLoader">The application-defined font collection loader.</param>
	/// <param name="collectionKey">The key used by the loader to identify a collection of font files.</param>
	/// <param name="fontCollection">Receives the custom font collection.</param>
	[global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
	public static unsafe void CreateCustomFontCollection(this IDWriteFactory @this,
		IDWriteFontCollectionLoader collectionLoader, ReadOnlySpan<byte> collectionKey, out IDWriteFontCollection fontCollection)
	{
		// Pinning an empty span through GetPinnableReference gives a null pointer. The loader then
		// receives a null key with length 0, so an empty span is a valid way to pass no key.
		fixed (byte* pCollectionKey = &collectionKey.GetPinnableReference())
		{
			// The key length is the span length in bytes. The pointer is valid only inside this
			// fixed block, so the loader must copy the key if it needs it after the call returns.
			@this.CreateCustomFontCollection(collectionLoader, pCollectionKey, (uint)collectionKey.Length, out fontCollection);
		}
	}

	/// <summary>
	/// Creates a font file reference object from a custom font file loader.
	/// </summary>
	/// <param name="fontFileReferenceKey">The font file reference key that uniquely identifies the font file.</param>
	/// <param name="fontFileLoader">The font file loader that will be used by the font system to load data from the file.</param>
	/// <param name="fontFile">Receives the newly created font file object.</param>
	[global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
	public static unsafe void CreateCustomFontFileReference(this IDWriteFactory @this,
		ReadOnlySpan<byte> fontFileReferenceKey, IDWriteFontFileLoader fontFileLoader, out IDWriteFontFile fontFile)
	{
		// An empty span pins to null and is passed with a length of 0. The key stays pinned only
		// until the native call returns.
		fixed (byte* pFontFileReferenceKey = &fontFileReferenceKey.GetPinnableReference())
		{
			// The reference key is pinned only for this call. Anything the factory keeps from it
			// has to be its own copy, because the managed buffer can move once the block exits.
			@this.CreateCustomFontFileReference(pFontFileReferenceKey, (uint)fontFileReferenceKey.Length, fontFileLoader, out fontFile);
		}
	}

	/// <summary>
	/// Creates an object that represents a font face.
	/// </summary>
	/// <param name="fontFaceType">The file format of the font face.</param>
	/// <param name="fontFiles">The font files representing the font face.</param>
	/// <param name="faceIndex">The zero-based index of a font face, in cases when the font files contain a collection of font faces.</param>
	/// <param name="fontFaceSimulationFlags">The algorithmic style simulation flags of the font face.</param>
	/// <param name="fontFace">Receives the newly created font face object.</param>
	[global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
	public static void CreateFontFace(this IDWriteFactory @this,
		DWRITE_FONT_FACE_TYPE fontFaceType, IDWriteFontFile[] fontFiles, uint faceIndex,
		DWRITE_FONT_SIMULATIONS fontFaceSimulationFlags, out IDWriteFontFace fontFace)
	{
		// A null array is passed as a count of 0, so the native call rejects it rather than this
		// wrapper throwing. The count always matches the array length, which keeps the two from
		// drifting apart.
		@this.CreateFontFace(fontFaceType, (uint)(fontFiles?.Length ?? 0), fontFiles, faceIndex, fontFaceSimulationFlags, out fontFace);
	}

	/// <summary>
	/// Creates a text format object used for text layout.
	/// </summary>
	/// <param name="fontFamilyName">The name of the font family.</param>
	/// <param name="fontCollection">The font collection. When this is NULL, the system font collection is used.</param>
	/// <param name="fontWeight">The font weight.</param>
	/// <param name="fontStyle">The font style.</param>
	/// <param name="fontStretch">The font stretch.</param>
	/// <param name="fontSize">The logical size of the font in DIP units.</param>
	/// <param name="localeName">The locale name.</param>
	/// <param name="textFormat">Receives the newly created text format object.</param>
	public static unsafe void CreateTextFormat(this IDWriteFactory @this,
		string fontFamilyName,
		[Optional] IDWriteFontCollection fontCollection,
		DWRITE_FONT_WEIGHT fontWeight,
		DWRITE_FONT_STYLE fontStyle,
		DWRITE_FONT_STRETCH fontStretch,
		float fontSize,
		string localeName,
		out IDWriteTextFormat textFormat)
	{
		// Pinning a string yields a pointer to its characters followed by a null terminator, which
		// is the form the native parameter expects. Pinning a null string yields a null pointer.
		fixed (char* lpLocaleName = localeName)
		fixed (char* lpFontFamilyName = fontFamilyName)
		{
			// Both names are pinned only for this call. A text format that needs the names later
			// must hold its own copies.
			@this.CreateTextFormat(lpFontFamilyName, fontCollection, fontWeight, fontStyle, fontStretch, fontSize, lpLocaleName, out textFormat);
		}
	}

	/// <summary>
	/// Takes a string, text format, and associated constraints, and produces an object that represents the fully analyzed and formatted result.
	/// </summary>
	/// <param name="string">The characters that contain the string to create a new text layout object from.</param>
	/// <param name="stringLength">The number of characters in the string.</param>
	/// <param name="textFormat">The text formatting to apply to the string.</param>
	/// <param name="maxWidth">The width of the layout box.</param>
	/// <param name="maxHeight">The height of the layout box.</param>
	/// <param name="textLayout">Receives the resultant text layout object.</param>
	public static unsafe void CreateTextLayout(this IDWriteFactory @this,
		string @string, uint stringLength, IDWriteTextFormat textFormat, float maxWidth, float maxHeight, out IDWriteTextLayout textLayout)
	{
		// The string is pinned but stringLength is passed through unchanged. The caller must keep
		// stringLength no greater than @string.Length, or the native side reads past the
		// characters.
		fixed (char* lpString = @string)
		{
			@this.CreateTextLayout(lpString, stringLength, textFormat, maxWidth, maxHeight, out textLayout);
		}
	}

	/// <summary>
	/// Creates a number substitution object using a locale name, substitution method, and an indicator whether to ignore user overrides.
	/// </summary>
	/// <param name="substitutionMethod">A value that specifies how to apply number substitution on digits and related punctuation.</param>
	/// <param name="localeName">The name of the locale to be used in the number substitution object.</param>
	/// <param name="ignoreUserOverride">Whether to ignore user override settings.</param>
	/// <param name="numberSubstitution">Receives the number substitution object.</param>
	public static unsafe void CreateNumberSubstitution(this IDWriteFactory @this,
		DWRITE_NUMBER_SUBSTITUTION_METHOD substitutionMethod, string localeName, BOOL ignoreUserOverride, out IDWriteNumberSubstitution numberSubstitution)
	{
		// The locale name is passed as a null-terminated pointer. A null string pins to a null
		// pointer.
		fixed (char* lpLocaleName = localeName)
		{
			@this.CreateNumberSubstitution(substitutionMethod, lpLocaleName, ignoreUserOverride, out numberSubstitution);
		}
	}
}
