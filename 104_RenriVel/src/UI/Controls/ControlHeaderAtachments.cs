/*
 * A WinForms control that shows a mail's attachments as a wrapping row of icon-and-title boxes, at
 * most three rows high, with up/down arrows, mouse-wheel scrolling, selection, drag and drop,
 * clipboard copy, a context menu and hover balloons. LoadAttachments clears the state and queues a
 * thread-pool job that reads the attachments; the result is posted back to the UI thread and
 * dropped if another mail was loaded in the meantime. OnLayout gives each AttachmentInfo a Rect,
 * shifted up by firstVisibleRowIndex rows; painting, hit testing and keyboard navigation all work
 * out row numbers from that Rect. Dispose waits on a counter and an event until every queued load
 * has posted its result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Mail;
using RenriVel.Resources.UI;
using RenriVel.Utils;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms.BalloonForms;
using RenriVel.UI.Mail;
using RenriVel.UI.Themes;
using RenriVel.Common.UI.Themes;
using System.IO;
using ExtendedGraphics = RenriVel.Common.UI.ExtendedGraphics;

namespace RenriVel.UI.Controls
{
	public class ControlHeaderAtachments : UserControl
	{
	    private BalloonManager balloonManager;
        /// <summary>
        /// Starts signalled. It is reset when a load is queued and set again when
        /// attachmentLoadingCounter drops back to zero, so Dispose can block until then.
        /// </summary>
        private ManualResetEvent attachmentLoadingEvent = new ManualResetEvent(true);
        /// <summary>
        /// Number of queued loads that have not yet posted their result. It is changed only through
        /// Interlocked calls because the worker threads decrement it.
        /// </summary>
        private int attachmentLoadingCounter;

        /// <summary>
        /// Pairs an attachment with its display title and small icon. Rect is its box in client
        /// coordinates, set by layoutAttachments; a negative Y means the box is scrolled above the
        /// visible rows.
        /// </summary>
        class AttachmentInfo
        {
            private Rectangle rect;
            public readonly string Title;
            public readonly Icon Icon;
            public readonly Attachment Attachment;

            public Rectangle Rect
            {
                get { return rect; }
                set { rect = value; }
            }

            public AttachmentInfo(Attachment attachment, string displayName, Icon icon)
            {
                Attachment = attachment;
                Title = displayName;
                Icon = icon;
            }
        }

        /// <summary>
        /// UPDOWNBUTTONS_WIDTH and ATTACHMENTS_HEIGHT are passed through
        /// DisplaySettingsManager.Scale before use; the padding is used unscaled.
        /// </summary>
        private const int UPDOWNBUTTONS_WIDTH = 18;
        private const int ATTACHMENTS_PADDING = 3;
        private const int MAX_VISIBLE_LINES = 3;
        private const int ATTACHMENTS_HEIGHT = 18;
        
        /// <summary>
        /// Kept in load order, which is also layout order. Indexes into this list are what
        /// selectionMark and the keyboard code use.
        /// </summary>
        List<AttachmentInfo> attachmentInfos = new List<AttachmentInfo>();

        private RenriVel.Mail.IMail currentMail;
        /// <summary>
        /// Holds references into attachmentInfos in the order they were added; addOrRemoveSelected
        /// relies on that order when it picks a new anchor.
        /// </summary>
        private List<AttachmentInfo> selectedAttachments = new List<AttachmentInfo>();
        
        /// <summary>
        /// Absolute row shown at the top; layoutAttachments moves every Rect up by this many rows.
        /// </summary>
        private int firstVisibleRowIndex;

        private Rectangle upButtonRect;
        private Rectangle downButtonRect;

        private Point oldMousePos;

        AttachmentInfo mouseOverAttachment;

        AttachmentInfo focusedAttachment;

        /// <summary>
        /// Index into attachmentInfos of the anchor for Shift range selection; -1 means there is no
        /// anchor.
        /// </summary>
        int selectionMark;

        /// <summary>
        /// Row count from the last layout; the scroll clamps use it as totalLines -
        /// MAX_VISIBLE_LINES.
        /// </summary>
        private int totalLines;

        bool mouseOverButtonUp;
        bool mouseOverButtonDown;
        /// <summary>
        /// While this is true and no attachment has arrived yet, OnPaint draws the loading text.
        /// </summary>
        private bool showLoadingAttachments; // HACK: this is here because account might now be determined soon after loading begin 

        private bool upDownButtonsVisible;
        private bool mouseDown;

        private Point mouseDownPos;
        /// <summary>
        /// Set once a drag has started after the button went down, so OnMouseUp leaves the
        /// selection alone.
        /// </summary>
        private bool dragged;

        /// <summary>
        /// True when the left button went down on an attachment that was already selected; the
        /// selection change then waits for OnMouseUp.
        /// </summary>
        bool clickedOnSelected;

        /// <summary>
        /// This pen and the pens and brushes below are rebuilt from the active theme by
        /// initGraphicObjects.
        /// </summary>
        private Pen attachmentBorderPen;

        private Pen selectedAttachmentBorderPen;

        private Pen borderPen;

        private Pen attachmentInactiveBorderPen;
        
        private Pen selectedAttachmentInactiveBorderPen;
        
        private Brush selectedAttachmentBackground;

        private Brush inactiveArrowBrush;

        private Brush activeArrowBrush;

        private Brush selectedAttachmentInactiveBackground;

		public ControlHeaderAtachments()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

		    balloonManager = new BalloonManager(this);
			InitializeComponent();
            if (!UIUtils.DesignMode)
            {
				// HACK: This is here because visual designer is loading ctrl.
                BackColor = ThemeManager.Instance.ActiveTheme.AttachmentsBackground;
                ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
            }
            // The Opening handler clears and rebuilds the item list on every open, so this
            // separator is replaced the first time the menu opens.
            contextMenuStripAttachment.Items.Add("-");
       		
			// Runs after BackColor is set from the theme; the active arrow brush takes the current
			// ForeColor.
			initGraphicObjects();
		}

        /// <summary>
        /// Rebuilds the themed pens and brushes and repaints, so a theme switch applies at once.
        /// </summary>
        void ThemeManager_ThemeChanged(object sender, EventArgs e)
        {
            BackColor = ThemeManager.Instance.ActiveTheme.AttachmentsBackground;
            initGraphicObjects();
            Invalidate();
        }

        /// <summary>
        /// Resets selection, focus, anchor and scrolling for the new mail. The control shows
        /// loading text only when the mail is a MailItem that reports attachments, and hides itself
        /// otherwise; any non-null mail is still loaded, and the load result can make the control
        /// visible again. A null mail leaves the control cleared and hidden.
        /// </summary>
        public void LoadAttachments(RenriVel.Mail.IMail mail, RenriVel.Mail.MailView view)
        {
            this.currentMail = mail;
            this.attachmentInfos.Clear();
            selectedAttachments.Clear();
            focusedAttachment = null;
            firstVisibleRowIndex = 0;
            selectionMark = -1;
            Invalidate();

            var mailItem = mail as MailItem;
            if (mailItem != null && mailItem.HasAttachments)
            {
                this.showLoadingAttachments = true;
                Invalidate();
            }
            else
            {
                Visible = false;
            }

            if (mail != null)
            {
                AsyncLoadAttachments(mail, view);
            }
        }

	    /// <summary>
	    /// The counter is raised and the event reset before the job is queued, so a Dispose that
	    /// starts now sees the pending load.
	    /// </summary>
	    private void AsyncLoadAttachments(IMail mail, MailView view)
	    {
            Interlocked.Increment(ref attachmentLoadingCounter);
            attachmentLoadingEvent.Reset();
            List<Attachment> attachments = null;
            ThreadPool.QueueUserWorkItem(a =>
            {
                try
                {
                    // The list is copied on the worker thread. Linked resources are added too when
                    // the ReadInPlaintext setting is true.
                    attachments = new List<Attachment>(view.Attachments);

                    if (Program.Settings.GetValue("ReadInPlaintext", false))
                        attachments.AddRange(view.LinkedResources);

                    // preload names into cache
                    foreach (Attachment attachment in attachments)
                    {
                        // These locals are never used; only the property reads matter.
                        string preloadedDisplayName = attachment.DisplayName;
                        string preloadedFileName = attachment.FileName;
                    }
                }
                catch (MailExceptions.NotDownloadedException)
                {
                    // A mail whose body is not downloaded gets an empty list, so the UI callback
                    // hides the control.
                    attachments = new List<Attachment>();
                }
                catch (Exception ex)
                {
                    // Any other exception gets details of the mail's type and MIME structure added
                    // to its Data before it is rethrown.
                    ex.Data.Add("mail-Type", mail.GetType().FullName);
                    ex.Data.Add("mail.MimeStructure", mail.MimeStructure == null ? "null" : "non-null");
                    if (mail.MimeStructure != null)
                    {
                        ex.Data.Add("mail.MimeStructure-Type", mail.MimeStructure.GetType().FullName);
                        if (mail.MimeStructure.ContentType == null)
                            ex.Data.Add("mail.MimeStructure.ContentType", "null");
                        else
                            ex.Data.Add("mail.MimeStructure.ContentType", mail.MimeStructure.ContentType.ToString());
                        if (mail.MimeStructure.Subparts == null)
                            ex.Data.Add("mail.MimeStructure.Subparts", "null");
                        else
                            ex.Data.Add("mail.MimeStructure.Subparts", mail.MimeStructure.Subparts.Count);
                    }
                    throw;
                }

                // The delegate runs on the UI thread. Checking currentMail against mail drops
                // stale results: load A then B quickly, and when A's callback runs currentMail is
                // B, so it returns without touching the list.
                RenriVel.Common.UI.Marshalling.SafeBeginInvoke(this, new MethodInvoker(delegate
                {
                    if (currentMail != mail)
                        return;

                    if (attachments != null && attachments.Count > 0)
                    {
                        Visible = true;
                        showLoadingAttachments = false;

                        attachmentInfos.Clear();
                        foreach (Attachment attachment in attachments)
                        {
                            string title;
                            // A null DisplayName falls back to the localized unnamed-attachment
                            // text.
                            string displayName = attachment.DisplayName ?? Controls_base.UnnamedAttachment;

                            long size = attachment.Size;

                            // A size of -1 means the size is unknown, so the title is just the
                            // name; otherwise it reads as "name (formatted size)".
                            if (size != -1)
                                title = string.Format("{0} ({1})", displayName, RenriVel.Utils.Text.SizeToString(size));
                            else
                                title = displayName;
                            
                            // Line breaks are removed so the title measures and draws as one line.
                            title = title.Replace("\r\n","");

                            attachmentInfos.Add(new AttachmentInfo(attachment, title,
                                                                   CommonOperations.GetAttachmentIcon(attachment,
                                                                                                      IconReader.
                                                                                                          IconSize.
                                                                                                          Small)));
                        }
                        // Layout must run before painting so every new AttachmentInfo has a Rect
                        // and the control gets its height.
                        PerformLayout();
                        Invalidate();
                    }
                    else
                    {
                        Visible = false;
                    }
                }), new object[0]);
                // This decrement runs after the callback is posted, not after it has run. Only the
                // last pending load sets the event.
                if (Interlocked.Decrement(ref attachmentLoadingCounter) == 0)
                {
                    attachmentLoadingEvent.Set();
                }
            });
	    }

	    protected override void Dispose(bool disposing)
	    {
            // This is a loop because another load may reset the event after a wait returns; it
            // exits only once the counter reads zero.
            while (Thread.VolatileRead(ref attachmentLoadingCounter) != 0)
            {
                attachmentLoadingEvent.WaitOne(); // what we wait here is that other "AsyncLoadAttachments" callback has been called and quits or throws exception
            }

            if (!UIUtils.DesignMode)
            {
                if (disposing)
                {
                    // ThemeManager is a shared instance, so the handler has to be removed or the
                    // disposed control would still get theme changes.
                    ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
                }
            }

			if (disposing && (components != null))
			{
			    balloonManager.Dispose();
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged(e);
			initGraphicObjects();
		}

		/// <summary>
		/// Draws the loading text, then each visible attachment box (selection fill, focus
		/// rectangle, icon, ellipsized title, border), then the scroll arrows and the bottom border
		/// line.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (this.showLoadingAttachments && this.attachmentInfos.Count == 0)
				TextRenderer.DrawText(e.Graphics, Controls_base.LoadingAttachments, Font, new Rectangle(0 + 27, 0, Width - (1 + 27 + 8 + 9), Height), ForeColor, TextFormatFlags.VerticalCenter);

			ExtendedGraphics g = new ExtendedGraphics(e.Graphics);

		 	for (int i = 0; i < attachmentInfos.Count; i++)
			{
				AttachmentInfo info = attachmentInfos[i];

				// A box with negative Y belongs to a row scrolled above the top, so it is skipped.
				if (info.Rect.Y < 0)
					continue;

				// Turns Top back into an absolute row. At scale 1 each row is 21 px: Top 3 gives
				// row first+0, Top 45 gives first+2 and Top 66 gives first+3, which is past the
				// third visible row. The list is in layout order, so the loop can stop there.
				int rowIndex = (info.Rect.Top - ATTACHMENTS_PADDING)/(info.Rect.Height + ATTACHMENTS_PADDING) + firstVisibleRowIndex;
				if (rowIndex >= firstVisibleRowIndex + MAX_VISIBLE_LINES)
					break;

				bool selected = selectedAttachments.Contains(info);

				if (selected)
					g.FillRoundRectangle(this.Focused ? selectedAttachmentBackground : selectedAttachmentInactiveBackground, info.Rect.X, info.Rect.Y, info.Rect.Width, info.Rect.Height - 1, 1);

			    if (focusedAttachment == info && Focused)
			    {
			        Rectangle focusRect = new Rectangle(info.Rect.X - 1, info.Rect.Y - 1, info.Rect.Width + 3, info.Rect.Height + 2);
					ControlPaint.DrawFocusRectangle(e.Graphics, focusRect);
			    }

			    e.Graphics.DrawIcon(info.Icon, info.Rect.Left + 3, info.Rect.Y + (info.Rect.Height - info.Icon.Height)/2);
                int iconRight = info.Rect.X + info.Icon.Width + 6;
			    // When the arrows are shown, the text stops at the up button so a long title is
			    // cut short with an ellipsis before the arrows.
			    Rectangle textRect = new Rectangle(iconRight, info.Rect.Y, upDownButtonsVisible ? upButtonRect.Left - iconRight : info.Rect.Right - iconRight, info.Rect.Height);
			    TextRenderer.DrawText(e.Graphics, info.Title, Font, textRect, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);

                Pen borderPen;
		        if (Focused) {
                    // A hovered box gets the same border as a selected one; the focused and
                    // unfocused states use different pens.
                    borderPen = selected || mouseOverAttachment == info ? selectedAttachmentBorderPen : attachmentBorderPen;
		        }
		        else {
                    borderPen = selected || mouseOverAttachment == info ? selectedAttachmentInactiveBorderPen : attachmentInactiveBorderPen;
		        }

                g.DrawRoundRectangle(borderPen, info.Rect.X, info.Rect.Y, info.Rect.Width, info.Rect.Height - 1, 1);

			}

		    if (upDownButtonsVisible)
			{
                // Fills the arrow column with the background so any box drawn under it is covered
                // before the arrows are painted.
                using (Brush bgBrush = new SolidBrush(this.BackColor))
                {
                    e.Graphics.FillRectangle(bgBrush,
                        new Rectangle(upButtonRect.Left, 0, this.Width - upButtonRect.Left, this.Height));
                }

                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                // Each arrow is a triangle 8 px wide and 5 px tall, centred in its button
                // rectangle; it is drawn with the active brush while hovered.
                e.Graphics.FillPolygon(mouseOverButtonUp ? activeArrowBrush : inactiveArrowBrush,
										new Point[] { 	new Point(upButtonRect.Left + upButtonRect.Width / 2, upButtonRect.Top + upButtonRect.Height / 2 - 5), 
														new Point(upButtonRect.Left + upButtonRect.Width / 2 + 4, upButtonRect.Top + upButtonRect.Height / 2),
														new Point(upButtonRect.Left + upButtonRect.Width / 2 - 4, upButtonRect.Top + upButtonRect.Height / 2),
													});
				e.Graphics.FillPolygon(mouseOverButtonDown ? activeArrowBrush : inactiveArrowBrush, new Point[] { 
														new Point(downButtonRect.Left + downButtonRect.Width / 2 + 4, downButtonRect.Top + downButtonRect.Height / 2),
														new Point(downButtonRect.Left + downButtonRect.Width / 2 - 4, downButtonRect.Top + downButtonRect.Height / 2),
														new Point(downButtonRect.Left + downButtonRect.Width / 2, downButtonRect.Top + downButtonRect.Height / 2 + 5), 
													});
				e.Graphics.SmoothingMode = SmoothingMode.None;

				if (mouseOverButtonUp || mouseOverButtonDown) {
					e.Graphics.DrawLine(borderPen, downButtonRect.Left + 3, downButtonRect.Top, downButtonRect.Right - 3, downButtonRect.Top);
				}
			}

			e.Graphics.DrawLine(borderPen, 0,Height - 1, Width, Height - 1);
		}

		/// <summary>
		/// First lays out without the arrow column. If that gives more than three rows, it lays out
		/// again with the column reserved, since the narrower width can wrap into more rows.
		/// </summary>
		protected override void OnLayout (LayoutEventArgs levent)
		{
			base.OnLayout (levent);

			layoutButtons();
			upDownButtonsVisible = false;

			int newLines = layoutAttachments();

			if (newLines > MAX_VISIBLE_LINES)
			{
				upDownButtonsVisible = true;
				newLines = layoutAttachments();
			}
			
			// scroll up to hide empty lines
			if (newLines - firstVisibleRowIndex < MAX_VISIBLE_LINES)
			{
				// Scrolling past the end is pulled back. With 5 rows and firstVisibleRowIndex 4, 5
				// - 4 = 1 < 3, so it becomes 2. With fewer than three rows it becomes 0.
				firstVisibleRowIndex = Math.Max(0, newLines - MAX_VISIBLE_LINES);
				newLines = layoutAttachments();
			}

			if (newLines != totalLines)
			{
				totalLines = newLines;
				// Height covers up to three rows. At scale 1, 2 rows give 2 * (18 + 3) + 3 = 45
				// and 3 or more give 66. The height changes only when the row count does, and the
				// arrows are then centred again for the new height.
				Height = (Math.Min(MAX_VISIBLE_LINES,newLines)) * (DisplaySettingsManager.Instance.Scale(ATTACHMENTS_HEIGHT) + ATTACHMENTS_PADDING) + ATTACHMENTS_PADDING;
				layoutButtons();
			}
		}

		/// <summary>
		/// Stacks two 20 px buttons at the right edge around the vertical centre. At height 66 the
		/// up button spans y 13–33 and the down button spans 33–53.
		/// </summary>
		private void layoutButtons()
		{
			int buttonW = DisplaySettingsManager.Instance.Scale(UPDOWNBUTTONS_WIDTH);

			upButtonRect = new Rectangle(Width - buttonW, (Height / 2) -  20, buttonW, 20);
			downButtonRect = new Rectangle(Width - buttonW, Height / 2, buttonW, 20);
		}

		/// <summary>
		/// Flow layout. Each box is as wide as its text plus icon plus 9 px, capped to the usable
		/// width. A box starts a new row when it would overflow, unless it is already first on its
		/// row. The return value is the row count, which is at least 1 even when there are no
		/// attachments.
		/// </summary>
		private int layoutAttachments()
		{
	        int left = ATTACHMENTS_PADDING;
	        int top = ATTACHMENTS_PADDING;
			int height = DisplaySettingsManager.Instance.Scale(ATTACHMENTS_HEIGHT);
			// Usable width leaves 12 px of margin, plus the scaled arrow column when the arrows
			// are shown.
			int width = Width - 9 - 3 - (upDownButtonsVisible ? DisplaySettingsManager.Instance.Scale(UPDOWNBUTTONS_WIDTH) : 0);

		    int lines = 1;

            foreach (AttachmentInfo info in attachmentInfos)
			{
				int w2 = Math.Min(TextRenderer.MeasureText(info.Title,Font).Width + info.Icon.Width + (2 + ATTACHMENTS_PADDING) + 4, Width - (ATTACHMENTS_PADDING + 3) - (upDownButtonsVisible ? upButtonRect.Width : 0));
				// Here left is 3 only at the start of a row, so a box wider than the row still
				// goes on a row of its own and is not pushed down forever.
				if (left + w2 > width && left > 3)
				{
                    top += height + ATTACHMENTS_PADDING;
			        left = ATTACHMENTS_PADDING;
			        lines++;
				}

				// X is offset by another 3 px, so the first box on each row starts at 6. Y is
				// moved up by the scrolled rows, which makes rows above the view negative.
				info.Rect = new Rectangle(left + ATTACHMENTS_PADDING, top - firstVisibleRowIndex * (height + ATTACHMENTS_PADDING), w2, height);
				left += w2 + ATTACHMENTS_PADDING;
			}

			return lines;
		}

	    protected override void OnGotFocus(EventArgs e)
	    {
	        base.OnGotFocus(e);
            Invalidate();
	    }

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
            Invalidate();
		}
		
		/// <summary>
		/// Clears hover state for both arrows and the attachments and hides any balloon, so nothing
		/// stays highlighted after the pointer leaves.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			mouseOverButtonUp = mouseOverButtonDown = false;
			mouseOverAttachment = null;
			balloonManager.HideBalloon();
			Invalidate();
		}

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
		    // A double click on an arrow is treated as scrolling and opens nothing.
		    if (mouseOverButtonUp || mouseOverButtonDown)
		        return;

            AttachmentInfo info = getAttachmentAtPosition(e.Location);
            if (info != null)
            {
                CommonOperations.OpenOrSaveAttachment(UIUtils.FindMainForm(), info.Attachment);
            }
        }

	    /// <summary>
	    /// Updates hover state for the arrows and the attachments, shows or hides the detail
	    /// balloon, and starts a drag once the pointer has moved far enough with the button down.
	    /// </summary>
	    protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			bool refresh = false;
			// Arrow hover is checked again only when the pointer has actually moved.
			if (oldMousePos != e.Location)
			{
				if (upDownButtonsVisible)
				{
					bool contains = upButtonRect.Contains(e.Location);
					if (contains != mouseOverButtonUp)
					{
						mouseOverButtonUp = contains;	
						refresh = true;	
					}

					contains = downButtonRect.Contains(e.Location);
					if (contains != mouseOverButtonDown)
					{
						mouseOverButtonDown = contains;	
						refresh = true;
					}
				}
			}

		    if (!mouseOverButtonUp && !mouseOverButtonDown)
		    {
		        AttachmentInfo over = getAttachmentAtPosition(e.Location);
		        if (mouseOverAttachment != over)
		        {
		            mouseOverAttachment = over;
		            if (over != null)
		            {
		                // Attachments whose file extension is exactly ".eml" get the mail detail
		                // balloon; all others get the attachment detail balloon. Both are placed
		                // below the box in screen coordinates.
		                if (Path.GetExtension(over.Attachment.FileName) == ".eml")
		                    balloonManager.ShowBalloon(typeof (FormBalloonMailDetail), over.Attachment,
		                                               new Rectangle(PointToScreen(over.Rect.Location), over.Rect.Size),
		                                               BalloonAlignment.Bottom);
		                else
		                    balloonManager.ShowBalloon(typeof (FormBalloonAttachmentDetail), over.Attachment,
		                                               new Rectangle(PointToScreen(over.Rect.Location), over.Rect.Size),
		                                               BalloonAlignment.Bottom);
		            }
		            else
		            {
		                balloonManager.HideBalloon();
		            }
		            refresh = true;
		        }
		        else if (over == null && balloonManager.IsBalloonShown)
		        {
		            balloonManager.HideBalloon();
		        }
		    }
		    else
		    {
		        mouseOverAttachment = null;
		        balloonManager.HideBalloon();
		    }

		    oldMousePos = e.Location;
	
			if (refresh)
			    Invalidate();

			if (mouseDown && selectedAttachments.Count > 0)
			{
				Point p = e.Location;
				// A drag begins only after moving at least the system drag size on either axis
				// from where the button went down.
				if (Math.Abs(p.X - mouseDownPos.X) >= SystemInformation.DragSize.Width  || Math.Abs(e.Location.Y - mouseDownPos.Y) >=  SystemInformation.DragSize.Height)
				{
					dragged = true;
			    List<Attachment> attachments = new List<Attachment>();
				foreach (AttachmentInfo info in selectedAttachments)
				{
					attachments.Add(info.Attachment);
				}

				MailAttachmentDataObject dataObject = new MailAttachmentDataObject(attachments);
				// DoDragDrop blocks until the drop ends. Clearing mouseDown afterwards stops a
				// second drag from starting on the next move.
				DoDragDrop(dataObject, DragDropEffects.Scroll | DragDropEffects.Move | DragDropEffects.Copy);

					mouseDown = false;
				}
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter (e);
			balloonManager.HideBalloon();
		}

	    /// <summary>
	    /// Carries out the selection change that OnMouseDown put off for a press on an already
	    /// selected item. Ctrl toggles it, Shift selects a range from the anchor, and anything else
	    /// collapses the selection to the focused item. ModifierKeys is compared for equality, so
	    /// Ctrl+Shift counts as neither.
	    /// </summary>
	    protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			mouseDown = false;
            // click on already selected items => unselect everything but that one

		    if (!dragged && clickedOnSelected && selectedAttachments.Count > 0)
		    {
				if (ModifierKeys == Keys.Control)
				{
					AttachmentInfo attInfo = getAttachmentAtPosition(e.Location);
					int index = attachmentInfos.IndexOf(attInfo);
					addOrRemoveSelected(index);
				}
				else if (ModifierKeys == Keys.Shift)
				{
					AttachmentInfo attInfo = getAttachmentAtPosition(e.Location);
					int index = attachmentInfos.IndexOf(attInfo);
					setSelectedRange(index);
				}
				else
				{
					selectedAttachments.Clear();
					if (focusedAttachment != null)
					{
						selectedAttachments.Add(focusedAttachment);
						selectionMark = attachmentInfos.IndexOf(focusedAttachment);
					}
				}

				Invalidate();
		    }

		}

	    /// <summary>
	    /// Scroll arrows, focus and selection are handled here. A press on an arrow scrolls one row
	    /// and returns before focus or selection change.
	    /// </summary>
	    protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

		    clickedOnSelected = dragged = false;
            mouseDown = true;
			bool needLayout = false;
			if (upDownButtonsVisible && e.Button == MouseButtons.Left)
			{
				if (mouseOverButtonUp)
				{
					firstVisibleRowIndex = Math.Max(0, firstVisibleRowIndex - 1);
					needLayout = true;
				}
				if (mouseOverButtonDown)
				{
					// Scrolling down stops at totalLines - 3. With 5 rows the top row can be at
					// most 2.
					firstVisibleRowIndex = Math.Max(0,Math.Min(totalLines - MAX_VISIBLE_LINES, firstVisibleRowIndex + 1));
					needLayout = true;
				}
			}
			if (needLayout)
			{
				PerformLayout();
				Invalidate();
				return;
			}
		    focusedAttachment = getAttachmentAtPosition(e.Location);

            // This is -1 when the click is on empty space; addOrRemoveSelected and
            // setSelectedRange ignore a negative index.
            int clickedIndex = attachmentInfos.IndexOf(focusedAttachment);  

		    if (e.Button == MouseButtons.Right)
		    {
		        if (ModifierKeys == Keys.None)
		        {
		            if (focusedAttachment != null)
		            {
		                // With several items selected, a right click keeps the whole selection so
		                // the menu acts on all of them; otherwise the clicked item becomes the
		                // only selection.
		                if (selectedAttachments.Count <= 1)
		                {
		                    selectedAttachments.Clear();
		                    selectedAttachments.Add(focusedAttachment);
		                }
		            }
		            else
		            {
		                selectedAttachments.Clear();
		            }
		        }
		        // The menu opens even over empty space, where it offers only the entries that do
		        // not need a selection.
		        contextMenuStripAttachment.Show(this, e.Location);
		    }
		    else if (e.Button == MouseButtons.Left)
		    {
		        if (focusedAttachment != null && selectedAttachments.Contains(focusedAttachment))
		        {
		            //don't deselect if user doesn't drag
		            clickedOnSelected = true;
		            return;
		        }

		        if (ModifierKeys == Keys.Control)
		        {
		            addOrRemoveSelected(clickedIndex);
		        }
		        else if (ModifierKeys == Keys.Shift)
		        {
		            setSelectedRange(clickedIndex);
		        }
		        else if (focusedAttachment != null)
		        {
		            if (e.Button == MouseButtons.Left || (!selectedAttachments.Contains(focusedAttachment)))
		            {
		                selectedAttachments.Clear();
		                selectedAttachments.Add(focusedAttachment);
		                selectionMark = clickedIndex;
		            }
		        }
		        else if (focusedAttachment == null)
		        {
		            // A left click on empty space clears the selection and drops the anchor.
		            selectedAttachments.Clear();
		            selectionMark = -1;
		        }
		    }

		    Invalidate();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel (e);

			// One notch reports MouseWheelScrollDelta, so a delta of +120 gives 1 and scrolls up
			// one row. The result is clamped to 0..totalLines-3.
			int delta = e.Delta / SystemInformation.MouseWheelScrollDelta;
            
			firstVisibleRowIndex = Math.Max(0,Math.Min(totalLines - MAX_VISIBLE_LINES, firstVisibleRowIndex - delta));
			PerformLayout();
			Invalidate();
		}

		/// <summary>
		/// Handles select all, the context-menu key, copy, open, and caret movement. Movement picks
		/// a target index, focuses it, selects it (extending from the anchor with Shift), and
		/// scrolls it into view.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (e.Control && e.KeyCode == Keys.A)
			{
				selectAll();
				Invalidate();
				return;
			}

			if (e.KeyCode == Keys.Apps)
			{
				if (focusedAttachment != null)
					contextMenuStripAttachment.Show(this, new Point(Math.Max(0,Math.Min(focusedAttachment.Rect.Right, Width)), focusedAttachment.Rect.Bottom));
			}
			else if (e.KeyCode == Keys.C && e.Control || e.KeyCode == Keys.Insert && e.Control)
			{
				copyToClipboard();
			}
			else if (e.KeyCode == Keys.Enter)
			{
				if (focusedAttachment != null)
				{
					CommonOperations.OpenOrSaveAttachment(UIUtils.FindMainForm(), focusedAttachment.Attachment);
				}
			}
			else
			{
				int index = -1; // index to attInfos
				int lineIndex = 0;
				if (focusedAttachment != null)
				{
		            // Absolute row of the focused box, worked out from its Rect the same way
		            // OnPaint does; it is 0 when nothing has focus.
		            lineIndex = (focusedAttachment.Rect.Top - ATTACHMENTS_PADDING)/(focusedAttachment.Rect.Height + ATTACHMENTS_PADDING) + firstVisibleRowIndex;
				}
				switch (e.KeyCode)
				{
					case Keys.Home:
						index = e.Control ? 0 : findAttachmentIndex(lineIndex, 0);
						break;
					case Keys.End:
						// Int16.MaxValue is used as a position no row reaches, so
						// findAttachmentIndex returns the last box on the row.
						index = e.Control ? attachmentInfos.Count - 1 : findAttachmentIndex(lineIndex, Int16.MaxValue);
						break;
					case Keys.Left:
						// Left on the first item gives -1, which matches the "no move" value, so
						// focus stays where it is.
						index = focusedAttachment != null ? attachmentInfos.IndexOf(focusedAttachment) - 1 : 0;
						break;
					case Keys.Right:
						index = focusedAttachment != null ? attachmentInfos.IndexOf(focusedAttachment) + 1 : 0;
						break;
					case Keys.Up:
						if (lineIndex > 0)
						{
							// Up and Down keep the position within the row: moving from the second
							// box on a row goes to the second box of the next row, or to that
							// row's last box if it is shorter.
							index = focusedAttachment != null ? findAttachmentIndex(lineIndex-1, getAttachmentLineIndex(focusedAttachment)) : 0;
						}
						break;
					case Keys.PageUp:
						if (lineIndex > 0)
						{
							// PageUp and PageDown jump three rows, clamped to the first and last
							// row.
							index = focusedAttachment != null ? findAttachmentIndex(Math.Max(0,lineIndex-MAX_VISIBLE_LINES), getAttachmentLineIndex(focusedAttachment)) : 0;
						}
						break;
					case Keys.Down:
						if (lineIndex < totalLines - 1)
						{
							index = focusedAttachment != null ? findAttachmentIndex(lineIndex + 1, getAttachmentLineIndex(focusedAttachment)) : attachmentInfos.Count - 1;
						}
						break;
					case Keys.PageDown:
						if (lineIndex < totalLines - 1)
						{
							index = focusedAttachment != null ? findAttachmentIndex(Math.Min(lineIndex + MAX_VISIBLE_LINES, totalLines - 1), getAttachmentLineIndex(focusedAttachment)) : attachmentInfos.Count - 1;
						}
						break;
				}

				if (index != -1)
				{
					// Clamps indexes past either end, such as Right on the last item, which gives
					// Count.
					index = Math.Max(Math.Min(index, attachmentInfos.Count - 1), 0);
					focusedAttachment = attachmentInfos[index];
					if (ModifierKeys == Keys.Shift)
					{
						setSelectedRange(index);
					}
					else
					{
						selectedAttachments.Clear();
						selectedAttachments.Add(focusedAttachment);
						selectionMark = index;
					}
					scrollToAttachment(focusedAttachment);
				}
			}

			Invalidate();
		}

		/// <summary>
		/// Marks every key as an input key so arrows, Home/End and Tab reach OnKeyDown and do not
		/// move focus between controls.
		/// </summary>
		protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
		{
			e.IsInputKey = true;
		}

		/// <summary>
		/// Returns the index of the box at the given position on the given absolute row. If the row
		/// runs out first, it returns that row's last box. Example: rows [0,1,2][3,4]; row 0 with
		/// position 5 returns 2 when it reaches item 3 on row 1. Row 1 with position 5 runs off the
		/// list and returns 5, which the caller clamps to 4.
		/// </summary>
		private int findAttachmentIndex(int lineIndex, int attachmentOnLineIndex)
		{
			int j = 0;
			int attOnLine = -1;
			foreach (AttachmentInfo info in attachmentInfos)
			{
                int rowIndex = (info.Rect.Top - ATTACHMENTS_PADDING) / (info.Rect.Height + ATTACHMENTS_PADDING) + firstVisibleRowIndex;
				if (rowIndex == lineIndex)
				{
					if (attOnLine == -1)
						attOnLine = 0;
					if (attOnLine == attachmentOnLineIndex)
						return j;
					attOnLine++;
				}
				else if (attOnLine != -1)
				{
					return j - 1;
				}
				j++;
			}
			return j;
		}
		
		/// <summary>
		/// Position of a box within its row, found from the first box with the same Top. For index
		/// 4 on a row that starts at 3, the result is 1.
		/// </summary>
		private int getAttachmentLineIndex(AttachmentInfo attachInfo)
		{
			for (int i = 0; i < attachmentInfos.Count; i++)
			{
				AttachmentInfo info = attachmentInfos[i];
				if (info.Rect.Top == attachInfo.Rect.Top)
					return attachmentInfos.IndexOf(attachInfo) - i;
			}
			return 0;
		}

		/// <summary>
		/// Does nothing when the box lies fully inside the control. Otherwise it scrolls so the box
		/// becomes the first visible row if it is above, or the last visible row if it is below: a
		/// relative row of 4 moves firstVisibleRowIndex down by 2. PerformLayout then clamps the
		/// result and places the boxes again.
		/// </summary>
		private void scrollToAttachment(AttachmentInfo info)
		{
			if (info.Rect.Top > 0 && info.Rect.Bottom < Height)
				return;

            int rowIndex = (info.Rect.Top - ATTACHMENTS_PADDING) / (info.Rect.Height + ATTACHMENTS_PADDING);

            if (rowIndex < 0)
				firstVisibleRowIndex += rowIndex;
			if (rowIndex > MAX_VISIBLE_LINES - 1)
                firstVisibleRowIndex += rowIndex - MAX_VISIBLE_LINES + 1;

			PerformLayout();
			Invalidate();
		}

		/// <summary>
		/// Creates all pens and brushes from the active theme. The active arrow brush uses
		/// ForeColor, so it follows the foreground colour rather than a theme entry.
		/// </summary>
		private void initGraphicObjects()
		{
			attachmentBorderPen = new Pen(ThemeManager.Instance.ActiveTheme.AttachmentBorder);
			selectedAttachmentBorderPen = new Pen(ThemeManager.Instance.ActiveTheme.AttachmentSelectedBorder);
			attachmentInactiveBorderPen = new Pen(ThemeManager.Instance.ActiveTheme.AttachmentInactiveBorder);
			selectedAttachmentInactiveBorderPen = new Pen(ThemeManager.Instance.ActiveTheme.AttachmentSelectedInactiveBorder);
			borderPen = new Pen(ThemeManager.Instance.ActiveTheme.Border);
			selectedAttachmentBackground = new SolidBrush(ThemeManager.Instance.ActiveTheme.AttachmentSelectedBackground);
			inactiveArrowBrush = new SolidBrush(ThemeManager.Instance.ActiveTheme.AttachmentsInactiveArrows);
			selectedAttachmentInactiveBackground = new SolidBrush(ThemeManager.Instance.ActiveTheme.AttachmentSelectedInactiveBackground);
			activeArrowBrush = new SolidBrush(ForeColor);
		}

		/// <summary>
		/// Hit test used by mouse handling. It returns the first box whose Rect contains the point,
		/// and null over padding, gaps or empty space.
		/// </summary>
		private AttachmentInfo getAttachmentAtPosition(Point pos)
		{
			for (int i = firstVisibleRowIndex; i < attachmentInfos.Count; i++)
			{
				AttachmentInfo info = attachmentInfos[i];
				if (info.Rect.Contains(pos))
					return info;
			}
			return null;
		}

		/// <summary>
		/// Selects every item; selectionMark is left as it was.
		/// </summary>
		private void selectAll()
		{
			selectedAttachments.Clear();
			foreach (AttachmentInfo info in attachmentInfos)
			{
				selectedAttachments.Add(info);
			}
			Invalidate();
		}

		/// <summary>
		/// Toggles one item. When the removed item was the anchor, the anchor moves to the most
		/// recently added remaining selection, or becomes -1 when nothing is left.
		/// </summary>
		private void addOrRemoveSelected(int clickedIndex)
		{
            if (clickedIndex < 0)
                return;

			AttachmentInfo clicked = attachmentInfos[clickedIndex];

            
			if (selectedAttachments.Contains(clicked))
			{
				selectedAttachments.Remove(clicked);

				if (selectionMark == clickedIndex)
				{
					selectionMark = selectedAttachments.Count > 0 ? attachmentInfos.IndexOf(selectedAttachments[selectedAttachments.Count - 1]) : -1; 
				}
			}
			else
			{
				selectedAttachments.Add(clicked);
				selectionMark = clickedIndex;
			}
		}

		/// <summary>
		/// Replaces the selection with the inclusive range between the anchor and the index; an
		/// anchor of -1 counts as 0. The anchor itself stays, so repeated Shift clicks pivot around
		/// it: with the anchor at 2, a Shift click on 5 selects 2..5.
		/// </summary>
		private void setSelectedRange(int attachmentIndex)
		{
			if (attachmentIndex < 0)
				return;

			if (selectionMark == -1)
				selectionMark = 0;

			selectedAttachments.Clear();
			for (int i = Math.Min(attachmentIndex, selectionMark); i <= Math.Max(attachmentIndex, selectionMark); i++)
			{
				selectedAttachments.Add(attachmentInfos[i]);
			}

			focusedAttachment = attachmentInfos[attachmentIndex];
		}

	    /// <summary>
	    /// Puts the selected attachments on the clipboard as one data object. An ExternalException,
	    /// which Clipboard.SetDataObject throws when the clipboard cannot be taken, is ignored so
	    /// the copy simply does nothing.
	    /// </summary>
	    private void copyToClipboard()
		{
			List<Attachment> atts = new List<Attachment>();
			foreach (AttachmentInfo info in selectedAttachments)
			{
				atts.Add(info.Attachment);
			}

			MailAttachmentDataObject dataObject = new MailAttachmentDataObject(atts);
			try
			{
				Clipboard.SetDataObject(dataObject);
			}
			catch (ExternalException)
			{
			}
		}

		/// <summary>
		/// Rebuilds the menu on every open. Open, Save As and Copy appear only with a selection,
		/// and the open label switches to the plural form for more than one item. The whole-mail
		/// entries are always shown.
		/// </summary>
		private void contextMenuStripAttachment_Opening(object sender, CancelEventArgs e)
		{
			contextMenuStripAttachment.SuspendLayout();
			contextMenuStripAttachment.Items.Clear();

			if (selectedAttachments.Count > 0)
			{
				contextMenuStripAttachment.Items.Add(selectedAttachments.Count == 1 ? Controls_base.OpenAttachment : Controls_base.OpenAttachments, null, menuItemOpenAttachments_Click);
				contextMenuStripAttachment.Items.Add(Controls_base.SaveAs, null, menuItemSaveAttachments_Click);
				contextMenuStripAttachment.Items.Add(Controls_base.Copy, null, menuItemCopyAttachments_Click);
				contextMenuStripAttachment.Items.Add("-");
				
			}
			contextMenuStripAttachment.Items.Add(Controls_base.SelectAll, null, menuItemSelectAll_Click);
			contextMenuStripAttachment.Items.Add(Controls_base.SaveAllAttachments, null, menuItemSaveAllAttachments_Click);
			contextMenuStripAttachment.Items.Add(Controls_base.OpenAllAttachments, null, menuItemOpenAllAttachments_Click);
			contextMenuStripAttachment.ResumeLayout();
		}

		private void menuItemOpenAttachments_Click(object sender, EventArgs e)
		{
			List<Attachment> atts = new List<Attachment>();
			foreach (AttachmentInfo info in selectedAttachments)
			{
				atts.Add(info.Attachment);
			}

			CommonOperations.OpenAttachments(atts);
		}

		private void menuItemSaveAttachments_Click(object sender, EventArgs e)
		{
			// One selected item goes through the single-file save; several go through the
			// multi-file save.
			if (selectedAttachments.Count == 1)
				CommonOperations.SaveAttachment(UIUtils.FindMainForm(), selectedAttachments[0].Attachment);
			else
			{
				List<Attachment> atts = new List<Attachment>();
				foreach (AttachmentInfo info in selectedAttachments)
				{
					atts.Add(info.Attachment);
				}

				CommonOperations.SaveAttachments(UIUtils.FindMainForm(), atts);
			}
		}

		private void menuItemCopyAttachments_Click(object sender, EventArgs e)
		{
			copyToClipboard();
		}

		private void menuItemSelectAll_Click(object sender, EventArgs e)
		{
			selectAll();
		}

		/// <summary>
		/// Opens every attachment of the current mail, not just the selection, after a Yes/No
		/// confirmation.
		/// </summary>
		private void menuItemOpenAllAttachments_Click(object sender, EventArgs e)
		{
            DialogResult result = MessageBox.Show(UIUtils.FindMainForm(), Controls_base.AreYouSureYouWantToOpenAllAttachemnts, Controls_base.OpenAllAttachments, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (result == DialogResult.Yes)
				CommonOperations.OpenAttachments(currentMail);
		}

		/// <summary>
		/// Saves every attachment of the current mail, without a confirmation.
		/// </summary>
		private void menuItemSaveAllAttachments_Click(object sender, EventArgs e)
		{
			CommonOperations.SaveAttachments(UIUtils.FindMainForm(), currentMail);
		}

		/// <summary>
		/// Creates the component container that owns the context menu (Dispose disposes it) and
		/// hooks the menu's Opening event to the rebuild handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.contextMenuStripAttachment = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.SuspendLayout();
			// 
			// contextMenuStripAttachment
			// 
			this.contextMenuStripAttachment.Name = "contextMenuStripAttachment";
			this.contextMenuStripAttachment.Size = new System.Drawing.Size(153, 26);
			this.contextMenuStripAttachment.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripAttachment_Opening);
			// 
			// ControlHeaderAtachments
			// 
			this.Name = "ControlHeaderAtachments";
			this.ResumeLayout(false);
		}

        private ContextMenuStrip contextMenuStripAttachment;
        private IContainer components;
	}
}
