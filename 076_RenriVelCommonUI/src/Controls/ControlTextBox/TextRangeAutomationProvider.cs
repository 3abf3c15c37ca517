using System;
using System.Windows.Automation.Provider;
using System.Windows.Automation.Provider.Text;

namespace RenriVel.Common.UI.Controls.ControlTextBox;

/// <summary>
/// Represents a text range for a <see cref="ControlTextBox"/>.
/// </summary>
internal class TextRangeAutomationProvider : ITextRangeProvider
{
    /// <summary>
    /// Defines the text range kind.
    /// </summary>
    public enum TextRangeKind
    {
        /// <summary>
        /// Text range spans the entire document.
        /// </summary>
        Whole,

        /// <summary>
        /// Text range spans an user defined range.
        /// </summary>
        Exact,

        /// <summary>
        /// Text range spans the current selection.
        /// </summary>
        Selection
    }

    /// <summary>
    /// The range owner.
    /// </summary>
    private ControlTextBox owner;

    /// <summary>
    /// The range kind.
    /// </summary>
    private readonly TextRangeKind rangeKind;

    /// <summary>
    /// The exact start position.
    /// </summary>
    private int exactStart;

    /// <summary>
    /// The exact end position.
    /// </summary>
    private int exactEnd;

    /// <summary>
    /// The observable parent.
    /// </summary>
    private TextBoxAutomationProvider parent;

    /// <summary>
    /// Initializes a new instance of the <see cref="TextRangeAutomationProvider"/> class that spans the entire
    /// document.
    /// </summary>
    /// <param name="owner">The text range owner.</param>
    /// <param name="parent">The text range observable parent.</param>
    public TextRangeAutomationProvider(ControlTextBox owner, TextBoxAutomationProvider parent) : this(owner, parent,
        TextRangeKind.Whole)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TextRangeAutomationProvider"/> class with an exact start and end
    /// points.
    /// </summary>
    /// <param name="owner">The text range owner.</param>
    /// <param name="parent">The text range observable parent.</param>
    /// <param name="start">The text range start position.</param>
    /// <param name="end">The text range end position.</param>
    public TextRangeAutomationProvider(ControlTextBox owner, TextBoxAutomationProvider parent, int start, int end)
        : this(owner, parent, TextRangeKind.Exact)
    {
        exactStart = start;

        exactEnd = end;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TextRangeAutomationProvider"/> class.
    /// </summary>
    /// <param name="owner">The text range owner.</param>
    /// <param name="parent">The text range observable parent.</param>
    /// <param name="rangeKind">The range kind.</param>
    public TextRangeAutomationProvider(ControlTextBox owner, TextBoxAutomationProvider parent,
        TextRangeKind rangeKind)
    {
        this.owner = owner;

        this.parent = parent;

        this.rangeKind = rangeKind;
    }

    /// <summary>
    /// Gets the text range start position.
    /// </summary>
    /// <returns>The start position.</returns>
    private int getStart()
    {
        // Selection ranges read the owner's live selection, so their bounds change whenever the
        // user selects something else.
        if (rangeKind == TextRangeKind.Selection)
        {
            return owner.SelectionStart;
        }
        else if (rangeKind == TextRangeKind.Exact)
        {
            return exactStart;
        }
        return 0;
    }

    /// <summary>
    /// Gets the text range end position.
    /// </summary>
    /// <returns>The end position.</returns>
    private int getEnd()
    {
        if (rangeKind == TextRangeKind.Selection)
        {
            return owner.SelectionEnd;
        }
        else if (rangeKind == TextRangeKind.Exact)
        {
            return exactEnd;
        }
        // A whole range always ends at the current text length, so it grows and shrinks with
        // edits.
        return owner.Text.Length;
    }

    /// <summary>
    /// Adds the text range to the collection of disjointed text ranges that represent the selection in a multi-select
    /// scenario.
    /// </summary>
    public void AddToSelection()
    {
    }

    /// <summary>
    /// Returns an identical copy of the provider for the range.
    /// </summary>
    /// <returns>Returns a copy of the text range provider.</returns>
    public ITextRangeProvider Clone()
    {
        // The copy is always an exact range fixed at the current bounds. Copying a selection range
        // therefore does not keep following the selection.
        return new TextRangeAutomationProvider(owner, parent, getStart(), getEnd());
    }

    /// <summary>
    /// Returns a value that specifies whether the text range is the same as another text range.
    /// </summary>
    /// <param name="other">The text range to compare.</param>
    /// <returns>
    /// true if the text ranges are the same; false otherwise.
    /// </returns>
    public bool Compare(ITextRangeProvider other)
    {
        if (other is TextRangeAutomationProvider)
        {
            TextRangeAutomationProvider otherProvider = (TextRangeAutomationProvider)other;

            // Ranges of different kinds never compare equal, even when their bounds match.
            if (otherProvider.rangeKind == rangeKind)
            {
                return otherProvider.getStart() == getStart() && otherProvider.getEnd() == getEnd();
            }
        }
        return false;
    }

    /// <summary>
    /// Compares the endpoints of this text range with the endpoints of another text range.
    /// </summary>
    /// <param name="endpoint">The endpoint to compare.</param>
    /// <param name="targetRange">The range to compare against.</param>
    /// <param name="targetEndpoint">The endpoint to compare against.</param>
    /// <returns>
    /// Returns -1 if this endpoint a is prior to the target endpoint b.
    /// Returns 0 if this endpoint a is the same as the target endpoint b.
    /// Returns 1 if this endpoint a is after the target endpoint b.
    /// </returns>
    public int CompareEndpoints(TextPatternRangeEndpoint endpoint, ITextRangeProvider targetRange,
        TextPatternRangeEndpoint targetEndpoint)
    {
        if (targetRange is TextRangeAutomationProvider)
        {
            TextRangeAutomationProvider currentProvider = this;

            TextRangeAutomationProvider otherProvider = (TextRangeAutomationProvider)targetRange;

            int index1 = endpoint == TextPatternRangeEndpoint.Start ? currentProvider.getStart() :
                currentProvider.getEnd();

            int index2 = targetEndpoint == TextPatternRangeEndpoint.Start ? otherProvider.getStart() :
                otherProvider.getEnd();

            if (index1 < index2)
            {
                return -1;
            }
            else if (index1 == index2)
            {
                return 0;
            }
            return 1;
        }
        // A range from another provider compares as equal at every endpoint.
        return 0;
    }

    /// <summary>
    /// Normalizes the text range by the specified text unit.
    /// </summary>
    /// <param name="unit">The text unit to normalize to.</param>
    public void ExpandToEnclosingUnit(TextUnit unit)
    {
        // Only exact ranges can be expanded. Whole ranges already span everything, and selection
        // ranges follow the owner.
        if (rangeKind != TextRangeKind.Exact)
        {
            return;
        }
        // Page, paragraph and line all widen to the whole text, the same as document.
        if (unit == TextUnit.Document || unit == TextUnit.Page || unit == TextUnit.Paragraph ||
            unit == TextUnit.Line)
        {
            exactStart = 0;

            exactEnd = owner.Text.Length;
        }
        else if (unit == TextUnit.Word)
        {
            int currentStart = getStart();

            int currentEnd = getEnd();

            // The word start is the character after the last separator before the current start.
            // With no separator, LastIndexOfAny returns -1 and the start becomes 0. For example,
            // in "ab cd" with a start of 4, the new start is 3.
            if (currentStart < owner.Text.Length)
            {
                exactStart = owner.Text.Substring(0, currentStart).LastIndexOfAny(new char[] { ' ', '\r', '\n', '\t' }) + 1;
            }
            if (currentEnd < owner.Text.Length)
            {
                // The word end is the next separator at or after the current end, or the end of
                // the text if there is none.
                int wordEnd = owner.Text.Substring(currentEnd).IndexOfAny(new char[] { ' ', '\r', '\n', '\t' });

                exactEnd = wordEnd == -1 ? owner.Text.Length : currentEnd + wordEnd;
            }
        }
    }

    /// <summary>
    /// Returns a text range subset of the text range that has the specified attribute value.
    /// </summary>
    /// <param name="attribute">The text attribute identifier.</param>
    /// <param name="value">The value of the text attribute to find.</param>
    /// <param name="backward">
    /// true if the last occurring text range should be returned instead of the first; false otherwise.
    /// </param>
    /// <returns>Returns the text range; otherwise; null.</returns>
    public ITextRangeProvider FindAttribute(int attribute, object value, bool backward)
    {
        return this;
    }

    /// <summary>
    /// Returns a text range subset of the text range that contains the specified text.
    /// </summary>
    /// <param name="text">The text to find.</param>
    /// <param name="backward">
    /// Indicates the direction that the document should be searched. Specify true to search backward (upstream); false
    /// to search forwards.
    /// </param>
    /// <param name="ignoreCase">
    /// Specify true to ignore the case when matching the text to include in the new text range; false to match the
    /// case.
    /// </param>
    /// <returns>A text range containing the matching text; otherwise; null.</returns>
    public ITextRangeProvider FindText(string text, bool backward, bool ignoreCase)
    {
        if (backward)
        {
            // A backward search only looks at text before the range start, clamped into the text.
            // A match therefore ends at or before that start.
            int index = owner.Text.Substring(0, Math.Max(0, Math.Min(getStart(), owner.Text.Length))).
                LastIndexOf(text, ignoreCase ? StringComparison.CurrentCultureIgnoreCase :
                StringComparison.CurrentCulture);

            if (index != -1)
            {
                return new TextRangeAutomationProvider(owner, parent, index, index + text.Length);
            }
            return null;
        }
        else
        {
            // A forward search starts at the range start, clamped into the text. The index found
            // inside the substring is shifted back into document positions.
            int startIndex = Math.Max(0, Math.Min(getStart(), owner.Text.Length));

            // With an empty search string, IndexOf matches at 0, giving an empty range at the
            // start.
            int index = owner.Text.Substring(startIndex).
                IndexOf(text, ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture);

            if (index != -1)
            {
                return new TextRangeAutomationProvider(owner, parent, startIndex + index,
                    startIndex + index + text.Length);
            }
            return null;
        }
    }

    /// <summary>
    /// Retrieves the value of a property for the text range.
    /// </summary>
    /// <param name="attribute">The attribute property identifier.</param>
    /// <returns>The value of the attribute.</returns>
    public object GetAttributeValue(int attribute)
    {
        // Every attribute is reported with the reserved UI Automation not-supported value.
        WinApi.Win32.UiaGetReservedNotSupportedValue(out var value);

        return value;
    }

    /// <summary>
    /// Returns an array of disjoint rectangles for each full or partial line encompassed by the text range.
    /// </summary>
    /// <returns>The bounds.</returns>
    public double[] GetBoundingRectangles()
    {
        return Array.Empty<double>();
    }

    /// <summary>
    /// Returns a collection of child elements contained within the text range.
    /// </summary>
    /// <returns>Returns the children.</returns>
    public IRawElementProviderSimple[] GetChildren()
    {
        return Array.Empty<IRawElementProviderSimple>();
    }

    /// <summary>
    /// Returns the element in the UI Automation tree that represents the innermost UI element that encloses the text
    /// range.
    /// </summary>
    /// <returns>The parent element.</returns>
    public IRawElementProviderSimple GetEnclosingElement()
    {
        return parent;
    }

    /// <summary>
    /// Returns the plain text of the text range.
    /// </summary>
    /// <param name="maxLength">The maximum length to get.</param>
    /// <returns>The text.</returns>
    public string GetText(int maxLength)
    {
        if (owner == null)
        {
            return string.Empty;
        }

        // A negative start is treated as 0. The length is clamped so that it never runs past the
        // text and a reversed range gives empty text.
        int currentStart = Math.Max(0, getStart());

        string text = owner.Text.Substring(currentStart, Math.Min(owner.Text.Length - currentStart,
            Math.Max(0, getEnd() - currentStart)));
        // A negative maximum length means no limit. Otherwise the text is cut to that length.
        if (maxLength >= 0 && text.Length >= maxLength)
        {
            return text.Substring(0, maxLength);
        }
        return text;
    }

    /// <summary>
    /// Moves the text range forward or backward by the specified number of text units.
    /// </summary>
    /// <param name="unit">The text unit that the text range is moved by.</param>
    /// <param name="count">
    /// The number of text units to move. A positive value moves the text range forward. A negative value moves the text
    /// range backward. 0 has no effect.
    /// </param>
    public int Move(TextUnit unit, int count)
    {
        // Only exact ranges can move. Whole and selection ranges take their bounds from the owner,
        // so moving them has no effect and reports 0.
        if (rangeKind != TextRangeKind.Exact)
        {
            return 0;
        }

        // The start moves first. The end then moves from the already adjusted range, so any
        // clamping done by the first move carries into the second.
        int movedStart = MoveEndpointByUnit(TextPatternRangeEndpoint.Start, unit, count);

        int movedEnd = MoveEndpointByUnit(TextPatternRangeEndpoint.End, unit, count);

        // The smaller of the two distances is reported, so when either endpoint is stopped at the
        // edge of the text the result shows the shorter move.
        return Math.Min(movedStart, movedEnd);
    }

    /// <summary>
    /// Moves an individual endpoint of the text range to the specified endpoint of the specified text range.
    /// </summary>
    /// <param name="endpoint">The endpoint to move.</param>
    /// <param name="targetRange">The text range to move the endpoint to.</param>
    /// <param name="targetEndpoint">The endpoint of the target range to move to.</param>
    public void MoveEndpointByRange(TextPatternRangeEndpoint endpoint, ITextRangeProvider targetRange,
        TextPatternRangeEndpoint targetEndpoint)
    {
        // Only exact ranges store their own bounds. Any other kind ignores the request.
        if (rangeKind != TextRangeKind.Exact)
        {
            return;
        }

        if (targetRange is TextRangeAutomationProvider)
        {
            TextRangeAutomationProvider currentProvider = this;

            TextRangeAutomationProvider otherProvider = (TextRangeAutomationProvider)targetRange;

            int currentStart = currentProvider.getStart();
            int currentEnd = currentProvider.getEnd();

            int otherIndex = targetEndpoint == TextPatternRangeEndpoint.Start ? otherProvider.getStart() :
                otherProvider.getEnd();

            // Current bounds are copied first so that the endpoint not being moved keeps its value
            // when the range changes.
            exactStart = currentStart;
            exactEnd = currentEnd;

            if (endpoint == TextPatternRangeEndpoint.Start)
            {
                // The target index is clamped to the range 0 to the text length, because the
                // target may come from a selection or text state that no longer matches.
                exactStart = Math.Max(0, Math.Min(otherIndex, owner.Text.Length));
            }
            else
            {
                exactEnd = Math.Max(0, Math.Min(otherIndex, owner.Text.Length));
            }
        }
    }

    /// <summary>
    /// Moves an individual endpoint of the text range to the specified text unit boundary.
    /// </summary>
    /// <param name="endpoint">The text endpoint to move.</param>
    /// <param name="unit">The text unit the endpoint is moved by.</param>
    /// <param name="count">
    /// The number of text units to move. A positive value moves the text range forward. A negative value moves the text
    /// range backward. 0 has no effect.
    /// </param>
    public int MoveEndpointByUnit(TextPatternRangeEndpoint endpoint, TextUnit unit, int count)
    {
        if (rangeKind != TextRangeKind.Exact)
        {
            return 0;
        }
        else if (count != 0)
        {
            int currentStart = getStart();

            int currentEnd = getEnd();

            // Character and word moves step one pivot at a time through the owner's selection
            // manager. For example, a count of -3 calls GetSelectionPivotLeft three times from the
            // chosen endpoint.
            if (unit == TextUnit.Character || unit == TextUnit.Word)
            {
                exactStart = currentStart;

                exactEnd = currentEnd;

                TextPosition index = owner.getTextPositionFromAbsoluteCharIndex(endpoint ==
                    TextPatternRangeEndpoint.Start ? currentStart : currentEnd);

                for (int i = 0; i < Math.Abs(count); i++)
                {
                    if (count > 0)
                    {
                        index = owner.SelectionManager.GetSelectionPivotRight(false, unit == TextUnit.Word, index);
                    }
                    else
                    {
                        index = owner.SelectionManager.GetSelectionPivotLeft(false, unit == TextUnit.Word, index);
                    }
                }
                int newIndex = owner.getAbsoluteCharIndexFromTextPosition(index);

                if (endpoint == TextPatternRangeEndpoint.Start)
                {
                    // The return value is the signed distance in characters, not the number of
                    // units moved. For example, moving the start from 4 to 10 returns 6.
                    exactStart = Math.Max(0, Math.Min(newIndex, owner.Text.Length));
                    exactEnd = Math.Max(exactStart, exactEnd);
                    return exactStart - currentStart;
                }
                else if (endpoint == TextPatternRangeEndpoint.End)
                {
                    exactEnd = Math.Max(0, Math.Min(newIndex, owner.Text.Length));
                    exactStart = Math.Min(exactStart, exactEnd);
                    return exactEnd - currentEnd;
                }
            }
            else if (unit == TextUnit.Document || unit == TextUnit.Paragraph)
            {
                exactStart = currentStart;

                exactEnd = currentEnd;
                if (endpoint == TextPatternRangeEndpoint.Start)
                {
                    exactStart = count > 0 ? owner.Text.Length : 0;
                    exactEnd = Math.Max(exactStart, exactEnd);
                    return Math.Sign(exactStart - currentStart);
                }
                else if (endpoint == TextPatternRangeEndpoint.End)
                {
                    exactEnd = count > 0 ? owner.Text.Length : 0;
                    exactStart = Math.Min(exactStart, exactEnd);
                    return Math.Sign(exactEnd - currentEnd);
                }
            }
        }
        // This is reached for a zero count, for units other than the ones handled above, and for
        // an endpoint that is neither start nor end; the range is left unchanged.
        return 0;
    }

    /// <summary>
    /// Removes the text range from an existing collection of selected text in a container.
    /// </summary>
    public void RemoveFromSelection()
    {
    }

    /// <summary>
    /// Causes the text range to be scrolled into view, if it is not currently visible on the screen.
    /// </summary>
    /// <param name="alignToTop">Specify true to align the text range with the top of the visible area of the window.</param>
    public void ScrollIntoView(bool alignToTop)
    {
    }

    /// <summary>
    /// Selects the range text.
    /// </summary>
    public void Select()
    {
        // Applies the resolved bounds to the owner's selection. For a whole range this selects all
        // of the text.
        owner.SetSelection(getStart(), getEnd());
    }
}
