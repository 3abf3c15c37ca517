using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace RenriVel.Common.UI.Automation;

/// <summary>
/// Represents a COM-visible ScrollPattern provider for custom-drawn controls.
/// </summary>
[ComVisible(true)]
public sealed class UiaScrollProvider : IScrollProvider
{
    /// <summary>
    /// The owner is only used as the source element for property-changed events.
    /// </summary>
    private readonly IRawElementProviderSimple owner;
    /// <summary>
    /// The metrics callbacks are invoked on every property read, so values always reflect the
    /// control's current state rather than a cached one.
    /// </summary>
    private readonly Func<UiaScrollMetrics> horizontalMetrics;
    private readonly Func<UiaScrollMetrics> verticalMetrics;
    private readonly Action<ScrollAmount, ScrollAmount> scroll;
    private readonly Action<double, double> setScrollPercent;
    private readonly bool raiseScrollChangedAfterCallback;

    /// <summary>
    /// Gets the horizontal scroll position as a percentage, or -1 if the axis is not scrollable.
    /// </summary>
    public double HorizontalScrollPercent => GetScrollPercent(this.horizontalMetrics());

    /// <summary>
    /// Gets the vertical scroll position as a percentage, or -1 if the axis is not scrollable.
    /// </summary>
    public double VerticalScrollPercent => GetScrollPercent(this.verticalMetrics());

    /// <summary>
    /// Gets the percentage of the content that is currently visible horizontally.
    /// </summary>
    public double HorizontalViewSize => GetViewSize(this.horizontalMetrics());

    /// <summary>
    /// Gets the percentage of the content that is currently visible vertically.
    /// </summary>
    public double VerticalViewSize => GetViewSize(this.verticalMetrics());

    /// <summary>
    /// Gets a value indicating whether horizontal scrolling is available.
    /// </summary>
    public bool HorizontallyScrollable => this.horizontalMetrics().IsScrollable;

    /// <summary>
    /// Gets a value indicating whether vertical scrolling is available.
    /// </summary>
    public bool VerticallyScrollable => this.verticalMetrics().IsScrollable;

    /// <summary>
    /// Initializes a new instance of the <see cref="UiaScrollProvider" /> class.
    /// </summary>
    /// <param name="owner">The automation element that exposes the scroll pattern.</param>
    /// <param name="horizontalMetrics">A callback returning the current horizontal scrolling state.</param>
    /// <param name="verticalMetrics">A callback returning the current vertical scrolling state.</param>
    /// <param name="scroll">A callback that receives the requested scroll amounts.</param>
    /// <param name="setScrollPercent">A callback that receives the requested scroll percentages.</param>
    /// <param name="raiseScrollChangedAfterCallback">
    /// Indicates whether the provider raises scroll percentage change events itself after invoking the callback.
    /// </param>
    public UiaScrollProvider(
        IRawElementProviderSimple owner,
        Func<UiaScrollMetrics> horizontalMetrics,
        Func<UiaScrollMetrics> verticalMetrics,
        Action<ScrollAmount, ScrollAmount> scroll,
        Action<double, double> setScrollPercent,
        bool raiseScrollChangedAfterCallback = true)
    {
        this.owner = owner;
        this.horizontalMetrics = horizontalMetrics;
        this.verticalMetrics = verticalMetrics;
        this.scroll = scroll;
        this.setScrollPercent = setScrollPercent;
        this.raiseScrollChangedAfterCallback = raiseScrollChangedAfterCallback;
    }

    /// <summary>
    /// Retrieves a ScrollPattern property value.
    /// </summary>
    /// <param name="propertyId">The UI Automation property identifier.</param>
    /// <param name="value">When this method returns, contains the property value or null if not supported.</param>
    /// <returns>True if the property is supported; otherwise, false.</returns>
    public bool TryGetPropertyValue(int propertyId, out object? value)
    {
        value = propertyId switch
        {
            _ when propertyId == ScrollPatternIdentifiers.HorizontalScrollPercentProperty.Id =>
                HorizontalScrollPercent,
            _ when propertyId == ScrollPatternIdentifiers.VerticalScrollPercentProperty.Id =>
                VerticalScrollPercent,
            _ when propertyId == ScrollPatternIdentifiers.HorizontalViewSizeProperty.Id =>
                HorizontalViewSize,
            _ when propertyId == ScrollPatternIdentifiers.VerticalViewSizeProperty.Id =>
                VerticalViewSize,
            _ when propertyId == ScrollPatternIdentifiers.HorizontallyScrollableProperty.Id =>
                HorizontallyScrollable,
            _ when propertyId == ScrollPatternIdentifiers.VerticallyScrollableProperty.Id =>
                VerticallyScrollable,
            _ => null
        };

        // A false return means the ID is not a scroll property; boxed bools and doubles are never
        // null, so every known ID returns true.
        return value is not null;
    }

    /// <summary>
    /// Scrolls the content by platform-defined amounts.
    /// </summary>
    /// <param name="horizontalAmount">The horizontal scroll amount.</param>
    /// <param name="verticalAmount">The vertical scroll amount.</param>
    /// <exception cref="InvalidOperationException">
    /// An axis that was not requested as <see cref="ScrollAmount.NoAmount"/> is not scrollable.
    /// </exception>
    public void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount)
    {
        // Arguments are validated before scrollability, so an out-of-range amount raises
        // ArgumentOutOfRangeException even on an axis that cannot scroll.
        ValidateScrollAmount(horizontalAmount, nameof(horizontalAmount));
        ValidateScrollAmount(verticalAmount, nameof(verticalAmount));

        if (horizontalAmount != ScrollAmount.NoAmount && !HorizontallyScrollable)
            throw new InvalidOperationException("The control cannot be scrolled horizontally.");

        if (verticalAmount != ScrollAmount.NoAmount && !VerticallyScrollable)
            throw new InvalidOperationException("The control cannot be scrolled vertically.");

        // Old percentages are captured before the callback so change events can carry the old and
        // new values.
        double oldHorizontalPercent = HorizontalScrollPercent;
        double oldVerticalPercent = VerticalScrollPercent;

        this.scroll(horizontalAmount, verticalAmount);

        // When the control raises its own events through RaiseScrollChanged, this flag stops the
        // same change from being reported twice.
        if (this.raiseScrollChangedAfterCallback)
        {
            RaiseScrollPropertyChanged(
                ScrollPatternIdentifiers.HorizontalScrollPercentProperty.Id,
                oldHorizontalPercent,
                HorizontalScrollPercent);

            RaiseScrollPropertyChanged(
                ScrollPatternIdentifiers.VerticalScrollPercentProperty.Id,
                oldVerticalPercent,
                VerticalScrollPercent);
        }
    }

    /// <summary>
    /// Sets the horizontal and vertical scroll positions as percentages.
    /// </summary>
    /// <param name="horizontalPercent">The horizontal percentage, or -1 to keep the current value.</param>
    /// <param name="verticalPercent">The vertical percentage, or -1 to keep the current value.</param>
    /// <exception cref="InvalidOperationException">
    /// A non-negative percentage was given for a non-scrollable axis.
    /// </exception>
    public void SetScrollPercent(double horizontalPercent, double verticalPercent)
    {
        ValidateScrollPercent(horizontalPercent, nameof(horizontalPercent));
        ValidateScrollPercent(verticalPercent, nameof(verticalPercent));

        // -1 means "leave this axis alone", so it is allowed on a non-scrollable axis; any value
        // from 0 to 100 there throws.
        if (horizontalPercent >= 0 && !HorizontallyScrollable)
            throw new InvalidOperationException("The control cannot be scrolled horizontally.");

        if (verticalPercent >= 0 && !VerticallyScrollable)
            throw new InvalidOperationException("The control cannot be scrolled vertically.");

        double oldHorizontalPercent = HorizontalScrollPercent;
        double oldVerticalPercent = VerticalScrollPercent;

        this.setScrollPercent(horizontalPercent, verticalPercent);

        if (this.raiseScrollChangedAfterCallback)
        {
            RaiseScrollPropertyChanged(
                ScrollPatternIdentifiers.HorizontalScrollPercentProperty.Id,
                oldHorizontalPercent,
                HorizontalScrollPercent);

            RaiseScrollPropertyChanged(
                ScrollPatternIdentifiers.VerticalScrollPercentProperty.Id,
                oldVerticalPercent,
                VerticalScrollPercent);
        }
    }

    /// <summary>
    /// Raises scroll percentage-changed events for the current providers.
    /// </summary>
    /// <param name="horizontal">True to raise the horizontal scroll percentage event.</param>
    /// <param name="vertical">True to raise the vertical scroll percentage event.</param>
    public void RaiseScrollChanged(bool horizontal, bool vertical)
    {
        if (horizontal)
        {
            RaiseScrollPropertyChanged(
                ScrollPatternIdentifiers.HorizontalScrollPercentProperty.Id,
                null,
                HorizontalScrollPercent);
        }

        if (vertical)
        {
            RaiseScrollPropertyChanged(
                ScrollPatternIdentifiers.VerticalScrollPercentProperty.Id,
                null,
                VerticalScrollPercent);
        }
    }

    /// <summary>
    /// Raises change events for all properties supported by this ScrollPattern provider.
    /// </summary>
    public void RaiseScrollPropertiesChanged()
    {
        RaiseScrollPropertyChanged(
            ScrollPatternIdentifiers.HorizontallyScrollableProperty.Id,
            null,
            HorizontallyScrollable);

        RaiseScrollPropertyChanged(
            ScrollPatternIdentifiers.VerticallyScrollableProperty.Id,
            null,
            VerticallyScrollable);

        RaiseScrollPropertyChanged(
            ScrollPatternIdentifiers.HorizontalScrollPercentProperty.Id,
            null,
            HorizontalScrollPercent);

        RaiseScrollPropertyChanged(
            ScrollPatternIdentifiers.VerticalScrollPercentProperty.Id,
            null,
            VerticalScrollPercent);

        RaiseScrollPropertyChanged(
            ScrollPatternIdentifiers.HorizontalViewSizeProperty.Id,
            null,
            HorizontalViewSize);

        RaiseScrollPropertyChanged(
            ScrollPatternIdentifiers.VerticalViewSizeProperty.Id,
            null,
            VerticalViewSize);
    }

    private void RaiseScrollPropertyChanged(int propertyId, object? oldValue, object? newValue)
    {
        // Unchanged values are skipped, so a scroll that hit an end and did not move raises
        // nothing.
        if (!AutomationInteropProvider.ClientsAreListening ||
            Equals(oldValue, newValue))
        {
            return;
        }

        WinApi.Win32.UiaRaiseAutomationPropertyChangedEvent(
            this.owner,
            propertyId,
            oldValue,
            newValue);
    }

    private static double GetScrollPercent(UiaScrollMetrics metrics)
    {
        if (!metrics.IsScrollable)
            return -1;

        // A zero or negative maximum means the content fits, reported as the top of the range
        // rather than dividing by zero.
        if (metrics.Maximum <= 0)
            return 0;

        // For example position 30 of maximum 120 gives 25; clamping keeps a stale position past
        // the maximum at 100.
        double percent = metrics.Position / (double)metrics.Maximum * 100.0;
        return Math.Clamp(percent, 0.0, 100.0);
    }

    private static double GetViewSize(UiaScrollMetrics metrics)
    {
        if (!metrics.IsScrollable)
            return 100.0;

        // Example: viewport 200 of content 800 gives 25 percent visible; non-scrollable axes or
        // empty content count as fully visible.
        if (metrics.ContentSize <= 0)
            return 100.0;

        double viewSize = metrics.ViewportSize / (double)metrics.ContentSize * 100.0;
        return Math.Clamp(viewSize, 0.0, 100.0);
    }

    private static void ValidateScrollAmount(ScrollAmount amount, string parameterName)
    {
        // Relies on the ScrollAmount order, in which LargeDecrement is lowest and SmallIncrement
        // highest, so any cast integer outside that span is rejected.
        if (amount is < ScrollAmount.LargeDecrement or > ScrollAmount.SmallIncrement)
            throw new ArgumentOutOfRangeException(parameterName, amount, "Invalid scroll amount.");
    }

    private static void ValidateScrollPercent(double percent, string parameterName)
    {
        // Only -1 is accepted below zero; NaN and infinities are rejected explicitly, as NaN would
        // pass the range comparisons.
        if (double.IsNaN(percent) ||
            double.IsInfinity(percent) ||
            (percent < 0 && percent != -1) ||
            percent > 100)
        {
            throw new ArgumentOutOfRangeException(
                parameterName,
                percent,
                "Scroll percentage must be between 0 and 100, or -1.");
        }
    }
}
