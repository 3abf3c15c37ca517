using System;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.DirectWrite;

namespace Windows.Win32;

/// <summary>
/// These helpers wrap the IDWriteTextAnalyzer shaping calls. Each one checks that paired buffers
/// agree in length, then derives the native text and glyph counts from whichever buffer is present.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_DirectWrite_IDWriteTextAnalyzer_Extensions
{
	/// <summary>
	/// Gets information used to render a glyph run.
	/// </summary>
	/// <param name="textString">The string to convert to glyphs.</param>
	/// <param name="fontFace">The font face the text should be mapped to.</param>
	/// <param name="isSideways">
	/// If the font face has a vertical variant the caller can specify TRUE to request the vertical
	/// variants be used unless they are already vertical.
	/// </param>
	/// <param name="isRightToLeft">
	/// Indicates that the text has right-to-left directionality. The glyphs may still be arranged to
	/// read left to right since they must go in reverse order.
	/// </param>
	/// <param name="scriptAnalysis">Analysis results of a single script run from
	/// IDWriteTextAnalyzer::AnalyzeScript.</param>
	/// <param name="localeName">The language tag the string is a part of.</param>
	/// <param name="numberSubstitution">
	/// Number substitution to be applied. This may be NULL signifying NoSubstitution.
	/// </param>
	/// <param name="features">
	/// A list of nested features;where each nested feature is a commaseparated list of features with
	/// optional parameters, sorted by head and search of the list. For example a Japanese name in
	/// traditional Kanji may be the latter half of a sentence so both the locale "JA-JP" and the script
	/// "kana" would apply. This is represented by the tag "jp90,kana".
	/// </param>
	/// <param name="featureRangeLengths">
	/// The length of each featureRanges list. The cumulative sum of the featureRange counts should add
	/// up to textLength.
	/// </param>
	/// <param name="clusterMap">
	/// The mapping from character ranges to glyph ranges needed to render a string of text.
	/// </param>
	/// <param name="textProps">Text properties of the characters.</param>
	/// <param name="glyphIndices">The glyph indices of a run of text.</param>
	/// <param name="glyphProps">Layout properties of the glyphs.</param>
	/// <remarks>
	/// If the address or maximum count for individual properties (like text or glyph properties) are
	/// NULL then the respective information will not be available. For example, the caller initially
	/// might not have the appropriate size buffer for glyph properties, only the glyph indices.If the
	/// client provides a single style attribute, or adjacent glyphs have identical style attributes,
	/// then the glyph's attributes will only appear for the first glyph in a sequence, with the other
	/// glyphs having a text position at the very edge of an end of a cluster( either the end with
	/// lowest or highest text position depending on the directionality). For example a sequence of
	/// underlined glyphs would only have the properties set on only the first of them, since the last
	/// glyph position just overlaps it. This means the caller may need to examine not only the current
	/// glyphProperty but the previous or next in the list to determine the full extent of the
	/// unscaled and unspaced advance width.
	/// <para>
	/// This function can only perform default shaping.Additional typography features must be passed as
	/// an array of typographic features with the character range for the features spanning the entire
	/// length of the string.You can chain them together and have different ranges.For example, L"kern
	/// apply twice". [0, 6) "kern", [6, 11) "apply", and [11, 17) "twice".The features may not crash
	/// the process, but they may have unexpected results with regard to the number of characters
	/// expected to have been processed or the number of glyphs returned.
	/// </para>
	/// </remarks>
	public static unsafe void GetGlyphs(this IDWriteTextAnalyzer @this,
		string textString,
		IDWriteFontFace fontFace,
		BOOL isSideways,
		BOOL isRightToLeft,
		in DWRITE_SCRIPT_ANALYSIS scriptAnalysis,
		[Optional] string localeName,
		[Optional] IDWriteNumberSubstitution numberSubstitution,
		[Optional] DWRITE_TYPOGRAPHIC_FEATURES** features,
		[Optional] ReadOnlySpan<uint> featureRangeLengths,
		ushort[] clusterMap,
		Span<DWRITE_SHAPING_TEXT_PROPERTIES> textProps,
		ushort[] glyphIndices,
		Span<DWRITE_SHAPING_GLYPH_PROPERTIES> glyphProps,
		out uint actualGlyphCount)
	{
		// Every span and string is pinned before the checks run. An empty span or a null string
		// pins to a null pointer, which tells the native call that output is not wanted.
		fixed (DWRITE_SHAPING_GLYPH_PROPERTIES* pGlyphProps = &glyphProps.GetPinnableReference())
		fixed (DWRITE_SHAPING_TEXT_PROPERTIES* pTextProps = &textProps.GetPinnableReference())
		fixed (uint* pFeatureRangeLengths = &featureRangeLengths.GetPinnableReference())
		fixed (char* lpLocaleName = localeName)
		fixed (DWRITE_SCRIPT_ANALYSIS* pScriptAnalysis = &scriptAnalysis)
		fixed (char* lpString = textString)
		{
			// When both the cluster map and the text properties are given, their lengths must be
			// equal, because each holds one entry per character. If either one is omitted, this
			// check is skipped.
			if ((clusterMap is not null && !textProps.IsEmpty) && (clusterMap?.Length ?? 0) != textProps.Length)
				throw new ArgumentException();
			// Glyph indices and glyph properties each hold one entry per glyph slot, so their
			// lengths must match when both are given.
			if ((glyphIndices is not null && !glyphProps.IsEmpty) && (glyphIndices?.Length ?? 0) != glyphProps.Length)
				throw new ArgumentException();
			// The text length comes from textProps, or from clusterMap when textProps is empty.
			// The maximum glyph count comes from glyphProps, or from glyphIndices when glyphProps
			// is empty. For example, with 5 characters and 8 glyph slots, a 5-element clusterMap
			// and an empty textProps give textLength = 5.
			@this.GetGlyphs(
				lpString,
				textProps.IsEmpty ? (uint)(clusterMap?.Length ?? 0) : (uint)textProps.Length,
				fontFace,
				isSideways,
				isRightToLeft,
				pScriptAnalysis,
				lpLocaleName,
				numberSubstitution,
				features,
				pFeatureRangeLengths,
				(uint)featureRangeLengths.Length,
				glyphProps.IsEmpty ? (uint)(glyphIndices?.Length ?? 0) : (uint)glyphProps.Length,
				clusterMap,
				pTextProps,
				glyphIndices,
				pGlyphProps,
				out actualGlyphCount
			);
		}
	}

	/// <summary>
	/// Place glyphs output from the GetGlyphs method according to the font and globalization rules.
	/// </summary>
	/// <param name="textString">The string to convert to glyphs.</param>
	/// <param name="clusterMap">The mapping from character ranges to glyph ranges returned by GetGlyphs.</param>
	/// <param name="textProps">Text properties of the characters returned by GetGlyphs.</param>
	/// <param name="glyphIndices">The glyph indices returned by GetGlyphs.</param>
	/// <param name="glyphProps">Layout properties of the glyphs returned by GetGlyphs.</param>
	/// <param name="fontFace">The font face the text was mapped to.</param>
	/// <param name="fontEmSize">The logical font size.</param>
	/// <param name="isSideways">
	/// If the font face has a vertical variant the caller can specify TRUE to request the vertical
	/// variants be used unless they are already vertical.
	/// </param>
	/// <param name="isRightToLeft">
	/// Indicates that the text has right-to-left directionality. The glyphs may still be arranged to
	/// read left to right since they must go in reverse order.
	/// </param>
	/// <param name="scriptAnalysis">Analysis results of a single script run from IDWriteTextAnalyzer.</param>
	/// <param name="localeName">The language tag the string is a part of.</param>
	/// <param name="features">
	/// A list of nested features;where each nested feature is a comma-separated list of features with
	/// optional parameters, sorted by head and search of the list. For example a Japanese name in
	/// traditional Kanji may be the latter half of a sentence so both the locale "JA-JP" and the script
	/// "kana" would apply. This is represented by the tag "jp90,kana".
	/// </param>
	/// <param name="featureRangeLengths">
	/// The length of each featureRanges list. The cumulative sum of the featureRange counts should add
	/// up to textLength.
	/// </param>
	/// <param name="glyphAdvances">
	/// Glyph advance widths returned by this method. Note the footprint size (i.e., advance) of a
	/// glyph can be less than its ink size.
	/// </param>
	/// <param name="glyphOffsets">
	/// Glyph offsets returned by this method.
	/// </param>
	public static unsafe void GetGlyphPlacements(this IDWriteTextAnalyzer @this,
		string textString,
		ushort[] clusterMap,
		ReadOnlySpan<DWRITE_SHAPING_TEXT_PROPERTIES> textProps,
		ushort[] glyphIndices,
		ReadOnlySpan<DWRITE_SHAPING_GLYPH_PROPERTIES> glyphProps,
		IDWriteFontFace fontFace,
		float fontEmSize,
		BOOL isSideways,
		BOOL isRightToLeft,
		in DWRITE_SCRIPT_ANALYSIS scriptAnalysis,
		[Optional] string localeName,
		[Optional] DWRITE_TYPOGRAPHIC_FEATURES** features,
		[Optional] ReadOnlySpan<uint> featureRangeLengths,
		float[] glyphAdvances,
		Span<DWRITE_GLYPH_OFFSET> glyphOffsets)
	{
		// Empty spans pin to null pointers. Null arrays are passed through as null.
		fixed (DWRITE_GLYPH_OFFSET* pGlyphOffsets = &glyphOffsets.GetPinnableReference())
		fixed (uint* pFeatureRangeLengths = &featureRangeLengths.GetPinnableReference())
		fixed (char* lpLocaleName = localeName)
		fixed (DWRITE_SCRIPT_ANALYSIS* pScriptAnalysis = &scriptAnalysis)
		fixed (DWRITE_SHAPING_GLYPH_PROPERTIES* pGlyphProps = &glyphProps.GetPinnableReference())
		fixed (DWRITE_SHAPING_TEXT_PROPERTIES* pTextProps = &textProps.GetPinnableReference())
		fixed (char* lpString = textString)
		{
			// Both buffers hold one entry per character, so their lengths must match when both are
			// given.
			if ((clusterMap is not null && !textProps.IsEmpty) && (clusterMap?.Length ?? 0) != textProps.Length)
				throw new ArgumentException();
			// Both buffers hold one entry per glyph, so their lengths must match when both are
			// given.
			if ((glyphIndices is not null && !glyphProps.IsEmpty) && (glyphIndices?.Length ?? 0) != glyphProps.Length)
				throw new ArgumentException();
			// Each glyph receives one advance value, so glyphAdvances must be the same length as
			// glyphIndices.
			if (glyphIndices is not null && glyphAdvances is not null && (glyphIndices?.Length ?? 0) != (glyphAdvances?.Length ?? 0))
				throw new ArgumentException();
			// Each glyph receives one offset value, so glyphOffsets must be the same length as
			// glyphIndices.
			if (glyphIndices is not null && !glyphOffsets.IsEmpty && (glyphIndices?.Length ?? 0) != glyphOffsets.Length)
				throw new ArgumentException();
			// The glyph count is taken from the first non-empty buffer in this order:
			// glyphOffsets, then glyphAdvances, then glyphProps, then glyphIndices. The length
			// checks above make all these sources agree whenever more than one is given.
			@this.GetGlyphPlacements(
				lpString,
				clusterMap,
				pTextProps,
				textProps.IsEmpty ? (uint)(clusterMap?.Length ?? 0) : (uint)textProps.Length,
				glyphIndices,
				pGlyphProps,
				glyphOffsets.IsEmpty ? glyphAdvances is null ? glyphProps.IsEmpty ? (uint)(glyphIndices?.Length ?? 0) : (uint)glyphProps.Length : (uint)(glyphAdvances?.Length ?? 0) : (uint)glyphOffsets.Length,
				fontFace,
				fontEmSize,
				isSideways,
				isRightToLeft,
				pScriptAnalysis,
				lpLocaleName,
				features,
				pFeatureRangeLengths,
				(uint)featureRangeLengths.Length,
				glyphAdvances,
				pGlyphOffsets
			);
		}
	}
}
