/*
 * A dialog showing the installed font family names, the HtmlFontSize names and six style check
 * boxes. Setting HtmlFont fills the controls and keeps the given font. Reading builds a new
 * HtmlFontProperty from the controls and takes the real size, its unit, the alignment and the
 * direction from the kept font, since the dialog has no controls for them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.HtmlOperations;

namespace HtmlEditorControl
{
	/// <summary>
	/// Edits the font of the selection: family, HTML size and the styles.
	/// </summary>
	public class FormFontAttribute : HtmlEditorDialogForm
	{
		private readonly ComboBox comboBoxName;
		private readonly ComboBox comboBoxSize;
		private readonly CheckBox checkBoxBold;
		private readonly CheckBox checkBoxItalic;
		private readonly CheckBox checkBoxUnderline;
		private readonly CheckBox checkBoxStrikeout;
		private readonly CheckBox checkBoxSubscript;
		private readonly CheckBox checkBoxSuperscript;
		/// <summary>
		/// The font last set through HtmlFont; null until then.
		/// </summary>
		private HtmlFontProperty? font;

		public FormFontAttribute() : base("Font", DialogResult.OK)
		{
			// DropDown style lets a name that is not among the installed families be shown and
			// kept.
			comboBoxName = AddRow("Font:", new ComboBox { DropDownStyle = ComboBoxStyle.DropDown });
			comboBoxName.Items.AddRange(FontFamily.Families.Select(f => (object)f.Name).ToArray());
			comboBoxSize = AddRow("Size:", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
			// The list index is cast to HtmlFontSize in both directions, so the names must stand
			// in value order 0, 1, 2…, which Enum.GetNames gives when the values run from zero
			// without gaps.
			comboBoxSize.Items.AddRange(Enum.GetNames(typeof(HtmlFontSize)));
			checkBoxBold = AddRow(null, new CheckBox { Text = "Bold", AutoSize = true });
			checkBoxItalic = AddRow(null, new CheckBox { Text = "Italic", AutoSize = true });
			checkBoxUnderline = AddRow(null, new CheckBox { Text = "Underline", AutoSize = true });
			checkBoxStrikeout = AddRow(null, new CheckBox { Text = "Strikeout", AutoSize = true });
			checkBoxSubscript = AddRow(null, new CheckBox { Text = "Subscript", AutoSize = true });
			checkBoxSuperscript = AddRow(null, new CheckBox { Text = "Superscript", AutoSize = true });
		}

		/// <summary>
		/// The font shown; read back with the choices made (size in points and alignment kept).
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public HtmlFontProperty HtmlFont
		{
			get
			{
				// No selection (index -1) reads as Default.
				HtmlFontSize size = comboBoxSize.SelectedIndex >= 0 ? (HtmlFontSize)comboBoxSize.SelectedIndex : HtmlFontSize.Default;
				return new HtmlFontProperty(comboBoxName.Text, size, checkBoxBold.Checked, checkBoxItalic.Checked,
					checkBoxUnderline.Checked, checkBoxStrikeout.Checked, checkBoxSubscript.Checked, checkBoxSuperscript.Checked,
					font?.RealSize ?? 0, font?.RealSizeUnit ?? RenriVel.HtmlOperations.GraphicsUnit.Point,
					font?.TextAlignment ?? default, font?.TextDirection ?? default);
			}
			set
			{
				font = value;
				comboBoxName.Text = value.Name;
				comboBoxSize.SelectedIndex = (int)value.Size;
				checkBoxBold.Checked = value.Bold;
				checkBoxItalic.Checked = value.Italic;
				checkBoxUnderline.Checked = value.Underline;
				checkBoxStrikeout.Checked = value.Strikeout;
				checkBoxSubscript.Checked = value.Subscript;
				checkBoxSuperscript.Checked = value.Superscript;
			}
		}
	}
}
