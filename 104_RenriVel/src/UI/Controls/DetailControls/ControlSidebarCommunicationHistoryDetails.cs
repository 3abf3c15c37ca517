/*
 * Shows the local date and summary text of an instant-message communication item, with an
 * incoming/outgoing arrow and a copy button that starts out hidden. The item is read from Value
 * only in GetPreferredSize and kept in historyItem. OnPaint and the copy handler use that stored
 * field, so nothing is drawn until a size query has run after the value changes. Items that are
 * not IMMessage get an empty preferred size and paint nothing beyond the base balloon.
 */
using RenriVel.Common.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.IM;
using RenriVel.Utils;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.UI.Controls.DetailControls
{
	public class ControlSidebarCommunicationHistoryDetails : ControlBalloonDetail
	{
		public override Color BackColor
		{
			get { return base.BackColor; }
			set
			{
				base.BackColor = value;
				Invalidate();
			}
		}

		#region Constructor

		public ControlSidebarCommunicationHistoryDetails()
		{
			InitializeComponent();
			// The bold variant is used for the date title and the height calculation, and
			// OnFontChanged rebuilds it whenever Font changes.
			boldFont = RenriVel.Common.UI.FontCache.CreateFont(Font, FontStyle.Bold);
			// While the button is hidden, GetPreferredSize adds no room for it and OnPaint lets
			// the text reach down to the button's bottom edge instead of its top.
			toolStripLookButtonCopy.Visible = false;
			toolStripLookButtonCopy.ImageList = RenriVel.MultiResImageResources.Copy;
		}
		#endregion

		public override void SetValue(object value)
		{
			PerformLayout();
			Invalidate();

			base.SetValue(value);
		}

		#region Events

		#region OnFontChanged

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			boldFont = RenriVel.Common.UI.FontCache.CreateFont(Font, FontStyle.Bold);
		}
		#endregion

		#region ScaleControl

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
		}
		#endregion

		#region GetPreferredSize

		public override Size GetPreferredSize(Size proposedSize)
		{
			// Caches the item for OnPaint and the copy handler; a value of another type sets the
			// field to null.
			historyItem = Value as ICommunicationItem;

			if (historyItem is IMMessage)
			{
				// Width is limited to the client width minus horizontal padding and height is
				// unbounded, so the result is the full word-wrapped height of the summary.
				var textSize = TextRenderer.MeasureText(historyItem.Summary, Font,
					new Size(Width - Padding.Left - Padding.Right, Int32.MaxValue),
					TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix);

				var height = Padding.Top + boldFont.Height + 3 + boldFont.Height + textSize.Height + (toolStripLookButtonCopy.Visible ? Height - toolStripLookButtonCopy.Top : 0) + 10;

				// Long summaries are capped at 400 pixels; OnPaint cuts the overflow with an
				// ellipsis.
				return new Size(Width, Math.Min(400, height));
			}
			else
				return Size.Empty;
		}
		#endregion

		#region OnPaint

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (historyItem == null)
				return;

			if (historyItem is IMMessage)
			{
				#region Icons

				drawIcons(e);

				#endregion

				// The title row is 1.4 times the regular font height, so the date is centred
				// vertically inside it.
				var titleRect = new Rectangle(new Point(Padding.Left, Padding.Top),
							new Size(Width - Padding.Right - Padding.Right, (int)(1.4 * this.Font.Height)));

				// Height of one text line, used to round the text area to whole lines.
				var textHeight = TextRenderer.MeasureText(e.Graphics, "x", this.Font).Height;

				var textRect1 = titleRect.Bottom + 7;
				var textRect2 = toolStripLookButtonCopy.Visible ? (toolStripLookButtonCopy.Top - textRect1) - ((toolStripLookButtonCopy.Top - textRect1) % textHeight) :
					(toolStripLookButtonCopy.Bottom - textRect1) -
					((toolStripLookButtonCopy.Bottom - textRect1) % textHeight);

				var textRect = new Rectangle(new Point(titleRect.Left, textRect1),
					new Size(titleRect.Width, textRect2));

				#region Title

				TextRendererEx.DrawText(e.Graphics, DateTimeUtils.ToSafeString(historyItem.Date.ToLocalTime()), boldFont, titleRect, this.ForeColor, TextFormatFlags.NoPadding | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter);
				#endregion

				#region Text

				TextRendererEx.DrawText(e.Graphics, historyItem.Summary, this.Font, textRect, this.ForeColor, TextFormatFlags.NoPadding | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak);
				#endregion
			}
		}

		private void drawIcons(PaintEventArgs e)
		{
			// Incoming items get the down arrow, all others the up arrow.
			var icons = (historyItem.IsIncoming) ? RenriVel.MultiResImageResources.Down : RenriVel.MultiResImageResources.Up;

			// A dark background selects the image variant meant for dark themes.
			var darkTheme = BackColor.IsDarkColor();

			var image = icons.GetSuitableImageForSize(Common.UI.ScaleUtils.Scale(this, new Size(16, 16)), darkTheme);

			// The icon is right-aligned inside the right padding and set 3 scaled pixels below the
			// top padding.
			e.Graphics.DrawImage(image,
					new Rectangle(ClientRectangle.Right - Padding.Right - image.Width,
						Padding.Top + Common.UI.ScaleUtils.Scale(this, 3), image.Width, image.Height),
					new Rectangle(0, 0, image.Width, image.Height),
					GraphicsUnit.Pixel);
		}

		#endregion

		private void toolStripLookButtonCopy_ButtonClicked(object sender, EventArgs e)
		{
			try
			{
				if (historyItem != null)
				{
					// Passing true keeps the summary on the clipboard after the application exits.
					Clipboard.SetDataObject(historyItem.Summary, true);
				}
			}
			//Exceptions when contact component lib is used by some application
			catch (ExternalException) { /*empty*/ }
		}
		#endregion

		#region Private constructors

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region InitializeComponent

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlSidebarCommunicationHistoryDetails));
			this.toolStripLookButtonCopy = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.SuspendLayout();
			// 
			// toolStripLookButtonCopy
			// 
			resources.ApplyResources(this.toolStripLookButtonCopy, "toolStripLookButtonCopy");
			this.toolStripLookButtonCopy.Name = "toolStripLookButtonCopy";
			this.toolStripLookButtonCopy.Click += new EventHandler(toolStripLookButtonCopy_ButtonClicked);
			// 
			// ControlSidebarCommunicationHistoryDetails
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.toolStripLookButtonCopy);
			this.Name = "FormSidebarCommunicationHistoryDetails";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private System.ComponentModel.IContainer components;
		private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton toolStripLookButtonCopy;
		#endregion
		#endregion

		#region Private variables
		
		private RenriVel.Storage.Application.ICommunicationItem historyItem;
		private Font boldFont;
		#endregion
	}
}
