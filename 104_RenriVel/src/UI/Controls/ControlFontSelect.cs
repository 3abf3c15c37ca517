/*
 * Provides a font chooser that combines a font-family combo, an editable size combo filled with
 * preset sizes, and text and background color pickers with custom-color and no-color buttons.
 * Property setters push values into the child controls while the setting flag is raised, so the
 * child change handlers return early and no public event fires for changes made from code. Changes
 * made in the child controls go through handlers that raise SelectedFontChanged,
 * SelectedFontSizeChanged, SelectedTextColorChanged or SelectedTextBackColorChanged. The size is
 * cached in fontSize, which the size combo updates only when its text parses as a number.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

using RenriVel.Collections;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Controls
{
	public class ControlFontSelect : UserControl
	{
		#region SizeItem

		/// <summary>
		/// Wraps one preset size so the size grid's column can bind to StringValue; ToString
		/// returns the same text.
		/// </summary>
		class SizeItem
		{
			/// <summary>
			/// Gets the value.
			/// </summary>
			private int value;

			/// <summary>
			/// Gets the value.
			/// </summary>
			public int Value
			{
				get { return value; }
			}

			/// <summary>
			/// Gets the string value.
			/// </summary>
			public string StringValue
			{
				get { return value.ToString(); }
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="SizeItem"/> class.
			/// </summary>
			/// <param name="value">The value.</param>
			public SizeItem(int value)
			{
				this.value = value;
			}

			/// <summary>
			/// Returns a <see cref="System.String"/> that represents this
			/// instance.
			/// </summary>
			/// <returns>
			/// A <see cref="System.String"/> that represents this instance.
			/// </returns>
			public override string ToString()
			{
				return StringValue;
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets/sets the font size
		/// </summary>
		[Browsable(false)]
		public float FontSize
		{
			get
			{
				return fontSize;
			}
			set
			{
				// Raised so that, if assigning Text makes comboBoxSize report a selection change,
				// that handler returns without re-parsing or raising SelectedFontSizeChanged.
				setting = true;

				fontSize = value;
				// Formats with the current culture, matching the culture-dependent parse in
				// comboBoxSize_SelectedIndexChanged; for example 10.5 is shown as "10,5" where the
				// decimal separator is a comma.
				comboBoxSize.Text = fontSize.ToString();

				setting = false;
			}
		}

		/// <summary>
		/// Gets/sets the selected font
		/// </summary>
		[Browsable(false)]
		public string SelectedFont
		{
			get { return comboBoxFontSelector.Text; }
			set
			{
				setting = true;

				comboBoxFontSelector.Text = value;

				setting = false;
			}
		}

		/// <summary>
		/// Gets/sets the selected background color.
		/// </summary>
		public Color BackgroundColor
		{
			get { return colorPicker_Background.SelectedColor; }
			set
			{
				setting = true;

				// The chained assignment gives the picker and the custom swatch the same color, so
				// the swatch shows it even when the palette has no match.
				colorPicker_Background.SelectedColor = controlColorSelect_CustomBackColor.Color = value;
				// The custom swatch is highlighted only for a real color missing from the palette;
				// a palette color or Color.Empty leaves it unhighlighted.
				controlColorSelect_CustomBackColor.Highlighted = !colorPicker_Background.ContainsColor(value) && !value.IsEmpty;
				controlColorSelect_NoColor.Highlighted = value.IsEmpty;

				// For Color.Empty the no-color button is highlighted and the custom swatch falls
				// back to white rather than showing an empty color.
				if (value.IsEmpty)
					controlColorSelect_CustomBackColor.Color = Color.White;

				setting = false;
			}
		}

		/// <summary>
		/// Gets/sets the selected text color.
		/// </summary>
		public Color TextColor
		{
			get { return colorPicker_Text.SelectedColor; }
			set
			{
				setting = true;

				colorPicker_Text.SelectedColor = controlColorSelect_CustomTextColor.Color = value;
				// Text color has no empty case, so the swatch is highlighted whenever the palette
				// lacks the value, Color.Empty included.
				controlColorSelect_CustomTextColor.Highlighted = !colorPicker_Text.ContainsColor(value);

				setting = false;
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when the selected font changes.
		/// </summary>
		public event EventHandler SelectedFontChanged;

		/// <summary>
		/// Occurs when the selected font size changes.
		/// </summary>
		public event EventHandler SelectedFontSizeChanged;

		/// <summary>
		/// Occurs when the selected text color changes.
		/// </summary>
		public event EventHandler SelectedTextColorChanged;

		/// <summary>
		/// Occurs when the selected background color changes.
		/// </summary>
		public event EventHandler SelectedTextBackColorChanged;

		// Raises the SelectedFontChanged event
		//---------------------------------------------------------------------
		protected virtual void OnSelectedFontChanged(EventArgs e)
		{
			// Raise event
			if (SelectedFontChanged != null)
				SelectedFontChanged(this, e);
		}

		// Raises the SelectedFontSizeChanged event
		//---------------------------------------------------------------------
		protected virtual void OnSelectedFontSizeChanged(EventArgs e)
		{
			// Raise event
			if (SelectedFontSizeChanged != null)
				SelectedFontSizeChanged(this, e);
		}

		// Raises the SelectedTextColorChanged event
		//---------------------------------------------------------------------
		protected virtual void OnSelectedTextColorChanged(EventArgs e)
		{
			// Raise event
			if (SelectedTextColorChanged != null)
				SelectedTextColorChanged(this, e);
		}

		// Raises the SelectedTextBackColorChanged event
		//---------------------------------------------------------------------
		protected virtual void OnSelectedTextBackColorChanged(EventArgs e)
		{
			// Raise event
			if (SelectedTextBackColorChanged != null)
				SelectedTextBackColorChanged(this, e);
		}

		#endregion

		#region Members

		/// <summary>
		/// Set while a value is being applied from code.
		/// </summary>
		private bool setting;

		/// <summary>
		/// Gets/sets the font size
		/// </summary>
		float fontSize = 8;

		/// <summary>
		/// The child controls are created, laid out and wired to the handlers below in
		/// InitializeComponent.
		/// </summary>
		private IContainer components;
		private ControlColorPicker colorPicker_Text;
		private ControlColorPicker colorPicker_Background;
		private TableLayoutPanel tableLayoutPanel1;
		private Label labelTextColor;
		private Label labelBackgroundColor;
		private TableLayoutPanel tableLayoutPanel2;
		private ComboBoxFontSelector comboBoxFontSelector;
		private ComboBoxWithDataGrid comboBoxSize;
		private ControlColorSelect controlColorSelect_NoColor;
		private ControlColorSelect controlColorSelect_CustomTextColor;
		private ControlColorSelect controlColorSelect_CustomBackColor;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ControlFontSelect"/> class.
		/// </summary>
		public ControlFontSelect()
		{
			// Must run first because comboBoxSize and its DataGrid are created there.
			InitializeComponent();

			BindableList<SizeItem> sizes = new BindableList<SizeItem>();

			//---------------------------------------------------------------------
			// comboBoxSize
			//---------------------------------------------------------------------
			ControlFontSelect.SizeItem item;
			// Preset sizes offered in the drop-down; the user can still type other values because
			// the combo is editable.
			int[] sizeArray = { 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };

			// One column bound to SizeItem.StringValue, so each row shows the size as text.
			RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn valueColumn = new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn(
																					"value",
																					Int32.MaxValue);
			valueColumn.Binding = "StringValue";
			this.comboBoxSize.DataGrid.Columns.Add(valueColumn);
			// Caps the number of rows the drop-down uses when sizing its height automatically.
			this.comboBoxSize.DataGrid.MaxAutoHeightRows = 8;
			
			// Hook events
			this.comboBoxSize.BeforeDropDown += new EventHandler(comboBoxSize_BeforeDropDown);

			// Brackets the data-source assignment so the grid is updated once, after all sixteen
			// items are in the list.
			this.comboBoxSize.DataGrid.BeginUpdate();

			// Add items
			for (int i = 0; i < sizeArray.Length; i++)
			{
				// Get item
				item = new ControlFontSelect.SizeItem(sizeArray[i]);

				// Add item to collection
				sizes.Add(item);
			}

			// Set size data source
			this.comboBoxSize.DataGrid.SetDataSource(sizes);

			this.comboBoxSize.DataGrid.EndUpdate();
		}

		#region comboBoxSize_BeforeDropDown

		private void comboBoxSize_BeforeDropDown(object sender, EventArgs e)
		{
			// Runs before each drop-down so the grid is exactly as wide as the combo, even after
			// the control is resized.
			this.comboBoxSize.DataGrid.Width = this.comboBoxSize.Width;
		}

		#endregion

		#region comboBoxFontSelector_SelectedIndexChanged

		// Handles the SelectedIndexChanged
		//---------------------------------------------------------------------
		private void comboBoxFontSelector_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Ignores changes made through SelectedFont.
			if (setting)
				return;

			// Raise the SelectedFontChanged event
			OnSelectedFontChanged(e);
		}

		#endregion

		#region comboBoxSize_SelectedIndexChanged

		// Handles the SelectedIndexChanged
		//---------------------------------------------------------------------
		private void comboBoxSize_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Ignores changes made through FontSize.
			if (setting)
				return;

			float size;
			// When the text does not parse, for example when empty, fontSize keeps its previous
			// value, yet the event below is still raised.
			if (Single.TryParse(this.comboBoxSize.Text, out size))
				this.fontSize = size;

			// Raise the SelectedFontSizeChanged event
			OnSelectedFontSizeChanged(e);
		}

		#endregion

		#region comboBoxSize_EditKeyPress

		private void comboBoxSize_EditKeyPress(object sender,
											  KeyPressEventArgs e)
		{
			// Lets through digits and the current culture's decimal separator and consumes every
			// other character; in en-US "." passes and "," is consumed, and in de-DE it is the
			// other way round.
			if (!Char.IsNumber(e.KeyChar))
			{
				if (e.KeyChar.ToString() != NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
				{
					// Consume the key char
					e.Handled = true;
				}
			}
		}
		#endregion

		#region colorPicker_Text_SelectedColorChanged

		// Handles the SelectedColorChanged event
		//---------------------------------------------------------------------
		private void colorPicker_Text_SelectedColorChanged(object sender, EventArgs e)
		{
			// Ignores changes made through TextColor.
			if (setting)
				return;

			// Raise the SelectedTextColorChanged event
			OnSelectedTextColorChanged(e);
		}

		#endregion

		#region colorPicker_Background_SelectedColorChanged

		// Handles the SelectedColorChanged event
		//---------------------------------------------------------------------
		private void colorPicker_Background_SelectedColorChanged(object sender, EventArgs e)
		{
			// Ignores changes made through BackgroundColor.
			if (setting)
				return;

			// Raise the SelectedTextBackColorChanged event
			OnSelectedTextBackColorChanged(e);
		}

		#endregion

		#region controlColorSelect_NoColor_Clicked

		// Handles the Clicked event
		//---------------------------------------------------------------------
		private void controlColorSelect_NoColor_Clicked(object sender, EventArgs e)
		{
			// The setter raises the setting flag, so any picker change it causes is suppressed;
			// the event is then raised once explicitly.
			BackgroundColor = Color.Empty;
			OnSelectedTextBackColorChanged(e);
		}

		#endregion

		#region controlColorSelect_CustomTextColor_Clicked

		// Handles the Clicked event
		//---------------------------------------------------------------------
		private void controlColorSelect_CustomTextColor_Clicked(object sender, EventArgs e)
		{
			// The dialog opens on the current text color; on OK the property is set with events
			// suppressed and the event is raised once, while Cancel changes nothing.
			using (ColorDialog dialog = new ColorDialog())
			{
				dialog.Color = TextColor;
				dialog.AllowFullOpen = true;

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					TextColor = dialog.Color;
					OnSelectedTextColorChanged(EventArgs.Empty);
				}
			}
		}

		#endregion

		#region controlColorSelect_CustomBackColor_Clicked

		// Handles the Clicked event
		//---------------------------------------------------------------------
		private void controlColorSelect_CustomBackColor_Clicked(object sender, EventArgs e)
		{
			// Works like the custom text color handler; a dialog color that is also in the palette
			// leaves the custom swatch unhighlighted.
			using (ColorDialog dialog = new ColorDialog())
			{
				dialog.Color = BackgroundColor;
				dialog.AllowFullOpen = true;

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					BackgroundColor = dialog.Color;
					OnSelectedTextBackColorChanged(EventArgs.Empty);
				}
			}
		}

		#endregion

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes the component container only when called from Dispose and not from a
			// finalizer.
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		#endregion

		#region InitializeComponent

		/// <summary>
		/// Sizes, positions and texts come from the resources; grid cells put the text label,
		/// picker and custom swatch in rows 0 to 2, the background label, picker and custom swatch
		/// in rows 3 to 5, and the no-color button in row 6.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlFontSelect));
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.controlColorSelect_CustomTextColor = new ControlColorSelect();
			this.controlColorSelect_CustomBackColor = new ControlColorSelect();
			this.controlColorSelect_NoColor = new ControlColorSelect();
			this.colorPicker_Background = new ControlColorPicker();
			this.colorPicker_Text = new ControlColorPicker();
			this.labelTextColor = new Label();
			this.labelBackgroundColor = new Label();
			this.tableLayoutPanel2 = new TableLayoutPanel();
			this.comboBoxFontSelector = new ComboBoxFontSelector();
			this.comboBoxSize = new ComboBoxWithDataGrid();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.controlColorSelect_CustomTextColor, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.controlColorSelect_CustomBackColor, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.controlColorSelect_NoColor, 0, 6);
			this.tableLayoutPanel1.Controls.Add(this.colorPicker_Background, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.colorPicker_Text, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.labelTextColor, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.labelBackgroundColor, 0, 3);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// controlColorSelect_CustomTextColor
			// 
			resources.ApplyResources(this.controlColorSelect_CustomTextColor, "controlColorSelect_CustomTextColor");
			this.controlColorSelect_CustomTextColor.Color = Color.Empty;
			this.controlColorSelect_CustomTextColor.Name = "controlColorSelect_CustomTextColor";
			this.controlColorSelect_CustomTextColor.Clicked += new EventHandler(this.controlColorSelect_CustomTextColor_Clicked);
			// 
			// controlColorSelect_CustomBackColor
			// 
			resources.ApplyResources(this.controlColorSelect_CustomBackColor, "controlColorSelect_CustomBackColor");
			this.controlColorSelect_CustomBackColor.Color = Color.Empty;
			this.controlColorSelect_CustomBackColor.Name = "controlColorSelect_CustomBackColor";
			this.controlColorSelect_CustomBackColor.Clicked += new EventHandler(this.controlColorSelect_CustomBackColor_Clicked);
			// 
			// controlColorSelect_NoColor
			// 
			resources.ApplyResources(this.controlColorSelect_NoColor, "controlColorSelect_NoColor");
			this.controlColorSelect_NoColor.Color = Color.Empty;
			this.controlColorSelect_NoColor.Name = "controlColorSelect_NoColor";
			this.controlColorSelect_NoColor.Clicked += new EventHandler(this.controlColorSelect_NoColor_Clicked);
			// 
			// colorPicker_Background
			// 
			resources.ApplyResources(this.colorPicker_Background, "colorPicker_Background");
			this.colorPicker_Background.Name = "colorPicker_Background";
			this.colorPicker_Background.SelectedColor = Color.Empty;
			this.colorPicker_Background.SelectedColorChanged += new EventHandler(this.colorPicker_Background_SelectedColorChanged);
			// 
			// colorPicker_Text
			// 
			resources.ApplyResources(this.colorPicker_Text, "colorPicker_Text");
			this.colorPicker_Text.Name = "colorPicker_Text";
			this.colorPicker_Text.SelectedColor = Color.Empty;
			this.colorPicker_Text.SelectedColorChanged += new EventHandler(this.colorPicker_Text_SelectedColorChanged);
			// 
			// labelTextColor
			// 
			resources.ApplyResources(this.labelTextColor, "labelTextColor");
			this.labelTextColor.Name = "labelTextColor";
			// 
			// labelBackgroundColor
			// 
			resources.ApplyResources(this.labelBackgroundColor, "labelBackgroundColor");
			this.labelBackgroundColor.Name = "labelBackgroundColor";
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.comboBoxFontSelector, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.comboBoxSize, 1, 0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// comboBoxFontSelector
			// 
			resources.ApplyResources(this.comboBoxFontSelector, "comboBoxFontSelector");
			this.comboBoxFontSelector.Name = "comboBoxFontSelector";
			this.comboBoxFontSelector.SelectedIndex = -1;
			this.comboBoxFontSelector.UseLetterLookup = true;
			this.comboBoxFontSelector.SelectedIndexChanged += new EventHandler<EventArgs>(this.comboBoxFontSelector_SelectedIndexChanged);
			// 
			// comboBoxSize
			// 
			resources.ApplyResources(this.comboBoxSize, "comboBoxSize");
			this.comboBoxSize.Editable = true;
			this.comboBoxSize.Name = "comboBoxSize";
			this.comboBoxSize.UseLetterLookup = true;
			this.comboBoxSize.SelectedIndexChanged += new EventHandler<EventArgs>(this.comboBoxSize_SelectedIndexChanged);
			this.comboBoxSize.EditKeyPress += new EventHandler<KeyPressEventArgs>(this.comboBoxSize_EditKeyPress);
			// 
			// ControlFontSelect
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.tableLayoutPanel2);
			this.Name = "ControlFontSelect";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
