/*
 * Shows a list of XML validation errors in a grid, one row per error, with an error icon, line,
 * column and message. The constructor builds the controls and wraps the given array in a bindable
 * list. The columns are built only when the form loads; after that the icon is set and the list
 * becomes the grid's data source. The icon is sized to the current display scaling, chosen for the
 * grid's background brightness, and rebuilt whenever the DPI changes. Pressing Ctrl+C in the grid
 * copies the focused error's message with its coordinates.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Settings;
using RenriVel.Collections;
using RenriVel.Resources;
using RenriVel.Utils;

namespace RenriVel.UI.Forms
{
	using XmlValidationError = RenriVel.Settings.XmlValidationError;

	/// <summary>
	/// A form for showing the xml validation errors.
	/// </summary>
	public class FormXmlValidationErrors : BorderlessBaseForm
	{
		//=======================================================
		//Services
		//=======================================================

		#region private IContainer components...
		private IContainer components = null;
		#endregion

		#region private ControlDataGrid datagrid;
		/// <summary>
		/// Created in InitializeComponent, but it gets no columns there; all of its columns are
		/// added by the Load handler.
		/// </summary>
		private RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid datagrid;
		#endregion

		//=======================================================
		//Protected
		//=======================================================

		#region protected override void Dispose(Boolean disposing)
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(Boolean disposing)
		{
			// Only disposal from Dispose(true) releases the container, and only when it has been
			// created.
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}
		#endregion


		//=======================================================
		//Private
		//=======================================================

		#region private BindableList<XmlValidationError> Errors { get; set; }
		private BindableList<XmlValidationError> Errors { get; set; }
		#endregion


		//=======================================================
		//UI events
		//=======================================================

		#region private void FormXmlValidationErrors_Load(object sender, EventArgs e)
		private void FormXmlValidationErrors_Load(Object? sender, EventArgs e)
		{
			// Column changes are batched between BeginUpdate and EndUpdate, and clearing first
			// leaves the grid with exactly the four columns built here.
			this.datagrid.BeginUpdate();

			this.datagrid.Columns.Clear();

			// setDataGridImages finds the icon column by the name "error", so the two must match;
			// the column has no value binding and shows only the image assigned there, in a fixed
			// 25-wide cell.
			DataGridColumn column = new DataGridColumn("error", string.Empty, 25);
			column.DisplayMode = DataGridColumn.DisplayModeType.ImageOnly;
			column.UseFixedWidth = true;
			column.ContentHorizontalAlign = HorizontalAlignment.Center;
			column.ContentVerticalAlign = VerticalAlignment.Center;

			column.EditMode = EditModeType.ReadOnly;
			this.datagrid.Columns.Add(column);

			// Line and column are fixed-width, right-aligned number columns bound to Row and Col.
			column = new DataGridColumn(Resources.ServerSettings.XmlValidationErrorLine, 50);
			column.SetBinding<XmlValidationError>((item) => { return item.Row; });
			column.UseFixedWidth = true;
			column.ContentHorizontalAlign = HorizontalAlignment.Right;
			this.datagrid.Columns.Add(column);

			column = new DataGridColumn(Resources.ServerSettings.XmlValidationErrorColumn, 50);
			column.SetBinding<XmlValidationError>((item) => { return item.Col; });
			column.UseFixedWidth = true;
			column.ContentHorizontalAlign = HorizontalAlignment.Right;
			this.datagrid.Columns.Add(column);

			// The message column is the only one not given a fixed width.
			column = new DataGridColumn(RenriVel.Resources.UI.Forms.ErrorTitle, 30);
			column.SetBinding<XmlValidationError>((item) => { return item.Message; });
			this.datagrid.Columns.Add(column);

			this.datagrid.EndUpdate();

			// Called after the columns exist, because setDataGridImages searches them for the
			// "error" column and does nothing if it is missing.
			this.setDataGridImages();

			// Binding comes last, so the data is attached only after all columns and the icon are
			// in place.
			this.datagrid.SetDataSource(this.Errors);
		}
		#endregion


		//=======================================================
		//Public
		//=======================================================

		#region internal FormXmlValidationErrors() : ..ctor()
		internal FormXmlValidationErrors() : this(Array.Empty<XmlValidationError>())
		{
		}
		#endregion

		#region public FormXmlValidationErrors(XmlValidationError[] errors) : ..ctor()
		/// <summary>
		/// The internal parameterless constructor chains here with an empty array, which gives an
		/// empty grid.
		/// </summary>
		public FormXmlValidationErrors(XmlValidationError[] errors)
		{
			this.InitializeComponent();

			this.Errors = new BindableList<XmlValidationError>(errors);

			// The branded icon is skipped while in the designer.
			if (!UIUtils.DesignMode)
			{
				this.Icon = BrandingUtils.ApplicationIcon;
				this.AllowIconInvert = false;
			}
		}
		#endregion

		#region private void setDataGridImages()
		private void setDataGridImages()
		{
			foreach (DataGridColumn column in this.datagrid.Columns)
			{
				if (column.Name == "error")
				{
					// The 16x16 size is scaled for this form, so the chosen bitmap matches the
					// current display scale.
					Size size = ScaleUtils.Scale(this, new Size(16, 16));
					// The second argument tells the image set whether the grid background is dark,
					// so an image suited to that background can be chosen.
					Bitmap image = (Bitmap)MultiResImageResources.ErrorOutline
						.GetSuitableImageForSize(size, this.datagrid.BackColor.IsDarkColor());

					column.Image = image;

					// The same bitmap serves as the column image and as the bound image shown in
					// every row; the break stops at the first column named "error".
					column.SetBindingImage(image);

					break;
				}
			}
		}
		#endregion


		//=======================================================
		//UI events
		//=======================================================

		#region private void datagrid_KeyDown(object sender, KeyEventArgs e)
		private void datagrid_KeyDown(Object? sender, KeyEventArgs e)
		{
			// Ctrl+C copies only the focused row, and nothing happens when no item is focused or
			// the item is not an XmlValidationError.
			if (e.Control && e.KeyCode == Keys.C)
			{
				XmlValidationError? error = this.datagrid.FocusedItem as XmlValidationError;

				if (error != null)
				{
					CommonUIUtils.SetTextToClipboard(error.MessageWithCoords);
				}
			}
		}
		#endregion

		#region protected override void OnDpiChanged(EventArgs e)
		protected override void OnDpiChanged(EventArgs e)
		{
			// The base handling runs first, then the icon is rebuilt at the new scale.
			base.OnDpiChanged(e);

			this.setDataGridImages();
		}
		#endregion


		//=======================================================
		//Form Designer generated code
		//=======================================================

		#region private void InitializeComponent()
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormXmlValidationErrors));

			this.datagrid = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();

			((ISupportInitialize)this).BeginInit();
			this.SuspendLayout();
			// datagrid
			this.datagrid.AutomaticallyResizeColumnsToFit = true;
			resources.ApplyResources(this.datagrid, "datagrid");
			this.datagrid.GridStyle = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.Rows;
			this.datagrid.Name = "datagrid";
			this.datagrid.KeyDown += datagrid_KeyDown;
			// FormXmlValidationErrors
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.datagrid);
			this.Name = "FormXmlValidationErrors";
			this.ShowIcon = false;

			this.Load += this.FormXmlValidationErrors_Load;

			((ISupportInitialize)this).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
