namespace RenriVel.Common.UI.Automation;

/// <summary>
/// Describes the current scrolling state for one axis of a UIA element.
/// </summary>
public readonly struct UiaScrollMetrics
{
    /// <summary>
    /// Gets a value indicating whether the element can be scrolled on this axis.
    /// </summary>
    public bool IsScrollable { get; }

    /// <summary>
    /// Gets the current scroll position.
    /// </summary>
    public int Position { get; }

    /// <summary>
    /// Gets the maximum scroll position. A value of zero means the content fits completely.
    /// </summary>
    public int Maximum { get; }

    /// <summary>
    /// Gets the visible viewport size.
    /// </summary>
    public int ViewportSize { get; }

    /// <summary>
    /// Gets the total scrollable content size.
    /// </summary>
    public int ContentSize { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="UiaScrollMetrics" /> structure.
    /// </summary>
    /// <param name="isScrollable">A value indicating whether the element can be scrolled on this axis.</param>
    /// <param name="position">The current scroll position.</param>
    /// <param name="maximum">The maximum scroll position.</param>
    /// <param name="viewportSize">The visible viewport size.</param>
    /// <param name="contentSize">The total scrollable content size.</param>
    public UiaScrollMetrics(bool isScrollable, int position, int maximum, int viewportSize, int contentSize)
    {
        // No checks are made here; callers must keep Position within 0..Maximum and ContentSize at
        // or above ViewportSize, though the provider clamps results anyway.
        IsScrollable = isScrollable;
        Position = position;
        Maximum = maximum;
        ViewportSize = viewportSize;
        ContentSize = contentSize;
    }
}
