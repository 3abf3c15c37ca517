/*
 * A combo box that lists every installed font family and shows each name in its own typeface.
 * Populate runs once on load, after setFont. It fills a bindable list of FontFamilyItem objects
 * and binds that list to the drop-down grid, whose rows are painted in DataGrid_DrawRow. Each item
 * builds its preview font lazily, at the font size the control had when it loaded. Choosing an
 * item copies its name into Text, and FindItem maps typed text back to an item by name, ignoring
 * case.
 */
namespace RenriVel.UI.Controls {
	using System;
	using RenriVel.Common.UI.Controls;
	using System.Drawing;
    using System.Windows.Forms;
    using RenriVel.Collections;
    using RenriVel.Common.UI.Controls.ControlDataGrid;

	public class ComboBoxFontSelector : ComboBoxWithDataGrid {
		public ComboBoxFontSelector() {
			items = new BindableList<FontFamilyItem>();
			BorderStyle = BorderStyle.FixedSingle;
			UseDatagridForPaint = false;
			DataGrid.Columns.Add(new DataGridColumn("Name", int.MaxValue) { Binding = "Name" });
			DataGrid.MaxAutoHeightRows = 15;
			DataGrid.OwnerDraw = true;
			DataGrid.DrawRow += DataGrid_DrawRow;
		}

		BindableList<FontFamilyItem> items;

		private void DataGrid_DrawRow(object sender, DataGridOwnerDrawRowEventArgs e) {
			e.DrawBackground();

			if(e.BoundObject != null) {
				var item = (FontFamilyItem)e.BoundObject;

				// The text is inset 4 pixels on each side, so a 200-pixel-wide row leaves a
				// 192-pixel text area.
				Rectangle bounds = new Rectangle(e.Bounds.Left + 4, e.Bounds.Top, e.Bounds.Width - 8, e.Bounds.Height);
				Color color = DataGrid.ForeColor;

				if(e.IsSelected)
					color = DataGrid.SelectedItemForeColor;

				TextRenderer.DrawText(e.Graphics, item.Name, item.Font, bounds, color, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding | TextFormatFlags.Left | TextFormatFlags.VerticalCenter);					
			}
		}

		protected override void BasePaint(PaintEventArgs e) {
			TextRenderer.DrawText(e.Graphics, Text, Font, clientAreaRectangle, ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
		}

		protected override void OnSelectedIndexChanged(EventArgs e) {
			Text = SelectedItem != null ? ((FontFamilyItem)SelectedItem).Name : "";
			base.OnSelectedIndexChanged(e);
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			setFont();
			Populate();
		}

		protected override void OnFontChanged(EventArgs e) {
			base.OnFontChanged(e);
			setFont();
		}

		private void setFont() {
			// The control and each grid row get the same height, 4 pixels more than the font
			// height: a 13-pixel font height gives 17.
			Height = DataGrid.RowHeight = Font.Height + 4;
		}

		private void Populate() {
			// The size is read only here, so later font changes resize the rows but leave the
			// preview fonts at their old size.
			float size = Font.Size;
			DataGrid.BeginUpdate();
			items.Clear();

			foreach(FontFamily family in FontFamily.Families)
				items.Add(new FontFamilyItem(family, size));

			DataGrid.SetDataSource(items);
			DataGrid.EndUpdate();
			OnTextChanged(EventArgs.Empty);
		}

		protected override object FindItem(string text) {
			if(DataGrid.DataSource == null)
				return null;

			object item = null;

			foreach(FontFamilyItem it in DataGrid.DataSource) {
				// The first name that matches, ignoring case, wins; if none matches, the result
				// stays null.
				if(it.Name.Equals(text, StringComparison.CurrentCultureIgnoreCase)) {
					item = it;
					break;
				}
			}

			return item;
		}

		private class FontFamilyItem {
			FontFamily family;
			Font font;
			float size;

			public FontFamilyItem(FontFamily family, float size) {
				this.family = family;
				this.size = size;
			}

			public string Name {
				get { return family.Name; }
			}

			public Font Font {
				// The font is created on first access and then cached; a family without a regular
				// style uses the dialog font instead.
				get {
					if(font != null)
						return font;

					if(family.IsStyleAvailable(FontStyle.Regular)) {
						font = new Font(family, size);

						// symbol character set
						if(font.GdiCharSet == 2) {
							font.Dispose();
							font = SystemFonts.DialogFont;
						}
					}
					else
						font = SystemFonts.DialogFont;

					return font;
				}
			}

			public override string ToString() {
				return Name;
			}
		}
	}
}
