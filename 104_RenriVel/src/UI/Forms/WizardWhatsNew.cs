/*
 * Sets up a two-page dialog whose designer layout tags its controls by role: "Caption" and
 * "Detail" labels, "video" picture boxes, and link labels whose string Tag is a URL path. OnLoad
 * walks the wizard's control tree with three recursive finders, styles each group by tag and hooks
 * click handlers. Each link and video icon ends in upenUrl, which appends the clicked path to the
 * branded URL with identifying query values. Fonts are reapplied on every font change. Closing the
 * form may offer a trial choice first.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes;
using RenriVel.Licensing;
using RenriVel.UI.Wizard;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Keys = System.Windows.Forms.Keys;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// This form defines a welcome screen for the user after an update of the application.
    /// </summary>
    public partial class WizardWhatsNew : BorderlessBaseForm
    {
        /// <summary>
        /// Semibold variant of the form font for "Caption" controls; setFonts rebuilds it before
        /// setFontsInControl reads it.
        /// </summary>
        private Font semiboldFont;

        public WizardWhatsNew()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Stops here in the designer, so the runtime resource and branding lookups below never
            // run there.
            if (UIUtils.DesignMode)
                return;
            
            setFonts();

            label_Header.Text = string.Format(Resources.UI.Forms.WelcomeTo, BrandingUtils.BrandName, Program.AppMajorVersion);
            label_ServerRulesGmailDetail.Text = string.Format(Resources.UI.Forms.WhatsNewGmailNotes, BrandingUtils.BrandName);
            label_GmailSyncSignaturesDetail.Text = string.Format(Resources.UI.Forms.WhatsNewGmailSyncSignatures, BrandingUtils.BrandName);

            var scale = ScaleUtils.GetScaleFactor(this);

            // Only link labels with a string Tag are returned, because that Tag is the URL path
            // LinkLabel_LinkClicked opens.
            foreach (var linkLabel in FindLinkLabels(wizard1))
            {
                linkLabel.Text = Resources.UI.Forms.SeeVideo;
                linkLabel.LinkClicked += LinkLabel_LinkClicked;
                linkLabel.Anchor = AnchorStyles.Left;
            }

            // This link gets its own text here; its clicks go to the handler the designer wires,
            // not LinkLabel_LinkClicked.
            linkLabel_MeetingProviders.Text = Resources.UI.Forms.ShowMore;

            var detailLabelMargin = ScaleUtils.Scale(scale, new Padding(3, 3, 3, 5));

            foreach (var label in FindDetailLabels(wizard1))
            {
                label.Margin = detailLabelMargin;
            }

            var videoPictureBoxMargin = ScaleUtils.Scale(scale, new Padding(6, 3, 0, 3));
            var playIconSize = ScaleUtils.Scale(scale, new Size(12, 12));
            // The play image is picked for the scaled size and for whether the form background is
            // dark.
            var playIcon = MultiResImageResources.Play.GetSuitableImageForSize(playIconSize, BackColor.IsDarkColor());

            foreach (var videoPictureBox in FindVideoPictureBoxes(wizard1))
            {
                videoPictureBox.Image = playIcon;
                videoPictureBox.Margin = videoPictureBoxMargin;
                videoPictureBox.Cursor = CommonUIUtils.HandCursor;
                videoPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                videoPictureBox.Anchor = AnchorStyles.Left;
                videoPictureBox.Click += PictureBox_Click;
            }

            pictureBox_MeetingProviders.Image = ImageResources.More.GetSuitableImageForSize(playIconSize, BackColor.IsDarkColor());
            pictureBox_MeetingProviders.Margin = videoPictureBoxMargin;
            pictureBox_MeetingProviders.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox_MeetingProviders.Cursor = CommonUIUtils.HandCursor;
        }

        /// <summary>
        /// Acts as if the link label that directly follows the clicked icon among the parent's
        /// controls was clicked. In flowLayout_MailTracking the order is label, pictureBox1,
        /// detail, pictureBox5, linkLabelEx1, so pictureBox5 at index 3 forwards to index 4, tag
        /// "tracking-pixel". Moving the icon away from its link breaks this.
        /// </summary>
        private void PictureBox_Click(object sender, EventArgs e)
        {
            var pictureBox = sender as Control;

            if (pictureBox?.Parent == null)
                return;

            var index = pictureBox.Parent.Controls.IndexOf(pictureBox);
            // The upper bound makes sure index + 1 exists; a last-placed icon does nothing.
            if (index >= 0 && index < pictureBox.Parent.Controls.Count - 1)
            {
                if (pictureBox.Parent.Controls[index + 1] is LinkLabel linkLabel)
                {
                    LinkLabel_LinkClicked(linkLabel, new LinkLabelLinkClickedEventArgs(linkLabel.Links[0], MouseButtons.Left));
                }
            }
        }

        private void LinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if ((sender as Control)?.Tag is string urlPath)
            {
                upenUrl(urlPath);
            }
        }

        /// <summary>
        /// Walks depth-first in Controls order, yielding a matching control before searching its
        /// children.
        /// </summary>
        private IEnumerable<LinkLabel> FindLinkLabels(Control parentControl)
        {
            foreach (Control ctrl in parentControl.Controls)
            {
                if (ctrl is LinkLabel linkLabel && linkLabel.Tag is string)
                {
                    yield return linkLabel;
                }

                if (ctrl.Controls.Count > 0)
                {
                    foreach (var childLinkLabel in FindLinkLabels(ctrl))
                    {
                        yield return childLinkLabel;
                    }
                }
            }
        }

        /// <summary>
        /// Matches on the exact Tag string "video" set in the designer; the same walk order as
        /// FindLinkLabels applies.
        /// </summary>
        private IEnumerable<PictureBox> FindVideoPictureBoxes(Control parentControl)
        {
            foreach (Control ctrl in parentControl.Controls)
            {
                if (ctrl is PictureBox pictureBox && (ctrl.Tag as string) == "video")
                {
                    yield return pictureBox;
                }

                if (ctrl.Controls.Count > 0)
                {
                    foreach (var picture in FindVideoPictureBoxes(ctrl))
                    {
                        yield return picture;
                    }
                }
            }
        }

        /// <summary>
        /// Matches Tag "Detail"; setThemeForControl relies on the same tag for its colour.
        /// </summary>
        private IEnumerable<Label> FindDetailLabels(Control parentControl)
        {
            foreach (Control ctrl in parentControl.Controls)
            {
                if (ctrl is Label label && (ctrl.Tag as string) == "Detail")
                {
                    yield return label;
                }

                if (ctrl.Controls.Count > 0)
                {
                    foreach (var l in FindDetailLabels(ctrl))
                    {
                        yield return l;
                    }
                }
            }
        }

        private void pictureBox_MeetingProviders_Click(object sender, EventArgs e)
        {
            upenUrl("additional-meeting-providers");
        }

        private void linkLabel_MeetingProviders_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            upenUrl("additional-meeting-providers");
        }

        /// <summary>
        /// Builds WhatsNewUrl/path plus query values for brand, hardware id, version, "mac" or
        /// "win" and the two-letter UI language. For path "threads" on an English Windows UI this
        /// gives .../threads?productname=...&amp;os=win&amp;lang=en. Every value except lang passes
        /// through Uri.EscapeDataString.
        /// </summary>
        private static void upenUrl(string urlPath)
        {
            var productName = RenriVel.Common.UI.Integration.ControlExtensions.IsRunningOnMac(null) ? "mac" : "win";

            UIUtils.OpenFileInDefaultApp($"{BrandingUtils.WhatsNewUrl}/{urlPath}?productname={Uri.EscapeDataString(BrandingUtils.BrandName)}&hwguid={Uri.EscapeDataString(RenriVel.Licensing.LicensingManager.HwGuid)}&version={Uri.EscapeDataString("9.2.2157.0")}&os={Uri.EscapeDataString(productName)}&lang={CultureInfo.CurrentUICulture.TwoLetterISOLanguageName}");
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Reapplies header, subheader and caption fonts so they follow the new base font.
            setFonts();
        }

        protected override void setThemeForControl(Control control, IColorTheme theme)
        {
            base.setThemeForControl(control, theme);

            // Detail labels and the subheader take the theme's Label colour after the base theming
            // has run.
            if ((control.Tag as string) == "Detail")
            {
                control.ForeColor = ThemeManager.Instance.GetActiveTheme(this).Label;
            }

            label_Subheader.ForeColor = ThemeManager.Instance.GetActiveTheme(this).Label;
        }

        private void setFonts()
        {
            label_Header.Font = FontManager.GetCaptionFont(Font);
            // Subheader is 1.1 times the form font, e.g. 9 pt gives 9.9 pt.
            label_Subheader.Font = FontCache.CreateFont(Font.FontFamily, Font.SizeInPoints * 1.1f);

            semiboldFont = FontCache.TryCreateSemiboldFont(Font);
            
            setFontsInControl(tableLayoutPanel_Page1);
            setFontsInControl(tableLayoutPanel_Page2);
        }

        private void setFontsInControl(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                // A Caption control gets the semibold font and its children are not searched; any
                // other control is searched recursively.
                if (control.Tag as string == "Caption")
                {
                    control.AssignFont(semiboldFont);
                }
                else
                {
                    setFontsInControl(control);
                }
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // KeyCode drops modifier bits, so Escape closes the form with or without Shift, Ctrl
            // or Alt.
            var arg = new KeyEventArgs(keyData);

            if (arg.KeyCode == Keys.Escape)
            {
                Close();
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The trial offer is skipped when Windows is shutting down or the program itself is
            // shutting down.
            if (e.CloseReason != CloseReason.WindowsShutDown && !Program.ShuttingDown)
            {
                if (Program.LicensingManager.Source is zaltaVikLicenseSource source && 
                    source.License != null && 
                    source.License.Type == LicenseType.Free)
                {
                    using (var dlg = FormOptionSelect.Create(Resources.UI.Forms.FormTrialTitle,
                            Resources.UI.Forms.FormTrialCaption,
                            Resources.UI.Forms.FormTrialOptionTitle1, Resources.UI.Forms.FormTrialOptionDescription1,
                            MultiResImageResources.Tick, Resources.UI.Forms.FormTrialOptionTitle2,
                            Resources.UI.Forms.FormTrialOptionDescription2, MultiResImageResources.CrossRed, false, false))
                    {
                        dlg.ShowDialog();

                        // Option 0 is the first option passed to Create; it records the request in
                        // settings before asking the license source for a trial.
                        if (dlg.SelectedOption == 0)
                        {
                            Program.Settings.RequestV9Trial = true;
                            Program.LicensingManager.Source.RequestTrial();
                        }
                    }
                }
            }

            // The base handler runs only after any trial dialog has closed.
            base.OnFormClosed(e);
        }
    }
}
