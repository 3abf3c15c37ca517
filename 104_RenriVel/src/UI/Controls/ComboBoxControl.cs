using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;
using System.Drawing;
using RenriVel.UI.Themes;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.UI.Controls.ToolStripControls;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// This control supports combo-box.
	/// </summary>
	public class ComboBoxControl : RenriVel.Common.UI.Controls.PreferredSizeControl
	{
		private Control control;
		protected bool buttonPushed;
		protected bool showing = false;
		private bool popupClosedByDropDownArrow;
		private DropDownPanel panelDropDown;
		private int fontHeight;
		private bool useSystemDropDownPaint;
		private bool editable;
		protected ControlTextBox editTextBox;
		private string text = string.Empty;
		private IContainer components;
		protected PopupWindowHelperEx popupHelper;

		/// <summary>
		/// Occurs after dropdown event arguments are created, but before the drop-down area is shown.
		/// </summary>
		public event EventHandler BeforeDropDown;
		/// <summary>
		/// Occurs when drop-down area is shown.
		/// </summary>
		public event EventHandler DropDown;
		/// <summary>
		/// Occurs when the drop-down area is closed.
		/// </summary>
		public event EventHandler DropDownClosed;

		/// <summary>
		/// Occurs when combobox value has been edited via control.
		/// </summary>
		public event EventHandler ValueEdit;

		/// <summary>
		/// Occurs when combobox edited text has changed via control.
		/// </summary>
		public event EventHandler EditedTextChanged;

		/// <summary>
		/// Occurs when need to draw the drop down button.
		/// </summary>
		public event EventHandler<ComboBoxOwnerDrawEventArgs> DrawCustomDropDownButton;

		/// <summary>
		/// Occurs when key pressed upon editing mode.
		/// </summary>
		public event EventHandler<KeyPressEventArgs> EditKeyPress;

		/// <summary>
		/// Raises the <see cref="ValueEdit"/> event.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected virtual void OnValueEdit(object sender, EventArgs e)
		{
			if (ValueEdit != null)
			{
				ValueEdit(sender, e);
			}
		}

		/// <summary>
		/// Raises the <see cref="EditedTextChanged"/> event.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected virtual void OnEditedTextChanged(object sender, TextChangedEventArgs e)
		{
			if (EditedTextChanged != null)
			{
				EditedTextChanged(sender, e);
			}
		}

		/// <summary>
		/// Gets the popup window helper.
		/// </summary>
		/// <value>The popup window helper.</value>
		public PopupWindowHelperEx PopupHelper
		{
			get
			{
				return popupHelper;
			}
		}

		/// <summary>
		/// Whether the drop-down portion is shown.
		/// </summary>
		public bool IsDropDownOpen => popupHelper.Visible;

		/// <summary>
		/// How the drop-down window scales its content (the popup helper's setting).
		/// </summary>
		[DefaultValue(AutoScaleMode.Inherit)]
		public AutoScaleMode DropDownAutoScaleMode
		{
			get => popupHelper.DropDownAutoScaleMode;
			set => popupHelper.DropDownAutoScaleMode = value;
		}

		/// <summary>
		/// The texts of the items to choose from, or null when the box has no item list.
		/// </summary>
		public virtual IEnumerable<string> GetItems() => null;

		/// <summary>
		/// The index of the selected item, -1 when none (or the box has no item list).
		/// </summary>
		public virtual int GetSelectedIndex() => -1;

		/// <summary>
		/// Selects the item at <paramref name="index"/>; a box without an item list has none to select.
		/// </summary>
		public virtual void SetSelectedIndex(int index)
		{
		}

		#region Public Properties
		/// <summary>
		/// Gets the background color to use.
		/// </summary>
		/// <value>The color of the back.</value>
		[DefaultValue(typeof(Color), "Window")]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}

		/// <summary>
		/// Gets or sets use of the system drop-down painting.
		/// </summary>
		/// <value>Use system drop-down painting.</value>
		[DefaultValue(false)]
		public bool UseSystemDropDownPaint
		{
			get
			{
				return useSystemDropDownPaint;
			}
			set
			{
				useSystemDropDownPaint = value;
			}
		}

		/// <summary>
		/// Gets or sets whether text too long for the box ends with an ellipsis.
		/// </summary>
		[DefaultValue(true)]
		public bool TextEllipsis { get; set; } = true;

		/// <summary>
		/// Gets or sets a value indicating whether combo box is editable.
		/// </summary>
		/// <value><c>true</c> if editable; otherwise, <c>false</c>.</value>
		[DefaultValue(false)]
		public bool Editable
		{
			get
			{
				return editable;
			}
			set
			{
				editable = value;
			}
		}

		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		/// <value>The text associated with this control.</value>
		public override string Text
		{
			get
			{
				// While inline editing is visible, Text reports the live edit box contents and not
				// the committed value. The setter always writes only the committed value.
				if (editTextBox != null && editTextBox.Visible)
				{
					return editTextBox.Text;
				}
				else
				{
					return text;
				}
			}
			set
			{
				// Setting Text always raises TextChanged, even when the value is unchanged. Enter
				// and losing focus both commit through this setter.
				text = value;
				Invalidate();
				OnTextChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets value whether control will be automatically resized.
		/// </summary>
		/// <value><c>true</c> if auto size; otherwise, <c>false</c>.</value>
		[DefaultValue(true)]
		public override bool AutoSize
		{
			get
			{
				return base.AutoSize;
			}
			set
			{
				base.AutoSize = value;
			}
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.ContainerControl"/> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (control != null)
				{
					// The drop-down control passed to the constructor is owned and disposed here
					// along with its panel.
					control.Dispose();
					control = null;
				}
				if (panelDropDown != null)
				{
					panelDropDown.Dispose();
					panelDropDown = null;
				}
				if (editTextBox != null)
				{
					editTextBox.Dispose();
					editTextBox = null;
				}
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

        /// <summary>
        /// Gets control that is used inside this control.
        /// </summary>
        /// <returns>Control that is used inside this control.</returns>
		public Control Control
		{
			get
			{
				return control;
			}
		}

		/// <summary>
		/// Gets or sets border style of the control.
		/// </summary>
		/// <value>One of the <see cref="BorderStyle"/> values.</value>
		[DefaultValue(BorderStyle.FixedSingle)]
		public BorderStyle BorderStyle
		{
			get
			{
				return borderStyle;
			}
			set
			{
				borderStyle = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets a value indicating whether the control or its drop-down control has input focus.
		/// </summary>
		/// <value><c>true</c> if focused; otherwise, <c>false</c>.</value>
		public override bool Focused
		{
			get
			{
				// Focused is also true when the focus is inside the drop-down control, not only on
				// this control.
				if (base.Focused)
				{
					return true;
				}

				return control != null && control.Focused;
			}
		}

		private BorderStyle borderStyle = BorderStyle.FixedSingle;
		#endregion

		#region Public Methods
        /// <summary>
        /// Initializes a new instance of the <see cref="T:RenriVel.UI.Controls.ComboBoxControl"/> class.
        /// </summary>
		public ComboBoxControl()
		{
			BackColor = SystemColors.Window;
			InitializeComponent();
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		}

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ComboBoxControl"/> class.
		/// </summary>
		/// <param name="dropDownControl">Control which is opened in drop down area.</param>
		public ComboBoxControl(Control dropDownControl) : this()
		{
			this.control = dropDownControl;
			// The supplied control is wrapped in a panel that becomes the pop-up content. This
			// constructor is the one that sets control, which popupHelper_Opened focuses.
			panelDropDown = CreateDropDownPanel(dropDownControl);
			panelDropDown.BorderStyle = BorderStyle.FixedSingle;
			popupHelper.AssignControl(panelDropDown);

			ThemeSetter.SetThemeForControl(control);
		}
		#endregion // Constructors
		#endregion // methods

		#region Protected methods
		/// <summary>
		/// Processes keys when the combobox control has input focus.
		/// </summary>
		/// <param name="msg">A <see cref="T:System.Windows.Forms.Message"/>, passed by reference, that represents the window message to process.</param>
		/// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys"/> values that represents the key to process.</param>
		/// <returns><c>true</c> if the keystroke was processed and consumed by the control; otherwise, <c>false</c> to allow further processing.</returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// The Down key opens the pop-up and is consumed, so it never reaches the base key
			// handling.
			if (keyData == Keys.Down)
			{
				ShowDropDown();
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.SystemColorsChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged(e);
            Invalidate();
		}

		/// <summary>
		/// Paints the background of the control.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains information about the control to paint.</param>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground(e);

			// With visual styles, every border style except None draws the themed text-box frame.
			// FixedSingle and Fixed3D are told apart only when visual styles are unavailable.
			if (ComboBoxRenderer.IsSupported)
			{
				if (BorderStyle != BorderStyle.None)
				{
					ComboBoxRenderer.DrawTextBox(
									  e.Graphics,
									  ClientRectangle, ComboBoxState.Normal);
				}
			}
			else
			{
				if (BorderStyle == BorderStyle.FixedSingle)
				{
					ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.InactiveBorder, ButtonBorderStyle.Solid);
				}
				else if (BorderStyle == BorderStyle.Fixed3D)
				{
					ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Sunken);
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(placeholderText))
				TextRenderer.DrawText(e.Graphics, placeholderText, Font, clientAreaRectangle, RenriVel.Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(this).PlaceholderText, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			else
				DrawContent(e.Graphics, Text);
			DrawDropDownButton(e);
		}

		private string placeholderText;

		/// <summary>
		/// The hint drawn in the theme's placeholder colour while the box shows no text.
		/// </summary>
		[DefaultValue(null)]
		public string PlaceholderText
		{
			get => placeholderText;
			set
			{
				placeholderText = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Draws the text shown in the box; derived boxes may show other text than <see cref="Text"/>.
		/// </summary>
		protected virtual void DrawContent(Graphics gr, string text)
		{
			TextRenderer.DrawText(gr, text, Font, clientAreaRectangle, ForeColor, TextFormatFlags.VerticalCenter | (TextEllipsis ? TextFormatFlags.EndEllipsis : 0));
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.FontChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			this.fontHeight = this.Font.Height;
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.Load"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// The font height is cached here and again on font change, because
			// GetPreferredSizeInternal reads the field, not Font.
			this.fontHeight = this.Font.Height;
		}
		#endregion // Protected methods

		#region Private methods
		#region Drawing

		/// <summary>
		/// Draws the drop down button.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains information about the control to paint.</param>
		protected void DrawDropDownButton(PaintEventArgs e)
		{
			Rectangle arrowRectangle = DropDownArrowRectangle;

			// A DrawCustomDropDownButton handler replaces all built-in arrow drawing, whatever
			// UseSystemDropDownPaint is set to.
			if (this.DrawCustomDropDownButton != null)
			{
				DrawCustomDropDownButton(this, new ComboBoxOwnerDrawEventArgs(e.Graphics, arrowRectangle, buttonPushed));
			}
			else if (!UseSystemDropDownPaint)
			{
				// The 16×16 arrow image is scaled for DPI and right-aligned two pixels inside the
				// arrow area, centered vertically.
				Size size = DisplaySettingsManager.Instance.ScaleSize(new Size(16, 16));
				Rectangle boundsRectangle = new Rectangle(arrowRectangle.Left + arrowRectangle.Width - size.Width - 2,
						arrowRectangle.Top + (arrowRectangle.Height - size.Height) / 2, size.Width, size.Height);
				// select image which will be the most appropriate for the desired size to avoid layout problems
				e.Graphics.DrawImage(ImageResources.ArrowDownGray.GetSuitableImageForSize(size), boundsRectangle);
			}
			else
			{
				if (ComboBoxRenderer.IsSupported)
				{
					ComboBoxRenderer.DrawDropDownButton(
						e.Graphics,
						arrowRectangle,
						buttonPushed ? ComboBoxState.Pressed : ComboBoxState.Normal);
				}
				else
				{
					ControlPaint.DrawComboButton(e.Graphics, arrowRectangle, buttonPushed ? ButtonState.Pushed : ButtonState.Normal);
				}
			}
		}
		#endregion // Drawing

		#region Events
		/// <summary>
		/// Raises the <see cref="E:Control.MouseDown"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			// An editable box opens the pop-up only for clicks inside the arrow area, and a click
			// anywhere else enters inline editing. A non-editable box treats the whole control as
			// the button.
			if ((editable && DropDownArrowRectangle.Contains(e.Location)) || !editable)
			{
				if (!popupHelper.Visible && !popupClosedByDropDownArrow)
				{
					buttonPushed = true;
					ShowDropDown();
					Invalidate();
				}
				else
				{
					HideDropDown(ToolStripDropDownCloseReason.AppClicked);
				}
			}
			else
			{
				enterEditMode();
			}

			// The flag is always cleared after each mouse-down, so it suppresses at most one
			// reopen. A later click opens the pop-up normally.
			popupClosedByDropDownArrow = false;
		}

		/// <summary>
		/// Handles PopupHelper opened event.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
		private void popupHelper_Opened(object sender, EventArgs e)
		{
			// Opening the pop-up moves input focus into the drop-down control so it can take
			// keyboard input.
			control.Focus();
		}

		/// <summary>
		/// Handles popup window helper closed event, it reccords the fact whether popup helper window was closed by 
		/// the click on dropdown button or not.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="T:System.Windows.Forms.ToolStripDropDownClosedEventArgs"/> that contains the event data.</param>
		private void popupHelper_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			buttonPushed = false;
			Invalidate();

			// Records whether the pop-up closed because the user clicked on this control. The
			// MouseDown that follows the same click reads the flag and skips reopening, so a click
			// on the arrow while the pop-up is open closes it instead of closing and reopening it.
			popupClosedByDropDownArrow = e.CloseReason == ToolStripDropDownCloseReason.AppClicked && ClientRectangle.Contains(PointToClient(Cursor.Position));
		}
		#endregion // Events

		#region Editing
		protected void enterEditMode()
		{
			string currentText = this.Text;

			// The edit box is created once and reused on later edits. Its handlers are attached
			// only here, so they are never added twice.
			if (editTextBox == null)
			{
				editTextBox = new ControlTextBox();
				editTextBox.BorderStyle = BorderStyle.None;
				editTextBox.AllowEnterKey = true;
				// The vertical text padding follows this control's Padding so the edited text
				// lines up with the painted text. The horizontal padding keeps the edit box's own
				// values.
				editTextBox.TextPadding = new Padding(editTextBox.TextPadding.Left, this.Padding.Top, editTextBox.TextPadding.Right, this.Padding.Bottom);

				editTextBox.LostFocus += editTextBox_LostFocus;
				editTextBox.KeyPress += editTextBox_KeyPress;
				editTextBox.KeyDown += editTextBox_KeyDown;
				editTextBox.TextChanged += editTextBox_TextChanged;

				this.Controls.Add(editTextBox);
			}

			editTextBox.Text = currentText;

			positionEditTextBox();
			editTextBox.Visible = true;
			editTextBox.Focus();

			OnEnteredEditMode();
		}

		private void positionEditTextBox()
		{
			// With a FixedSingle border, the box starts one pixel in so it does not cover the
			// border. It is vertically centered and stops at the arrow area.
			int borderToAllocate = (this.BorderStyle == BorderStyle.FixedSingle ? 1 : 0);
			editTextBox.Width = this.Width - DropDownArrowRectangle.Width - borderToAllocate;
			editTextBox.Location = new Point(borderToAllocate, (this.Height - editTextBox.Height) / 2);
		}

		private void editTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			OnEditedTextChanged(sender, e);
		}

		private void editTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				// The box is hidden before the text is committed, so when the setter runs, Text
				// already returns the committed value and not the edit box contents. ValueEdit is
				// raised only on Enter, not when focus is lost.
				editTextBox.Visible = false;
				this.Text = editTextBox.Text;

				OnValueEdit(this, EventArgs.Empty);
			}
			else if (e.KeyCode == Keys.Escape)
			{
				// Escape hides the box without writing the edited text, so the previous value
				// stays.
				editTextBox.Visible = false;
			}
		}

		private void editTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (EditKeyPress != null)
			{
				EditKeyPress(this, e);
			}
		}

		private void editTextBox_LostFocus(object sender, EventArgs e)
		{
			// Losing focus commits the edit silently, with no ValueEdit. The box hidden by Enter
			// or Escape may also lose focus here and commit its text again.
			this.Text = editTextBox.Text;
			editTextBox.Visible = false;
		}
		#endregion // Editing
		#endregion // Private methods

		#region Methods
		/// <summary>
		/// Calculates the origin of the dropdown panel.
		/// </summary>
		/// <returns>Returns the origin of the dropdown panel.</returns>
		protected virtual Point CalculateDropDownLocation()
		{
			return new Point(0, 1 + Height);
		}

		/// <summary>
		/// Shows the drop down portion of the combo box.
		/// </summary>
		protected internal virtual void ShowDropDown()
		{
			if (!CanShowDropDown())
				return;

			// The showing flag is true only while BeforeDropDown, the pop-up Show call and the
			// DropDown handlers run. Derived code can test it to tell that a drop-down is in
			// progress.
			showing = true;
			OnBeforeDropDown();

			// CalculateDropDownLocation is relative to this control. The default places the pop-up
			// one pixel below the bottom edge, so with Height 18 the origin is (0, 19).
			popupHelper.Show(this, CalculateDropDownLocation());

			if (DropDown != null)
			{
				DropDown(this, EventArgs.Empty);
			}
			showing = false;
		}

		/// <summary>
		/// Whether there is a drop-down to show: by default only when a drop-down control was given.
		/// </summary>
		protected virtual bool CanShowDropDown()
		{
			return panelDropDown != null;
		}

		/// <summary>
		/// The panel holding the drop-down control, or null when the box has none.
		/// </summary>
		protected DropDownPanel DropDownPanel
		{
			get { return panelDropDown; }
		}

		/// <summary>
		/// Creates the panel that wraps the drop-down control in the pop-up.
		/// </summary>
		protected virtual DropDownPanel CreateDropDownPanel(Control dropDownControl)
		{
			return new DropDownPanel(dropDownControl);
		}

		/// <summary>
		/// Whether the drop-down is shown joined to the box (one outline around both).
		/// </summary>
		[DefaultValue(false)]
		public bool ConnectPopupToControl { get; set; }

		/// <summary>
		/// Whether the joined drop-down was last placed above the box.
		/// </summary>
		protected bool ConnectedPopupAbove { get; private set; }

		[DefaultValue(true)]
		public bool AllowRoundedCorners { get; set; } = true;

		[DefaultValue(0)]
		public int RoundedCornerRadius { get; set; }

		/// <summary>
		/// Joins the drop-down to the box above or below it: the pop-up window's decoration and
		/// the drop-down control's look.
		/// </summary>
		protected void ConfigureConnectedDropDownDecoration(bool above)
		{
			ConnectedPopupAbove = above;
			popupHelper.ConfigureConnectedPopup(this, above);
			ConfigureConnectedDropDownControl(above);
		}

		/// <summary>
		/// Gives the drop-down the look of a pop-up joined to the box (above or below it): the panel
		/// loses its own border, the joined outline is drawn around both.
		/// </summary>
		protected virtual void ConfigureConnectedDropDownControl(bool above)
		{
			if (panelDropDown != null)
				panelDropDown.BorderStyle = BorderStyle.None;
		}

		/// <summary>
		/// Gives the drop-down its default look, a pop-up with a border of its own.
		/// </summary>
		protected virtual void ConfigureDefaultDropDownControl()
		{
			if (panelDropDown != null)
				panelDropDown.BorderStyle = BorderStyle.FixedSingle;
		}

		/// <summary>
		/// Called when a key (Enter or Escape) is about to close the open drop-down.
		/// </summary>
		protected virtual void OnBeforeDropDownClosedByKeyboard(KeyEventArgs e)
		{
		}

		/// <summary>
		/// Hides the drop down portion of the combo box.
		/// </summary>
		/// <param name="closeReason">Drop down window close reason.</param>
		protected internal void HideDropDown(ToolStripDropDownCloseReason closeReason)
		{
			buttonPushed = false;
			popupHelper.Close(closeReason);
		}

		/// <summary>
		/// Raises the <see cref="BeforeDropDown"/> event.
		/// </summary>
		protected virtual void OnBeforeDropDown()
		{
			if (BeforeDropDown != null)
			{
				BeforeDropDown(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises the <see cref="DropDownClosed"/> event.
		/// </summary>
		protected virtual void OnDropDownClosed()
		{
			if (DropDownClosed != null)
			{
				DropDownClosed(this, EventArgs.Empty);
			}

			// A synthetic left-button MouseUp is raised after closing. The cursor position comes
			// from Cursor.Position, so it is in screen coordinates, not client coordinates.
			OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, Cursor.Position.X, Cursor.Position.Y, 0));
		}

		private void popupHelper_LateClosed(object sender, System.EventArgs e)
		{
			OnDropDownClosed();
		}

		/// <summary>
		/// Gets the bounding rectangle of the drop down arrow area usually placed at the right side of combo box.
		/// </summary>
		/// <value>Arrow area rectangle.</value>
		[Browsable(false)]
		public Rectangle DropDownArrowRectangle
		{
			get
			{
				Rectangle arrowRect = ClientRectangle;

				if (BorderStyle == BorderStyle.Fixed3D)
				{
					arrowRect.Inflate(-SystemInformation.Border3DSize.Width, -SystemInformation.Border3DSize.Height);
				}
				else if (BorderStyle == BorderStyle.FixedSingle)
				{
					arrowRect.Inflate(-SystemInformation.BorderSize.Width, -SystemInformation.BorderSize.Height);
				}

				// The arrow area is the rightmost strip, one vertical-scrollbar width wide, inside
				// the border. With a 100-pixel-wide client, a FixedSingle border of 1 and a
				// scrollbar width of 17, Right is 99 and X becomes 82.
				arrowRect.X = arrowRect.Right - SystemInformation.VerticalScrollBarWidth;

				if (arrowRect.Width > SystemInformation.VerticalScrollBarWidth)
				{
					arrowRect.Width = SystemInformation.VerticalScrollBarWidth;
				}
				else
				{
					// If the bordered area is narrower than a scrollbar width, the width is kept
					// but clamped to zero or more, so callers never get a negative width.
					arrowRect.Width = Math.Max(arrowRect.Width, 0);
				}

				return arrowRect;
			}
		}

		/// <summary>
		/// Gets the usable client area rectangle while considering the drop down arrow area.
		/// </summary>
		/// <value>Usable client area rectangle.</value>
		protected Rectangle clientAreaRectangle
		{
			get
			{
				Rectangle clientRectangle = ClientRectangle;

				if (BorderStyle == BorderStyle.Fixed3D)
				{
					clientRectangle.Inflate(-SystemInformation.Border3DSize.Width, -SystemInformation.Border3DSize.Height);
				}
				else if (BorderStyle == BorderStyle.FixedSingle)
				{
					clientRectangle.Inflate(-SystemInformation.BorderSize.Width, -SystemInformation.BorderSize.Height);
				}

				// The width is set to the old Right edge minus the scrollbar width, not the old
				// width minus it, so X is not subtracted. A zero or negative result is clamped to
				// 0 so nothing is drawn.
				clientRectangle.Width = clientRectangle.Right - SystemInformation.VerticalScrollBarWidth;

				if (clientRectangle.Width <= 0)
				{
					clientRectangle.Width = 0;
				}

				return clientRectangle;
			}
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.SizeChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			// The edit box is repositioned only while it is shown. A hidden box is positioned
			// again when editing next starts.
			if (editTextBox != null && editTextBox.Visible)
			{
				positionEditTextBox();
			}
		}

		/// <summary>
		/// Raised when the edit mode has been entered.
		/// </summary>
		protected virtual void OnEnteredEditMode()
		{

		}

		/// <summary>
		/// Gets preferred control size.
		/// </summary>
		/// <param name="proposedSize">Proposed preferred size.</param>
		/// <returns>Preferred size.</returns>
		protected override Size GetPreferredSizeInternal(Size proposedSize)
		{
			// Only the height is preferred; a width of 0 leaves the width to the layout. With a
			// font height of 13, Padding 1 (2 vertical at 96 DPI) and a border, the result is 13 +
			// 4 + 2 + 2 = 21.
			return new Size(0, fontHeight + 4 + DisplaySettingsManager.Instance.Scale(this.Padding.Vertical) + (borderStyle != BorderStyle.None ? 2 : 0));
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.popupHelper = new RenriVel.UI.PopupWindowHelperEx(this.components);
			this.SuspendLayout();
			// 
			// popupHelper
			// 
			this.popupHelper.DropShadowEnabled = false;
			this.popupHelper.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
			this.popupHelper.Name = "popupHelper";
			this.popupHelper.Size = new System.Drawing.Size(2, 4);
			this.popupHelper.LateClosed += new System.EventHandler(this.popupHelper_LateClosed);
			this.popupHelper.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.popupHelper_Closed);
			this.popupHelper.Opened += new System.EventHandler(this.popupHelper_Opened);
			// 
			// ComboBoxControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Name = "ComboBoxControl";
			this.Padding = new System.Windows.Forms.Padding(1);
			this.Size = new System.Drawing.Size(148, 18);
			this.ResumeLayout(false);
		}
        #endregion // Methods
        #region Nested types
        /// <summary>
        /// Holds event data for combobox owner draw events.
        /// </summary>
		public class ComboBoxOwnerDrawEventArgs : EventArgs
		{
			private Graphics graphics;
			private Rectangle bounds;
			private bool pushed;

            /// <summary>
            /// Initializes a new instance of the <see cref="T:RenriVel.UI.Controls.ComboBoxControl.ComboBoxOwnerDrawEventArgs"/> class.
            /// </summary>
            /// <param name="graphics">Graphics.</param>
            /// <param name="bounds">Drawing bounds.</param>
            /// <param name="pushed">Whether combobox button is pushed.</param>
			public ComboBoxOwnerDrawEventArgs(Graphics graphics, Rectangle bounds, bool pushed)
			{
				this.graphics = graphics;
				this.bounds = bounds;
				this.pushed = pushed;
			}
            /// <summary>
            /// Gets the graphics.
            /// </summary>
            /// <returns>Graphics.</returns>
			public Graphics Graphics
			{
				get
				{
					return graphics;
				}
			}

            /// <summary>
            /// Gets the bounding rectangle.
            /// </summary>
            /// <returns>Bounding rectangle.</returns>
			public Rectangle Bounds
			{
				get
				{
					return bounds;
				}
			}
			/// <summary>
			/// Indicates whether combobox button is pushed,pressed.
			/// </summary>
			public bool Pushed
			{
				get
				{
					return pushed;
				}
			}
		}
        #endregion
    }
}
