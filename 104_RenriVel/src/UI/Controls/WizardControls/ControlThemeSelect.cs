using System;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.WizardControls;

/// <summary>
/// Offers the look of the program to choose from: the classic, the modern and the arctic theme,
/// starting with the one in use. A double click on a choice is reported by
/// <see cref="ThemeDoubleClicked"/>.
/// </summary>
public class ControlThemeSelect : UserControl
{
	public enum SelectedThemeType
	{
		Classic,
		Modern,
		Arctic
	}

	private readonly RadioButton radioClassic;
	private readonly RadioButton radioModern;
	private readonly RadioButton radioArctic;

	public ControlThemeSelect()
	{
		var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Dock = DockStyle.Fill, WrapContents = false, AutoSize = true };
		radioClassic = addChoice(layout, Resources.UI.Forms.ClassicTheme);
		radioModern = addChoice(layout, Resources.UI.Forms.ModernTheme);
		radioArctic = addChoice(layout, Resources.UI.Forms.Arctic);
		Controls.Add(layout);

		// The theme in use is chosen at the start; "default" is the modern one.
		SelectedTheme = Program.Settings.GetValue("ThemeStyle", "default") switch
		{
			"classic" => SelectedThemeType.Classic,
			"arctic" => SelectedThemeType.Arctic,
			_ => SelectedThemeType.Modern
		};
	}

	/// <summary>Occurs when a theme is double-clicked.</summary>
	public event EventHandler ThemeDoubleClicked;

	/// <summary>The chosen theme.</summary>
	public SelectedThemeType SelectedTheme
	{
		get => radioClassic.Checked ? SelectedThemeType.Classic : radioArctic.Checked ? SelectedThemeType.Arctic : SelectedThemeType.Modern;
		set
		{
			radioClassic.Checked = value == SelectedThemeType.Classic;
			radioModern.Checked = value == SelectedThemeType.Modern;
			radioArctic.Checked = value == SelectedThemeType.Arctic;
		}
	}

	private RadioButton addChoice(FlowLayoutPanel layout, string text)
	{
		var radio = new RadioButton { Text = text, AutoSize = true };
		radio.DoubleClick += (sender, e) =>
		{
			radio.Checked = true;
			ThemeDoubleClicked?.Invoke(this, EventArgs.Empty);
		};
		layout.Controls.Add(radio);
		return radio;
	}
}
