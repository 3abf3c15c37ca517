/*
 * Contracts for settings pages. A page loads, saves, reloads, validates and reports changes, and
 * reacts to theme changes. Optional interfaces add search keywords, value-change events and reset.
 * FontDialogOptions is a bit flag set.
 */
using RenriVel.Common.UI.Themes;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.UI.Controls.SettingsControls;

[Flags]
public enum FontDialogOptions
{
	None = 0,
	ShowSystemFontButton = 1
}

public interface ISettingsControl
{
	void LoadSettings();

	void SaveSettings();

	void Reload();

	void ThemeChanged(IColorTheme theme);

	bool CheckSettings();

	bool DidSettingsChange();

	bool IsDirty { get; }

	bool IsReloading { get; set; }

	bool ApplySettings { get; }

	SharedTempSettings SharedSettings
	{
		// NotNull on the getter tells nullable analysis that callers may treat the returned shared
		// settings as non-null.
		[return: NotNull]
		get;
		set;
	}
}

public interface ISettingsControlSearchProvider
{
	IEnumerable<string> GetKeywords();
}

public interface ISettingsValueControl
{
	event EventHandler ValueChanged;
}

public interface ISupportsReset
{
	void Reset();
}
