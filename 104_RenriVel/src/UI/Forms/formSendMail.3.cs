/*
 * Sets up a mail compose window for one response type and handles the @-mention features inside
 * its HTML editor. The private constructor takes the source mail, resolves the sending account and
 * address, and copies categories, classification and notes from the source. It then wires editor
 * events, builds the crypto compose pipeline and assembles the merged toolbar before the first
 * crypto UI refresh. The mention handlers share the balloonManager popup and the currentContacts
 * cache. They keep mentioned addresses in step with the To field.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Dictionaries;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls.DetailControls;
using RenriVel.UI.Controls.Mail;
using RenriVel.UI.Mail;
using RenriVel.UI.Mail.Composing;
using RenriVel.UI.Security;
using RenriVel.UI.Shortcuts;
using RenriVel.Utils;

namespace RenriVel.UI.Forms;

public partial class formSendMail : BorderlessBaseFormWithToolbar, ICategoryGroupEditable, IToolStripEditable,
    IEnvelopeFactory, IComposeWindowEncryptionButtons
{
    /// <summary>
    /// Chains to the parameterless constructor first, so the designer-created controls exist before
    /// any of them is configured here.
    /// </summary>
    private formSendMail(IMail mail, SendResponseType sendResponseType, MailAccount mailAccount, IMail decodedMail,
        MailAddress mailAddress = null) : this()
    {
        // Layout stays suspended until the matching ResumeLayout near the end, so the many control
        // changes below cause one layout pass.
        SuspendLayout();

        originalMail = mail;
        this.sendResponseType = sendResponseType;
        this.decodedMail = decodedMail;

        controlMessageEditor.WritingAssistantIsReply = sendResponseType == SendResponseType.Reply;
        updateWritingAssistantPersonalization();

        menuItem_AI_ReplyWithAI.Visible = false;
        refreshAIButtonSubmenu();
        insertAICommandsIntoEditorContextMenu();

        // May replace mailAccount through the ref parameter and reports the address it infers from
        // the source mail and the settings.
        RenriVel.UI.Mail.Composing.Utils.DetectAccountAndAddress(originalMail, sendResponseType, Program.AccountManager, Program.Settings,
            ref mailAccount, out var detectedMailAddress);

        // An explicitly passed address takes precedence over the detected one.
        var mailAddr = mailAddress ?? detectedMailAddress;
        // Captured before SelectAccount runs, so it holds the strip's previous selection; the
        // auto-BCC step below compares against it.
        var accountToSelect = stripButton_Accounts.SelectedAccount;

        if (mailAccount != null && mailAddr != null)
        {
            // The last argument is true only when forwarding.
            stripButton_Accounts.SelectAccount(mailAccount, mailAddr,
                sendResponseType == SendResponseType.Forward);
        }
        else
        {
            stripButton_Accounts.SelectAccount(null);
        }

        // The strip's actual selection wins when it differs from the requested account, so later
        // steps use what the user sees.
        if (mailAccount != stripButton_Accounts.SelectedAccount)
        {
            mailAccount = stripButton_Accounts.SelectedAccount;
        }

        // Auto-BCC addresses are added only when the account has some and it equals the account
        // that was already selected before this constructor changed the strip.
        if (mailAccount != null && mailAccount.MailConfiguration.AutoBcc.Length > 0 &&
            mailAccount == accountToSelect)
        {
            textBCC.AddMailAddresses(mailAccount.MailConfiguration.AutoBcc, false);
            ShowCcBcc();
        }

        ShortcutManager.ChangeShortcutsForForm(this);

        spellCheckerHandler = new SpellCheckerHandler(SpellCheckerSettings.EmailSettings, this);

        // Stays true until the last statement of the constructor, so code that reads it can tell
        // that setup is still in progress.
        initializing = true;

        stripButton_Accounts.NoAccountText = Resources.UI.Controls_base.NoAccount;

        if (Program.Settings.ShowCCBCCInEditor)
        {
            ShowCcBcc();
        }

        // Categories are carried over only for forwards and drafts; classification and notes below
        // are copied for any MailItem source.
        if (sendResponseType == SendResponseType.Forward ||
            sendResponseType == SendResponseType.Draft)
        {
            if (mail is MailItem mailItem)
            {
                categoriesContainer.CategoryNames.UnionWith(mailItem.CategoryNames);
            }
        }

        if (mail is MailItem { Classification: var classification })
        {
            Classification = classification;
        }

        // Notes are copied only when the item reports notes and the value is non-null.
        if (mail is MailItem { HasNotes: true, Notes: { } notes })
        {
            Note = notes;
        }

        // Yields null when there is no account or the account has no Inbox folder.
        var categoryAccount = mailAccount
            ?.GetSpecialFolder(SpecialFolderType.Inbox)
            ?.Account;

        stripButton_Category.SetSource(categoriesContainer, ItemType.Mail, categoryAccount);

        controlMessageEditor.WebBrowser.ShortcutsEnabled = false;
        controlMessageEditor.InsertFileNeeded += HtmlEditor_InsertFileNeeded;
        controlMessageEditor.PasteNeeded += HtmlEditor_PasteNeeded;
        controlMessageEditor.WebBrowser.Modified += HtmlEditor_Modified;

        controlMessageEditor.WebBrowser.DragEnter += formSendMail_DragEnter;
        controlMessageEditor.WebBrowser.DragDrop += formSendMail_DragDrop;

        refreshAttachments();

        // These settings only turn receipts on; when a setting is off, the menu item keeps its
        // designer default.
        if (Program.Settings.AlwaysRequestReceipt)
        {
            menuItem_Main_Message_ReadReceipt.Checked = true;
        }

        if (Program.Settings.AlwaysRequestDeliveryReceipt)
        {
            menuItem_Main_Message_DeliveryReceipt.Checked = true;
        }

        UpdateDeleteEnabled();

        // Resets the edit statistics, so editing time is measured from now.
        totalOperationsPerformed = 0;
        totalEditTime = TimeSpan.Zero;

        lastEditStart = DateTime.Now;

        insertSignatureItemsIntoEditorContextMenu();
        reloadDropDownButtonSignature();
        reloadDropDownButtonQuickText();

        controlMessageEditor.WebBrowser.CapitalizeFirstLetter = Program.Settings.CapitalizeFirstLetters;
        controlMessageEditor.WebBrowser.AutomaticLists = Program.Settings.AutomaticLists;

        ((RenriVel.UI.Controls.ControlLinkLabel)textTo.ContainedControl).LinkClicked += controlLinkLabelAddCcBcc_LinkClicked;

        SetMessageFormat((MessageFormatType)Program.Settings.NewMailFormat);

        PgpFormat = (PgpFormatType)Program.Settings.PGPFormat;

        // The PGP process is built first because the combined crypto process below takes it
        // together with an S/MIME process.
        pgpComposeProcess = new PgpComposeProcess(this, new PassphraseSourceUIInteraction(this),
            Program.SecurityManager, Program.Settings, Program.PassphraseSource);

        signingEncryptionComposeProcess = new BaseCryptoComposeProcess(pgpComposeProcess,
            new SmimeComposeProcess(new SmimeComposeProcessUIInteraction(this, this),
            Program.SecurityManager),
            this, new CryptoComposeProcessUIInteraction(this, this),
            Program.SecurityManager, Program.CertificateLookupServices);

        tableLayoutPanel.TabIndex = 2;

        // && binds tighter than ||, so the empty-To test applies only to forwards. For example,
        // New or Forward with an empty To puts the header fields first in tab order and hides the
        // browser, while Reply or Draft puts the editor first.
        if (sendResponseType == SendResponseType.Response ||
            sendResponseType == SendResponseType.Redirect ||
            sendResponseType == SendResponseType.New ||
            sendResponseType == SendResponseType.Forward && textTo.Text.Length == 0)
        {
            tableLayoutPanel.TabIndex = 0;
            controlMessageEditor.TabIndex = 1;
            controlMessageEditor.WebBrowser.Visible = false;
        }
        else
        {
            tableLayoutPanel.TabIndex = 1;
            controlMessageEditor.TabIndex = 0;
        }

        // Event subscriptions and toolbar assembly are skipped in design mode.
        if (!UIUtils.DesignMode)
        {
            CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;
            ShortcutManager.ShortcutsChanged += ShortcutManager_ShortcutsChanged;

            UISettingsManager.SettingsChanged += UISettingsManager_SettingsChanged;

            // Every editor toolbar item outside the customize group is re-tagged, so the
            // mail-items loader can skip all editor items through the ignored-group list below.
            foreach (var toolStripItem in controlMessageEditor.Toolbar.Items)
            {
                if (toolStripItem.GroupKey != "customize")
                {
                    toolStripItem.GroupKey = "htmlEditor";
                }
            }

            // Groups are separated by semicolons; the mention group is ignored only when
            // @-mentions are disabled.
            toolStripItemsLoader_MailItems.IgnoredGroups = "customize;htmlEditor";

            if (!Program.Settings.EnableAtMentions)
            {
                toolStripItemsLoader_MailItems.IgnoredGroups += ";addMention";
            }

            // Both toolbars stay suspended while items move, and they are resumed after the
            // loaders run.
            controlMessageEditor.Toolbar.SuspendLayout();
            toolStrip_Dummy.SuspendLayout();

            // AI requires both the branding feature flag and the user setting.
            var aiEnabled = BrandingUtils.Features.HasFlag(ApplicationFeatures.AI) &&
                            Program.Settings.EnableArtificialIntelligence;
            controlMessageEditor.WritingAssistantEnabled = aiEnabled;
            controlMessageEditor.WritingAssistantIsReply = sendResponseType == SendResponseType.Reply;
            updateWritingAssistantPersonalization();

            // The dummy toolbar's item groups are prepended, so group definitions precede the
            // editor's own groups.
            controlMessageEditor.Toolbar.ItemGroups.InsertRange(0, toolStrip_Dummy.ItemGroups);

            // The indexes are absolute positions in a list that already holds the editor's items;
            // the AI button takes index 5 only when AI is enabled.
            controlMessageEditor.Toolbar.Items.Insert(0, stripButton_Attachment);
            controlMessageEditor.Toolbar.Items.Insert(1, stripButton_Important);
            controlMessageEditor.Toolbar.Items.Insert(2, stripButton_Signatures);
            controlMessageEditor.Toolbar.Items.Insert(3, stripButton_QuickTexts);
            controlMessageEditor.Toolbar.Items.Insert(4, stripButton_WatchForReply);

            if (aiEnabled)
            {
                ensureAILanguageMenusLoadedAsync();
                controlMessageEditor.Toolbar.Items.Insert(5, stripButton_AI);
            }

            controlMessageEditor.Toolbar.Items.Insert(6, stripButton_Encrypt);
            controlMessageEditor.Toolbar.Items.Insert(7, stripButton_Sign);
            controlMessageEditor.Toolbar.Items.Insert(8, stripButton_ReceiptRead);
            controlMessageEditor.Toolbar.Items.Insert(9, stripButton_ReceiptDelivery);
            controlMessageEditor.Toolbar.Items.Insert(10, stripButton_ReplyTo);
            controlMessageEditor.Toolbar.Items.Insert(11, stripSeparator_Mail1);

            // These buttons are appended after the editor's own items.
            controlMessageEditor.Toolbar.Items.Add(stripButton_Flag);
            controlMessageEditor.Toolbar.Items.Add(stripButton_Category);

            if (Program.MailClassificationFeature.ReclassificationEnabled)
            {
                controlMessageEditor.Toolbar.Items.Add(stripButton_Classification);
            }

            controlMessageEditor.Toolbar.Items.Add(stripButton_AddNote);
            controlMessageEditor.Toolbar.Items.Add(stripButton_Save);
            controlMessageEditor.Toolbar.Items.Add(stripButton_Spellcheck);
            controlMessageEditor.Toolbar.Items.Add(stripButton_Print);
            controlMessageEditor.Toolbar.Items.Add(stripButton_Format);
            controlMessageEditor.Toolbar.Items.Add(stripButton_Translate);
            controlMessageEditor.Toolbar.Items.Add(stripSeparator_Mail2);

            // Both loaders target the merged toolbar and load only after every item is present.
            toolStripItemsLoader_MailItems.ToolStrip = controlMessageEditor.Toolbar;
            toolStripItemsLoader_EditorItems.ToolStrip = controlMessageEditor.Toolbar;

            toolStripItemsLoader_MailItems.Load();
            toolStripItemsLoader_EditorItems.Load();

            toolStrip_Dummy.ResumeLayout();
            controlMessageEditor.Toolbar.ResumeLayout();

            if (Program.MailClassificationFeature.ReclassificationEnabled)
            {
                stripButton_Classification.Visibility = ToolStripItemVisibility.Show;
                // A null account counts as not Google through the != true comparison; for Google
                // and EWS accounts the button is shown but disabled.
                stripButton_Classification.Enabled =
                    stripButton_Accounts.SelectedAccount?.IsGoogle() != true &&
                    !IsEwsAccount(stripButton_Accounts.SelectedAccount);
            }
            else
            {
                stripButton_Classification.Visibility = ToolStripItemVisibility.Hide;
            }
        }

        UpdateMenuItems(toolStripButton_Menu);

        // The flag is cleared just before the refresh; crypto UI updates are suppressed until
        // then, and this call performs the first one.
        preventCryptoUiUpdate = false;
        UpdateCryptoUI();

        ResumeLayout();

        sendLaterSelectedOption = Program.Settings.SendLaterOptions;

        initializing = false;
    }

    #region "At" Mention Popup Balloon
    /// <summary>
    /// Only mailto links are treated as mentions; other links are left unhandled.
    /// </summary>
    private void WebBrowser_AtMentionMouseEnter(object sender, 
        HtmlEditorControl.HtmlEditorBrowser.AtMentionMouseEventArgs e)
    {
        if (!e.Url.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
            return;

        // Extract full mailbox from URL (NOT DisplayName)
        if (!MailAddress.TryCreate(e.FullAddress ?? string.Empty, out var mail) ||
            mail.Address == MailAddress.Invalid.Address)
        {
            // fallback: parse the mailto URL
            var fallback = new MailtoUriParser(e.Url.Substring(7));
            // Skips the seven characters of "mailto:" and takes the first valid To address, or
            // null when there is none.
            mail = fallback.GetValidToAddresses().FirstOrDefault();
        }

        if (mail == null ||
            mail.Address == MailAddress.Invalid.Address)
            return;

        // Marked as handled only after a usable address was found.
        e.Handled = true;

        // Try to find an existing contact using the full mailbox
        if (!currentContacts.TryGetValue(mail, out var contact))
        {
            // The cache stores the result even when it is null, so a later hover over an unknown
            // address does not search again. Matches with a caption sort first, then those with an
            // avatar, because false sorts before true.
            currentContacts[mail] =
                contact = Program.AccountManager
                        .FindContactByEmailAndDisplayName(mail.Address, mail.Name, true, true)
                        .OrderBy(ci => ci.BaseCaption == null)
                        .ThenBy(ci => ci.Avatar == null)
                        .FirstOrDefault();
        }

        var browser = (HtmlEditorControl.HtmlEditorBrowser)sender;

        // Falls back to the bare address when no contact was found.
        balloonManager.ShowBalloon<ControlSidebarContactDetails>(
            (object?)contact ?? mail,
            browser,
            e.Rect,
            BalloonAlignment.Top,
            mail);
    }

    private void WebBrowser_AtMentionMouseLeave(object sender,
        HtmlEditorControl.HtmlEditorBrowser.AtMentionMouseEventArgs e)
    {
        if (!e.Url.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
            return;

        e.Handled = true;

        var browser = (HtmlEditorControl.HtmlEditorBrowser)sender;

        // e.Rect is in browser client coordinates, so it is converted to screen coordinates to
        // compare it with the balloon's bounds.
        var controlBounds =
            new Rectangle(
                browser.PointToScreen(e.Rect.Location),
                e.Rect.Size);

        // The balloon stays open while it overlaps the mention, so leaving the mention toward the
        // balloon does not close it.
        if (balloonManager.CurrentBalloonBounds.IntersectsWith(controlBounds))
            return;

        balloonManager.HideBalloon();
    }


    private void WebBrowser_AtMentionMouseClick(object sender,
        HtmlEditorControl.HtmlEditorBrowser.AtMentionMouseEventArgs e)
    {
        if (!e.Url.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
            return;

        e.Handled = true;

        balloonManager.HideBalloon();
    }

    private void AtMentionPopupHelper_DefaultSuggestions(object sender,
        MailAtMentionPopupWindowHelper.DefaultSuggestionsEventArgs e)
    {
        // The helper can raise this after the form has begun disposing, when the recipient fields
        // are no longer usable.
        if (IsDisposed || Disposing)
        {
            return;
        }

        // Duplicates across the three fields are not removed here.
        e.Suggestions.AddRange(textTo.GetContactsWithAddresses());
        e.Suggestions.AddRange(textCC.GetContactsWithAddresses());
        e.Suggestions.AddRange(textBCC.GetContactsWithAddresses());

        if (originalMail is MailItem mailItem)
        {
            var obj = mailItem.DataObject;

            // Conversation participants are added only for a real stored item: it has a
            // conversation id, is not a ghost, and has a set account and real repositories.
            if (obj != null &&
                obj.ConversationId != null &&
                !mailItem.IsGhost &&
                mailItem.Folder.Account.IsSet() &&
                mailItem.Folder.ItemRepositories is not DummyItemRepositories)
            {
                var conv = mailItem.Folder.ItemRepositories
                    .MailRepository?
                    .FindConversation(mailItem.DataObject.ConversationId);

                if (conv != null)
                {
                    // Conversation entries carry no contact object, only the address.
                    e.Suggestions.AddRange(
                        conv.Recipients.Select(cp =>
                            new ContactWithAddress(null!, cp.Address))
                    );

                    e.Suggestions.AddRange(
                        conv.Senders.Select(cp =>
                            new ContactWithAddress(null!, cp.Address))
                    );
                }
            }
        }
    }

    /// <summary>
    /// Unlike MentionAdded, this checks the resolved contacts in each field and passes the chosen
    /// contact along.
    /// </summary>
    private void AtMentionPopupHelper_ContactChosen(object sender,
        MailAtMentionPopupWindowHelper.ContactChosenEventArgs e)
    {
        balloonManager.HideBalloon();

        var mail = e.Email;

        var mentions = new List<MailAddress>();
        mentions.AddRange(textTo.GetContactsWithAddresses().Select(cwa => cwa.Address));
        mentions.AddRange(textCC.GetContactsWithAddresses().Select(cwa => cwa.Address));
        mentions.AddRange(textBCC.GetContactsWithAddresses().Select(cwa => cwa.Address));

        // An address already in To, CC or BCC is not added again.
        if (!mentions.Any(a => a.EqualAddress(mail)))
        {
            textTo.AddMention(mail, e.Contact, false);
        }
    }

    /// <summary>
    /// Checks the field text with distribution lists expanded, so an address reached through a list
    /// counts as already present.
    /// </summary>
    private void AtMentionPopupHelper_MentionAdded(object sender, 
        MailAtMentionPopupWindowHelper.MentionAddedEventArgs e)
    {
        balloonManager.HideBalloon();

        var mail = e.Email;

        var toMail = MailAddressCollection.FromDisplay(textTo.GetTextWithExpandedDistributionLists());
        var ccMail = MailAddressCollection.FromDisplay(textCC.GetTextWithExpandedDistributionLists());
        var bccMail = MailAddressCollection.FromDisplay(textBCC.GetTextWithExpandedDistributionLists());

        var mentions = toMail.Concat(ccMail).Concat(bccMail);

        if (!mentions.Any(a => a.EqualAddress(mail)))
        {
            textTo.AddMention(mail, null, true);
        }
    }

    private void AtMentionPopupHelper_MentionRemoved(object sender, 
        MailAtMentionPopupWindowHelper.MentionRemovedEventArgs e)
    {
        balloonManager.HideBalloon();

        // Removal always targets To, even when the address was typed into CC or BCC.
        textTo.RemoveMention(e.Email);
    }

    /// <summary>
    /// Deleting is offered for a message that is stored as a draft.
    /// </summary>
    private void UpdateDeleteEnabled()
    {
        // Enabled when draftMail is set or the window was opened as a draft.
        menuItem_Main_Message_Delete.Enabled = draftMail != null || sendResponseType == SendResponseType.Draft;
    }

    /// <summary>
    /// Shows each menu of the main menu button only while it holds an item that is shown.
    /// </summary>
    private static void UpdateMenuItems(RenriVel.UI.Controls.ToolStripButtons.ControlToolStripButtonMenu menuButton)
    {
        // Only menu items count; a menu with no sub-items keeps its current Available state. For
        // example, a menu holding one hidden item and one separator is hidden, because separators
        // are ignored.
        foreach (var menu in menuButton.DropDownItems.OfType<System.Windows.Forms.ToolStripMenuItem>())
        {
            if (menu.DropDownItems.Count > 0)
                menu.Available = menu.DropDownItems.Cast<System.Windows.Forms.ToolStripItem>().Any(item => item.Available && item is not System.Windows.Forms.ToolStripSeparator);
        }
    }
    #endregion
}
