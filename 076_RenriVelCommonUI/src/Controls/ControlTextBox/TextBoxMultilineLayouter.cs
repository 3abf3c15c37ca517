/*
 * Breaks the text blocks of a multiline ControlTextBox into wrapped lines, places the blocks one
 * after another on a line grid, and drives the vertical scroll bar. LayoutTextBlocks and
 * GetLinesCount obtain a Graphics and call layoutMultiline, which walks the blocks in order while
 * keeping a running x and y position. For each block it either reuses the cached MultilineLines,
 * when width, scale and text still allow it, or calls the block-level getLines. That method
 * measures character extents once and hands each newline-separated segment to the segment-level
 * getLines for word wrapping. Notify sets a text-changed flag that the next full layout clears; in
 * OnlyMeasure mode computed lines are not stored on the blocks and ApplyVScrollInfo is not called.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static System.Environment;
using static WinApi.Win32;
using static RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox;

namespace RenriVel.Common.UI.Controls.ControlTextBox
{
    internal class TextBoxMultilineLayouter : TextBoxLayouter
    {
        /// <summary>
        /// Number of extra client heights below the scroll position that get laid out; with 1, a
        /// 200-high box at scroll value 300 lays out blocks whose top is at most 700.
        /// </summary>
        private const int OffscreenLayoutBufferScreens = 1;
        private ControlTextBox textBox;
        /// <summary>
        /// Set while layoutMultiline runs its single recursive pass, so that pass cannot start
        /// another one and cannot stop early on overflow.
        /// </summary>
        private bool performingSecondLayout;
        /// <summary>
        /// Client width used by the last full layout; 0 means none yet, which keeps the first
        /// layout from counting as a width change.
        /// </summary>
        private int lastLayoutedClientWidth;
        private SizeF lastScaleFactor;
        private TextBlockRenderer textBlockRenderer;
        /// <summary>
        /// Set by Notify and cleared at the end of each layout that is neither OnlyMeasure nor
        /// NoScrollUpdate; it decides which cache check layoutMultiline applies.
        /// </summary>
        private bool textChangedSinceLastLayout;

        /// <summary>
        /// Captured once from Environment.NewLine; segment splitting and every line's
        /// NewLineLengthAfter depend on its length.
        /// </summary>
        private readonly string newLineSeparator = NewLine;

        public TextBoxMultilineLayouter(
            ControlTextBox textBox,
            TextBlockRenderer textBlockRenderer)
        {
            this.textBox = textBox;
            this.textBlockRenderer = textBlockRenderer;
        }

        /// <summary>
        /// Lays out against the current client size with no line limit (-1); without a window
        /// handle it measures through a Graphics of the desktop window, so layout can run before
        /// the control is shown.
        /// </summary>
        public override void LayoutTextBlocks(LayoutMode mode = LayoutMode.Normal)
        {
            Graphics graphics = null;

            if (textBox.IsHandleCreated)
            {
                graphics = textBox.CreateGraphics();
            }
            else
            {
                graphics = Graphics.FromHwnd(WinApi.Win32.GetDesktopWindow());
            }

            int measuredLineCount;

            layoutMultiline(graphics, textBox.ClientSize, mode, -1, out measuredLineCount);

            graphics?.Dispose();
        }

        /// <summary>
        /// Counts the lines the text would need at proposedSize, stopping at
        /// MultilineMaxLinesCount; OnlyMeasure keeps the resulting lines off the blocks.
        /// </summary>
        public override int GetLinesCount(Size proposedSize)
        {
            Graphics graphics = null;

            if (textBox.IsHandleCreated)
            {
                graphics = textBox.CreateGraphics();
            }
            else
            {
                graphics = Graphics.FromHwnd(WinApi.Win32.GetDesktopWindow());
            }

            int measuredLineCount;
            layoutMultiline(graphics, proposedSize, LayoutMode.OnlyMeasure, textBox.MultilineMaxLinesCount, out measuredLineCount);

            graphics?.Dispose();

            return measuredLineCount;
        }

        /// <summary>
        /// Extrapolates a total for a partial layout from the share of text already laid out: 10
        /// lines for 500 of 2000 characters gives ceil(10*2000/500) = 40, and never less than one
        /// more than the lines counted. Each block not yet laid out is also assumed to add at least
        /// one line.
        /// </summary>
        private int getApproximateTotalLines(int totalLines, int laidOutTextLength, int laidOutBlockCount)
        {
            int totalTextLength = textBox.Text.Length;
            int estimatedTotalLines = totalLines;

            if (laidOutTextLength > 0 && totalTextLength > laidOutTextLength)
            {
                estimatedTotalLines = Math.Max(
                    totalLines + 1,
                    (int)Math.Ceiling((totalLines * (double)totalTextLength) / laidOutTextLength));
            }

            return Math.Max(estimatedTotalLines, totalLines + Math.Max(textBox.TextBlocks.Count - laidOutBlockCount, 0));
        }

        /// <summary>
        /// curMaxX is the x where the next block starts on the current line, curY the top of that
        /// line and curLineIndex its 1-based number. The loop can stop early at the line limit,
        /// past the off-screen buffer, or on overflow before a scroll bar exists, and the line
        /// total is then estimated. Afterwards the scroll bar is updated; if it appeared,
        /// disappeared or its value moved, the method runs once more recursively, since adding or
        /// removing the bar changes the usable width.
        /// </summary>
        public void layoutMultiline(
            Graphics gr,
            Size clientSize,
            LayoutMode layoutMode,
            int maxMeasuredLines,
            out int measuredLinesCount)
        {
            int borderWidth = CommonPaintUtils.GetBorderWidth(textBox.BorderStyle);
            int lineHeight = textBox.GetLineHeightInternal();
            int singleLineHeight = textBox.GetSingleLineHeightInternal();
            ScrollInfo scrollBarInfo = textBox.GetScrollBarInfo();
            scrollBarInfo.Enabled = true;
            int previousVValue = scrollBarInfo.Value;

            float curMaxX = 0;
            float curY = textBox.Padding.Top + borderWidth;
            int curHeight = singleLineHeight;
            int curLineIndex = measuredLinesCount = 1;
            // Width available for text: a 300-wide client with horizontal padding 8, border 1 and
            // a visible 17-wide scroll bar gives 300 - 8 - 2 - 17 = 273.
            int clientWidth = clientSize.Width - textBox.Padding.Horizontal - 2 * borderWidth - (scrollBarInfo.Visible ? scrollBarInfo.ScrollRect.Width + 0 : 0);
            int clientMaxLinesOffset = textBox.AutoSize
                ? textBox.EffectiveMultilineMaxLinesCount == int.MaxValue
                    ? int.MaxValue
                    : singleLineHeight + ((textBox.EffectiveMultilineMaxLinesCount - 1) * lineHeight)
                : textBox.Height;

            // Nothing can be wrapped into a non-positive width, so the caller gets
            // maxMeasuredLines back, which is -1 from LayoutTextBlocks.
            if (clientWidth <= 0)
            {
                measuredLinesCount = maxMeasuredLines;
                return;
            }

            bool scrollBarVisible = scrollBarInfo.Visible;
            bool layoutCoversTextBox = false;
            bool onScreenLayoutPerformed = true;

            SizeF scaleFactor = ScaleUtils.GetScaleFactor(textBox);

            // cachedLayoutDataSupported later lets a partial layout keep the scroll range of the
            // previous layout when width, scale and text are unchanged.
            bool clientWidthChanged = lastLayoutedClientWidth != 0 && lastLayoutedClientWidth != clientWidth;
            bool cachedLayoutDataSupported =
                !textChangedSinceLastLayout &&
                lastLayoutedClientWidth == clientWidth &&
                lastScaleFactor == scaleFactor;
            // Device context shared by every getLines call of this pass; it is obtained on first
            // need and passed by ref, so the font is selected into it only once.
            nint hdc = IntPtr.Zero;

            // Only the first visual line loses FirstLineRightPadding.
            int firstLineSpace = clientWidth;
            if (textBox.FirstLineRightPadding != 0)
            {
                firstLineSpace -= textBox.FirstLineRightPadding;
            }

            int totalTextLength = 0;
            int numBlocksLaidOut = 0;
            // Bottom of the region worth laying out: the scroll position plus the client height
            // plus one buffer screen.
            int clipHeight = scrollBarInfo.Value + clientSize.Height * (1 + OffscreenLayoutBufferScreens);

            foreach (TextBlock block in textBox.TextBlocks)
            {
                // Passed to getLines as bypassCache, so a new scale, or a block flagged
                // NeedsLayout, has its character extents measured again.
                bool scaleFactorChanged = lastScaleFactor != scaleFactor || block.NeedsLayout;
                // Once a block needed layout, the following blocks are treated as changed too,
                // because their start positions may move.
                bool textChanged = layoutCoversTextBox;

                if (block.NeedsLayout)
                {
                    textChanged = layoutCoversTextBox = true;

                    block.NeedsLayout = false;
                }

                // Right padding of the block's last line; that space is reserved on the line and
                // is also added to the x advance after the block.
                int rightPadding = textBlockRenderer.GetTextBlockPadding(block, LineType.Last).Right;
                bool needsLayout =
                    clientWidthChanged ||
                    textChanged ||
                    block.MultilineLines.Count == 0;

                // If the cached lines' lengths plus line-break lengths no longer add up to the
                // text length, the text changed without NeedsLayout being set; the block is marked
                // changed and that state carries on to the following blocks.
                if (!needsLayout)
                {
                    int curTextLength = 0;

                    foreach (Line curLine in block.MultilineLines)
                    {
                        curTextLength += curLine.Length + curLine.NewLineLengthAfter;
                    }

                    if (block.Text.Length != curTextLength)
                    {
                        textChanged = layoutCoversTextBox = true;
                    }
                }

                // A changed block that contains a line break stops the changed state from
                // spreading to later blocks.
                if (textChanged && block.Text.Contains(NewLine))
                {
                    layoutCoversTextBox = false;
                }

                // A block that starts on the first visual line gets the narrower first-line width.
                int clientWidthLocal = curLineIndex == 1 ? firstLineSpace : clientWidth;

                // Check if the cached lines were made with the same
                // client width as is current
                if (!needsLayout &&
                    !textChanged &&
                    !scaleFactorChanged &&
                    block.MultilineLines.Count > 0)
                {
                    // After a text change, cached lines are kept only if they were made at exactly
                    // this width and the block text is unchanged.
                    if (textChangedSinceLastLayout
                        && lastLayoutedClientWidth == clientWidthLocal
                        && block.LastLayoutedText == block.Text)
                    {
                        needsLayout = false;
                    }
                    else if (!textChangedSinceLastLayout
                        && block.MultilineLines.Count > 0
                        && block.LastLayoutedText == block.Text)
                    {
                        if (lastLayoutedClientWidth > clientWidth)
                        {
                            bool firstLine = true;
                            needsLayout = false;
                            foreach (Line curLine in block.MultilineLines)
                            {
                                float adjFirstLineSpace = firstLine
                                    ? clientWidthLocal - curMaxX
                                    : clientWidth;

                                if (curLine.TextWidth + curLine.Offset > adjFirstLineSpace)
                                {
                                    needsLayout = true;
                                    break;
                                }

                                firstLine = false;
                            }
                        }
                        else
                        {
                            // The box got wider or stayed the same. Besides the fit check, which
                            // takes the right padding off the last line, any non-last line that
                            // was wrapped rather than ending in a line break forces relayout,
                            // because more words may now fit on it.
                            needsLayout = false;

                            for (int i = 0; i < block.MultilineLines.Count; i++)
                            {
                                Line curLine = block.MultilineLines[i];
                                float adjFirstLineSpace = i == 0
                                    ? clientWidthLocal - curMaxX
                                    : clientWidth;

                                if (i == block.MultilineLines.Count - 1)
                                {
                                    adjFirstLineSpace -= rightPadding;
                                }

                                if (curLine.TextWidth + curLine.Offset > adjFirstLineSpace
                                    || (i < block.MultilineLines.Count - 1 && !curLine.EndsWithNewLine))
                                {
                                    needsLayout = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                List<Line> blockLines;

                // Relayout is also needed when the block would start at a different x than its
                // cached lines assume: either a multi-line block whose stored first-line offset
                // differs from curMaxX, or a single-line block whose left edge differs from
                // curMaxX plus left padding.
                if (needsLayout
                    || block.MultilineLines.Count <= 0
                    || (block.MultilineLines.Count > 1
                        && block.MultilineFirstLineOffset != curMaxX)
                    || (block.MultilineLines.Count == 1
                        && block.Bounds.Left != curMaxX + textBox.Padding.Left))
                {
                    // If the space left on the current line is no more than the first-line left
                    // padding, wrapping uses the full width instead; for example 300 - 295 = 5
                    // against padding 6 gives 300.
                    float firstLineMaxWidth = clientWidthLocal - curMaxX;
                    int firstLinePadding = textBlockRenderer.GetTextBlockPadding(block, LineType.First).Left;
                    if (firstLineMaxWidth <= firstLinePadding)
                    {
                        firstLineMaxWidth = clientWidth;
                    }

                    blockLines = getLines(
                        gr,
                        block,
                        clientWidth,
                        (int)firstLineMaxWidth,
                        scaleFactorChanged,
                        ref hdc);

                    // Measuring does not replace the block's cached lines.
                    if (layoutMode != LayoutMode.OnlyMeasure)
                    {
                        block.MultilineLines = blockLines;
                    }
                }
                else
                {
                    // Cached lines with the same client width as is current
                    blockLines = block.MultilineLines;
                }

                // A zero-length first line without a line break, followed by more lines, means the
                // block starts on a new line; it is dropped from blockLines after advancing.
                bool hasEmptyFirstLine = blockLines.Count > 1 && blockLines[0].Length == 0
                                         && blockLines[0].NewLineLengthAfter == 0;
                float singleLineWidth = blockLines[0].TextWidth + blockLines[0].Offset +
                                        (blockLines.Count == 1 ? rightPadding : 0);

                // Advance to next line if the first line is too long for its designated free
                // space, but still fits on one line, or if there is an empty line before the text
                if (hasEmptyFirstLine || singleLineWidth + curMaxX > clientWidthLocal && singleLineWidth < clientWidth)
                {
                    // Example of the width rule: with 300 available, curMaxX 250 and a block 80
                    // wide, 330 > 300 while 80 < 300, so the block moves to the next line; a block
                    // 320 wide stays and wraps instead.
                    curY += lineHeight;
                    curMaxX = 0;
                    curLineIndex++;

                    if (hasEmptyFirstLine)
                    {
                        blockLines.RemoveAt(0);
                    }
                }

                if (layoutMode != LayoutMode.OnlyMeasure)
                {
                    // A single-line block keeps offset 0 and carries its x in Bounds; a multi-line
                    // block spans the full width and records where its first line starts.
                    block.MultilineFirstLineOffset = blockLines.Count == 1 ? 0 : (int)curMaxX;

                    block.Bounds = Rectangle.Round(new RectangleF(
                        blockLines.Count == 1 ? curMaxX + textBox.Padding.Left + borderWidth : textBox.Padding.Left + borderWidth,
                        curY,
                        blockLines.Count == 1 ? blockLines[0].TextWidth + blockLines[0].Offset + rightPadding : clientWidth,
                        blockLines.Count * lineHeight - 2)); // -2 to remove extra padding after text
                    block.LastLayoutedText = block.Text;
                }
                // After a multi-line block the next block continues behind its last line, so x
                // restarts at 0 before adding that line's width, offset and right padding, and
                // then the block's right margin.
                if (blockLines.Count > 1)
                {
                    curMaxX = 0;
                }

                curMaxX +=
                    blockLines[blockLines.Count - 1].TextWidth +
                    blockLines[blockLines.Count - 1].Offset +
                    rightPadding;

                rightPadding = textBlockRenderer.GetTextBlockMargin(block).Right;

                curMaxX += rightPadding;

                curY += (blockLines.Count - 1) * lineHeight;
                curLineIndex += blockLines.Count - 1;
                curHeight = singleLineHeight + ((curLineIndex - 1) * lineHeight);
                totalTextLength += block.Text.Length;
                // numBlocksLaidOut also counts the block that triggers any of the breaks below.
                numBlocksLaidOut++;

                // Only GetLinesCount passes a positive limit.
                if (maxMeasuredLines > 0 && curLineIndex >= maxMeasuredLines)
                {
                    break;
                }

                // Text blocks after the visible area do no need to be collected
                if (layoutMode != LayoutMode.OnlyMeasure && block.Bounds.Top > clipHeight)
                {
                    onScreenLayoutPerformed = false;
                    break;
                }

                // Content already overflows and no scroll bar is shown yet: the loop stops, since
                // the bar will appear and the recursive pass lays out again at the narrower width.
                if (!performingSecondLayout && curHeight > clientMaxLinesOffset && !scrollBarVisible)
                {
                    onScreenLayoutPerformed = false;
                    break;
                }
            }

            bool needsSecondLayout = false;

            // A complete pass counts lines exactly; an early stop estimates them.
            int totalLinesCount = onScreenLayoutPerformed ?
                curLineIndex :
                getApproximateTotalLines(curLineIndex, totalTextLength, numBlocksLaidOut);

            int totalHeight = singleLineHeight + ((Math.Max(totalLinesCount, 1) - 1) * lineHeight);

            if (layoutMode != LayoutMode.NoScrollUpdate)
            {
                // Update the scrollbar
                if (totalHeight > clientMaxLinesOffset) // There are too many lines for the client area
                {
                    if (layoutMode != LayoutMode.OnlyMeasure)
                    {
                        // LargeChange is the inner height, and clientSingleLineOffset is the
                        // number of lines that fit in Height. With Height 100, single height 20
                        // and line height 16 that is 1 + 80/16 = 6; with vertical padding 4 and
                        // border 1 the large change is 94, so 10 lines give MaxValue 94 + 4*16 =
                        // 158.
                        int vLargeChange = textBox.Height - textBox.Padding.Vertical - 2 * borderWidth;
                        int clientSingleLineOffset = 1 + ((textBox.Height - singleLineHeight) / lineHeight);

                        scrollBarInfo.LargeChange = vLargeChange;
                        scrollBarInfo.MaxValue =
                            vLargeChange + (Math.Max(totalLinesCount - clientSingleLineOffset, 0) * lineHeight);
                        if (!onScreenLayoutPerformed && cachedLayoutDataSupported)
                        {
                            // Preserve cached max value for off-screen part of text layout
                            scrollBarInfo.MaxValue = Math.Max(scrollBarInfo.MaxValue, textBox.VScrollInfo.MaxValue);
                        }
                        scrollBarInfo.SmallChange = lineHeight;
                        scrollBarInfo.Value = scrollBarInfo.Value; // Causes silent reset if too big
                    }
                    // Showing the bar narrows the client width, so a second pass is needed; the
                    // scroll position is reset only when the whole text was laid out.
                    if (!scrollBarVisible) // Show the scrollbar
                    {
                        scrollBarVisible = true;
                        needsSecondLayout = true;
                        if (layoutMode != LayoutMode.OnlyMeasure && onScreenLayoutPerformed)
                        {
                            scrollBarInfo.Value = 0;
                        }
                    }
                }
                else if (scrollBarVisible && onScreenLayoutPerformed) // Hide the scrollbar
                {
                    // The text fits and was fully laid out: hide the bar and lay out again at the
                    // wider width.
                    scrollBarVisible = false;
                    needsSecondLayout = true;
                    if (layoutMode != LayoutMode.OnlyMeasure && onScreenLayoutPerformed)
                    {
                        scrollBarInfo.Value = 0;
                    }
                }

                // If this is a background layout, reset text blocks
                // after the visible area so they know to recalculate
                // the lines.
                if (layoutMode != LayoutMode.OnlyMeasure && !onScreenLayoutPerformed)
                {
                    // Blocks after the last one processed lose their layout data and are flagged,
                    // so the next layout computes them from scratch.
                    for (int bi = numBlocksLaidOut; bi < textBox.TextBlocks.Count; bi++)
                    {
                        TextBlock offscreenBlock = textBox.TextBlocks[bi];
                        offscreenBlock.NeedsLayout = true;
                        offscreenBlock.Bounds = Rectangle.Empty;
                        offscreenBlock.MultilineFirstLineOffset = 0;
                    }
                }

                if (layoutMode != LayoutMode.OnlyMeasure)
                {
                    scrollBarInfo.Visible = scrollBarVisible;

                    // Remember multiline layout client width
                    textChangedSinceLastLayout = false;
                    lastLayoutedClientWidth = clientWidth;
                    lastScaleFactor = scaleFactor;
                }

                // A changed scroll value, such as a reset to 0 or a clamp, also triggers the
                // second pass.
                bool vValueChanged = layoutMode != LayoutMode.OnlyMeasure && scrollBarInfo.Value != previousVValue;

                if (layoutMode != LayoutMode.OnlyMeasure)
                {
                    textBox.ApplyVScrollInfo(scrollBarInfo, true);
                }

                measuredLinesCount = totalLinesCount;

                // The recursive pass overwrites measuredLinesCount; performingSecondLayout limits
                // the recursion to one level.
                if ((needsSecondLayout || vValueChanged) && !performingSecondLayout)
                {
                    // Adding or removing a scroll bar requires extra layout calculation
                    performingSecondLayout = true;

                    layoutMultiline(gr, clientSize, layoutMode, maxMeasuredLines, out measuredLinesCount);

                    performingSecondLayout = false;
                }
            }
            else
            {
                // NoScrollUpdate returns the count without touching the scroll bar or the
                // remembered width, scale and text-changed flag.
                measuredLinesCount = totalLinesCount;
            }
        }

        /// <summary>
        /// Only the "textChanged" notification is handled; any other value is ignored.
        /// </summary>
        public override void Notify(string change)
        {
            if (change == "textChanged")
            {
                textChangedSinceLastLayout = true;
            }
        }

        /// <summary>
        /// Splits a block's displayed text at line breaks and wraps each segment. Character extents
        /// are cached on the block and reused unless bypassCache is set or their count no longer
        /// matches the displayed text length. They are used as cumulative positions, so the width
        /// of a range is the difference of two entries. The result always holds at least one line,
        /// which layoutMultiline relies on when it reads the first line.
        /// </summary>
        public List<Line> getLines(Graphics gr, TextBlock block, int clientWidth, int firstLineSpace, bool bypassCache, ref nint hdc)
        {
            string str = TextBoxUtils.GetDisplayedText(textBox, block.Text);
            List<Line> result = new();
            int leftPadding = textBlockRenderer.GetTextBlockPadding(block, LineType.First).Left;

            // Empty text still yields one zero-length line carrying the first-line left padding.
            if (str.Length == 0)
            {
                result.Add(new Line(string.Empty, 0, 0, 0, leftPadding));
                return result;
            }

            int linePadding = textBlockRenderer.GetTextBlockPadding(block, LineType.Middle).Left;
            int rightPadding = textBlockRenderer.GetTextBlockPadding(block, LineType.Last).Right;
            TextBlockCachedExtents cacheObject = block.CachedObject;
            List<int> separatorIndexes;

            float[] extents;
            // Measuring needs a device context: the first block that measures in this pass takes
            // it from gr and selects the text box font into it. If selecting the font fails, the
            // error is ignored and measuring still goes ahead.
            if (cacheObject == null || bypassCache || cacheObject.Extents.Length != str.Length)
            {
                separatorIndexes = GetSeparatorIndexes(str);

                Tuple<float, float[]> exts;

                if ((nint)hdc == IntPtr.Zero && gr != null)
                {
                    hdc = gr.GetHdc();
                    Font f = FontCache.GetFontUsedByTextRenderer(textBox.Font);
                    try
                    {
                        CommonPaintUtils.SelectFontWinAPI(hdc, f);
                    }
                    catch { }
                }
                exts = CommonTextUtils.GetTextExtents(hdc, textBox.Font, str);

                extents = exts.Item2;
                block.CachedObject = new TextBlockCachedExtents(separatorIndexes, exts.Item2, exts.Item1);
            }
            else
            {
                separatorIndexes = cacheObject.SeparatorIndexes;
                extents = cacheObject.Extents;
            }

            // Selectable blocks may be moved whole onto their own line by the segment wrapper.
            bool selectable = block is SelectableTextBlock;
            bool blockEndsWithNewLine = block.TextEndsWithNewLine;

            for (int i = 0; i < separatorIndexes.Count; i++)
            {
                // Segment i runs from just after the previous separator up to this one, or to the
                // end for the -1 sentinel. With a two-character newline, "ab" + NewLine + "cd"
                // gives separators [2, -1] and the segments (0, 2) and (4, 2).
                int separatorIndex = separatorIndexes[i];
                int wordIndex = i == 0 ? 0 : separatorIndexes[i - 1] + newLineSeparator.Length;
                int wordLength = (separatorIndex == -1 ? str.Length : separatorIndex) - wordIndex;

                // Empty line
                if (wordLength == 0)
                {
                    // An empty segment, as between two consecutive line breaks, becomes a
                    // zero-width line; str is non-empty here, so the line is marked as ending in a
                    // line break.
                    Line line = new Line(str, wordIndex, 0, 0);

                    line.EndsWithNewLine = str.Length > 0;
                    line.NewLineLengthAfter = line.EndsWithNewLine ? newLineSeparator.Length : 0;

                    result.Add(line);
                    continue;
                }

                // Break the line into pieces that will fit in the textbox
                try
                {
                    // Only the first segment uses firstLineSpace and the first-line padding, and
                    // only the last segment reserves the right padding.
                    bool firstLine = i == 0;
                    bool lastLine = separatorIndex == -1;
                    int lineFirstLineSpace = firstLine ? firstLineSpace : clientWidth;
                    int lineLeftPadding = firstLine ? leftPadding : linePadding;
                    int lineRightPadding = lastLine ? rightPadding : 0;
                    // If wrapping throws, the exception is swallowed and this segment adds no
                    // lines.
                    List<Line> lines = getLines(str, wordIndex, wordLength, extents, selectable, lineFirstLineSpace, clientWidth, lineLeftPadding, linePadding, lineRightPadding);

                    for (int li = 0; li < lines.Count; li++)
                    {
                        Line line = lines[li];
                        // Only the final piece of a segment ends in a line break, and for the last
                        // segment only when the block text itself ends with one.
                        line.EndsWithNewLine = li == lines.Count - 1 && (!lastLine || blockEndsWithNewLine);
                        line.NewLineLengthAfter = line.EndsWithNewLine ? newLineSeparator.Length : 0;
                    }

                    result.AddRange(lines);
                }
                catch (Exception)
                {
                    // Something weird occurred with the font
                }
            }
            // Keeps a first line even when every segment failed.
            if (result.Count == 0)
            {
                result.Add(Line.Empty);
            }

            return result;
        }

        /// <summary>
        /// Wraps text from startIndex through the inclusive endIndex. lineOffset is the extent just
        /// before the current line start, so realLetterPositions[i] - lineOffset is the width up to
        /// character i. Each line is cut at the width limit by FindLastCharIndexForWidth and then
        /// pulled back to a word boundary; once the rest fits, the final line is emitted and the
        /// method returns.
        /// </summary>
        public List<Line> getLines(
            string text, 
            int startIndex, 
            int length, 
            float[] realLetterPositions,
            bool selectableBlock,
            int firstLineSpace,
            int clientWidth,
            int firstLinePadding,
            int linePadding,
            int lastLinePadding)
        {
            List<Line> lines = new();

            int endIndex = startIndex + length - 1;
            int lineStartIndex = startIndex;
            int lineEndIndex = startIndex;

            float lineOffset = lineEndIndex > 0 ? realLetterPositions[lineEndIndex - 1] : 0;

            // Optimization: this var is used when last line operates a space in the area of the
            // scroll bar, but this area is still can be used if line operates only one line,
            // otherwise line must operate sme space as prev lines
            bool lastLine = false;

            do {
                bool firstLine = lines.Count == 0;

                int lineMaxWidth = lines.Count == 0 ?
                    firstLineSpace :
                    clientWidth;
                
                if (firstLine)
                {
                    lineMaxWidth -= firstLinePadding;
                }
                // lastLine is set once the rest of the segment fits except for the right padding;
                // the loop then retries the same start with that padding taken off.
                if (lastLine) {
                    lineMaxWidth -= lastLinePadding;
                }

                Tuple<int, float> res = FindLastCharIndexForWidth(realLetterPositions, lineStartIndex, endIndex, Math.Max(lineMaxWidth, 0));

                int currentLinePadding = firstLine ? firstLinePadding : linePadding;

                // When not even one character fits, the first line is retried at the full client
                // width. If that also fails and more than one character remains, one character is
                // forced onto the line; otherwise the lines built so far are returned.
                if (res == null)
                {
                    if (firstLine)   //  to try one more time for first line
                    {
                        lineMaxWidth = clientWidth;
                        res = FindLastCharIndexForWidth(realLetterPositions, lineStartIndex, endIndex, lineMaxWidth);

                        if (res == null && lineStartIndex < endIndex)
                        {
                            res = new Tuple<int, float>(lineStartIndex, realLetterPositions[lineStartIndex] - (lineStartIndex > 0 ? realLetterPositions[lineStartIndex - 1] : 0));
                        }
                    }
                    if (res == null)
                    {
                        return lines;
                    }
                }

                lineEndIndex = res.Item1;

                // If the last char of the *unprintable* text block can be included, do it
                if (lineEndIndex == endIndex)
                {
                    // The remainder reaches the segment end. It is emitted if it also leaves room
                    // for the right padding, or if that padding was already subtracted; otherwise
                    // lastLine is set and the loop runs again. A surrogate pair at the end counts
                    // as two characters.
                    if (res.Item2 <= lineMaxWidth - lastLinePadding || lastLine)
                    {
                        int completeLineEndIndex
                            = lineEndIndex +
                            ((lineEndIndex > 0 && lineEndIndex <= endIndex && char.IsSurrogatePair(text, lineEndIndex)) ? 2 : 1);

                        lines.Add(new Line(
                            text,
                            lineStartIndex,
                            completeLineEndIndex - lineStartIndex,
                            (float)Math.Ceiling(realLetterPositions[lineEndIndex] - lineOffset),
                            currentLinePadding));

                        return lines; // Finished, not found last index because all text was found
                    }
                    else
                    {
                        lastLine = true; // fixes a bug on pretty narrow text boxes
                    }
                }
                else
                {
                    // Use last line opportunity to show *selectable* text block until its end
                    if (selectableBlock & firstLine && realLetterPositions.Length > 0
                        && realLetterPositions[realLetterPositions.Length - 1] <= clientWidth - lastLinePadding)
                    {
                        // When the last extent entry, which covers the whole displayed text, fits
                        // a full line, the selectable block is kept on one line. If the first line
                        // was narrower than a full line, an empty line is put first, so
                        // layoutMultiline moves the block to the next line.
                        if (firstLineSpace < clientWidth)    // avoid empty line
                        {
                            lines.Add(Line.Empty);
                        }

                        lines.Add(new Line(
                            text,
                            startIndex,
                            length,
                            (float)Math.Ceiling(realLetterPositions[realLetterPositions.Length - 1]),
                            currentLinePadding));

                        return lines; // Finished, not found last index because all text was found
                    }

                    // Word wrap walks left from the cut over letters, digits and symbols, then
                    // over other characters, and stops on the first letter, digit or symbol before
                    // them. For "hello world" cut after "wor" (index 8), it lands on index 4, the
                    // last "o" of "hello".
                    bool foundWhitespace = false;
                    // Searches for the last whitespace character backwards from the max char index until the whitespace is found (word wrapping)
                    while (lineEndIndex > lineStartIndex)
                    {
                        char c = text[lineEndIndex];

                        //Find the first whitespace or punctuation character and go one index forward from it
                        if (char.IsLetterOrDigit(c) || char.IsSymbol(c))
                        {
                            // stop checking if there is foundWhitespace
                            if (foundWhitespace)
                            {
                                break;
                            }

                            lineEndIndex--;

                        }
                        else
                        {
                            lineEndIndex--;
                            foundWhitespace = true;
                        }

                    }

                    // Case sucessive /n
                    // Also Avoid double line break when using surrogate pairs that shares index for another character.
                    int nIndex = ((lineEndIndex > 0 && lineEndIndex <= endIndex) && char.IsSurrogatePair(text, lineEndIndex)) ? 2 : 1;
                    // newIndexLine starts just after the word end and moves over the following
                    // non-word characters up to the cut; in the example the space at index 5 is
                    // taken, so the line becomes "hello " if that width still fits.
                    int newIndexLine = lineEndIndex + nIndex;

                    //2. Add the whitespaces and punctuation characters after the breaking char, without exceed lineSpace.
                    //They will count as well for new line position.
                    for (int i = newIndexLine; i <= res.Item1; i++)
                    {
                        char c = text[i];
                        if (char.IsLetterOrDigit(c) || char.IsSymbol(c))
                        {
                            break;//found last char
                        }
                        else
                        {
                            newIndexLine = i;
                        }
                    }

                    // No break opportunity was found after the line start, so the word is cut at
                    // the width limit.
                    if (newIndexLine == (lineEndIndex + nIndex) && lineEndIndex == lineStartIndex)
                    {
                        lineEndIndex = res.Item1;
                    }
                    else
                    {
                        // Check length.

                        if ((realLetterPositions[newIndexLine] - lineOffset) <= lineMaxWidth)
                        {
                            lineEndIndex = newIndexLine;
                        }

                        // Check if there will be no infinite loop
                        if (lineEndIndex == lineStartIndex)
                        {
                            lineEndIndex = res.Item1;
                        }
                    }

                    int endLineCount
                        = lineEndIndex +
                        ((lineEndIndex > 0 && lineEndIndex <= endIndex && char.IsSurrogatePair(text, lineEndIndex)) ? 2 : 1);

                    lines.Add(new Line(
                        text,
                        lineStartIndex,
                        endLineCount - lineStartIndex,
                        (float)Math.Ceiling(realLetterPositions[lineEndIndex] - lineOffset),
                        currentLinePadding));

                    // The next line starts after this one; the count returned by
                    // CommonTextUtils.CalcWhites from there to the segment end is skipped, and
                    // lineOffset is moved to match.
                    lineStartIndex = endLineCount;
                    lineOffset = endLineCount > 0 ? realLetterPositions[endLineCount - 1] : 0;

                    int whites = CommonTextUtils.CalcWhites(text, endLineCount, 1 + endIndex);

                    endLineCount += whites;
                    lineStartIndex += whites;
                    lineOffset = endLineCount > 0 ? realLetterPositions[endLineCount - 1] : 0;
                }
            } while (lineStartIndex >= 0 && lineStartIndex <= endIndex);

            return lines;
        }

        /// <summary>
        /// Returns the last index whose cumulative extent lies within width of the extent before
        /// startingIndex, clamped to maxIndex, together with the width measured from startingIndex.
        /// With extents [5, 12, 20, 27], start 1 and width 10, the key is 15, giving index 1 and
        /// width 7. It returns null when the index lands before startingIndex, meaning not even the
        /// first character fits.
        /// </summary>
        private Tuple<int, float> FindLastCharIndexForWidth(
            float[] letterPositions, int startingIndex, int maxIndex, int width)
        {
            // Using binary search (was O(N) )
            float previousOffset = 0;
            if (startingIndex > 0)
            {
                previousOffset = letterPositions[startingIndex - 1];
            }

            int i = BinarySearch(letterPositions, width + previousOffset);
            if (i >= 0 && i >= startingIndex)
            {
                if (i <= maxIndex)
                {
                    return new Tuple<int, float>(i, letterPositions[i] - previousOffset);
                }
                else if (maxIndex < letterPositions.Length)
                {
                    return new Tuple<int, float>(maxIndex, letterPositions[maxIndex] - previousOffset);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the ordinal position of every line break in str followed by a -1 sentinel for
        /// the final segment, so text without breaks gives just [-1]. Each search resumes after the
        /// previous match, so matches never overlap.
        /// </summary>
        private List<int> GetSeparatorIndexes(string str)
        {
            int index = -this.newLineSeparator.Length;
            List<int> separatorIndexes = new();
            int foundIndex;

            while ((foundIndex = str.IndexOf(newLineSeparator, index + newLineSeparator.Length, StringComparison.Ordinal)) != -1)
            {
                index = foundIndex;
                separatorIndexes.Add(foundIndex);
            }
            separatorIndexes.Add(-1);
            return separatorIndexes;
        }

        /// <summary>
        /// Assumes ascending order. Returns the index of an exact match, otherwise the index of the
        /// largest element below key, or -1 when key is below every element; for [5, 12, 20] and
        /// key 15 the loop ends with high at 1, which is returned.
        /// </summary>
        private int BinarySearch(float[] inputArray, float key)
        {
            int low = 0;
            int high = inputArray.Length - 1;
            while (low <= high)
            {
                int mid = (low + high) / 2;
                float midVal = inputArray[mid];
                if (key == midVal)
                {
                    return mid;
                }
                else if (key < midVal)
                {
                    high = mid - 1;
                }
                else
                {
                    low = mid + 1;
                }
            }
            if (low == high)
            { // Same index found: return it as is or minus one
                if (inputArray[low] > key)
                {
                    return low - 1;
                }
                else
                {
                    return low;
                }
            }
            else if (high < low)
            { // Exact index not found, but there's an index right under each other
                return high;
            }
            else
            { // Not found
                return -1;
            }
        }
    }
}
