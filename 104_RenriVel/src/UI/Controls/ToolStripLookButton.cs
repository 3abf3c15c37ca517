using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI;

namespace RenriVel.UI.Controls
{
	[DefaultEvent("ButtonClicked")]
	public class ToolStripLookButton : PreferredSizeControl
	{
		/// <summary>
		/// Width of the portion of the button on which user can click
		/// and openup drop down.
		/// </summary>
		const int DROP_DOWN_WIDTH = 14;

		const int PADDING = 3;

		/// <summary>
		/// Used to show tool tips on drop down panel.
		/// </summary>
		ToolTip toolTip;

		/// <summary>
		/// Normal image.
		/// </summary>
		Image image;

		/// <summary>
		/// Image that is used when mouse is over the button.
		/// </summary>
		Image mouseOverImage;

		/// <summary>
		/// Flag indicating whether mouse button is pressed when 
		/// cursos is hovering over the button.
		/// </summary>
		bool mouseDown;

		/// <summary>
		/// Flag indicating whether mouse is over the button or not.
		/// </summary>
		bool mouseOver;

		/// <summary>
		/// Flag indicating whether button should set IsChecked property or not.
		/// </summary>
		bool checkOnClick;

		/// <summary>
		/// Flag indicating whether this button is checked or not.
		/// </summary>
		bool isChecked;

		/// <summary>
		/// Text displayed on tool tip.
		/// </summary>
		string toolTipText;

		/// <summary>
		/// Aligment of the image when using ImageAndText 
		/// display style.
		/// </summary>
		Alignment imageAlignment;

		/// <summary>
		/// Border display style.
		/// </summary>
		DisplayStyle displayStyle;

		/// <summary>
		/// Size of the image to draw.
		/// </summary>
		Size imageSize;

		/// <summary>
		/// Background color when mouse is hovering over the button.
		/// </summary>
		Color selectedBackColor;

		/// <summary>
		/// The border color.
		/// </summary>
		Color borderColor;

		/// <summary>
		/// The border color when cursor is hovering over the control.
		/// </summary>
		Color borderHoverColor;

		/// <summary>
		/// Background color when button is checked.
		/// </summary>
		Color checkedBackColor;

		/// <summary>
		/// The background color when mouse button is pressed and cursor is 
		/// hovering over the control.
		/// </summary>
		Color pressedBackColor;

		/// <summary>
		/// The drop down shown when user clicks on drop down button.
		/// </summary>
		ContextMenuStrip dropDownContextMenu;

		/// <summary>
		/// Helper class to show tool tips when using the drop down panel.
		/// </summary>
		ToolTipHelper toolTipHelper;

		/// <summary>
		/// Flag indicating whether the drop down is on the last 14
		/// pixels of the button or the button simply has a context menu.
		/// </summary>
		bool dropDownSplitted;

		/// <summary>
		/// Used to act as the drop down is always shown regardless where the user
		/// clicks on the button.
		/// </summary>
		bool waitUntilMouseUp;

		/// <summary>
		/// Define the colors the handled.
		/// </summary>
		ColorDisplayStyle colorStyle;

		/// <summary>
		/// Text for the button to show.
		/// </summary>
		string text;

		#region Properties

		/// <summary>
		/// Gets or sets the default image that is displayed by the control.
		/// </summary>
		[DefaultValue(null)]
		public Image Image
		{
			get { return image; }
			set
			{
				image = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the image displayed by the control 
		/// when mouse is hovering over the control.
		/// </summary>
		[DefaultValue(null)]
		public Image MouseOverImage
		{
			get { return mouseOverImage; }
			set { mouseOverImage = value; }
		}

		/// <summary>
		/// Gets or sets the default background color of the control.
		/// </summary>
		[DefaultValue(typeof(Color), "Transparent")]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		/// <summary>
		/// Gets or sets the border color of the control.
		/// </summary>
		[DefaultValue(typeof(Color), "Blue")]
		public Color BorderColor
		{
			get { return borderColor; }
			set { borderColor = value; }
		}

		/// <summary>
		/// Gets or sets the border color of the control 
		/// when mouse is hovering over the control.
		/// </summary>
		[DefaultValue(typeof(Color), "Blue")]
		public Color BorderHoverColor
		{
			get { return borderHoverColor; }
			set { borderHoverColor = value; }
		}

		/// <summary>
		/// Gets or sets the background color when mouse cursor is hovering over the control.
		/// </summary>
		[DefaultValue(typeof(Color), "Transparent")]
		public Color SelectedBackColor
		{
			get { return selectedBackColor; }
			set { selectedBackColor = value; }
		}

		/// <summary>
		/// Gets or sets the background color of the control when the control is checked.
		/// </summary>
		[DefaultValue(typeof(Color), "Transparent")]
		public Color CheckedBackColor
		{
			get { return checkedBackColor; }
			set { checkedBackColor = value; }
		}

		/// <summary>
		/// Gets or sets the background color of the control when mouse button is pressed 
		/// and cursor is hovering over the control.
		/// </summary>
		[DefaultValue(typeof(Color), "Transparent")]
		public Color PressedBackColor
		{
			get { return pressedBackColor; }
			set { pressedBackColor = value; }
		}

		/// <summary>
		/// Gets or sets the display style used for displaying image and text on this button.
		/// </summary>
		[DefaultValue(DisplayStyle.ImageAndText)]
		public DisplayStyle Style
		{
			get { return displayStyle; }
			set
			{
				if (displayStyle != value)
				{
					displayStyle = value;
					ResetPreferredSize();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the text aligment.
		/// This property is used only when ImageAndText is used.
		/// </summary>
		[DefaultValue(Alignment.ImageBeforeText)]
		public Alignment ImageAlignment
		{
			get { return imageAlignment; }
			set
			{
				imageAlignment = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the drop down context menu.
		/// </summary>
		[DefaultValue(null)]
		public ContextMenuStrip DropDownContextMenu
		{
			get { return dropDownContextMenu; }
			set
			{
				dropDownContextMenu = value;
				// The Closed handler is added each time a menu is assigned and is never removed,
				// so assigning the same menu twice subscribes the handler twice.
				if (dropDownContextMenu != null)
					dropDownContextMenu.Closed += new ToolStripDropDownClosedEventHandler(dropDownContextMenu_Closed);
				ResetPreferredSize();
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets whether to use IsChecked property or not
		/// upon clicking on the button.
		/// </summary>
		[DefaultValue(false)]
		public bool CheckOnClick
		{
			get { return checkOnClick; }
			set { checkOnClick = value; }
		}

		/// <summary>
		/// Gets or sets whether the button is checked.
		/// </summary>
		[DefaultValue(false)]
		public bool IsChecked
		{
			get { return isChecked; }
			set
			{
				if (isChecked != value)
				{
					isChecked = value;
					Invalidate();

					// CheckedChanged is raised only when the value actually changes, after the
					// repaint is requested.
					OnCheckedChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the image size.
		/// This property is used only when ImageAndText is used.
		/// </summary>
		[DefaultValue(typeof(Size), "16, 16")]
		public Size ImageSize
		{
			get { return imageSize; }
			set
			{
				imageSize = value;
				ResetPreferredSize();
			}
		}

		/// <summary>
		/// Gets or sets the tool tip text of the control.
		/// </summary>
		[Localizable(true)]
		public string ToolTipText
		{
			get { return toolTipText; }
			set { toolTipText = value; }
		}

		/// <summary>
		/// Gets or sets whether the drop down is on the last 14
		/// pixels of the button or the button simply has a context menu.
		/// 
		/// Note, this property only works when ContextMenu is set.
		/// </summary>
		[DefaultValue(true)]
		public bool DropDownSplitted
		{
			get { return dropDownSplitted; }
			set { dropDownSplitted = value; }
		}

		/// <summary>
		/// Gets or sets how the colors are defined by control.
		/// </summary>
		[DefaultValue(ColorDisplayStyle.UseThemeColors)]
		public ColorDisplayStyle ColorStyle
		{
			get { return colorStyle; }
			set
			{
				colorStyle = value;
				// System colors are not applied in design mode; switching away from
				// UseSystemColors keeps the colors already applied.
				if (!UIUtils.DesignMode && colorStyle == ColorDisplayStyle.UseSystemColors)
					applySystemColors();
				Invalidate();
			}
		}

		/// <summary>
		/// This property is overriden to be true.
		/// </summary>
		[DefaultValue(true)]
		public override bool AutoSize
		{
			get { return base.AutoSize; }
			set
			{
				if (base.AutoSize != value)
				{
					base.AutoSize = value;
					ResetPreferredSize();
				}
			}
		}

		/// <summary>
		/// Gets or sets the text to show on thistoolstrip.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		public override string Text
		{
			// Text is kept in a local field rather than in the base Text, so the base control
			// never sees the value.
			get { return text; }
			set
			{
				if (text != value)
				{
					text = value;
					// The base OnTextChanged is called directly, so the override in this class,
					// which invalidates, is skipped; repaint comes from ResetPreferredSize if at
					// all.
					base.OnTextChanged(EventArgs.Empty);
					ResetPreferredSize();
				}
			}
		}

		/// <summary>
		/// Indicates that how size of the panel is modified when it needs to.
		/// </summary>
		public new AutoSizeMode AutoSizeMode
		{
			get { return base.AutoSizeMode; }
			set
			{
				if (base.AutoSizeMode != value)
				{
					base.AutoSizeMode = value;
					ResetPreferredSize();
				}
			}
		}

		/// <summary>
		/// The older name of AutoSize.
		/// </summary>
		public bool AutoSizing
		{
			get { return AutoSize; }
			set { AutoSize = value; }
		}

		/// <summary>
		/// The older switch of ColorStyle: true for the system colors, false for the colors set on the control.
		/// </summary>
		public bool UseSystemColors
		{
			get { return ColorStyle == ColorDisplayStyle.UseSystemColors; }
			set { ColorStyle = value ? ColorDisplayStyle.UseSystemColors : ColorDisplayStyle.UseColorsSpecified; }
		}

		[DefaultValue(typeof(Padding), "3, 3, 3, 3")]
		public new Padding Padding
		{
			get { return base.Padding; }
			set { base.Padding = value; }
		}

		#endregion

		#region Events

		public event EventHandler ButtonClicked;
		public event EventHandler DropDownClicked;
		public event EventHandler CheckedChanged;

		protected virtual void OnDropDownClicked(EventArgs e)
		{
			if (DropDownClicked != null)
				DropDownClicked(this, e);
		}

		protected virtual void OnButtonClicked(EventArgs e)
		{
			if (ButtonClicked != null)
				ButtonClicked(this, e);
		}

		protected virtual void OnCheckedChanged(EventArgs e)
		{
			if (CheckedChanged != null)
				CheckedChanged(this, e);
		}

		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public ToolStripLookButton()
		{
			displayStyle = DisplayStyle.ImageAndText;
			imageSize = new Size(16, 16);
			selectedBackColor = Color.Transparent;
			borderColor = Color.Blue;
			borderHoverColor = Color.Blue;
			checkedBackColor = Color.Transparent;
			pressedBackColor = Color.Transparent;
			dropDownSplitted = true;
			colorStyle = ColorDisplayStyle.UseThemeColors;
			text = "";

			//Proper double buffering
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			BackColor = Color.Transparent;

			//Default to 3 paddin on all sides
			Padding = new Padding(3);
			// Initial size before AutoSize recalculates it from the content.
			Height = Width = 22;
			AutoSize = true;
			base.AutoSizeMode = AutoSizeMode.GrowAndShrink;
		}

		protected override void Dispose(bool disposing)
		{
			// The tooltip exists only if the mouse has entered the control at least once.
			if (toolTip != null)
				toolTip.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Handles the painting of the control.
		/// </summary>
		/// <param name="e">Describes how painting should happen.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			bool hasDropDown = dropDownContextMenu != null;

			if (Enabled)
			{
				//Draw borders on elements if button is hovered over or is checked
				if (mouseOver || isChecked)
				{
					Color backColor = selectedBackColor;
					if (isChecked && !mouseOver)
						backColor = checkedBackColor;
					if (mouseDown)
						backColor = pressedBackColor;

					Rectangle r = ClientRectangle;
					// While the button is pressed on a split button, the drop-down strip keeps the
					// hover color and only the remaining area takes the pressed color.
					if (hasDropDown && mouseDown && dropDownSplitted)
					{
						//Draw dro down portion if it it is splitted
						using (SolidBrush sb = new SolidBrush(selectedBackColor))
							e.Graphics.FillRectangle(sb, new Rectangle(Width - DROP_DOWN_WIDTH, 0, DROP_DOWN_WIDTH, Height));

						//Adjust the portion of the button to be filled
						r.Width -= DROP_DOWN_WIDTH;
					}

					//Draw background
					using (SolidBrush sb = new SolidBrush(backColor))
						e.Graphics.FillRectangle(sb, r);

					//Draw borders
					using (Pen p = new Pen((mouseOver ? borderHoverColor : borderColor), 1))
					{
						Rectangle borderRect = new Rectangle(0, 0, Width - 1, Height - 1);
						e.Graphics.DrawRectangle(p, borderRect);

						//Draw splitter line
						if (hasDropDown && dropDownSplitted)
							e.Graphics.DrawLine(p, Width - DROP_DOWN_WIDTH, 0, Width - DROP_DOWN_WIDTH, Height - 1);
					}
				}
			}

			if (hasDropDown)
			{
				//Draw drop down arrow
				e.Graphics.DrawImage(RenriVel.Properties.Resources.arrow_down,
					Width - (DROP_DOWN_WIDTH + RenriVel.Properties.Resources.arrow_down.Width) / 2,
					(Height - RenriVel.Properties.Resources.arrow_down.Height) / 2,
					RenriVel.Properties.Resources.arrow_down.Width, RenriVel.Properties.Resources.arrow_down.Height);
			}

			Image image = this.image;
			if (mouseOver && mouseOverImage != null)
				image = mouseOverImage;

			//Draw image
			if (image != null && Style != DisplayStyle.Text)
			{
				//Calculate the area where to draw image
				int left = 0;
				if (Style == DisplayStyle.Image)
					left = hasDropDown ? (Width - DROP_DOWN_WIDTH - imageSize.Width) / 2 : (Width - imageSize.Width) / 2;
				else
				{
					if (imageAlignment == Alignment.ImageBeforeText)
						left = PADDING;
					else
						left = hasDropDown ? Width - DROP_DOWN_WIDTH - imageSize.Width - 3 : Width - imageSize.Width - 3;
				}

				//Calculate image size
				float widthScale = (float)image.Width / (float)imageSize.Width;
				float heightScale = (float)image.Height / (float)imageSize.Height;
				// The larger scale wins: when height limits the fit, width is shrunk and height
				// stays at ImageSize.Height, and the reverse when width limits it.
				int realWidth = heightScale > widthScale ? (int)(image.Width / heightScale) : imageSize.Width;
				int realHeight = widthScale > heightScale ? (int)(image.Height / widthScale) : imageSize.Height;

				//Determie the area where image will be drawn
				Rectangle r = new Rectangle(
					left + (imageSize.Width - realWidth) / 2,
					(Height - imageSize.Height) / 2,
					realWidth, realHeight);

				//Draw image
				e.Graphics.DrawImage(image, r);
			}

			//Draw text
			if (Style != DisplayStyle.Image)
			{
				//Calculate display area for the text
				Rectangle textR = new Rectangle(Padding.Left, 0, Width - Padding.Horizontal, Height);
				if (hasDropDown)
					textR.Width -= 15;
				if (Style == DisplayStyle.ImageAndText)
				{
					//Shift area if image alignment is before text
					if (imageAlignment == Alignment.ImageBeforeText)
						textR.X += imageSize.Width + 3;

					// The image slot is taken out of the text width for either alignment; only the
					// X shift depends on the alignment.
					textR.Width -= imageSize.Width + 3;
				}

				//Draw text
				if (Style != DisplayStyle.Image)
				{
					TextRendererEx.DrawText(e.Graphics, Text, Font,
						textR, Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
				}
			}
		}

		/// <summary>
		/// Handles mouse entering the control.
		/// </summary>
		/// <param name="e">Data for this event.</param>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);

			mouseOver = true;
			Invalidate();

			if (toolTip == null)
			{
				toolTip = new ToolTip();
				toolTipHelper = new ToolTipHelper(toolTip, this);
			}
			// The tooltip and its helper are created on the first hover only, so OnMouseLeave
			// relies on a prior OnMouseEnter having created toolTipHelper.
			toolTipHelper.Show(toolTipText, 0, Height);
		}

		/// <summary>
		/// Handles mouse leaving the control.
		/// </summary>
		/// <param name="e">Information about the event.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			mouseOver = false;
			// Assumes OnMouseEnter has already run and created toolTipHelper.
			toolTipHelper.Hide();
			Invalidate();
		}

		/// <summary>
		/// Handles mouse down event.
		/// </summary>
		/// <param name="e">Event information.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// After the menu was closed by a click on this button, the same press is ignored,
				// so that click only closes the menu instead of reopening it at once.
				if (!waitUntilMouseUp)
				{
					Rectangle dropDownRect = new Rectangle(Width - DROP_DOWN_WIDTH, 0, DROP_DOWN_WIDTH, Height);

					//If the left button is pressed on the drop down button
					//show the drop down panel
					if (dropDownContextMenu != null &&
						(dropDownRect.Contains(e.Location) || !dropDownSplitted))
					{
						OnDropDownClicked(EventArgs.Empty);
						if (dropDownContextMenu.Visible)
						{
							dropDownContextMenu.Hide();

						}
						else
						{
							dropDownContextMenu.Show(this, 0, this.Height);
						}
					}
					else
					{
						//Check if button should be checked
						mouseDown = true;
						// With CheckOnClick the checked state flips before ButtonClicked, so
						// handlers see the new state.
						if (checkOnClick)
							IsChecked = !IsChecked;

						OnButtonClicked(EventArgs.Empty);
					}

					Invalidate();
				}
			}
		}

		/// <summary>
		/// Handles SystemColorsChanged event.
		/// Note, that ToolStripManager does not always apply system
		/// colors as it appears, so we need to check that.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			//Let the base handle the thing
			base.OnSystemColorsChanged(e);

			//If control is using system colors, update the colors,
			//as renderer might have not been changed yet.
			if (colorStyle == ColorDisplayStyle.UseSystemColors)
			{
				applySystemColors();
				Invalidate();
			}
		}

		/// <summary>
		/// Runs for every Closed event of the menu, which includes closes started by clicking an
		/// item or pressing Escape.
		/// </summary>
		void dropDownContextMenu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			Point p = PointToClient(Control.MousePosition);

			// Set only when the menu closed because the user clicked inside this button; OnMouseUp
			// clears it, so exactly one mouse down is swallowed.
			waitUntilMouseUp = ClientRectangle.Contains(p)
				&& e.CloseReason == ToolStripDropDownCloseReason.AppClicked;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			waitUntilMouseUp = false;

			mouseDown = false;
			Invalidate();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		protected override void OnPaddingChanged(EventArgs e)
		{
			base.OnPaddingChanged(e);
			ResetPreferredSize();
		}

		void applySystemColors()
		{
			// Colors are copied from a new professional renderer's color table, so they follow the
			// current system colors at the time of the call.
			ToolStripProfessionalRenderer renderer = new ToolStripProfessionalRenderer();
			borderColor = borderHoverColor = renderer.ColorTable.ButtonSelectedBorder;

			selectedBackColor = renderer.ColorTable.ButtonSelectedGradientMiddle;
			pressedBackColor = renderer.ColorTable.ButtonPressedGradientMiddle;
			checkedBackColor = renderer.ColorTable.ButtonCheckedGradientMiddle;
		}

		protected override Size GetPreferredSizeInternal(Size proposedSize)
		{
			// Layout can still ask for a size after disposal, when CreateGraphics below would
			// fail.
			if (IsDisposed)
				return Size.Empty;

			int width = 0;

			//Determine the height
			int height = Math.Max(imageSize.Height, Font.Height) + Padding.Vertical;

			//Determine width
			using (var graphs = CreateGraphics())
			{
				width = Padding.Horizontal;

				//Determine if we show both image and text or one of them only
				if (Style == DisplayStyle.ImageAndText)
				{
					// The extra 3 is the gap between image and text that OnPaint also leaves.
					width += TextRenderer.MeasureText(graphs, Text, Font).Width + imageSize.Width + 3;
				}
				else if (Style == DisplayStyle.Image)
				{
					width += imageSize.Width;
				}
				else if (Style == DisplayStyle.Text)
				{
					width += TextRenderer.MeasureText(graphs, Text, Font).Width;
				}

			}

			//Determine whether there is drop down or not
			if (dropDownContextMenu != null)
				width += DROP_DOWN_WIDTH;

			//Calculate the size
			return new Size(width, height);
		}

		/// <summary>
		/// Enumeration describing the border display styles.
		/// </summary>
		public enum DisplayStyle
		{
			/// <summary>
			/// Only image is shown on the button.
			/// </summary>
			Image,

			/// <summary>
			/// Only text is shown on the button.
			/// </summary>
			Text,

			/// <summary>
			/// Both image and text is shown on the button.
			/// </summary>
			ImageAndText
		}

		/// <summary>
		/// The alignment of the text when using this text is displayed 
		/// with image.
		/// </summary>
		public enum Alignment
		{
			/// <summary>
			/// Image is at the left of the text.
			/// </summary>
			ImageBeforeText,

			/// <summary>
			/// Image is at the right of the text.
			/// </summary>
			TextBeforeImage,
		}

		/// <summary>
		/// Specifies how panel colors are defined.
		/// </summary>
		public enum ColorDisplayStyle
		{
			/// <summary>
			/// Use colors defined by current Window's theme.
			/// </summary>
			UseSystemColors,
			/// <summary>
			/// Use colors defined by the instance of the control.
			/// </summary>
			UseThemeColors,
			/// <summary>
			/// Custom colors specified on control's properties.
			/// </summary>
			UseColorsSpecified
		}
	}
}
