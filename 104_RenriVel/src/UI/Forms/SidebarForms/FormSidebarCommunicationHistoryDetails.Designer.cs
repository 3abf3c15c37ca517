namespace RenriVel.UI.Forms.SidebarForms
{
    /// <summary>
    /// History records detail sidebar control. Shows details of a communication history record (mail, IM, Skype chat or call)
    /// </summary>
    public class FormSidebarCommunicationHistoryDetails : FormSidebarDetails
    {
        /// <summary>
        /// Control designer members
        /// </summary>
        private System.ComponentModel.IContainer components;
        private RenriVel.UI.Controls.ToolStripLookButton toolStripLookButtonOpen;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelMailButtons;
        private RenriVel.UI.Controls.ToolStripLookButton toolStripLookButtonSave;
        private RenriVel.UI.Controls.controlMessageDetail controlMessageDetail;
        private RenriVel.UI.Controls.ToolStripLookButton toolStripLookButtonCopy;
        private RenriVel.UI.Controls.ToolStripLookButton toolStripLookButtonZoomIn;
        private RenriVel.UI.Controls.ToolStripLookButton toolStripLookButtonZoomOut;

        private global::RenriVel.Storage.Application.ICommunicationItem historyItem;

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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSidebarCommunicationHistoryDetails));
            this.flowLayoutPanelMailButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.toolStripLookButtonOpen = new RenriVel.UI.Controls.ToolStripLookButton();
            this.toolStripLookButtonSave = new RenriVel.UI.Controls.ToolStripLookButton();
            this.toolStripLookButtonZoomIn = new RenriVel.UI.Controls.ToolStripLookButton();
            this.toolStripLookButtonZoomOut = new RenriVel.UI.Controls.ToolStripLookButton();
            this.controlMessageDetail = new RenriVel.UI.Controls.controlMessageDetail();
            this.toolStripLookButtonCopy = new RenriVel.UI.Controls.ToolStripLookButton();
            this.flowLayoutPanelMailButtons.SuspendLayout();
            this.SuspendLayout();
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
            this.toolStripLookButtonOpen.ToolTipText = null;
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
            this.toolStripLookButtonSave.ToolTipText = null;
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
            this.toolStripLookButtonZoomIn.ToolTipText = null;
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
            this.toolStripLookButtonZoomOut.ToolTipText = null;
            this.toolStripLookButtonZoomOut.UseSystemColors = false;
            this.toolStripLookButtonZoomOut.ButtonClicked += new System.EventHandler(this.toolStripLookButtonZoomOut_ButtonClicked);
            // 
            // controlMessageDetail
            // 
            this.controlMessageDetail.AutoMarkAsRead = false;
            this.controlMessageDetail.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.controlMessageDetail, "controlMessageDetail");
            this.controlMessageDetail.Name = "controlMessageDetail";
            // 
            // toolStripLookButtonCopy
            // 
            resources.ApplyResources(this.toolStripLookButtonCopy, "toolStripLookButtonCopy");
            this.toolStripLookButtonCopy.AutoSizing = true;
            this.toolStripLookButtonCopy.BackColor = System.Drawing.Color.Transparent;
            this.toolStripLookButtonCopy.BorderColor = System.Drawing.Color.FromArgb(197, 231, 246);
            this.toolStripLookButtonCopy.CheckedBackColor = System.Drawing.Color.Empty;
            this.toolStripLookButtonCopy.DropDownContextMenu = null;
            this.toolStripLookButtonCopy.Image = global::RenriVel.Properties.Resources.copy;
            this.toolStripLookButtonCopy.ImageAlignment = RenriVel.UI.Controls.ToolStripLookButton.Alignment.ImageBeforeText;
            this.toolStripLookButtonCopy.ImageSize = new System.Drawing.Size(16, 16);
            this.toolStripLookButtonCopy.Name = "toolStripLookButtonCopy";
            this.toolStripLookButtonCopy.PressedBackColor = System.Drawing.Color.FromArgb(238, 248, 252);
            this.toolStripLookButtonCopy.SelectedBackColor = System.Drawing.Color.FromArgb(238, 248, 252);
            this.toolStripLookButtonCopy.ToolTipText = null;
            this.toolStripLookButtonCopy.UseSystemColors = false;
            this.toolStripLookButtonCopy.ButtonClicked += new System.EventHandler(this.toolStripLookButtonCopy_ButtonClicked);
            // 
            // FormSidebarCommunicationHistoryDetails
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.controlMessageDetail);
            this.Controls.Add(this.flowLayoutPanelMailButtons);
            this.Controls.Add(this.toolStripLookButtonCopy);
            this.Name = "FormSidebarCommunicationHistoryDetails";
            this.flowLayoutPanelMailButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the displayed history record.
        /// </summary>
        public override object Value
        {
            get
            {
                return historyItem;
            }
            set
            {
                historyItem = value as global::RenriVel.Storage.Application.ICommunicationItem;

                if (historyItem != null)
                {
                    if (historyItem is global::RenriVel.Storage.Application.Mail.MailItem)
                    {
                        if (!this.controlMessageDetail.Visible)
                        {
                            this.SuspendLayout();
                            this.controlMessageDetail.Visible = true;
                            this.toolStripLookButtonCopy.Visible = false;
                            this.flowLayoutPanelMailButtons.Visible = true;
                            this.Height = 318;
                            this.ResumeLayout();
                        }

                        this.controlMessageDetail.Refresh((global::RenriVel.Mail.IMail)historyItem);
                    }
                    else if (historyItem is global::RenriVel.Storage.Application.IM.IMMessage ||
                        historyItem is global::RenriVel.UI.History.Provider.Modules.SkypeChatItem)
                    {
                        if (!this.toolStripLookButtonCopy.Visible)
                        {
                            this.SuspendLayout();
                            this.controlMessageDetail.Visible = false;
                            this.toolStripLookButtonCopy.Visible = true;
                            this.flowLayoutPanelMailButtons.Visible = false;
                            this.ResumeLayout();
                        }

                        System.Drawing.Size textSize = System.Windows.Forms.TextRenderer.MeasureText(historyItem.Summary, this.Font,
                            new System.Drawing.Size(this.Width - this.Padding.Left - this.Padding.Right, int.MaxValue),
                            System.Windows.Forms.TextFormatFlags.NoPrefix | System.Windows.Forms.TextFormatFlags.WordBreak);
                        int height = this.Padding.Top + boldFont.Height + 3 + boldFont.Height + textSize.Height +
                            (this.Height - this.toolStripLookButtonCopy.Top) + 10;
                        this.Height = System.Math.Min(400, height);
                    }
                    else if (historyItem is global::RenriVel.UI.History.Provider.Modules.SkypeCallItem)
                    {
                        this.SuspendLayout();
                        this.controlMessageDetail.Visible = false;
                        this.toolStripLookButtonCopy.Visible = false;
                        this.flowLayoutPanelMailButtons.Visible = false;
                        this.Height = 100;
                        this.ResumeLayout();
                    }
                }

                this.PerformLayout();
                this.Invalidate();
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the FormSidebarCommunicationHistoryDetails class.
        /// </summary>
        public FormSidebarCommunicationHistoryDetails()
        {
            InitializeComponent();

            this.controlMessageDetail.Zoom = Program.Settings.EmailPreviewZoomFactor;
        }

        #endregion

        #region Overrides

        protected override void setTheme(RenriVel.Common.UI.Themes.IColorTheme theme)
        {
            base.setTheme(theme);

            this.controlMessageDetail.BackColor = global::RenriVel.Common.UI.Themes.ThemeManager.Instance.ActiveTheme.BorderLine;
        }

        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);

            this.toolStripLookButtonZoomIn.Visible = this.toolStripLookButtonZoomOut.Visible = this.controlMessageDetail.CanZoom;
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);

            if (historyItem == null)
            {
                return;
            }

            System.Windows.Forms.TextFormatFlags headerFlags = System.Windows.Forms.TextFormatFlags.EndEllipsis |
                System.Windows.Forms.TextFormatFlags.NoPrefix | System.Windows.Forms.TextFormatFlags.VerticalCenter;
            System.Windows.Forms.TextFormatFlags textFlags = System.Windows.Forms.TextFormatFlags.EndEllipsis |
                System.Windows.Forms.TextFormatFlags.NoPrefix | System.Windows.Forms.TextFormatFlags.WordBreak;

            if (historyItem is global::RenriVel.Storage.Application.IM.IMMessage ||
                historyItem is global::RenriVel.UI.History.Provider.Modules.SkypeChatItem)
            {
                drawIcons(e);

                System.Drawing.Rectangle headerRect = new System.Drawing.Rectangle(
                    new System.Drawing.Point(this.Padding.Left + 3, this.Padding.Top),
                    new System.Drawing.Size(this.Width - this.Padding.Right - this.Padding.Right, (int)(1.4 * this.Font.Height)));
                int textTop = headerRect.Bottom + 7;
                int textHeight = this.toolStripLookButtonCopy.Top - textTop - (this.toolStripLookButtonCopy.Top - textTop) % this.Font.Height;
                System.Drawing.Rectangle textRect = new System.Drawing.Rectangle(
                    new System.Drawing.Point(this.Padding.Left, textTop),
                    new System.Drawing.Size(this.Width - this.Padding.Right - this.Padding.Right, textHeight));

                System.Windows.Forms.TextRenderer.DrawText(e.Graphics, historyItem.Date.ToLocalTime().ToString(), boldFont, headerRect, this.ForeColor, headerFlags);
                System.Windows.Forms.TextRenderer.DrawText(e.Graphics, historyItem.Summary, this.Font, textRect, this.ForeColor, textFlags);
                return;
            }

            global::RenriVel.UI.History.Provider.Modules.SkypeCallItem callItem = historyItem as global::RenriVel.UI.History.Provider.Modules.SkypeCallItem;

            if (callItem != null)
            {
                drawIcons(e);

                System.Drawing.Rectangle headerRect = new System.Drawing.Rectangle(
                    new System.Drawing.Point(this.Padding.Left + 3, this.Padding.Top),
                    new System.Drawing.Size(this.Width - this.Padding.Right - this.Padding.Right, (int)(1.4 * this.Font.Height)));
                int textTop = headerRect.Bottom + 7;
                System.Drawing.Rectangle textRect = new System.Drawing.Rectangle(
                    new System.Drawing.Point(this.Padding.Left, textTop),
                    new System.Drawing.Size(this.Width - this.Padding.Right - this.Padding.Right, this.Font.Height));

                System.Windows.Forms.TextRenderer.DrawText(e.Graphics, historyItem.Date.ToString(), boldFont, headerRect, this.ForeColor, headerFlags);

                int duration = callItem.Duration;
                int hours = duration / 3600;
                int minutes = duration % 3600 / 60;
                int seconds = duration % 60;
                string durationText = hours > 0
                    ? string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds)
                    : string.Format("{0:00}:{1:00}", minutes, seconds);

                string format = historyItem.IsIncoming
                    ? global::RenriVel.Resources.UI.Controls.ControlSidebar_base.CallFrom
                    : global::RenriVel.Resources.UI.Controls.ControlSidebar_base.CallTo;

                System.Windows.Forms.TextRenderer.DrawText(e.Graphics, string.Format(format, callItem.PartnerDisplayName, durationText),
                    this.Font, textRect, this.ForeColor, textFlags);
            }
        }

        #endregion

        #region Private methods

        private void drawIcons(System.Windows.Forms.PaintEventArgs e)
        {
            System.Drawing.Image icon = historyItem.IsIncoming
                ? global::RenriVel.Properties.Resources.arrow_incoming
                : global::RenriVel.Properties.Resources.arrow_outgoing;

            e.Graphics.DrawImage(icon,
                new System.Drawing.Rectangle(ClientRectangle.Right - ClientPadding.Right - icon.Width, ClientPadding.Top, icon.Width, icon.Height),
                new System.Drawing.Rectangle(0, 0, global::RenriVel.Properties.Resources.arrow_incoming.Width, icon.Height),
                System.Drawing.GraphicsUnit.Pixel);
        }

        private void copyToClipboard()
        {
            if (historyItem != null)
            {
                System.Windows.Forms.Clipboard.SetDataObject(historyItem.Summary, true);
            }
        }

        #endregion

        #region Event handlers

        private void toolStripLookButtonOpen_ButtonClicked(object sender, System.EventArgs e)
        {
            if (historyItem != null)
            {
                global::RenriVel.UI.Mail.CommonOperations.Open(this, null, (global::RenriVel.Storage.Application.Mail.MailItem)historyItem);
            }
        }

        private void toolStripLookButtonSave_ButtonClicked(object sender, System.EventArgs e)
        {
            if (historyItem != null)
            {
                global::RenriVel.UI.Mail.CommonOperations.SaveAs((global::RenriVel.Mail.IMail)(global::RenriVel.Storage.Application.Mail.MailItem)historyItem);
            }
        }

        private void toolStripLookButtonCopy_ButtonClicked(object sender, System.EventArgs e)
        {
            copyToClipboard();
        }

        private void toolStripLookButtonZoomIn_ButtonClicked(object sender, System.EventArgs e)
        {
            this.controlMessageDetail.Zoom += 5;
            Program.Settings.EmailPreviewZoomFactor = this.controlMessageDetail.Zoom;
        }

        private void toolStripLookButtonZoomOut_ButtonClicked(object sender, System.EventArgs e)
        {
            this.controlMessageDetail.Zoom -= 5;
            Program.Settings.EmailPreviewZoomFactor = this.controlMessageDetail.Zoom;
        }

        #endregion
    }
}
