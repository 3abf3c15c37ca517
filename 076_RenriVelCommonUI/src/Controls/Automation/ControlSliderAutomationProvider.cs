using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

using RenriVel.Common.UI.Automation;

namespace RenriVel.Common.UI.Controls.Automation;

/// <summary>
/// Automation provider for a <see cref="ControlSlider"/>.
/// </summary>
public class ControlSliderAutomationProvider : UiaRootControlBase<ControlSlider>,
			IValueProvider, IRangeValueProvider
{
	/// <summary>
	/// Returns an <see cref="IRawElementProviderSimple"/> object specified by the propertyId.
	/// </summary>
	/// <param name="patternId">The property ID.</param>
	/// <returns>An <see cref="IRawElementProviderSimple"/> object or null if such property doesn't exist.</returns>
	[return: MarshalAs(UnmanagedType.IUnknown)]
	public override object? GetPatternProvider(int patternId)
	{
		// The slider answers both RangeValue and Value pattern requests with itself, so clients
		// can use either a number or a string.
		if (patternId == RangeValuePatternIdentifiers.Pattern.Id)
			return this;

		if (patternId == ValuePatternIdentifiers.Pattern.Id)
			return this;

		return base.GetPatternProvider(patternId);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="ControlSliderAutomationProvider"/> class.
	/// </summary>
	public ControlSliderAutomationProvider(ControlSlider slider)
		: base(slider, ControlType.Slider.Id)
	{
	}

	#region IRangeValueProvider - Implementation

	/// <summary>
	/// Sets the value of a control.
	/// </summary>
	/// <param name="value">The value to set.</param>
	/// <exception cref="ArgumentOutOfRangeException"><paramref name="value"/> is outside the range.</exception>
	public void SetValue([MarshalAs(UnmanagedType.LPWStr)] string value)
	{
		// Text that does not parse as an integer is ignored silently instead of raising an error,
		// so "12.5" or "" leaves the value unchanged.
		if (int.TryParse(value, out int val))
		{
			base.Owner.Value = val;
		}
	}

	/// <summary>
	/// Gets the value of the control.
	/// </summary>
	/// <returns>The value of the control.</returns>
	public string Value
	{
		get
		{
			return base.Owner.Value.ToString();
		}
	}

	/// <summary>
	/// Gets a value telling whether the control is read-only.
	/// </summary>
	/// <returns>True if the control is read only; otherwise false.</returns>
	public bool IsReadOnly
	{
		get
		{
			// Always reported as writable, whatever the owner's Enabled state.
			return false;
		}
	}

	/// <summary>
	/// Sets the value of a control.
	/// </summary>
	/// <param name="value">The value to set.</param>
	/// <exception cref="ArgumentOutOfRangeException"><paramref name="value"/> is outside the range.</exception>
	public void SetValue(double value)
	{
		// The cast truncates toward zero, so 7.9 sets 7 and -2.5 sets -2; range checking is left
		// to the owner's Value setter.
		base.Owner.Value = (int)value;
	}

	/// <summary>
	/// Explicit implementation keeps the numeric value apart from the string Value property of the
	/// Value pattern.
	/// </summary>
	double IRangeValueProvider.Value
	{
		get
		{
			return base.Owner.Value;
		}
	}

	/// <summary>
	/// Gets the maximum value of the control.
	/// </summary>
	/// <returns>The maximum value of the control.</returns>
	public double Maximum
	{
		get
		{
			return base.Owner.Maximum;
		}
	}

	/// <summary>
	/// Gets the minimum value of the control.
	/// </summary>
	/// <returns>The minimum value of the control.</returns>
	public double Minimum
	{
		get
		{
			return base.Owner.Minimum;
		}
	}

	/// <summary>
	/// Gets the number by which the value moves when a large change is indicated, such as when the PAGE DOWN key is pressed.
	/// </summary>
	/// <returns>The number by which the value moves when a large change is indicated.</returns>
	/// <remarks>The new value will be the sum or the difference of the <see cref="IRangeValueProvider.Value" /> and the <see cref="IRangeValueProvider.LargeChange" /> properties.</remarks>
	public double LargeChange
	{
		get
		{
			return base.Owner.LargeChange;
		}
	}

	/// <summary>
	/// Gets the number by which the value moves when a small change is indicated, such as when an arrow key is pressed.
	/// </summary>
	/// <returns>The number by which the value moves when a small change is indicated.</returns>
	/// <remarks>The new value will be the sum or the difference of the <see cref="IRangeValueProvider.Value" /> and the <see cref="IRangeValueProvider.SmallChange" /> properties.</remarks>
	public double SmallChange
	{
		get
		{
			return base.Owner.SmallChange;
		}
	}

	#endregion

}
