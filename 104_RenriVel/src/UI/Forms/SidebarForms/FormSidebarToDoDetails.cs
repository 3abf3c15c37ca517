/*
 * Sidebar detail window for a to-do item. Assigning Value with a mail item shows the embedded mail
 * detail control and the button row at a fixed size. Assigning a task item hides those controls
 * and builds label/value pairs, which SetText stores in textLines and uses to fit the height.
 * OnLayout splits the area into a caption strip and two columns: labels in textRect1 and values in
 * textRect2. OnPaint draws the caption and pairs only for non-mail items, capping each value at
 * three lines. The Open, Save and Zoom buttons act on the mail item, and each zoom change is
 * written to the settings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using RenriVel;
using RenriVel.Attachments;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.UI.Forms.SidebarForms
{
	public class FormSidebarToDoDetails : FormSidebarDetails
	{
		/// <summary>
		/// Pixel gap after the caption and after each pair; also the leeway allowed when clamping
		/// the label column width.
		/// </summary>
		private const int LINE_SPACING = 10;

		/// <summary>
		/// Holds a MailItem, a TaskItem or another ITodoItem; only the first two change the
		/// controls or drawn text.
		/// </summary>
		private ITodoItem toDoItem;
		/// <summary>
		/// Drawn above the pairs; when null or empty, captionRect has zero size and SetText adds no
		/// caption height.
		/// </summary>
		private string caption;
		private Font captionFont;

		#region Drawing 

		protected Rectangle captionRect;
		
		/// <summary>
		/// Label column, or the whole text area when textLines is null; textRect2 is the value
		/// column and is empty in that case.
		/// </summary>
		protected Rectangle textRect1;
		protected Rectangle textRect2;

		/// <summary>
		/// Null means OnDrawText draws the form's Text instead of pairs.
		/// </summary>
		protected List<KeyValuePair<string, string>> textLines;

		#endregion

        private IContainer components = null;
        private RenriVel.UI.Controls.ControlMessageDetail.ControlMailDetail controlMessageDetail;
        private FlowLayoutPanel flowLayoutPanelMailButtons;
        private RenriVel.UI.Controls.ToolStripLookButton toolStripLookButtonOpen;
        private RenriVel.UI.Controls.ToolStripLookButton toolStripLookButtonSave;
        private RenriVel.UI.Controls.ToolStripLookButton toolStripLookButtonZoomIn;
        private RenriVel.UI.Controls.ToolStripLookButton toolStripLookButtonZoomOut;

		public FormSidebarToDoDetails()
		{
            this.InitializeComponent();

			captionFont = PaintUtils.CreateFont(Font.FontFamily, 9.5f, FontStyle.Bold);
			caption = null;
		}

		public override object Value
		{
			get
			{
				return toDoItem;
			}
			set
			{
				// A value that is not an ITodoItem stores null and skips everything below, so
				// OnPaint then draws nothing of its own.
				toDoItem = value as ITodoItem;

				if (toDoItem != null)
				{
                    MailItem mail = toDoItem as MailItem;
                    TaskItem task = toDoItem as TaskItem;

                    if (mail != null)
                    {
                        // Resizes to 420x318 only when switching from the hidden state, so
                        // consecutive mails keep the current size.
                        if (!controlMessageDetail.Visible)
                        {
                            SuspendLayout();
                            controlMessageDetail.Visible = true;
                            flowLayoutPanelMailButtons.Visible = true;

                            Height = 318;
                            Width = 420;

                            ResumeLayout();
                        }

                        controlMessageDetail.Refresh(mail);
                    }
                    else if (task != null)
                    {
                        controlMessageDetail.Visible = false;
                        flowLayoutPanelMailButtons.Visible = false;

                        // Only the width is fixed here; SetText sets the height from the built
                        // pairs.
                        this.Width = 250;

                        List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
                        if (!String.IsNullOrEmpty(task.Summary))
                            list.Add(new KeyValuePair<string, string>(Resources.UI.Forms.Summary, task.Summary));

                        if (!String.IsNullOrEmpty(task.Location))
                            list.Add(new KeyValuePair<string, string>(Resources.UI.Forms.Location, task.Location));

                        // All-day tasks show no times, and a start or end equal to
                        // DateTime.MinValue is skipped on its own.
                        if (!task.IsAllDay())
                        {
                            if (task.StartLocal != DateTime.MinValue)
                                list.Add(new KeyValuePair<string, string>(Resources.UI.Forms.TimeFrom,  
                                    String.Format("{0} {1}", task.StartLocal.ToShortDateString(), task.StartLocal.ToShortTimeString())));
                                    

                            if (task.EndLocal != DateTime.MinValue)
                                list.Add(new KeyValuePair<string, string>(Resources.UI.Forms.TimeTo, 
                                    String.Format("{0} {1}", task.EndLocal.ToShortDateString(), task.EndLocal.ToShortTimeString())));
                        }

                        if (!String.IsNullOrEmpty(task.Description))
                            list.Add(new KeyValuePair<string, string>(Resources.UI.Forms.Description, task.Description));

						if (task.Attendees != null && task.Attendees.Count > 0)
						{
							StringBuilder sb = new StringBuilder();
							bool isFirst = true;
							foreach (RenriVel.Schedule.Attendee.IAttendee attendee in task.Attendees)
							{
								if (!isFirst)
									sb.Append(", ");

								// Uses the display name if present, else the address without its
								// "mailto:" prefix when the scheme is mailto, else the full
								// original string.
								if (!String.IsNullOrEmpty(attendee.DisplayName))
									sb.Append(attendee.DisplayName);
								else if (attendee.AttendeeAddress.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase))
									sb.Append(attendee.AttendeeAddress.OriginalString.Substring("mailto:".Length));
								else
									sb.Append(attendee.AttendeeAddress.OriginalString);

								isFirst = false;
							}

							list.Add(new KeyValuePair<string, string>(Resources.UI.Forms.Attendees, sb.ToString()));
						}

						if (task.Attachments != null && task.Attachments.Count > 0)
						{
							StringBuilder sb = new StringBuilder();
							bool isFirst = true;
							foreach (RenriVel.Attachments.IAttachment attachment in task.Attachments)
							{
								if (!isFirst)
									sb.Append(", ");

								sb.Append(attachment.Filename);

								isFirst = false;
							}

							list.Add(new KeyValuePair<string, string>(Resources.UI.Forms.Attachments, sb.ToString()));
						}

						SetText(list, true);
					}

					// Recomputes the rectangles for whichever controls are now visible, then
					// forces a repaint.
					PerformLayout();
					Invalidate();
				}
			}
		}

		protected override void setTheme(RenriVel.Common.UI.Themes.IColorTheme theme)
		{
			base.setTheme(theme);

            controlMessageDetail.BackColor = RenriVel.Common.UI.Themes.ThemeManager.Instance.ActiveTheme.BorderLine;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

            // The mail detail control draws mail items, so the custom caption and pairs are
            // painted only for other items.
            if (toDoItem == null || toDoItem is MailItem)
                return;

			OnDrawCaption(e);
			OnDrawText(e);
		}

        private void toolStripLookButtonOpen_ButtonClicked(object sender, EventArgs e)
        {
            MailItem mail = toDoItem as MailItem;
            if (mail != null)
            {
                UI.Mail.CommonOperations.Open(this, null, mail);
            }
		}

        private void toolStripLookButtonSave_ButtonClicked(object sender, EventArgs e)
        {
            MailItem mail = toDoItem as MailItem;
            if (mail != null)
            {
                UI.Mail.CommonOperations.SaveAs(mail);
            }
        }

        private void toolStripLookButtonZoomIn_ButtonClicked(object sender, EventArgs e)
        {
            // Each click changes zoom by 5 and stores the result as the preview zoom setting, so
            // the next opening uses it.
            controlMessageDetail.Zoom += 5;
            Program.Settings.EmailPreviewZoomFactor = controlMessageDetail.Zoom;
        }

        private void toolStripLookButtonZoomOut_ButtonClicked(object sender, EventArgs e)
        {
            controlMessageDetail.Zoom -= 5;
            Program.Settings.EmailPreviewZoomFactor = controlMessageDetail.Zoom;
        }

		private void SetText(List<KeyValuePair<string, string>> lines, bool autoHeight)
		{
			// Stored before PerformLayout so that OnLayout measures the new labels and sizes
			// textRect2, which GetLinesCount divides by.
			textLines = lines;

			PerformLayout();

			int lineCounts = 0;

			if (autoHeight)
			{
				foreach (KeyValuePair<string, string> line in lines)
					lineCounts += Math.Min(3, GetLinesCount(line.Value));

                int captionHeight = !String.IsNullOrEmpty(caption) ? captionFont.Height : 0;

                // Height = caption + lines × font height + pairs × spacing + 8. With no caption, a
                // font height of 13 and pairs of 1 and 3 lines, this gives 0 + 52 + 20 + 8 = 80.
                ClientSize = new System.Drawing.Size(ClientSize.Width, 
                    captionHeight + lineCounts * Font.Height + lines.Count * LINE_SPACING + 8);
			}

			Invalidate();
		}

		private int GetLinesCount(string str) 
		{
            // Estimates wrapped lines from the single-line width. For a 100 px column, 250 px of
            // text gives 250/100+1 = 3 lines, and exactly 100 px gives 2−1 = 1 line.
            int textLength = TextRenderer.MeasureText(str, Font).Width;

            int linesCount = textLength / textRect2.Width + 1;

			if (textLength == textRect2.Width) 
				linesCount--;

			return linesCount;
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);

            // Measured in every case but used only when the caption is non-empty.
            Size captionSize = TextRenderer.MeasureText(caption, captionFont);

            if (!String.IsNullOrEmpty(caption))
            {
                captionRect = new Rectangle(DisplayRectangle.Location,
                    new Size(DisplayRectangle.Right - DisplayRectangle.Left, captionSize.Height + LINE_SPACING));
            }
            else
            {
                captionRect = new Rectangle(DisplayRectangle.Location, Size.Empty);
            }

			if (textLines == null)
			{
                // Without pairs, the label rectangle spans the full width below the caption.
                textRect1 = new Rectangle(DisplayRectangle.Left, captionRect.Bottom, DisplayRectangle.Width, DisplayRectangle.Height - captionRect.Height);
				textRect2 = Rectangle.Empty;
			}
			else
			{
				int maxKeyWidth = 0;

				foreach (KeyValuePair<string, string> line in textLines)
				{
                    int keyWidth = TextRenderer.MeasureText(line.Key, Font).Width;

					maxKeyWidth = Math.Max(maxKeyWidth, keyWidth);
				}

				// The label column is a third of the width unless the widest label exceeds that by
				// at most LINE_SPACING. For a width of 240, labels of 50 or 95 px give 80, while
				// 85 px is kept as 85.
				if (maxKeyWidth <= DisplayRectangle.Width / 3)
					maxKeyWidth = DisplayRectangle.Width / 3;
				else if (maxKeyWidth > DisplayRectangle.Width / 3 + LINE_SPACING)
					maxKeyWidth = DisplayRectangle.Width / 3;

                textRect1 = new Rectangle(DisplayRectangle.Left, captionRect.Bottom, maxKeyWidth, DisplayRectangle.Height - captionRect.Height);
                // The value column takes the remaining width to the right of the labels.
                textRect2 = new Rectangle(textRect1.Right, captionRect.Bottom, DisplayRectangle.Width - textRect1.Width, DisplayRectangle.Height - captionRect.Height);
			}
		}
        
		protected virtual void OnDrawCaption(PaintEventArgs e)
		{
            TextRenderer.DrawText(e.Graphics, caption, captionFont, captionRect, ForeColor, TextFormatFlags.EndEllipsis);
		}

		protected virtual void OnDrawText(PaintEventArgs e)
		{
			if (textLines == null)
			{
                TextRenderer.DrawText(e.Graphics, Text, Font, textRect1, ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak);
			}
			else
			{
				// Local copies shadow the fields, so the per-pair offsets leave the stored layout
				// untouched for the next paint.
				Rectangle textRect1 = this.textRect1;
				Rectangle textRect2 = this.textRect2;
				int yOffset = 0;

				foreach (KeyValuePair<string, string> line in textLines)
				{
					// Each pair starts below the previous value. The label may use the rest of the
					// area, while the value is limited to its capped height, and ellipsis flags
					// truncate any overflow.
					textRect1.Y = textRect2.Y = this.textRect1.Top + yOffset;

					textRect1.Height = this.textRect1.Height - yOffset;
					int height = GetLinesCount(line.Value);
					textRect2.Height = Math.Min(3, height) * Font.Height;

                    TextRenderer.DrawText(e.Graphics, line.Key, Font, textRect1, ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.Right | TextFormatFlags.WordBreak | TextFormatFlags.WordEllipsis);
                    TextRenderer.DrawText(e.Graphics, line.Value, Font, textRect2, ForeColor, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak | TextFormatFlags.WordEllipsis);

					// Advances by the value's height, not the label's, plus the spacing.
					yOffset += textRect2.Height + LINE_SPACING;
				}
			}
		}

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Positions and sizes come from the form's resources through ApplyResources; the four
        /// buttons are connected to the click handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSidebarToDoDetails));
            this.controlMessageDetail = new RenriVel.UI.Controls.ControlMessageDetail.ControlMailDetail();
            this.flowLayoutPanelMailButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.toolStripLookButtonOpen = new RenriVel.UI.Controls.ToolStripLookButton();
            this.toolStripLookButtonSave = new RenriVel.UI.Controls.ToolStripLookButton();
            this.toolStripLookButtonZoomIn = new RenriVel.UI.Controls.ToolStripLookButton();
            this.toolStripLookButtonZoomOut = new RenriVel.UI.Controls.ToolStripLookButton();
            this.flowLayoutPanelMailButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlMessageDetail
            // 
            this.controlMessageDetail.AutoMarkAsRead = false;
            this.controlMessageDetail.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.controlMessageDetail, "controlMessageDetail");
            this.controlMessageDetail.Name = "controlMessageDetail";
            // 
            // flowLayoutPanelMailButtons
            // 
            resources.ApplyResources(this.flowLayoutPanelMailButtons, "flowLayoutPanelMailButtons");
            this.flowLayoutPanelMailButtons.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanelMailButtons.Controls.Add(this.toolStripLookButtonOpen);
            this.flowLayoutPanelMailButtons.Controls.Add(this.toolStripLookButtonSave);
            this.flowLayoutPanelMailButtons.Controls.Add(this.toolStripLookButtonZoomIn);
            this.flowLayoutPanelMailButtons.Controls.Add(this.toolStripLookButtonZoomOut);
            this.flowLayoutPanelMailButtons.Name = "flowLayoutPanelMailButtons";
            // 
            // toolStripLookButtonOpen
            // 
            resources.ApplyResources(this.toolStripLookButtonOpen, "toolStripLookButtonOpen");
            this.toolStripLookButtonOpen.AutoSizing = true;
            this.toolStripLookButtonOpen.BackColor = System.Drawing.Color.Transparent;
            this.toolStripLookButtonOpen.BorderColor = System.Drawing.Color.FromArgb(197, 231, 246);
            this.toolStripLookButtonOpen.CheckedBackColor = System.Drawing.Color.Empty;
            this.toolStripLookButtonOpen.DropDownContextMenu = null;
            this.toolStripLookButtonOpen.Image = global::RenriVel.Properties.Resources.open;
            this.toolStripLookButtonOpen.ImageAlignment = RenriVel.UI.Controls.ToolStripLookButton.Alignment.ImageBeforeText;
            this.toolStripLookButtonOpen.ImageSize = new System.Drawing.Size(16, 16);
            this.toolStripLookButtonOpen.Name = "toolStripLookButtonOpen";
            this.toolStripLookButtonOpen.PressedBackColor = System.Drawing.Color.FromArgb(238, 248, 252);
            this.toolStripLookButtonOpen.SelectedBackColor = System.Drawing.Color.FromArgb(238, 248, 252);
            this.toolStripLookButtonOpen.UseSystemColors = false;
            this.toolStripLookButtonOpen.ButtonClicked += new System.EventHandler(this.toolStripLookButtonOpen_ButtonClicked);
            // 
            // toolStripLookButtonSave
            // 
            resources.ApplyResources(this.toolStripLookButtonSave, "toolStripLookButtonSave");
            this.toolStripLookButtonSave.AutoSizing = true;
            this.toolStripLookButtonSave.BackColor = System.Drawing.Color.Transparent;
            this.toolStripLookButtonSave.BorderColor = System.Drawing.Color.FromArgb(197, 231, 246);
            this.toolStripLookButtonSave.CheckedBackColor = System.Drawing.Color.Empty;
            this.toolStripLookButtonSave.DropDownContextMenu = null;
            this.toolStripLookButtonSave.Image = ((System.Drawing.Image)(resources.GetObject("toolStripLookButtonSave.Image")));
            this.toolStripLookButtonSave.ImageAlignment = RenriVel.UI.Controls.ToolStripLookButton.Alignment.ImageBeforeText;
            this.toolStripLookButtonSave.ImageSize = new System.Drawing.Size(16, 16);
            this.toolStripLookButtonSave.Name = "toolStripLookButtonSave";
            this.toolStripLookButtonSave.PressedBackColor = System.Drawing.Color.FromArgb(238, 248, 252);
            this.toolStripLookButtonSave.SelectedBackColor = System.Drawing.Color.FromArgb(238, 248, 252);
            this.toolStripLookButtonSave.UseSystemColors = false;
            this.toolStripLookButtonSave.ButtonClicked += new System.EventHandler(this.toolStripLookButtonSave_ButtonClicked);
            // 
            // toolStripLookButtonZoomIn
            // 
            resources.ApplyResources(this.toolStripLookButtonZoomIn, "toolStripLookButtonZoomIn");
            this.toolStripLookButtonZoomIn.AutoSizing = true;
            this.toolStripLookButtonZoomIn.BackColor = System.Drawing.Color.Transparent;
            this.toolStripLookButtonZoomIn.BorderColor = System.Drawing.Color.FromArgb(197, 231, 246);
            this.toolStripLookButtonZoomIn.CheckedBackColor = System.Drawing.Color.Empty;
            this.toolStripLookButtonZoomIn.DropDownContextMenu = null;
            this.toolStripLookButtonZoomIn.Image = global::RenriVel.Properties.Resources.zoom_in;
            this.toolStripLookButtonZoomIn.ImageAlignment = RenriVel.UI.Controls.ToolStripLookButton.Alignment.ImageBeforeText;
            this.toolStripLookButtonZoomIn.ImageSize = new System.Drawing.Size(16, 16);
            this.toolStripLookButtonZoomIn.Name = "toolStripLookButtonZoomIn";
            this.toolStripLookButtonZoomIn.PressedBackColor = System.Drawing.Color.FromArgb(238, 248, 252);
            this.toolStripLookButtonZoomIn.SelectedBackColor = System.Drawing.Color.FromArgb(238, 248, 252);
            this.toolStripLookButtonZoomIn.UseSystemColors = false;
            this.toolStripLookButtonZoomIn.ButtonClicked += new System.EventHandler(this.toolStripLookButtonZoomIn_ButtonClicked);
            // 
            // toolStripLookButtonZoomOut
            // 
            resources.ApplyResources(this.toolStripLookButtonZoomOut, "toolStripLookButtonZoomOut");
            this.toolStripLookButtonZoomOut.AutoSizing = true;
            this.toolStripLookButtonZoomOut.BackColor = System.Drawing.Color.Transparent;
            this.toolStripLookButtonZoomOut.BorderColor = System.Drawing.Color.FromArgb(197, 231, 246);
            this.toolStripLookButtonZoomOut.CheckedBackColor = System.Drawing.Color.Empty;
            this.toolStripLookButtonZoomOut.DropDownContextMenu = null;
            this.toolStripLookButtonZoomOut.Image = global::RenriVel.Properties.Resources.zoom_out;
            this.toolStripLookButtonZoomOut.ImageAlignment = RenriVel.UI.Controls.ToolStripLookButton.Alignment.ImageBeforeText;
            this.toolStripLookButtonZoomOut.ImageSize = new System.Drawing.Size(16, 16);
            this.toolStripLookButtonZoomOut.Name = "toolStripLookButtonZoomOut";
            this.toolStripLookButtonZoomOut.PressedBackColor = System.Drawing.Color.FromArgb(238, 248, 252);
            this.toolStripLookButtonZoomOut.SelectedBackColor = System.Drawing.Color.FromArgb(238, 248, 252);
            this.toolStripLookButtonZoomOut.UseSystemColors = false;
            this.toolStripLookButtonZoomOut.ButtonClicked += new System.EventHandler(this.toolStripLookButtonZoomOut_ButtonClicked);
            // 
            // FormSidebarToDoDetails
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanelMailButtons);
            this.Controls.Add(this.controlMessageDetail);
            this.Name = "FormSidebarToDoDetails";
            this.flowLayoutPanelMailButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
	}
}
