/*
 * Shows one communication history item in a balloon detail form. For an IM message it sizes the
 * form to the message text and paints the local date in bold, the summary below it, and a
 * direction icon at the top right. SetValue stores the item and recomputes the height before
 * invalidating, and OnPaint reads that stored item. refreshIcons rebuilds the direction icons,
 * inverted on a dark background, whenever BackColor changes. A copy button puts the summary on the
 * clipboard; the constructor hides it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.IM;

namespace RenriVel.UI.Forms.BalloonForms
{
    public class FormSidebarCommunicationHistoryDetails : FormBalloonDetail
    {
        /// <summary>
        /// Item last passed to SetValue; it is null when the value was not an ICommunicationItem,
        /// and then OnPaint draws nothing beyond the base form.
        /// </summary>
        private ICommunicationItem historyItem;
        private Font boldFont;
        private Bitmap incomingImg;
        private Bitmap outgoingImg;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton toolStripLookButtonCopy;

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }

            set
            {
                base.BackColor = value;
                // The icons depend on how dark the background is, so they are checked again before
                // the repaint.
                refreshIcons();
                Invalidate();
            }
        }

        /// <summary>
        /// Tracks whether the current bitmaps are inverted, so refreshIcons rebuilds them only when
        /// none exist yet or the background flips between dark and light.
        /// </summary>
        private bool iconsAreInverted = false;

        private IContainer components = null;

        public FormSidebarCommunicationHistoryDetails()
        {
            InitializeComponent();
            ClientSize = new System.Drawing.Size(
                DisplaySettingsManager.Instance.Scale(ClientSize.Width),
                DisplaySettingsManager.Instance.Scale(ClientSize.Height));
            FormAlignment = BalloonDetail.BalloonAlignment.Left;
            boldFont = FontCache.CreateFont(Font, FontStyle.Bold);
            
            toolStripLookButtonCopy.Visible = false;
            // Builds the first icon pair for the BackColor the form starts with.
            refreshIcons();
        }

        public override bool SetValue(object value)
        {
            historyItem = value as ICommunicationItem;

            if (historyItem is IMMessage)
            {
                var fSize = TextRenderer.MeasureText(historyItem.Summary, Font,
                    new Size(Width - Padding.Left - Padding.Right, int.MaxValue),
                    TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix);
                // Height adds top padding, two bold lines with a 3px gap, the wrapped text height,
                // the space from the copy button's top to the form bottom, and 10px. For example,
                // 5 + 15 + 3 + 15 + 60 + 30 + 10 = 138.
                var extraHeight = Padding.Top + boldFont.Height + 3 + boldFont.Height + fSize.Height + (Height - toolStripLookButtonCopy.Top) + 10;
                // Height is capped at 400, and text that does not fit is cut with an ellipsis when
                // painted.
                ClientSize = new Size(ClientSize.Width, Math.Min(400, extraHeight));
            }

            PerformLayout();

            Invalidate();
            return base.SetValue(value);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (historyItem == null)
                return;

            if (historyItem is IMMessage)
            {
                drawIcons(e);

                var rectFrom = new Rectangle(
                    new Point(Padding.Left, Padding.Top),
                    new Size(Width - Padding.Right - Padding.Right, (int)(1.4 * Font.Height)));

                var oneLineHeight = TextRenderer.MeasureText(e.Graphics, "x", Font).Height;
                var messageTop = rectFrom.Bottom + 7;
                // Message area ends at the copy button's top if it is visible, otherwise at its
                // bottom. The area is rounded down to whole text lines, so no line is half drawn.
                // With the button top at 120, messageTop at 40 and a line height of 13, 80 - 80 %
                // 13 = 78, which is six lines.
                var messageHeight = (toolStripLookButtonCopy.Visible ? 
                    toolStripLookButtonCopy.Top - messageTop - (toolStripLookButtonCopy.Top - messageTop)%oneLineHeight :
                    toolStripLookButtonCopy.Bottom - messageTop - (toolStripLookButtonCopy.Bottom - messageTop) % oneLineHeight);
                var rectMessage = new Rectangle(
                    new Point(rectFrom.Left, messageTop),
                    new Size(rectFrom.Width, messageHeight));

                TextRendererEx.DrawText(e.Graphics, historyItem.Date.ToLocalTime().ToString(), boldFont, rectFrom, ForeColor,
                    TextFormatFlags.Top | TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding);
                TextRendererEx.DrawText(e.Graphics, historyItem.Summary, Font, rectMessage, ForeColor,
                    TextFormatFlags.Top | TextFormatFlags.EndEllipsis | TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding);
            }
        }

        private void refreshIcons()
        {
            var darkBackColor = CommonPaintUtils.IsDarkColor(BackColor);

            // On a dark background, inverted copies are made unless inverted icons already exist.
            if (darkBackColor && (incomingImg == null || !iconsAreInverted))
            {
                incomingImg =
                    CommonPaintUtils.MakeInvertedImage(MultiResImageResources.Down.GetSuitableImageForSize(
                        DisplaySettingsManager.Instance.ScaleSize(new Size(16, 16))));
                outgoingImg =
                    CommonPaintUtils.MakeInvertedImage(MultiResImageResources.Up.GetSuitableImageForSize(
                        DisplaySettingsManager.Instance.ScaleSize(new Size(16, 16))));

                iconsAreInverted = true;
            }
            else if (!darkBackColor && (incomingImg == null || iconsAreInverted))
            {
                // On the first call there are no bitmaps yet to release.
                if (incomingImg != null)
                {
                    incomingImg.Dispose();
                    outgoingImg.Dispose();
                }

                incomingImg = new Bitmap(MultiResImageResources.Down.GetSuitableImageForSize(
                        DisplaySettingsManager.Instance.ScaleSize(new Size(16, 16))));
                outgoingImg = new Bitmap(MultiResImageResources.Up.GetSuitableImageForSize(
                        DisplaySettingsManager.Instance.ScaleSize(new Size(16, 16))));

                iconsAreInverted = false;
            }
        }

        private void drawIcons(PaintEventArgs e)
        {
            var img = historyItem.IsIncoming ? incomingImg : outgoingImg;
            // Drawn at its own size, right-aligned inside ClientPadding and 3 scaled pixels below
            // its top.
            e.Graphics.DrawImage(img,
                new Rectangle(
                    ClientRectangle.Right - ClientPadding.Right - img.Width,
                    ClientPadding.Top + DisplaySettingsManager.Instance.Scale(3),
                    img.Width, img.Height),
                new Rectangle(0, 0, img.Width, img.Height),
                GraphicsUnit.Pixel);
        }

        private void toolStripLookButtonCopy_ButtonClicked(object sender, EventArgs e)
        {
            try
            {
                if (historyItem != null)
                {
                    // Passing true keeps the text on the clipboard after the application exits;
                    // ExternalException, thrown when the clipboard cannot be opened, is ignored,
                    // so the click then does nothing.
                    Clipboard.SetDataObject(historyItem.Summary, true);
                }
            }
            catch (ExternalException) { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the copy button with one copy image per icon size, wires its click to the copy
        /// handler, and applies the stored layout resources.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FormSidebarCommunicationHistoryDetails));
            toolStripLookButtonCopy = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            SuspendLayout();
            resources.ApplyResources(toolStripLookButtonCopy, "toolStripLookButtonCopy");
            toolStripLookButtonCopy.ImageList.AddImage(Resources_MultiResImages.Copy_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
            toolStripLookButtonCopy.ImageList.AddImage(Resources_MultiResImages.Copy_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
            toolStripLookButtonCopy.ImageList.AddImage(Resources_MultiResImages.Copy_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
            toolStripLookButtonCopy.ImageList.AddImage(Resources_MultiResImages.Copy_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
            toolStripLookButtonCopy.ImageList.AddImage(Resources_MultiResImages.Copy_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
            toolStripLookButtonCopy.ImageList.AddImage(Resources_MultiResImages.Copy_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
            toolStripLookButtonCopy.ImageList.AddImage(Resources_MultiResImages.Copy_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
            toolStripLookButtonCopy.Name = "toolStripLookButtonCopy";
            toolStripLookButtonCopy.Click += new EventHandler(toolStripLookButtonCopy_ButtonClicked);
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(toolStripLookButtonCopy);
            ForeColor = Color.FromArgb(41, 41, 41);
            Name = "FormSidebarCommunicationHistoryDetails";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
