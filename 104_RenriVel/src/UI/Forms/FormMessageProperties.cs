/*
 * Shows a message's properties in a borderless dialog and, for a message stored under an IMAP
 * account with a positive UID, offers a repair tab. The constructor fills the selectable labels
 * from the envelope and, for offline-store items, from folder, account and size, hiding rows that
 * do not apply. The repair click runs the account's repair as a long operation and then closes.
 * setTheme rebuilds the pen that Paint uses to draw the separator above the button row.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using RenriVel.Mail.Classification;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Imap;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application.Mail;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// Represents the form for viewing the mail message properties.
    /// </summary>
    public partial class FormMessageProperties : BorderlessBaseForm
    {
        /// <summary>
        /// Created in setTheme and replaced on each theme change; Paint draws with it, so setTheme
        /// must run before the form first paints.
        /// </summary>
        private Pen darkerLinePen;
        /// <summary>
        /// Set together with mailToRepair only when the message is repairable; repairButton_Click
        /// checks both for null.
        /// </summary>
        private readonly ImapAccount imapAccount;
        private readonly MailItem mailToRepair;

        /// <summary>
        /// The public constructor chains here so the designer controls exist before it fills them.
        /// </summary>
        private FormMessageProperties()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormMessageProperties"/> class.
        /// </summary>
        public FormMessageProperties(RenriVel.Mail.IMail mail)
            : this()
        {
            bool repairable = false;

            // compile data that will be displayed
            this.textSubject     .Text = mail.Envelope.Subject;                 // subject
            this.textFrom        .Text = mail.Envelope.From.Address;                 // sender
            // The envelope date is held in UTC and shown in the local time zone.
            this.textSent        .Text = TimeZoneConvert.ConvertTimeFromUtc(TimeZoneInfo.Local, mail.Envelope.OriginationDate).ToString();
            
            // Only offline-store items carry a received date, folder, account and size; for any
            // other mail the else branch hides those rows.
            if (mail is MailItem item) // Message in offline store.
            {
                this.textReceived    .Text = TimeZoneConvert.ConvertTimeFromUtc(TimeZoneInfo.Local, item.ReceivedDate).ToSafeString(); 
                this.textFolder      .Text = item.Folder.DisplayPath;
                this.textAccount     .Text = AccountUtils.GetLocalizedAccountName(item.Folder.Account.Configuration);
                this.textSize        .Text = BaseTextHelpers.SizeToString(item.Size);

                // Repair needs an IMAP account and a UID above zero; a message with UID 0 stays
                // unrepairable, so the repair tab is removed below.
                if (item.Folder.Account is ImapAccount account
                    && item.TryGetUid(out uint uid)
                    && uid > 0u)
                {
                    this.labelUid.Visible = true;
                    this.textUid.Text    = uid.ToString();
                    this.textUid.Visible = true;

                    // The mod-sequence row appears only inside the UID branch and only for a
                    // positive value.
                    if (item.TryGetModSeq(out long modSeq)
                        && modSeq > 0)
                    {
                        this.labelModSeq.Visible = true;
                        this.textModSeq.Text     = modSeq.ToString();
                        this.textModSeq.Visible  = true;
                    }

                    // The red warning is visible only while the account is not online.
                    this.onlineWarningLabel.Visible = !account.IsOnline;
                    this.mailToRepair               = item;
                    this.imapAccount                = account;
                    repairable                      = true;
                }

                //Mail classification
                if (RenriVel.Program.MailClassificationFeature.Enabled)
                    this.textClassification.Text = item.Classification.GetDisplayName();
                else
                {
                    this.labelClassification.Visible = this.textClassification.Visible = false;
                }
            }
            else
            {
                this.labelReceived.Visible = textReceived.Visible = false;
                this.labelFolder  .Visible = textFolder  .Visible = false;   
                this.labelAccount .Visible = textAccount .Visible = false;
                this.labelSize    .Visible = false;
                this.labelClassification.Visible = this.textClassification.Visible = false;
            }

            // Drops the repair page from the switcher so only the general page remains.
            if (!repairable)
            {
                this.tabSwitcher.RemovePanel(this.tabRepair);
            }

            // The close button is also the form's accept and cancel button, so Enter and Escape
            // both close the dialog.
            ActiveControl = this.buttonClose;
        }
        
        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <inheritdoc/>
        protected override void setTheme(IColorTheme theme)
        {
            base.setTheme(theme);
            darkerLinePen?.Dispose();
            darkerLinePen = new Pen(theme.DarkLine);
        }

        private void FormMessageProperties_Paint(object sender, PaintEventArgs e)
        {
            // Draws a line one pixel above the button panel, across the form's width.
            e.Graphics.DrawLine(darkerLinePen, 1, this.flowLayoutPanelButtons.Top - 1, Width, this.flowLayoutPanelButtons.Top - 1);
        }

        private void repairButton_Click(object sender, EventArgs e)
        {
            if (mailToRepair != null && imapAccount != null)
            {
                try
                {
                    // The form closes only if this call returns; a TargetInvocationException shows
                    // its inner message, or its own message, and leaves the dialog open.
                    Program.LongOperationService.AwaitTaskAsLongOperation(RenriVel.Resources.UI.Forms.RepairingMailOperationCaption, imapAccount.RepairAsync([mailToRepair], true));
                    Close();
                }
                catch (TargetInvocationException ex)
                {
                    Common.UI.MessageBox.Show(this, ex.InnerException?.Message ?? ex.Message, RenriVel.Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
