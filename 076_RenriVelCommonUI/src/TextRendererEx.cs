using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows.Forms;
using RenriVel.Abstractions;
using RenriVel.Collections;
using RenriVel.Utils.Text;
using System.Drawing;

namespace RenriVel.Common.UI
{
	/// <summary>
	/// Provides extended text rendering methods.
	/// </summary>
	public static class TextRendererEx
	{
		private const int MAX_TEXT_LENGTH = 1024;

		/// <summary>
		/// Measures the specified text using the default device context.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="font">The font.</param>
		/// <param name="size">The size.</param>
		/// <param name="flags">The text format flags.</param>
		/// <returns></returns>
		public static Size MeasureText(string text, Font font, Size size, TextFormatFlags flags)
		{
			// Text longer than MAX_TEXT_LENGTH characters is cut before measuring and drawing,
			// which bounds the GDI cost of huge strings. Callers see the size of the first 1024
			// characters only.
			return TextRenderer.MeasureText(
				text != null && text.Length > MAX_TEXT_LENGTH ? text.Substring(0, MAX_TEXT_LENGTH) : text,
				font, size, flags);
		}

		/// <summary>
		/// Measures the specified text when drawn with the specified System.Drawing.Font and formatted with the specified TextFormatFlags.
		/// </summary>
		/// <param name="g">The graphics context to use for font and text measurement.</param>
		/// <param name="text">The text.</param>
		/// <param name="font">The System.Drawing.Font to apply to the specified text.</param>
		/// <param name="size">The maximum bounds of the text. If one component of the specified size is zero, it's treated as unlimited.</param>
		/// <param name="flags">TextFormatFlags that specifies the formatting of the text.</param>
		/// <returns>The System.Drawing.Size, in pixels, of the specified text when drawn with the specified font.</returns>
		public static Size MeasureText(Graphics g, string text, Font font, Size size, TextFormatFlags flags)
		{
			return TextRenderer.MeasureText(
				g,
				text != null && text.Length > MAX_TEXT_LENGTH ? text.Substring(0, MAX_TEXT_LENGTH) : text,
				font, size, flags);
		}

		/// <summary>
		/// Gets or sets whether Windows emoji rendering should be disabled.
		/// </summary>
		public static bool DisableWindowsEmojiRendering { get; set; }

		/// <summary>
		/// Draws text on an IDeviceContext using the TextFormatFlags specified by formatFlags.
		/// </summary>
		/// <param name="dc">The IDeviceContext on which to draw the text.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The System.Drawing.Font to apply to the text.</param>
		/// <param name="bounds">The System.Drawing.Rectangle in which the text is to be drawn.</param>
		/// <param name="foreColor">The System.Drawing.Color to use when drawing the text.</param>
		/// <param name="backColor">The System.Drawing.Color to use for the text background</param>
		/// <param name="flags">A bitwise combination of the System.Windows.Forms.TextFormatFlags values.</param>
		public static void DrawText(IDeviceContext dc, ReadOnlySpan<char> text, Font font, Rectangle bounds, Color foreColor, Color backColor, TextFormatFlags flags)
		{
			TextRenderer.DrawText(dc, text.ToString(), font, bounds, foreColor, backColor, flags);
		}

		/// <summary>
		/// Draws text on an IDeviceContext with the foreground and background colors specified by foreColor and backColor.
		/// </summary>
		/// <param name="dc">The IDeviceContext on which to draw the text.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The System.Drawing.Font to apply to the text.</param>
		/// <param name="bounds">The System.Drawing.Rectangle in which the text is to be drawn.</param>
		/// <param name="foreColor">The System.Drawing.Color to use when drawing the text.</param>
		/// <param name="backColor">The System.Drawing.Color to use for the text background</param>.
		public static void DrawText(IDeviceContext dc, ReadOnlySpan<char> text, Font font, Rectangle bounds, Color foreColor, Color backColor)
		{
			TextRenderer.DrawText(dc, text.ToString(), font, bounds, foreColor, backColor);
		}

		/// <summary>
		/// Draws text on an IDeviceContext using the specified text color.
		/// </summary>
		/// <param name="dc">The IDeviceContext on which to draw the text.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The System.Drawing.Font to apply to the text.</param>
		/// <param name="bounds">The System.Drawing.Rectangle in which the text is to be drawn.</param>
		/// <param name="foreColor">The System.Drawing.Color to use when drawing the text.</param>
		public static void DrawText(IDeviceContext dc, ReadOnlySpan<char> text, Font font, Rectangle bounds, Color foreColor)
		{
			TextRenderer.DrawText(dc, text.ToString(), font, bounds, foreColor);
		}

		/// <summary>
		/// Draws text on an IDeviceContext using the TextFormatFlags specified by formatFlags and the foreground color specified by foreColor.
		/// </summary>
		/// <param name="dc">The IDeviceContext on which to draw the text.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The System.Drawing.Font to apply to the text.</param>
		/// <param name="bounds">The System.Drawing.Rectangle in which the text is to be drawn.</param>
		/// <param name="foreColor">The System.Drawing.Color to use when drawing the text.</param>
		/// <param name="flags">A bitwise combination of the System.Windows.Forms.TextFormatFlags values.</param>
		public static void DrawText(IDeviceContext dc, ReadOnlySpan<char> text, Font font, Rectangle bounds, Color foreColor, TextFormatFlags flags)
		{
			TextRenderer.DrawText(dc, text.ToString(), font, bounds, foreColor, flags);
		}

		/// <summary>
		/// Draws text on an IDeviceContext using the specified text color and TextFormatFlags at the specified location.
		/// </summary>
		/// <param name="dc">The IDeviceContext on which to draw the text.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The System.Drawing.Font to apply to the text.</param>
		/// <param name="pt">The System.Drawing.Point, in device units, that represents the upper-left corner of the area in which the text is drawn.</param>
		/// <param name="foreColor">The System.Drawing.Color to use when drawing the text.</param>
		/// <param name="flags">A bitwise combination of the System.Windows.Forms.TextFormatFlags values.</param>
		public static void DrawText(IDeviceContext dc, ReadOnlySpan<char> text, Font font, Point pt, Color foreColor, TextFormatFlags flags)
		{
			TextRenderer.DrawText(dc, text.ToString(), font, pt, foreColor, flags);
		}

		/// <summary>
		/// Draws text on an IDeviceContext with the foreground and background colors specified by foreColor and backColor at the specified location.
		/// </summary>
		/// <param name="dc">The IDeviceContext on which to draw the text.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The System.Drawing.Font to apply to the text.</param>
		/// <param name="pt">The System.Drawing.Point, in device units, that represents the upper-left corner of the area in which the text is drawn.</param>
		/// <param name="foreColor">The System.Drawing.Color to use when drawing the text.</param>
		/// <param name="backColor">The System.Drawing.Color to use for the text background.</param>
		public static void DrawText(IDeviceContext dc, ReadOnlySpan<char> text, Font font, Point pt, Color foreColor, Color backColor)
		{
			TextRenderer.DrawText(dc, text.ToString(), font, pt, foreColor, backColor);
		}

		/// <summary>
		/// Draws text on an IDeviceContext using the specified text color at the specified location.
		/// </summary>
		/// <param name="dc">The IDeviceContext on which to draw the text.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The System.Drawing.Font to apply to the text.</param>
		/// <param name="pt">The System.Drawing.Point, in device units, that represents the upper-left corner of the area in which the text is drawn.</param>
		/// <param name="foreColor">The System.Drawing.Color to use when drawing the text.</param>
		public static void DrawText(IDeviceContext dc, ReadOnlySpan<char> text, Font font, Point pt, Color foreColor)
		{
			TextRenderer.DrawText(dc, text.ToString(), font, pt, foreColor);
		}

		/// <summary>
		/// Draws text on an IDeviceContext with the foreground and background colors specified by foreColor and backColor and TextFormatFlags specified by formatFlags at the specified location.
		/// </summary>
		/// <param name="dc">The IDeviceContext on which to draw the text.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The System.Drawing.Font to apply to the text.</param>
		/// <param name="pt">The System.Drawing.Point, in device units, that represents the upper-left corner of the area in which the text is drawn.</param>
		/// <param name="foreColor">The System.Drawing.Color to use when drawing the text.</param>
		/// <param name="backColor">The System.Drawing.Color to use for the text background.</param>
		/// <param name="flags">A bitwise combination of the System.Windows.Forms.TextFormatFlags values.</param>
		public static void DrawText(IDeviceContext dc, ReadOnlySpan<char> text, Font font, Point pt, Color foreColor, Color backColor, TextFormatFlags flags)
		{
			TextRenderer.DrawText(dc, text.ToString(), font, pt, foreColor, backColor, flags);
		}

		/// <summary>
		/// Draws text on an IDeviceContext using the specified text color at the specified location.
		/// </summary>
		/// <param name="dc">The IDeviceContext on which to draw the text.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The System.Drawing.Font to apply to the text.</param>
		/// <param name="pt">The System.Drawing.Point, in device units, that represents the upper-left corner of the area in which the text is drawn.</param>
		/// <param name="foreColor">The System.Drawing.Color to use when drawing the text.</param>
		public static void DrawText(IDeviceContext dc, string text, Font font, Point pt, Color foreColor)
		{
			TextRenderer.DrawText(
				dc,
				text != null && text.Length > MAX_TEXT_LENGTH ? text.Substring(0, MAX_TEXT_LENGTH) : text,
				font, pt, foreColor);
		}

		/// <summary>
		/// Draws text on an IDeviceContext using the specified text color.
		/// </summary>
		/// <param name="dc">The IDeviceContext on which to draw the text.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The System.Drawing.Font to apply to the text.</param>
		/// <param name="bounds">The System.Drawing.Rectangle in which the text is to be drawn.</param>
		/// <param name="foreColor">The System.Drawing.Color to use when drawing the text.</param>
		public static void DrawText(IDeviceContext dc, string text, Font font, Rectangle bounds, Color foreColor)
		{
			TextRenderer.DrawText(
				dc,
				text != null && text.Length > MAX_TEXT_LENGTH ? text.Substring(0, MAX_TEXT_LENGTH) : text,
				font, bounds, foreColor);
		}

		/// <summary>
		/// Draws text on an IDeviceContext with the foreground and background colors specified by foreColor and backColor at the specified location.
		/// </summary>
		/// <param name="dc">The IDeviceContext on which to draw the text.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The System.Drawing.Font to apply to the text.</param>
		/// <param name="pt">The System.Drawing.Point, in device units, that represents the upper-left corner of the area in which the text is drawn.</param>
		/// <param name="foreColor">The System.Drawing.Color to use when drawing the text.</param>
		/// <param name="backColor">The System.Drawing.Color to use for the text background.</param>
		public static void DrawText(IDeviceContext dc, string text, Font font, Point pt, Color foreColor, Color backColor)
		{
			TextRenderer.DrawText(
				dc,
				text != null && text.Length > MAX_TEXT_LENGTH ? text.Substring(0, MAX_TEXT_LENGTH) : text,
				font, pt, foreColor, backColor);
		}

		/// <summary>
		/// Draws text on an IDeviceContext using the specified text color and TextFormatFlags at the specified location.
		/// </summary>
		/// <param name="dc">The IDeviceContext on which to draw the text.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The System.Drawing.Font to apply to the text.</param>
		/// <param name="pt">The System.Drawing.Point, in device units, that represents the upper-left corner of the area in which the text is drawn.</param>
		/// <param name="foreColor">The System.Drawing.Color to use when drawing the text.</param>
		/// <param name="flags">A bitwise combination of the System.Windows.Forms.TextFormatFlags values.</param>
		public static void DrawText(IDeviceContext dc, string text, Font font, Point pt, Color foreColor, TextFormatFlags flags)
		{
			TextRenderer.DrawText(
				dc,
				text != null && text.Length > MAX_TEXT_LENGTH ? text.Substring(0, MAX_TEXT_LENGTH) : text,
				font, pt, foreColor, flags);
		}

		/// <summary>
		/// Draws text on an IDeviceContext with the foreground and background colors specified by foreColor and backColor.
		/// </summary>
		/// <param name="dc">The IDeviceContext on which to draw the text.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The System.Drawing.Font to apply to the text.</param>
		/// <param name="bounds">The System.Drawing.Rectangle in which the text is to be drawn.</param>
		/// <param name="foreColor">The System.Drawing.Color to use when drawing the text.</param>
		/// <param name="backColor">The System.Drawing.Color to use for the text background</param>.
		public static void DrawText(IDeviceContext dc, string text, Font font, Rectangle bounds, Color foreColor, Color backColor)
		{
			TextRenderer.DrawText(
				dc,
				text != null && text.Length > MAX_TEXT_LENGTH ? text.Substring(0, MAX_TEXT_LENGTH) : text,
				font, bounds, foreColor, backColor);
		}

		/// <summary>
		/// Draws text on an IDeviceContext using the TextFormatFlags specified by formatFlags and the foreground color specified by foreColor.
		/// </summary>
		/// <param name="dc">The IDeviceContext on which to draw the text.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The System.Drawing.Font to apply to the text.</param>
		/// <param name="bounds">The System.Drawing.Rectangle in which the text is to be drawn.</param>
		/// <param name="foreColor">The System.Drawing.Color to use when drawing the text.</param>
		/// <param name="flags">A bitwise combination of the System.Windows.Forms.TextFormatFlags values.</param>
		public static void DrawText(this IDeviceContext dc, string text, Font font, Rectangle bounds, Color foreColor, TextFormatFlags flags)
		{
			TextRenderer.DrawText(
				dc,
				text != null && text.Length > MAX_TEXT_LENGTH ? text.Substring(0, MAX_TEXT_LENGTH) : text,
				font, bounds, foreColor, flags);
		}

		/// <summary>
		/// Draws text on an IDeviceContext using the specified text color and TextFormatFlags at the specified location.
		/// </summary>
		/// <param name="dc">The IDeviceContext on which to draw the text.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The System.Drawing.Font to apply to the text.</param>
		/// <param name="pt">The System.Drawing.Point, in device units, that represents the upper-left corner of the area in which the text is drawn.</param>
		/// <param name="foreColor">The System.Drawing.Color to use when drawing the text.</param>
		/// <param name="backColor">The System.Drawing.Color to use for the text background.</param>
		/// <param name="flags">A bitwise combination of the System.Windows.Forms.TextFormatFlags values.</param>
		public static void DrawText(IDeviceContext dc, string text, Font font, Point pt, Color foreColor, Color backColor, TextFormatFlags flags)
		{
			TextRenderer.DrawText(
				dc,
				text != null && text.Length > MAX_TEXT_LENGTH ? text.Substring(0, MAX_TEXT_LENGTH) : text,
				font, pt, foreColor, backColor, flags);
		}

		/// <summary>
		/// Draws text on an IDeviceContext using the specified text color and TextFormatFlags at the specified location.
		/// </summary>
		/// <param name="dc">The IDeviceContext on which to draw the text.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The System.Drawing.Font to apply to the text.</param>
		/// <param name="bounds">The System.Drawing.Rectangle in which the text is to be drawn.</param>
		/// <param name="foreColor">The System.Drawing.Color to use when drawing the text.</param>
		/// <param name="backColor">The System.Drawing.Color to use for the text background.</param>
		/// <param name="flags">A bitwise combination of the System.Windows.Forms.TextFormatFlags values.</param>
		public static void DrawText(IDeviceContext dc, string text, Font font, Rectangle bounds, Color foreColor, Color backColor, TextFormatFlags flags)
		{
			TextRenderer.DrawText(
				dc,
				text != null && text.Length > MAX_TEXT_LENGTH ? text.Substring(0, MAX_TEXT_LENGTH) : text,
				font, bounds, foreColor, backColor, flags);
		}

		/// <summary>
		/// Measures text based on a piece of text and the device context.
		/// </summary>
		/// <param name="text">The text to draw.</param>
		/// <param name="font">The font to apply to the text.</param>
		/// <param name="size">The maximum size of the text area.</param>
		/// <param name="flags">The text formatting flags.</param>
		/// <returns></returns>
		public static Size MeasureText(ReadOnlySpan<char> text, Font font, Size size, TextFormatFlags flags)
		{
			return TextRenderer.MeasureText(text.ToString(), font, size, flags);
		}

		/// <summary>
		/// Measures text based on a specified <see cref="Graphics"/> context.
		/// </summary>
		/// <param name="g">The <see cref="Graphics"/> context.</param>
		/// <param name="text">The text.</param>
		/// <param name="font">The <see cref="Font"/> to use.</param>
		/// <param name="size">The text area size.</param>
		/// <param name="flags">The text formatting flags.</param>
		/// <returns></returns>
		public static Size MeasureText(Graphics g, ReadOnlySpan<char> text, Font font, Size size, TextFormatFlags flags)
		{
			return TextRenderer.MeasureText(g, text.ToString(), font, size, flags);
		}

		private static void DrawTextLine(IDeviceContext dc, ReadOnlySpan<char> text, Font font, Rectangle bounds, Color foreColor, Color backColor, TextFormatFlags flags)
		{
			// Only the segment is drawn. Segments come from a text already capped in length by the
			// caller's layout, so no cap is applied here.
			TextRenderer.DrawText(dc, text.ToString(), font, bounds, foreColor, backColor, flags);
		}

		/// <summary>
		/// Draws text with highlight words and I-Beam cursor support.
		/// </summary>
		/// <param name="g">The graphics context.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="highlightWords">The words to highlight.</param>
		/// <param name="offset">The offset of the first line to skip.</param>
		/// <param name="font">The font to use.</param>
		/// <param name="bounds">The boundaries in which to draw the text.</param>
		/// <param name="foreColor">The foreground color.</param>
		/// <param name="backColor">The background color.</param>
		/// <param name="highLightColor">The highlight text background color.</param>
		/// <param name="flags">The text drawing flags.</param>
		/// <exception cref="ApplicationException"></exception>
		public static void DrawTextWithHighlightAndOffset(
			Graphics g, string text, IEnumerable<string>? highlightWords, int offset,
			Font font, Rectangle bounds, Color foreColor, Color backColor, Color highLightColor,
			TextFormatFlags flags)
		{
			try
			{
				DrawTextWithHighlightAndOffsetInternal(g, text, highlightWords, offset, font,
					bounds, foreColor, backColor, highLightColor, flags);
			}
			catch (Exception ex)
			{
				// Wraps any failure with the arguments attached to Data for diagnosis. The text is
				// stored in full, and highlight words are joined with commas.
				var tex = new ApplicationException("Failed drawing highlighted text", ex);
				tex.Data["g"] = g?.ToString() ?? "-";
				tex.Data["text"] = text.ToString();
				tex.Data["highlightWords"] = string.Join(',', highlightWords ?? Array.Empty<string>());
				tex.Data["offset"] = offset;
				tex.Data["bounds"] = bounds;
				tex.Data["flags"] = flags;
				throw tex;
			}
		}

		/// <summary>
		/// Draws text with highlight word and I-Beam cursor support.
		/// </summary>
		/// <param name="g">The graphics context.</param>
		/// <param name="text">The text to draw.</param>
		/// <param name="highlightWord">The word to highlight.</param>
		/// <param name="offset">The offset of the first line to skip.</param>
		/// <param name="font">The font to use.</param>
		/// <param name="bounds">The boundaries in which to draw the text.</param>
		/// <param name="foreColor">The foreground color.</param>
		/// <param name="backColor">The background color.</param>
		/// <param name="highLightColor">The highlight text background color.</param>
		/// <param name="flags">The text drawing flags.</param>
		/// <exception cref="ApplicationException"></exception>
		public static void DrawTextWithHighlightAndOffset(
			Graphics g, string text, string? highlightWord, int offset,
			Font font, Rectangle bounds, Color foreColor, Color backColor, Color highLightColor,
			TextFormatFlags flags)
		{
			try
			{
				// A null word becomes "no highlights". An empty string would be passed to the
				// search as a word.
				DrawTextWithHighlightAndOffsetInternal(g, text, highlightWord == null ? null : Enumerable.Repeat(highlightWord, 1), offset, font,
					bounds, foreColor, backColor, highLightColor, flags);
			}
			catch (Exception ex)
			{
				var tex = new ApplicationException("Failed drawing highlighted text", ex);
				tex.Data["g"] = g?.ToString() ?? "-";
				tex.Data["text"] = text.ToString();
				tex.Data["highlightWord"] = highlightWord;
				tex.Data["offset"] = offset;
				tex.Data["bounds"] = bounds;
				tex.Data["flags"] = flags;
				throw tex;
			}
		}

		/// <summary>
		/// Draws text clipped to bounds, wrapping at whitespace when WordBreak is set, and indents
		/// only the first line by offset pixels. Highlight rectangles are filled before each line's
		/// text is drawn, so the text stays readable on top of them.
		/// </summary>
		private static void DrawTextWithHighlightAndOffsetInternal(
			Graphics g, string text, IEnumerable<string>? highlightWords, int offset,
			Font font, Rectangle bounds, Color foreColor, Color backColor, Color highLightColor,
			TextFormatFlags flags)
		{
			List<(int, int)>? highlightIndexes = null;
			// NoPadding keeps the drawn glyphs lined up with the extents measured from the device
			// context. With padding, highlights would sit shifted from their words.
			var textFormatFlags = TextFormatFlags.NoPadding | flags;
			var multiline = (flags & TextFormatFlags.WordBreak) != TextFormatFlags.Default;
			// Wrapping and ellipsis are done here, line by line, so these flags are cleared before
			// each segment is drawn. Otherwise TextRenderer would wrap or trim again inside each
			// segment rectangle and the measured widths would no longer match.
			textFormatFlags &= ~(TextFormatFlags.WordBreak | TextFormatFlags.WordEllipsis | TextFormatFlags.EndEllipsis);

			IntPtr hDC = IntPtr.Zero;
			float textWidth;
			ReadOnlySpan<float> widths;
			try
			{
				// The HDC must be released in the finally block before any drawing through g,
				// because Graphics cannot be used while its HDC is held.
				hDC = g.GetHdc();
				// Extents are measured with the font that TextRenderer will actually select, so
				// the widths match what DrawTextLine later draws.
				Font usedFont = FontCache.GetFontUsedByTextRenderer(font);
				using (var fontSelect = new CommonTextUtils.FontSelect(hDC, usedFont))
				{
					(float extentsWidth, float[] extents) = CommonTextUtils.GetTextExtents(hDC, font, text);
					textWidth = extentsWidth;
					widths = extents;
					fontSelect.Restore();
				}
			}
			finally
			{
				if (hDC != IntPtr.Zero)
				{
					g.ReleaseHdc(hDC);
				}
			}

			Brush? highLightBrush = null;
			if (highlightWords != null && highlightWords.Any())
			{
				highLightBrush = new SolidBrush(highLightColor);
				var comparer = CultureInfo.CurrentCulture.CompareInfo;
				highlightIndexes = findHighlightIndexes(comparer, highlightWords, text.AsSpan());
			}

			// Single-line mode uses the whole bounds height as one line, so vertical alignment
			// flags apply against the full rectangle.
			var lineHeight = multiline ? font.Height : bounds.Height;

			var y = bounds.Y;
			var lastBreakIndex = -1;
			var lastBreakIndexWidth = 0f;
			var ignoredFirstWhite = false;
			if (!multiline)
			{
				drawLineSegment(text, widths, 0, text.Length, bounds, textFormatFlags |
				                                         TextFormatFlags.EndEllipsis,
					font, g, highlightIndexes, highLightBrush, foreColor, backColor);
			}
			else
			{
				var lineBreakIndexes = findLineBreakIndexes(text);
				// Bounds are grown to one line height so that at least one line is drawn when the
				// rectangle is shorter than the font.
				if (bounds.Height < lineHeight)
				{
					bounds = new Rectangle(bounds.Location, new Size(bounds.Width, lineHeight));
				}


				// Only whole lines are drawn. A line that would cross bounds.Bottom is skipped,
				// and the line before it gets the ellipsis.
				while (y + lineHeight <= bounds.Bottom)
				{
					var isFirstLine = y == bounds.Y;
					// This is the last line that fits. It is drawn up to the end of the text with
					// EndEllipsis so that any overflow shows as "…".
					var multilineLastLine = y + 2 * lineHeight > bounds.Bottom;
					// hack to make the offset work
					var skipText = isFirstLine ? bounds.Width - offset : bounds.Width;
					var bz = new Rectangle(bounds.Right - skipText, y, skipText, lineHeight);
					var lineFlags = multilineLastLine ? textFormatFlags | TextFormatFlags.EndEllipsis : textFormatFlags;

					int usedBreakIndex = -1;
					// The rest of the text fits on this line, so no break search is needed.
					// lastBreakIndexWidth is the width already used by earlier lines.
					if (isFirstLine && textWidth <= skipText ||
					    lastBreakIndex >= 1 && textWidth - lastBreakIndexWidth <= skipText)
					{
						usedBreakIndex = text.Length;
					}
					else
					{
						for (var i = 0; i < lineBreakIndexes.Count; i++)
						{
							var index = lineBreakIndexes[i];
							// Breaks are taken in ascending order. Only whitespace after the
							// previous break is considered, and the furthest one that still fits
							// wins.
							if (index <= lastBreakIndex) continue;
							// A break index outside the measured widths ends the search instead of
							// indexing past the extents array.
							if (index < 0 || index >= widths.Length) break;

							if (widths[index] - lastBreakIndexWidth <= skipText)
							{
								usedBreakIndex = index;
							}
							else break;
						}
					}

					var gotBreakIndex = usedBreakIndex != -1;
					if (gotBreakIndex)
					{
						// After a whitespace break, startIndex skips the whitespace character.
						// After a hard character break, nothing is skipped, because the break
						// character itself was already drawn.
						var startIndex = lastBreakIndex + (ignoredFirstWhite ? 0 : 1);
						var endIndex = multilineLastLine ? text.Length : usedBreakIndex;
						drawLineSegment(text, widths, startIndex, endIndex, bz, lineFlags,
							font, g, highlightIndexes, highLightBrush, foreColor, backColor);
						ignoredFirstWhite = false;
					}
					else if (!isFirstLine || multilineLastLine || offset <= 0)
					{
						for (var i = lastBreakIndex + 1; i < text.Length; i++)
						{
							if (widths[i] - lastBreakIndexWidth > skipText) break;
							usedBreakIndex = i;
						}

						if (usedBreakIndex != -1)
						{
							var startIndex = lastBreakIndex + (ignoredFirstWhite ? 0 : 1);
							// This is a character cut, so it includes usedBreakIndex itself,
							// unlike a whitespace break, which ends before the space.
							var endIndex = multilineLastLine ? text.Length : (usedBreakIndex + 1);
							drawLineSegment(text, widths, startIndex, endIndex, bz, lineFlags,
								font, g, highlightIndexes, highLightBrush, foreColor, backColor);
							ignoredFirstWhite = true;
						}
					}

					if (usedBreakIndex != -1)
					{
						// No progress, or the end of the text was reached. Stopping here prevents
						// an endless loop when not even one character fits in skipText.
						if (lastBreakIndex == usedBreakIndex || usedBreakIndex >= text.Length)
							break;

						lastBreakIndex = usedBreakIndex;
						lastBreakIndexWidth = widths[usedBreakIndex];
					}

					y += lineHeight;
				}
			}

			highLightBrush?.Dispose();
		}

		private static List<int> findLineBreakIndexes(ReadOnlySpan<char> text)
		{
			var list = new List<int>();
			for (var i = 0; i < text.Length; i++)
			{
				if (char.IsWhiteSpace(text[i]))
				{
					list.Add(i);
				}
			}

			return list;
		}

		/// <summary>
		/// Returns non-overlapping (Index, Length) matches for all words, ignoring case and
		/// diacritics, capped at limit entries. Later words are searched only in the gaps left by
		/// earlier words' matches, so the first word wins where two matches overlap.
		/// </summary>
		public static List<(int Index, int Length)> findHighlightIndexes(CompareInfo comparer,
			IEnumerable<string> highlightWords, in ReadOnlySpan<char> textSpan, int limit = 10000)
		{
			var onceMore = true;
			while (true)
			{
				try
				{
					var list = new List<(int Index, int Length)>();
					foreach (string word in highlightWords)
					{
						var baseIndex = 0;
						int nonHitPos;
						// The list grows while it is iterated, because matches are appended in
						// gaps. Entries are therefore not sorted by index, and this loop walks
						// every entry.
						for (nonHitPos = 0; nonHitPos < list.Count && list.Count < limit; nonHitPos++)
						{
							var (index, length) = list[nonHitPos];
							if (baseIndex < index)
							{
								collectMatches(textSpan.Slice(baseIndex, index - baseIndex), word, baseIndex, comparer, limit,
									list);
							}

							baseIndex = index + length;
						}

						if (baseIndex < textSpan.Length)
						{
							collectMatches(textSpan.Slice(baseIndex), word, baseIndex, comparer, limit, list);
						}

						if (list.Count >= limit) break;
					}

					return list;
				}
				catch (OutOfMemoryException) when (onceMore)
				{
					onceMore = false;
					GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
					GC.Collect();
				}
			}
		}

		private static void drawLineSegment(ReadOnlySpan<char> textSpan, ReadOnlySpan<float> letterPositions, int startIndex,
			int endIndex, Rectangle boundz, TextFormatFlags lineFlags, Font font, Graphics g,
			List<(int Index, int Length)>? highlightIndexes, Brush? highLightBrush, Color foreColor, Color backColor)
		{
			RectangleF bounds = boundz;
			if (highlightIndexes != null)
			{
				foreach (var (wp, wl) in highlightIndexes)
				{
					var startX = -1;
					var endX = -1;
					if (wp >= startIndex && wp < endIndex)
					{
						startX = wp;
					}

					if (wp + wl > startIndex && wp + wl <= endIndex)
					{
						endX = wp + wl;
					}

					// A match that only partly lies in this segment is clipped to the segment edge
					// on the side where it continues.
					if (startX != -1 || endX != -1)
					{
						// X positions are relative to the segment start. For example, with
						// startIndex 10 and widths[9]=80, a match at 12 with widths[11]=95 is
						// drawn at bounds.X+15.
						var offset = startIndex > 0 ? letterPositions[startIndex - 1] : 0;
						var hX = startX != -1 ? bounds.X + (startX > 0 ? letterPositions[startX - 1] : 0) - offset : bounds.X;
						var hX2 = endX != -1 ? bounds.X + (endX > 0 ? letterPositions[endX - 1] : 0) - offset :
							bounds.X + letterPositions[endIndex - 1] - offset;

						var r = new RectangleF(hX, bounds.Top, hX2 - hX, bounds.Height);
						// Highlights that extend past the segment, such as under an ellipsis, are
						// not drawn.
						if (bounds.Contains(r))
						{
							// The highlight is one font height tall and follows the vertical
							// alignment flags, so it covers the glyphs and not the whole line box.
							var highlightHeight = font.Height;
							var highlightY = r.Y;
							if ((lineFlags & TextFormatFlags.VerticalCenter) != 0)
							{
								highlightY += (r.Height - highlightHeight) / 2;
							}
							else if ((lineFlags & TextFormatFlags.Bottom) != 0)
							{
								highlightY = r.Bottom - highlightHeight;
							}

							var r2 = new RectangleF(r.X, highlightY, r.Width, highlightHeight);
							g.FillRectangle(highLightBrush.EnsureNotNull<Brush>(), r2);
						}
					}
				}
			}

			var s = textSpan.Slice(startIndex, endIndex - startIndex);
			DrawTextLine(g, s, font, boundz, foreColor, backColor, lineFlags);
		}

		/// <summary>
		/// CompareInfo.IndexOf with the length of the match (.NET Framework has no overload that
		/// gives it): the shortest text from the match on that compares equal to the word.
		/// </summary>
		private static int IndexOf(CompareInfo comparer, ReadOnlySpan<char> span, string word, CompareOptions options, out int length)
		{
			string text = span.ToString();
			int index = comparer.IndexOf(text, word, options);
			length = 0;
			if (index < 0)
			{
				return index;
			}

			for (int end = index + 1; end <= text.Length; end++)
			{
				if (comparer.Compare(text, index, end - index, word, 0, word.Length, options) == 0)
				{
					length = end - index;
					return index;
				}
			}

			length = word.Length;
			return index;
		}

		private static void collectMatches(ReadOnlySpan<char> span, string word, int offset,
			CompareInfo comparer, int limit, List<(int Index, int Length)> list)
		{
			var innerOffset = 0;
			while (true)
			{
				if (list.Count >= limit)
				{
					break;
				}

				var index = IndexOf(comparer, span, word,
					CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace, out int length);
				if (index < 0)
				{
					break;
				}

				// The search continues after the match. A zero-length match would repeat at the
				// same place, so the length returned by IndexOf is used and not word.Length,
				// because ignoring diacritics can match a different number of characters.
				span = span.Slice(index + length);
				// Stored indexes are absolute: offset places the span within the text, and
				// innerOffset is the text already consumed inside this span.
				list.Add((innerOffset + index + offset, length));
				innerOffset += index + length;
			}
		}
	}
}
