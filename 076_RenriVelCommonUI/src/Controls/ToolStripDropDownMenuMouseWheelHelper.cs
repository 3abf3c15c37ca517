/*
 * Mouse-wheel scrolling for a ToolStripDropDownMenu whose items overflow and need scroll buttons,
 * driven through the menu's non-public scrolling members by reflection. TryHandleMouseWheel adds
 * each wheel delta to a remainder stored on the state host, so partial notches carry over between
 * events. It turns whole notches into a number of item steps and runs TryScrollOne once per step.
 * Each step moves by the distance to the neighbouring available item, clamped to the overflow that
 * remains at that edge. The state host must itself be the drop-down menu.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Windows.Win32;
using Windows.Win32.Foundation;

namespace RenriVel.Common.UI.Controls;
internal static class ToolStripDropDownMenuMouseWheelHelper
{
    /// <summary>
    /// Fallback used when SystemInformation reports a non-positive wheel scroll delta.
    /// </summary>
    private const int DefaultMouseWheelDelta = 120;

    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reading the value for compatiblity reason.")]
    private static bool GetRequiresScrollButtons(ToolStripDropDownMenu dropdown)
        => (bool)typeof(ToolStripDropDownMenu).GetMethod("get_RequiresScrollButtons", PrivateInstance).Invoke(dropdown, null);

    /// <summary>
    /// Calls the ScrollInternal(int) overload; the delta helpers below return negative values for
    /// upward and positive values for downward steps.
    /// </summary>
    private static void ScrollByDelta(ToolStripDropDownMenu dropdown, int delta)
        => typeof(ToolStripDropDownMenu).GetMethod("ScrollInternal", PrivateInstance, null, new[] { typeof(int) }, null).Invoke(dropdown, new object[] { delta });

    /// <summary>
    /// Called after every step so the scroll buttons are repositioned to match the new offset.
    /// </summary>
    private static void UpdateScrollButtonLocations(ToolStripDropDownMenu dropdown)
        => typeof(ToolStripDropDownMenu).GetMethod("UpdateScrollButtonLocations", PrivateInstance, null, Type.EmptyTypes, null).Invoke(dropdown, null);

    private const BindingFlags PrivateInstance = BindingFlags.Instance | BindingFlags.NonPublic;

    public static void ResetState(IToolStripDropDownMenuMouseWheelState stateHost)
    {
        stateHost.MouseWheelDeltaRemainder = 0;
    }

    public static bool TryHandleMouseWheel(IToolStripDropDownMenuMouseWheelState stateHost, MouseEventArgs e)
    {
        // A false return tells the caller the event was not handled, for example so default
        // processing can run.
        if (stateHost as ToolStripDropDownMenu is not { } dropdown)
        {
            return false;
        }

        if (e.Delta == 0)
        {
            return false;
        }

        // With no scroll buttons the remainder is cleared, so stale partial motion cannot carry
        // over to a later scrollable state.
        if (!GetRequiresScrollButtons(dropdown))
        {
            ResetState(stateHost);
            return false;
        }

        var scrollLines = SystemInformation.MouseWheelScrollLines;

        // A value of 0 means the system setting turns wheel scrolling off.
        if (scrollLines == 0)
        {
            return false;
        }

        var wheelScrollDelta = SystemInformation.MouseWheelScrollDelta;

        if (wheelScrollDelta <= 0)
        {
            wheelScrollDelta = DefaultMouseWheelDelta;
        }

        // For example, with a delta of 120 and remainder 0, an event of +60 gives 0 notches and a
        // remainder of 60, and another +60 then gives 1 notch and a remainder of 0. An event of
        // -180 gives -1 notch and -60, because integer division truncates toward zero.
        var accumulatedDelta = stateHost.MouseWheelDeltaRemainder + e.Delta;
        var detentCount = accumulatedDelta / wheelScrollDelta;
        stateHost.MouseWheelDeltaRemainder = accumulatedDelta % wheelScrollDelta;

        if (detentCount == 0)
        {
            // A partial notch still counts as handled, so the event is consumed even though
            // nothing moved.
            return true;
        }

        // Positive wheel deltas scroll up. For example, -2 notches with 3 scroll lines gives 6
        // downward steps.
        var totalScrollSteps = Math.Abs(detentCount) * GetScrollStepsPerDetent(dropdown, scrollLines);
        var scrollUp = detentCount > 0;

        for (var scrollStep = 0; scrollStep < totalScrollSteps; scrollStep++)
        {
            // Stops at the first step that cannot move, such as when an edge has been reached.
            if (!TryScrollOne(dropdown, scrollUp))
            {
                break;
            }
        }

        return true;
    }

    private static bool TryScrollOne(ToolStripDropDownMenu dropdown, bool scrollUp)
    {
        var displayRectangle = dropdown.DisplayRectangle;
        var firstVisibleItemIndex = FindFirstVisibleItemIndex(dropdown, displayRectangle);

        if (firstVisibleItemIndex == -1)
        {
            return false;
        }

        var firstAvailableItemIndex = FindFirstAvailableItemIndex(dropdown);
        var lastAvailableItemIndex = FindLastAvailableItemIndex(dropdown);

        if (firstAvailableItemIndex == -1 || lastAvailableItemIndex == -1)
        {
            return false;
        }

        var scrollDelta = scrollUp
            ? GetScrollUpDelta(dropdown, displayRectangle, firstVisibleItemIndex, firstAvailableItemIndex)
            : GetScrollDownDelta(dropdown, displayRectangle, firstVisibleItemIndex, lastAvailableItemIndex);

        // A zero delta means there is no overflow left in that direction.
        if (scrollDelta == 0)
        {
            return false;
        }

        ScrollByDelta(dropdown, scrollDelta);
        UpdateScrollButtonLocations(dropdown);
        return true;
    }

    private static int GetScrollStepsPerDetent(ToolStripDropDownMenu dropdown, int scrollLines)
    {
        // A positive setting is the number of item steps per notch. A negative setting means page
        // scrolling, so one notch moves by the count of available items overlapping the display
        // area, with a minimum of 1.
        if (scrollLines > 0)
        {
            return scrollLines;
        }

        var displayRectangle = dropdown.DisplayRectangle;
        var itemsPerPage = 0;

        foreach (ToolStripItem item in dropdown.Items)
        {
            if (item.Available
                && item.Bounds.Bottom > displayRectangle.Top
                && item.Bounds.Top < displayRectangle.Bottom)
            {
                itemsPerPage++;
            }
        }

        return Math.Max(1, itemsPerPage);
    }

    private static int GetScrollUpDelta(
        ToolStripDropDownMenu dropdown,
        Rectangle displayRectangle,
        int firstVisibleItemIndex,
        int firstAvailableItemIndex)
    {
        // This is how far the first available item sits above the display area. For example, with
        // Top 20 and that item at -30 it is 50. If the first visible item's top is 10 and the
        // previous available item's top is -12, the step is min(22, 50), returned as -22.
        var availableHeight = displayRectangle.Top - dropdown.Items[firstAvailableItemIndex].Bounds.Top;

        if (availableHeight <= 0)
        {
            return 0;
        }

        var previousAvailableItemIndex = FindPreviousAvailableItemIndex(dropdown, firstVisibleItemIndex);

        return -Math.Min(
            previousAvailableItemIndex == -1
                ? availableHeight
                : dropdown.Items[firstVisibleItemIndex].Bounds.Top - dropdown.Items[previousAvailableItemIndex].Bounds.Top,
            availableHeight);
    }

    private static int GetScrollDownDelta(
        ToolStripDropDownMenu dropdown,
        Rectangle displayRectangle,
        int firstVisibleItemIndex,
        int lastAvailableItemIndex)
    {
        // This is how far the last available item extends below the display area. A step moves by
        // the gap from the first visible item's top to the next available item's top, capped at
        // this overflow, or the whole overflow when there is no next item.
        var availableHeight = dropdown.Items[lastAvailableItemIndex].Bounds.Bottom - displayRectangle.Bottom;

        if (availableHeight <= 0)
        {
            return 0;
        }

        var nextAvailableItemIndex = FindNextAvailableItemIndex(dropdown, firstVisibleItemIndex);

        return Math.Min(
            nextAvailableItemIndex == -1
                ? availableHeight
                : dropdown.Items[nextAvailableItemIndex].Bounds.Top - dropdown.Items[firstVisibleItemIndex].Bounds.Top,
            availableHeight);
    }

    /// <summary>
    /// Returns the first available item that overlaps the display area vertically, even partly, or
    /// -1 if none does.
    /// </summary>
    private static int FindFirstVisibleItemIndex(ToolStripDropDownMenu dropdown, Rectangle displayRectangle)
    {
        for (var itemIndex = 0; itemIndex < dropdown.Items.Count; itemIndex++)
        {
            var item = dropdown.Items[itemIndex];

            if (item.Available
                && item.Bounds.Bottom > displayRectangle.Top
                && item.Bounds.Top < displayRectangle.Bottom)
            {
                return itemIndex;
            }
        }

        return -1;
    }

    private static int FindFirstAvailableItemIndex(ToolStripDropDownMenu dropdown)
    {
        for (var itemIndex = 0; itemIndex < dropdown.Items.Count; itemIndex++)
        {
            if (dropdown.Items[itemIndex].Available)
            {
                return itemIndex;
            }
        }

        return -1;
    }

    private static int FindLastAvailableItemIndex(ToolStripDropDownMenu dropdown)
    {
        for (var itemIndex = dropdown.Items.Count - 1; itemIndex >= 0; itemIndex--)
        {
            if (dropdown.Items[itemIndex].Available)
            {
                return itemIndex;
            }
        }

        return -1;
    }

    /// <summary>
    /// Indexes are skipped over items that are not Available; both neighbour searches return -1
    /// when they run off the end.
    /// </summary>
    private static int FindNextAvailableItemIndex(ToolStripDropDownMenu dropdown, int startIndex)
    {
        for (var itemIndex = startIndex + 1; itemIndex < dropdown.Items.Count; itemIndex++)
        {
            if (dropdown.Items[itemIndex].Available)
            {
                return itemIndex;
            }
        }

        return -1;
    }

    private static int FindPreviousAvailableItemIndex(ToolStripDropDownMenu dropdown, int startIndex)
    {
        for (var itemIndex = startIndex - 1; itemIndex >= 0; itemIndex--)
        {
            if (dropdown.Items[itemIndex].Available)
            {
                return itemIndex;
            }
        }

        return -1;
    }
}
