/*
 * Holds a value copy of a ControlScrollBar's range, step sizes, value and state. FromScrollBar
 * takes a snapshot, and ApplyToScrollBar writes the settings back to a scrollbar.
 */
using System.Drawing;
using RenriVel.Common.UI.Controls.ControlScrollbar;

namespace RenriVel.Common.UI;

public struct ScrollInfo
{
	private Rectangle scrollRect;
	private int minValue;
	private int maxValue;
	private int largeChange;
	private int smallChange;
	private int val;

	public Rectangle ScrollRect
	{
		get => scrollRect;
		// The setter is internal and ApplyToScrollBar never writes this value, so it only reports
		// the client rectangle at the time of the snapshot.
		internal set => scrollRect = value;
	}

	public int MinValue
	{
		get => minValue;
		set => minValue = value;
	}

	public int MaxValue
	{
		get => maxValue;
		set => maxValue = value;
	}

	public int LargeChange
	{
		get => largeChange;
		set => largeChange = value;
	}

	public int SmallChange
	{
		get => smallChange;
		set => smallChange = value;
	}

	public int Value
	{
		get => val;
		set => val = value;
	}

    public bool Visible { get; set; }

    public bool Enabled { get; set; }

    /// <summary>
    /// ScrollRect is not applied, and Value is assigned after Minimum, Maximum and the change
    /// sizes.
    /// </summary>
    public void ApplyToScrollBar(ControlScrollBar scrollbar)
    {
        scrollbar.Minimum = MinValue;
        scrollbar.Maximum = MaxValue;
        scrollbar.LargeChange = LargeChange;
        scrollbar.SmallChange = SmallChange;
        scrollbar.Value = Value;
        scrollbar.Visible = Visible;
        scrollbar.Enabled = Enabled;
    }

    /// <summary>
    /// Because ScrollInfo is a struct, edits to the returned copy reach a scrollbar only through
    /// ApplyToScrollBar.
    /// </summary>
    public static ScrollInfo FromScrollBar(ControlScrollBar scrollbar)
    {
        return new ScrollInfo
        {
            ScrollRect = scrollbar.ClientRectangle,
            MinValue = scrollbar.Minimum,
            MaxValue = scrollbar.Maximum,
            LargeChange = scrollbar.LargeChange,
            SmallChange = scrollbar.SmallChange,
            Value = scrollbar.Value,
            Visible = scrollbar.Visible,
            Enabled = scrollbar.Enabled
        };
    }
}
