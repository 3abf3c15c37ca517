/*
 * Builds WinForms controls for an XMPP data form (XEP-0004) and writes the user's entries back
 * into it. LoadForm clears earlier content, shows the instructions (or the title), turns image
 * bits of binary into pictures, and adds one table row per shown field, keeping each field's
 * control in fieldControls under its var. FillInResponse later walks a Data's fields and copies
 * values from those controls by var, so it reads whatever the last LoadForm built.
 * CreateStandardLoginControls instead shows a predefined username and password block, and Username
 * and Password read from it only in that mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using jabber.protocol.iq;
using jabber.protocol.x;
using Field = jabber.protocol.x.Field;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Shows a server's XMPP data form (XEP-0004) of the jabber-net registration, with one row a
	/// visible field, or the standard username and password rows when the server sends only
	/// instructions. The pictures the form refers to (bits of binary, e.g. a CAPTCHA) are shown
	/// above the fields.
	/// </summary>
	public class ControlJabberXForm : UserControl
	{
		private readonly Label labelInstructions;
		private readonly FlowLayoutPanel panelImages;
		private readonly TableLayoutPanel panelForm;
		private readonly ToolTip tip;
		/// <summary>
		/// Filled by LoadForm and read by FillInResponse; a later field with the same var replaces
		/// the earlier entry.
		/// </summary>
		private readonly Dictionary<string, Control> fieldControls = new Dictionary<string, Control>();
		private ControlPredefinedFormFields predefinedFields;

		public ControlJabberXForm()
		{
			tip = new ToolTip();
			labelInstructions = new Label { AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(3, 3, 3, 6) };
			panelImages = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Top, Visible = false };
			panelForm = new TableLayoutPanel { AutoSize = true, Dock = DockStyle.Top, ColumnCount = 2 };
			panelForm.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			panelForm.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

			AutoScroll = true;
			// Docked controls stack from the last added, so the instructions end up on top.
			Controls.Add(panelForm);
			Controls.Add(panelImages);
			Controls.Add(labelInstructions);
		}

		public bool IsStandardLoginScreen { get; private set; }

		/// <summary>
		/// Empty unless the standard login rows are shown.
		/// </summary>
		public string Username => IsStandardLoginScreen ? predefinedFields.Username : string.Empty;

		/// <summary>
		/// predefinedFields is set only by CreateStandardLoginControls, so the flag guards it from
		/// being read while null.
		/// </summary>
		public string Password => IsStandardLoginScreen ? predefinedFields.Password : string.Empty;

		public void CreateStandardLoginControls(string instructions)
		{
			Clear();
			labelInstructions.Text = instructions;
			predefinedFields = new ControlPredefinedFormFields { Dock = DockStyle.Top };
			panelForm.Controls.Add(predefinedFields, 0, 0);
			panelForm.SetColumnSpan(predefinedFields, 2);
			// Must follow Clear, which resets this flag to false.
			IsStandardLoginScreen = true;
		}

		public void LoadForm(Data x, BobData[] bobData)
		{
			// Layout stays suspended while rows are added and is resumed with a forced layout at
			// the end.
			SuspendLayout();
			Clear();

			labelInstructions.Text = x.Instructions ?? x.Title ?? string.Empty;

			// A null bobData counts as empty; only entries whose type starts with "image", in any
			// case, are tried.
			foreach (var bob in bobData ?? Array.Empty<BobData>())
			{
				if (bob.Type == null || !bob.Type.StartsWith("image", StringComparison.OrdinalIgnoreCase))
					continue;

				try
				{
					using (var ms = new MemoryStream(bob.Data))
					{
						// The copy into a new Bitmap lets the picture outlive the memory stream,
						// which Image.FromStream needs open for the image's lifetime.
						panelImages.Controls.Add(new PictureBox { Image = new Bitmap(Image.FromStream(ms)), SizeMode = PictureBoxSizeMode.AutoSize });
					}
				}
				catch (ArgumentException)
				{
					// Data that is not a readable picture is skipped.
				}
			}
			panelImages.Visible = panelImages.Controls.Count > 0;

			// Counts only rows actually added, since hidden fields get no control and are skipped.
			int row = 0;
			foreach (Field field in x.GetFields())
			{
				Control control = CreateFieldControl(field);
				if (control == null)
					continue;

				// Fixed fields, and fields with neither label nor var, span both columns without a
				// caption; a required field labelled "Name" gets the caption "Name: *".
				if (field.Type != FieldType.@fixed && !string.IsNullOrEmpty(field.Label ?? field.Var))
				{
					var label = new Label
					{
						AutoSize = true,
						Margin = new Padding(3, 6, 3, 3),
						Text = (field.Label ?? field.Var) + ":" + (field.IsRequired ? " *" : string.Empty)
					};
					panelForm.Controls.Add(label, 0, row);
					panelForm.Controls.Add(control, 1, row);
				}
				else
				{
					panelForm.Controls.Add(control, 0, row);
					panelForm.SetColumnSpan(control, 2);
				}

				if (!string.IsNullOrEmpty(field.Desc))
					tip.SetToolTip(control, field.Desc);

				// A field without var is still shown, but FillInResponse cannot read it back.
				if (field.Var != null)
					fieldControls[field.Var] = control;
				row++;
			}

			ResumeLayout(true);
		}

		private static Control CreateFieldControl(Field field)
		{
			var margin = new Padding(3, 3, 3, 3);
			// Hidden fields get null (no row); types not listed fall through to a single-line text
			// box.
			switch (field.Type)
			{
				case FieldType.hidden:
					return null;
				case FieldType.@fixed:
					return new Label { AutoSize = true, Margin = margin, Text = string.Join(Environment.NewLine, field.Vals) };
				case FieldType.boolean:
					return new CheckBox { AutoSize = true, Margin = margin, Checked = field.BoolVal };
				case FieldType.text_private:
					return new System.Windows.Forms.TextBox { Dock = DockStyle.Fill, Margin = margin, UseSystemPasswordChar = true, Text = field.Val ?? string.Empty };
				case FieldType.text_multi:
				case FieldType.jid_multi:
					return new System.Windows.Forms.TextBox
					{
						Dock = DockStyle.Fill,
						Margin = margin,
						Multiline = true,
						Height = 60,
						ScrollBars = ScrollBars.Vertical,
						Text = string.Join(Environment.NewLine, field.Vals)
					};
				case FieldType.list_single:
				{
					var combo = new ComboBox { Dock = DockStyle.Fill, Margin = margin, DropDownStyle = ComboBoxStyle.DropDownList };
					foreach (var option in field.GetOptions())
					{
						combo.Items.Add(new OptionItem(option));
						// Preselects the option matching the current value; with no match the
						// combo has no selection and FillInResponse writes an empty value.
						if (option.Val == field.Val)
							combo.SelectedIndex = combo.Items.Count - 1;
					}
					return combo;
				}
				case FieldType.list_multi:
				{
					var list = new CheckedListBox { Dock = DockStyle.Fill, Margin = margin, CheckOnClick = true, Height = 80 };
					var values = field.Vals;
					foreach (var option in field.GetOptions())
						list.Items.Add(new OptionItem(option), values.Contains(option.Val));
					return list;
				}
				default:
					return new System.Windows.Forms.TextBox { Dock = DockStyle.Fill, Margin = margin, Text = field.Val ?? string.Empty };
			}
		}

		/// <summary>
		/// Writes the values entered in the rows into the fields of the form; hidden and fixed
		/// fields keep the values the server sent.
		/// </summary>
		public void FillInResponse(Data x)
		{
			foreach (Field field in x.GetFields())
			{
				// Fields without var or without a control, such as hidden ones, keep the values
				// sent; a fixed field's Label matches no case below.
				if (field.Var == null || !fieldControls.TryGetValue(field.Var, out var control))
					continue;

				switch (control)
				{
					case CheckBox check:
						field.BoolVal = check.Checked;
						break;
					case ComboBox combo:
						field.Val = (combo.SelectedItem as OptionItem)?.Value ?? string.Empty;
						break;
					case CheckedListBox list:
						field.Vals = list.CheckedItems.OfType<OptionItem>().Select(o => o.Value).ToArray();
						break;
					// This guarded case must come before the plain TextBox case; each non-empty
					// line becomes one value, so "a", "", "b" gives two values, while text-private
					// boxes fall to the single Val.
					case System.Windows.Forms.TextBox text when field.Type == FieldType.text_multi || field.Type == FieldType.jid_multi:
						field.Vals = text.Lines.Where(l => l.Length > 0).ToArray();
						break;
					case System.Windows.Forms.TextBox text:
						field.Val = text.Text;
						break;
				}
			}
		}

		private void Clear()
		{
			IsStandardLoginScreen = false;
			predefinedFields = null;
			fieldControls.Clear();
			tip.RemoveAll();
			// The controls are copied to a list first because disposing a control removes it from
			// its parent's collection during the loop.
			foreach (Control c in panelImages.Controls.OfType<Control>().ToList())
				c.Dispose();
			panelImages.Visible = false;
			foreach (Control c in panelForm.Controls.OfType<Control>().ToList())
				c.Dispose();
			panelForm.Controls.Clear();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				tip.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// A list entry showing the option's label and standing for its value.
		/// </summary>
		private sealed class OptionItem
		{
			public OptionItem(Option option)
			{
				Value = option.Val;
				// An option with an empty label shows its value instead.
				Label = string.IsNullOrEmpty(option.Label) ? option.Val : option.Label;
			}

			public string Value { get; }

			public string Label { get; }

			public override string ToString() => Label;
		}
	}
}
