using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls;
using System.ComponentModel.Design;
using RenriVel.Logging;

namespace RenriVel.UI.Controls;

/// <summary>
/// Time zone picker sorted by base UTC offset; items are the zones' display strings, mapped back
/// through a dictionary.
/// </summary>
public class ComboBoxTimeZone : ComboBoxWithDataGrid
{
    #region Fields
    private List<TimeZoneInfo> timezones;
    private Dictionary<string, TimeZoneInfo> timezonesDict = [];
	#endregion

	#region Constructor
	public ComboBoxTimeZone()
	{
		if (!UIUtils.DesignMode)
		{
			RefreshTimeZones();
			SelectedTimeZone = TimeZoneInfo.Local;

			DataGrid.MaxAutoHeightRows = 10;
		}
	} 
	#endregion

	#region Methods
	/// <summary>
	/// Refreshes the items displayed according to current options.
	/// </summary>
	protected void RefreshTimeZones()
	{
		timezones = [.. Program.SystemTimeZones.OrderBy(x => x.BaseUtcOffset)];

		foreach (TimeZoneInfo info in timezones)
		{
			// Zones sharing a display string collapse to the last one in the lookup.
			timezonesDict[info.ToString()] = info;
			Items.Add(info.ToString());
		}
	}

	/// <summary>
	/// Gets or sets the selected time zone.
	/// </summary>
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public TimeZoneInfo? SelectedTimeZone
	{
		get
		{
			// A selection whose string is not in the lookup yields null.
			object? obj = SelectedIndex >= 0 && Items.Count > SelectedIndex ? Items[SelectedIndex] : null;
			if (obj is string name && timezonesDict.TryGetValue(name, out TimeZoneInfo? info))
				return info;
			else
				return null;
		}
		set
		{
			if (value != null)
				SelectedIndex = AddTimeZone(value);
			else
				SelectedIndex = -1;
		}
	}

	/// <summary>
	/// Adds a timezone usually unencountered in the system list and sorts in the list,
	/// if the exact same timezone is needed.
	/// </summary>
	/// <param name="info">The new timezone to add.</param>
	/// <returns>The new index of the timezone in the list.</returns>
	public int AddTimeZone(TimeZoneInfo info)
	{
		int index = SelectedIndex;

		// An already listed zone is returned without being selected here; the setter selects it.
		int newIndex = timezones.IndexOf(info);
		if (newIndex >= 0)
			return newIndex;
		
		// Inserts by base offset to keep the list sorted; items, list and lookup must stay
		// index-aligned.
		newIndex = timezones.BinarySearch(info, Comparer<TimeZoneInfo>.Create((x, y) =>
			x.BaseUtcOffset.CompareTo(y.BaseUtcOffset)));
		if (newIndex < 0)
			newIndex = ~newIndex;
		timezones.Insert(newIndex, info);
		timezonesDict[info.ToString()] = info;
		Items.Insert(newIndex, info.ToString());

		// The previous selection shifts down one when the insert lands at or above it, so the same
		// zone stays selected.
		if (index >= newIndex)
			index++;

		SelectedIndex = index;

		return newIndex;
	}
	#endregion
}
