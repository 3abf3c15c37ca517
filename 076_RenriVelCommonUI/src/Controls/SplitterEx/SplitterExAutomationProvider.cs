/*
 * Exposes a SplitterEx to UI Automation as a value control whose value is the split position
 * written as a decimal string. GetPatternProvider returns this object for the Value pattern and
 * defers every other pattern to the base class.
 */
using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

using RenriVel.Common.UI.Automation;

namespace RenriVel.Common.UI.Controls.SplitterEx;

/// <summary>
/// Provides access to a <see cref="SplitterEx"/> from UI automation.
/// </summary>
public class SplitterExAutomationProvider(SplitterEx splitter) : UiaRootControlBase<SplitterEx>(splitter, 50038), IValueProvider
{
	[return: MarshalAs(UnmanagedType.IUnknown)]
	public override object? GetPatternProvider(int patternId)
	{
		if (patternId == ValuePatternIdentifiers.Pattern.Id)
		{
			return this;
		}

		return base.GetPatternProvider(patternId);
	}

	public void SetValue([MarshalAs(UnmanagedType.LPWStr)] string value)
	{
		// Text that does not parse as an int is silently ignored.
		if (int.TryParse(value, out int i))
		{
			Owner.SplitPosition = i;
		}
	}

	public string Value => Owner.SplitPosition.ToString();

	/// <summary>
	/// Automation clients see the value as read-only while the splitter is disabled.
	/// </summary>
	public bool IsReadOnly => !Owner.Enabled;
}
