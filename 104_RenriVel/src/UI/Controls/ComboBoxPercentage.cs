/*
 * Percentage picker offering 0, 25, 50, 75 and 100 as rows and also accepting a typed number.
 * Value returns the chosen row's percentage. For any other index, Value parses the text without
 * its trailing "%" and caches the result in customValue. Text changes the control did not make
 * itself are clamped to 0–100, rewritten with "%" and used to recolor the text. The settingText
 * flag keeps those rewrites from re-entering the handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RenriVel.Collections;

using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTextBox;

namespace RenriVel.UI.Controls;

public class ComboBoxPercentage : ComboBoxWithDataGrid
{
	private bool textChanged = false;
	private bool settingText = false;
	protected int customValue = 0;
	[DefaultValue(0)]
	public int Value
	{
		get
		{
			switch (SelectedIndex)
			{
				case 0:
					return 0;
				case 1:
					return 25;
				case 2:
					return 50;
				case 3:
					return 75;
				case 4:
					return 100;
				default:
					// Reparses only after the text changed since the last read: "40%" yields 40
					// and clears the flag, while unparsable text makes TryParse store 0 and the
					// flag stays set.
					if (textChanged && int.TryParse(Text.AsSpan().TrimEnd('%'), out customValue))
						textChanged = false;
					return customValue;
			}
		}
		set
		{
			Text = value.ToString() + "%";
			textChanged = true;
		}
	}

	public override Color ForeColor
	{
		get { return base.ForeColor; }
		set
		{
		}
	}

	public ComboBoxPercentage() : base()
	{
		if (!UIUtils.DesignMode)
		{
			Items.Add(0.ToString());
			Items.Add(25.ToString());
			Items.Add(50.ToString());
			Items.Add(75.ToString());
			Items.Add(100.ToString());
			base.ForeColor = RenriVel.Common.UI.ColorUtils.GetPercentageColor(Value);
		}
		DataGrid.MaxAutoHeightRows = 10;
	}

	protected override void OnEnteredEditMode()
	{
		base.OnEnteredEditMode();
		if (editTextBox != null)
			editTextBox.SelectAll();
	}

	protected override void OnEditedTextChanged(object sender, TextChangedEventArgs e)
	{
		base.OnEditedTextChanged(sender, e);

		textChanged = true;
		if (editTextBox != null)
			editTextBox.AllowOnlyNumericInput = true;
	}

	protected override void OnKeyPress(KeyPressEventArgs e)
	{
		if (Editable)
		{
			if (char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar))
			{
				settingText = true;
				e.Handled = true;
				Text = Text.TrimEnd('%');
				Text += e.KeyChar;
				enterEditMode();
				settingText = false;
			}
		}

		base.OnKeyPress(e);
	}

	protected override void OnTextChanged(EventArgs e)
	{
		if (settingText == false)
		{
			if (int.TryParse(Text.AsSpan().TrimEnd('%'), out int i))
			{
				settingText = true;
				// For example, "150" becomes "100%" and "-5" becomes "0%".
				i = Math.Max(0, Math.Min(i, 100));
				Text = i.ToString() + "%";
				base.ForeColor = RenriVel.Common.UI.ColorUtils.GetPercentageColor(i);
				settingText = false;
			}
		}
		else
			base.OnTextChanged(e);
	}
}
