/*
 * A dialog with one row per HtmlTableProperty field. Setting TableProperties copies a table's
 * values into the controls; reading builds a new HtmlTableProperty from the controls alone, so
 * nothing of the set object is kept. Enum combos list the enum names, and a combo's selected index
 * is the enum value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace HtmlEditorControl
{
	/// <summary>
	/// Edits the properties of a table: caption, size, alignment, border and cell spacing.
	/// </summary>
	public class FormTableProperties : HtmlEditorDialogForm
	{
		private readonly TextBox textBoxCaption;
		private readonly ComboBox comboBoxCaptionAlignment;
		private readonly ComboBox comboBoxCaptionLocation;
		private readonly NumericUpDown numericRows;
		private readonly NumericUpDown numericColumns;
		private readonly NumericUpDown numericWidth;
		private readonly ComboBox comboBoxWidthMeasurement;
		private readonly ComboBox comboBoxTableAlignment;
		private readonly NumericUpDown numericBorder;
		private readonly NumericUpDown numericPadding;
		private readonly NumericUpDown numericSpacing;
		private readonly TextBox textBoxTitle;
		private readonly TextBox textBoxSummary;

		public FormTableProperties() : base("Table", DialogResult.OK)
		{
			textBoxCaption = AddRow("Caption:", new TextBox());
			comboBoxCaptionAlignment = AddRow("Caption alignment:", CreateCombo(typeof(HorizontalAlignOption)));
			comboBoxCaptionLocation = AddRow("Caption location:", CreateCombo(typeof(VerticalAlignOption)));
			// Limits match the target types: rows, columns, border, padding and spacing stay
			// within 0..255 and width within 0..65535, so the byte and ushort casts in the getter
			// never overflow. Rows and columns start at 1.
			numericRows = AddRow("Rows:", new NumericUpDown { Minimum = 1, Maximum = byte.MaxValue });
			numericColumns = AddRow("Columns:", new NumericUpDown { Minimum = 1, Maximum = byte.MaxValue });
			// Width allows 0, and in percent it is not held to 100.
			numericWidth = AddRow("Width:", new NumericUpDown { Minimum = 0, Maximum = ushort.MaxValue });
			comboBoxWidthMeasurement = AddRow("Width in:", CreateCombo(typeof(MeasurementOption)));
			comboBoxTableAlignment = AddRow("Alignment:", CreateCombo(typeof(HorizontalAlignOption)));
			numericBorder = AddRow("Border:", new NumericUpDown { Minimum = 0, Maximum = byte.MaxValue });
			numericPadding = AddRow("Cell padding:", new NumericUpDown { Minimum = 0, Maximum = byte.MaxValue });
			numericSpacing = AddRow("Cell spacing:", new NumericUpDown { Minimum = 0, Maximum = byte.MaxValue });
			textBoxTitle = AddRow("Title:", new TextBox());
			textBoxSummary = AddRow("Summary:", new TextBox());
		}

		/// <summary>
		/// DropDownList lets only listed names be chosen. Index i is the i-th name, and since the
		/// three enums given here run from 0 without gaps, i is also the enum value (Center is
		/// index 2).
		/// </summary>
		private static ComboBox CreateCombo(Type enumType)
		{
			ComboBox comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
			comboBox.Items.AddRange(Enum.GetNames(enumType));
			return comboBox;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public HtmlTableProperty TableProperties
		{
			get
			{
				// false skips the new-table defaults; every field is set from a control anyway.
				return new HtmlTableProperty(false)
				{
					CaptionText = textBoxCaption.Text,
					CaptionAlignment = (HorizontalAlignOption)comboBoxCaptionAlignment.SelectedIndex,
					CaptionLocation = (VerticalAlignOption)comboBoxCaptionLocation.SelectedIndex,
					TableRows = (byte)numericRows.Value,
					TableColumns = (byte)numericColumns.Value,
					TableWidth = (ushort)numericWidth.Value,
					TableWidthMeasurement = (MeasurementOption)comboBoxWidthMeasurement.SelectedIndex,
					TableAlignment = (HorizontalAlignOption)comboBoxTableAlignment.SelectedIndex,
					BorderSize = (byte)numericBorder.Value,
					CellPadding = (byte)numericPadding.Value,
					CellSpacing = (byte)numericSpacing.Value,
					Title = textBoxTitle.Text,
					Summary = textBoxSummary.Text
				};
			}
			set
			{
				textBoxCaption.Text = value.CaptionText;
				comboBoxCaptionAlignment.SelectedIndex = (int)value.CaptionAlignment;
				comboBoxCaptionLocation.SelectedIndex = (int)value.CaptionLocation;
				// NumericUpDown throws when Value is set below Minimum, so a count of 0 (as in a
				// table made with HtmlTableProperty(false)) shows as 1 and reads back as 1.
				numericRows.Value = Math.Max(numericRows.Minimum, value.TableRows);
				numericColumns.Value = Math.Max(numericColumns.Minimum, value.TableColumns);
				// Width, border, padding and spacing need no clamp, because their types cannot
				// leave the ranges set above.
				numericWidth.Value = value.TableWidth;
				comboBoxWidthMeasurement.SelectedIndex = (int)value.TableWidthMeasurement;
				comboBoxTableAlignment.SelectedIndex = (int)value.TableAlignment;
				numericBorder.Value = value.BorderSize;
				numericPadding.Value = value.CellPadding;
				numericSpacing.Value = value.CellSpacing;
				textBoxTitle.Text = value.Title;
				textBoxSummary.Text = value.Summary;
			}
		}
	}
}
