/*
 * Shows one contact or distribution list: a header with avatar, editable display name and tag bar,
 * and three tab pages for details, communication history and attachment history. Setting Contact
 * stores the item, rebuilds every detail row through refreshContact and regenerates the avatar. It
 * also moves the RefreshItems subscription and the activation from the previous folder's item
 * collection to the new one. Change notifications from that folder then re-run refreshContact or
 * re-assign the contact, while ignoreRefresh mutes them during this control's own attachment save.
 * Detail rows are created at run time and routed by a string key to one of three flow panels, and
 * the history filter menus are read from and written back to Program.Settings.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Abstractions;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Attachments;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI.Controls.ControlPanelSwitcher;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using RenriVel.UI.Contacts;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.UI.Themes;
using RenriVel.HtmlConversion;
using Xilium.CefGlue.WindowsForms;

namespace RenriVel.UI.Controls.Contact
{
    /// <summary>Ovládací prvek pro detailní zobrazení kontaktu.</summary>
    public class ControlContactDetail : UserControl
    {
        /// <summary>
        /// Avatar edge length before scaling. refreshContactAvatar and tableLayout_Caption_Layout
        /// both pass it through ScaleUtils.Scale the same way, so the bitmap and the control that
        /// shows it stay the same size.
        /// </summary>
        private const int AVATAR_SIZE = 60;

        /// <summary>
        /// Unscaled top and bottom margin of 3 pixels for each key and value label. It is scaled
        /// against the control's current factor on every use, so rows created after a DPI change
        /// follow the new factor.
        /// </summary>
        private readonly Padding defaultLabelMargin = new Padding(0, 3, 0, 3);
        /// <summary>
        /// Item currently shown. Null means nothing is shown, and refreshContact then hides the
        /// name, the tab switcher and the avatar.
        /// </summary>
        private RenriVel.Storage.Application.Contact.ContactItem contact;
        /// <summary>
        /// Folder whose ContactItems collection this control is subscribed to and has activated. It
        /// is kept apart from contact.Folder so the setter can undo the subscription on the old
        /// folder after contact has already changed.
        /// </summary>
        private Folder currentContactFolder;
        /// <summary>
        /// Bitmap owned by this control and handed to controlAvatar. refreshContactAvatar releases
        /// the previous one before it creates the replacement.
        /// </summary>
        private Image contactAvatar;

        /// <summary>
        /// Backing field of ShowTagBar. The tag bar is shown only when this is true and a contact
        /// is set.
        /// </summary>
        private bool tagBarVisible = true;
        /// <summary>
        /// Empty-list message taken from the attachment grid, which is then blanked so the grid
        /// does not draw it. Label_Paint and DataGrid_AfterPaint draw this text themselves at a
        /// shared height instead.
        /// </summary>
        private string noItemsText = string.Empty;

        /// <summary>
        /// Set while this control saves attachments itself, so the RefreshItems notifications
        /// caused by that save do not rebuild the view.
        /// </summary>
        private bool ignoreRefresh;
        /// <summary>
        /// Pairs each Load of the notes browser with one LoadEnd; WebBrowser_Notes_LoadEnd flips it
        /// to tell its own loads from other completions.
        /// </summary>
        private bool loadingNotes;

        /// <summary>Získá nebo nastaví kontaktní položku.</summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public RenriVel.Storage.Application.Contact.ContactItem Contact
        {
            get => contact;
            set
            {
                // Assigning the item already shown does nothing. To force a full re-assignment,
                // callers set null first, as ContactItems_RefreshItems does.
                if (!Equals(contact, value))
                {
                    // Items from a smart contact folder get a background-priority header prefetch,
                    // started as a long operation under the loading text.
                    if (value != null && value.Folder.Flags.HasFlag(FolderFlags.SmartContactFolder))
                    {
                        RenriVel.Program.LongOperationService.AwaitTaskAsLongOperation(
                            RenriVel.Resources.UI_base.Loading,
                            async ct =>
                            {
                                // Any prefetch failure, including cancellation, is swallowed and
                                // the task still returns true.
                                try
                                {
                                    await value.Folder.ContactItems.PrefetchAsync(new[] { value }, PrefetchType.ContactHeader,
                                        SynchronizationPriority.Background, ct).ConfigureAwait(false);
                                }
                                catch { }

                                return true;
                            });
                    }
                    // The field is set before the two refresh calls because both of them read it.
                    contact = value;

                    refreshContact();
                    refreshContactAvatar();

                    // The subscription follows the folder, not the item. Switching between two
                    // contacts of the same folder keeps the existing subscription and activation
                    // untouched.
                    Folder newFolder = contact?.Folder;
                    if (newFolder != currentContactFolder)
                    {
                        // The old folder is unhooked and deactivated before the new one is hooked,
                        // so events from it stop reaching this control.
                        if (currentContactFolder != null)
                        {
                            currentContactFolder.ContactItems.RefreshItems -= ContactItems_RefreshItems;
                            currentContactFolder.ContactItems.Deactivate(false);
                        }

                        currentContactFolder = newFolder;
                        if (currentContactFolder != null)
                        {
                            currentContactFolder.ContactItems.RefreshItems += ContactItems_RefreshItems;
                            // This activation pairs with the Deactivate above. Setting Contact to
                            // null, as Dispose does, releases the last folder.
                            currentContactFolder.ContactItems.Activate(false);
                        }
                    }
                }
            }
        }

        /// <summary>Zobrazí ovládací prvky tagů na kontaktu.</summary>
        [DefaultValue(true)]
        public bool ShowTagBar
        {
            get => tagBarVisible;
            set
            {
                // The event is raised only when the value really changes.
                if (tagBarVisible != value)
                {
                    tagBarVisible = value;
                    // Even when switched on, the bar stays hidden without a contact.
                    // refreshContact applies the same rule and additionally checks whether the
                    // account supports categories.
                    controlCategoryClouds.Visible = value && contact != null;
                    TagBarVisibilityChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>Nastane, když se změní viditelnost tag baru.</summary>
        public event EventHandler TagBarVisibilityChanged;

        /// <summary>Nastane, když je změněné jméno kontaktu.</summary>
        public event EventHandler ContactNameChanged;

        /// <summary>
        /// A theme change recolors the add icons, rebuilds the detail rows so new labels receive
        /// theme colors, and recomputes the name font from the theme's header size factor.
        /// </summary>
        private void ThemeManager_ThemeChanged(object sender, EventArgs e)
        {
            setImages();
            refreshContact();
            setLabelFont();
        }

        /// <summary>
        /// Keeps the grid's background equal to its container's, which DataGrid_AfterPaint also
        /// clears to before drawing the empty-list text.
        /// </summary>
        private void controlAttachmentHistory_BackColorChanged(object sender, EventArgs e)
        {
            controlAttachmentHistory.DataGrid.BackColor = controlAttachmentHistory.BackColor;
        }

        /// <summary>
        /// Handles item changes reported by the subscribed folder. All control work is queued
        /// through Marshalling before any control is touched.
        /// </summary>
        private void ContactItems_RefreshItems(object sender, RenriVel.Storage.ItemPropertyChangedEventArgs<RenriVel.Storage.Application.Contact.ContactItem> e)
        {
            if (ignoreRefresh)
                return;

            // A change that touches only categoryNames on exactly this contact just reloads the
            // tag bar. For example, one item with PropertyNames {categoryNames} takes this path,
            // while {categoryNames, name} falls through to the full check below.
            if (e.PropertyNames.Contains("categoryNames") && e.PropertyNames.Count == 1 &&
                e.Items.Count == 1 && e.Items[0].Equals(contact))
            {
                Marshalling.SafeBeginInvoke(this, () =>
                {
                    controlCategoryClouds.Reload();
                });

                return;
            }

            // Other changes trigger a rebuild only when the shared helper treats the property list
            // as relevant.
            if (global::RenriVel.UI.Contacts.BaseCommonOperations.IsRelevantContactChange(e.PropertyNames.ToList()))
            {
                Marshalling.SafeBeginInvokeNoCheck(this, () =>
                {
                    // The match runs on the UI thread against the contact current at that moment.
                    // A notification for a contact that was replaced in the meantime finds nothing
                    // and is ignored.
                    var c = e.Items.FirstOrDefault(i => i.Equals(contact));
                    if (c != null)
                    {
                        if (c.Type == ContactType.Contact)
                        {
                            refreshContact();
                        }
                        else
                        {
                            // For other types, such as a distribution list, the setter is cycled
                            // through null so its equality guard does not skip the re-assignment.
                            // This also unhooks and rehooks the folder and runs the smart-folder
                            // prefetch check again.
                            this.Contact = null;
                            this.Contact = c;
                        }
                    }
                });
            }
        }

        /// <summary>Inicializuje novou instanci třídy <see cref="ControlContactDetail"/>.</summary>
        public ControlContactDetail()
        {
            // The image lists below are assigned after the designer code has created the tab
            // pages.
            InitializeComponent();

            tabContactDetails.ImageList = MultiResImageResources.UserOutline;
            tabCommunicationHistory.ImageList = MultiResImageResources.CommunicationHistory;
            tabAttachmentsHistory.ImageList = MultiResImageResources.AttachmentHistory;

            // Settings, singletons and event hookups are skipped in design mode.
            if (!UIUtils.DesignMode)
            {
                stripButton_AttachmentHistory.ImageList = stripButton_CommunicationHistory.ImageList = MultiResImageResources.Customize;

                // Menu check states are loaded from settings first and then copied into the
                // history controls, so menu and filter start in agreement. The click handlers keep
                // them in agreement afterwards.
                menuItem_CommunicationHistory_ShowIncoming.Checked = Program.Settings.ContactDetailsCommunicationHistoryShowIncoming;
                menuItem_CommunicationHistory_ShowOutgoing.Checked = Program.Settings.ContactDetailsCommunicationHistoryShowOutgoing;
                menuItem_CommunicationHistory_ShowEmails.Checked = Program.Settings.ContactDetailsCommunicationHistoryShowEmails;
                menuItem_CommunicationHistory_ShowIM.Checked = Program.Settings.ContactDetailsCommunicationHistoryShowIM;

                menuItem_AttachmentHistory_ShowIncoming.Checked = Program.Settings.ContactDetailsAttachmentHistoryShowIncoming;
                menuItem_AttachmentHistory_ShowOutgoing.Checked = Program.Settings.ContactDetailsAttachmentHistoryShowOutgoing;
                menuItem_AttachmentHistory_ShowOnlyMyConversations.Checked = Program.Settings.ContactDetailsAttachmentHistoryShowOnlyMyConversations;
                menuItem_AttachmentHistory_ShowWholeDomain.Checked = Program.Settings.ContactDetailsAttachmentHistoryShowWholeDomain;

                controlCommunicationHistory.ShowIncoming = menuItem_CommunicationHistory_ShowIncoming.Checked;
                controlCommunicationHistory.ShowOutgoing = menuItem_CommunicationHistory_ShowOutgoing.Checked;
                controlCommunicationHistory.ShowEmails = menuItem_CommunicationHistory_ShowEmails.Checked;
                controlCommunicationHistory.ShowIM = menuItem_CommunicationHistory_ShowIM.Checked;

                controlAttachmentHistory.ShowIncoming = menuItem_AttachmentHistory_ShowIncoming.Checked;
                controlAttachmentHistory.ShowOutgoing = menuItem_AttachmentHistory_ShowOutgoing.Checked;
                controlAttachmentHistory.ShowOnlyMyConversations = menuItem_AttachmentHistory_ShowOnlyMyConversations.Checked;
                controlAttachmentHistory.ShowWholeDomain = menuItem_AttachmentHistory_ShowWholeDomain.Checked;

                // These static subscriptions are removed in Dispose. The tag-bar setting
                // subscription is added later, in OnLoad.
                UISettingsManager.SettingsChanged += UISettingsManager_SettingsChanged;
                ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
                // Captures the grid's empty-list message and clears it, so only the copy painted
                // by this control appears.
                noItemsText = controlAttachmentHistory.DataGrid.NoItemsText;
                controlAttachmentHistory.DataGrid.NoItemsText = string.Empty;
                controlAttachmentHistory.DataGrid.AfterPaint += DataGrid_AfterPaint;

                // The first fill-docked label inside the communication history control gets a
                // custom painter, so its empty text lines up with the attachment grid's. The loop
                // stops at the first match.
                foreach (Control c in controlCommunicationHistory.Controls)
                {
                    if (c is Label c1 && c.Dock == DockStyle.Fill)
                    {
                        c1.Paint += Label_Paint;
                        break;
                    }
                }

                CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;
                webBrowser_Notes.LoadEnd += WebBrowser_Notes_LoadEnd;
            }
        }
        
        /// <summary>
        /// refreshContact sets loadingNotes before loading, so the matching LoadEnd only clears it.
        /// A LoadEnd that arrives with the flag clear triggers one reload and sets the flag for
        /// that reload. If LoadNotes then issues no Load, for example when the notes are empty, the
        /// flag stays set and the next completion only clears it.
        /// </summary>
        private void WebBrowser_Notes_LoadEnd(object sender, LoadEndEventArgs e)
        {
            if (!loadingNotes)
            {
                loadingNotes = true;
                LoadNotes();
            }
            else
            {
                loadingNotes = false;
            }
        }

        /// <summary>
        /// Shows the contact's HTML comment in the notes browser, or the add-note link when the
        /// comment has no visible text. Without a contact it changes nothing.
        /// </summary>
        private void LoadNotes()
        {
            if (contact == null)
            {
                return;
            }

            // Pokud je to vše prázdno, přidáme "Přidat poznámku".
            bool visible = !HtmlConversion.HtmlConversion.MakePlainTextFromHtml(new[] { contact.Comment.AsMemory() },
                    int.MaxValue, false, false, true)
                .IsNullOrEmptyOrWhitespace();

            // Exactly one of the browser and the add-note panel is visible.
            webBrowser_Notes.Visible = visible;
            flowLayoutPanel_AddNote.Visible = !visible;

            if (visible)
            {
                // Processing order: links are detected, emoticons are optionally replaced at the
                // control's scale factor, and then the default mail stylesheet is written into the
                // fragment.
                string html = BaseTextHelpers.DetectAndReplaceLinks(contact.Comment);

                if (Program.Settings.ReplaceEmoticonsOnRead)
                {
                    html = Program.EmoticonManager.ReplaceEmoticonsInHtmlFragment(html, ScaleUtils.GetScaleFactor(this));
                }

                string cssText = MailCss.GetCssText(MailCssType.FileEmail);

                html = HtmlOperations.HtmlUtils.WriteDefaultStyleToHtml(html, cssText, MailCssProvider.InternalCssId);
                
                // The HTML is loaded with about:blank as the base address, and completion comes
                // back through WebBrowser_Notes_LoadEnd.
                webBrowser_Notes.Load(html, "about:blank");
            }
        }

        /// <summary>Uvolní prostředky používané touto instancí.</summary>
        protected override void Dispose(bool disposing)
        {
            // Setting Contact to null first unhooks and deactivates the current folder through the
            // setter, and clears the view on the way.
            if (disposing)
            {
                Contact = null;

                UISettingsManager.SettingsChanged -= UISettingsManager_SettingsChanged;
                ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
                CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;
                // Pairs with the subscription made in OnLoad.
                CommonSettings.ShowContactTagBarChanged -= CommonSettings_ShowContactTagBarChanged;

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <inheritdoc />
        protected override void OnLoad(EventArgs e)
        {
            // setLabelFont needs a created handle and does nothing without one, so the font and
            // style setup runs here rather than in the constructor.
            base.OnLoad(e);

            if (!UIUtils.DesignMode)
            {
                // The persisted setting is read before subscribing, so the control starts in the
                // saved state.
                ShowTagBar = CommonSettings.ShowContactTagBar;
                CommonSettings.ShowContactTagBarChanged += CommonSettings_ShowContactTagBarChanged;

                setDataGridStyles();
                setImages();
                SetTextBoxBackColor();
                setLabelFont();
            }
        }

        /// <inheritdoc />
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // The name font is derived from the control font, so it is recomputed on every font
            // change.
            setLabelFont();
        }

        /// <inheritdoc />
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // Keeps the name box's background equal to the control's.
            SetTextBoxBackColor();
        }

        /// <inheritdoc />
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            // textBox_Name has theme colors turned off in the designer, so its text color follows
            // the control's directly.
            textBox_Name.ForeColor = base.ForeColor;
        }

        /// <inheritdoc />
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // After DPI scaling, the grid style, the avatar bitmap, the icons and the name font
            // are all rebuilt for the new factor.
            base.ScaleControl(factor, specified);
            setDataGridStyles();
            refreshContactAvatar();
            setImages();
            setLabelFont();
        }

        /// <summary>
        /// Follows the global tag-bar setting whenever another part of the program changes it.
        /// </summary>
        private void CommonSettings_ShowContactTagBarChanged(object sender, EventArgs e)
        {
            ShowTagBar = CommonSettings.ShowContactTagBar;
        }

        private void SetTextBoxBackColor()
        {
            // Normal and disabled backgrounds both match the control, so the name of a read-only
            // contact, shown with Enabled false, keeps the same background.
            textBox_Name.BackColor = textBox_Name.DisabledBackColor = this.BackColor;
        }

        private void CultureChanger_CultureChanged(object sender, EventArgs e)
        {
            // Recaptures whatever empty message the grid holds now and clears it, as the
            // constructor does, then rebuilds the rows so their localized key labels update.
            noItemsText = controlAttachmentHistory.DataGrid.NoItemsText;
            controlAttachmentHistory.DataGrid.NoItemsText = string.Empty;
            refreshContact();
        }

        /// <summary>
        /// Replaces the label's own drawing: it clears the label and draws noItemsText near the
        /// top.
        /// </summary>
        private void Label_Paint(object sender, PaintEventArgs e)
        {
            Label l = (Label)sender;
            e.Graphics.Clear(l.BackColor);

            // Aligns the text across both tabs. The history control that starts lower sets the
            // line, and this one is shifted by the difference. For example, tops of 40 and 52 give
            // 52 - 40 = 12 here and 0 in DataGrid_AfterPaint, so both texts sit at the same
            // height, plus the scaled 8-pixel gap.
            int offset = Math.Max(controlCommunicationHistory.Top, controlAttachmentHistory.Top) -
                         controlCommunicationHistory.Top;

            TextRendererEx.DrawText(e.Graphics, noItemsText, l.Font,
                new Rectangle(0, offset + ScaleUtils.Scale(this, 8), l.Width,
                    l.Font.Height), this.ForeColor,
                TextFormatFlags.WordBreak | TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix |
                TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.NoPadding);
        }

        /// <summary>
        /// Draws the message only when the grid is bound but has no rows. An unbound grid keeps its
        /// normal painting.
        /// </summary>
        private void DataGrid_AfterPaint(object sender, PaintEventArgs e)
        {
            RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid grid = (RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid)sender;
            if (grid.DataSource != null && grid.ItemsCount == 0)
            {
                e.Graphics.Clear(controlAttachmentHistory.BackColor);

                // Same alignment as in Label_Paint, measured from the attachment control's top.
                int offset = Math.Max(controlCommunicationHistory.Top, controlAttachmentHistory.Top) -
                             controlAttachmentHistory.Top;

                TextRendererEx.DrawText(e.Graphics, noItemsText, grid.Font,
                    new Rectangle(0, offset + ScaleUtils.Scale(this, 8), grid.Width,
                        grid.Font.Height), ForeColor,
                    TextFormatFlags.WordBreak | TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix |
                    TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.NoPadding);
            }
        }

        private void setLabelFont()
        {
            // Without a handle this does nothing. OnLoad and the font, scale and theme handlers
            // call it again later.
            if (!IsHandleCreated)
            {
                return;
            }

            IColorTheme colorTheme = ThemeManager.Instance.GetActiveTheme(this);
            // A non-positive factor in the active theme falls back to the default theme's factor.
            float sizeFactor = colorTheme.ItemHeaderFontSizeFactor > 0 ? colorTheme.ItemHeaderFontSizeFactor :
                ((SerializableColorTheme)DefaultColorTheme.Instance).ItemHeaderFontSizeFactor;

            // The factor is a percentage: a 9 pt control font with a factor of 150 gives a 13.5 pt
            // semibold name.
            float size = (Font.SizeInPoints * sizeFactor / 100f);
            textBox_Name.Font = FontCache.TryCreateSemiboldFont(Font.FontFamily.Name, size);
        }

        /// <summary>
        /// Rebuilds the whole visible state from the contact field: header, tag bar, detail,
        /// address and attachment rows, both history owners and the notes. Old rows are removed
        /// before new ones are added, so the method can be called repeatedly.
        /// </summary>
        private void refreshContact()
        {
            // Shared limit on rows in the contact-information panel. For a contact it counts
            // emails, phones and web pages together; for a distribution list it counts members.
            const int MaxContactsShow = 10;

            // Layout of every affected container is suspended up front and resumed at the end, so
            // the many Controls.Add calls lead to a single layout pass.
            SuspendLayout();
            controlCategoryContainer.SuspendLayout();
            tableLayout_Caption.SuspendLayout();

            textBox_Name.Visible = controlPanelTabSwitcher.Visible = controlAvatar.Visible = (contact != null);
            // In read-only folders the name stays visible but cannot be edited.
            textBox_Name.Enabled = contact != null && !contact.Folder.IsReadOnly;

            IContactAccount folderContactAccount = contact?.Folder.Account as IContactAccount;

            // The tag bar is hidden without a contact or when the account reports categories as
            // unsupported; otherwise it follows ShowTagBar.
            if (contact == null || (folderContactAccount != null &&
                                    folderContactAccount.UnsupportedContactFields.HasFlag(UnsupportedFields
                                        .Category)))
            {
                controlCategoryClouds.Visible = false;
            }
            else
            {
                controlCategoryClouds.Visible = ShowTagBar;
            }

            textBox_Name.Text = contact != null ? contact.Caption : string.Empty;
            controlCategoryClouds.CategorizableItem = contact;

            flowLayout_ContactInfo.SuspendLayout();

            List<FlowLayoutPanel> flowPanels = new List<FlowLayoutPanel>
                { flowLayout_ContactDetails, flowLayout_PersonalDetails, flowLayout_WorkDetails };

            foreach (FlowLayoutPanel p in flowPanels)
            {
                p.SuspendLayout();
                // The three section panels are emptied here; their visibility is decided after
                // refilling, from their new row counts.
                p.Controls.ClearAndDispose();
            }

            flowLayout_Addresses.SuspendLayout();
            flowLayout_Addresses.Controls.ClearAndDispose();

            // Both history controls get the new owner on every refresh, including null.
            controlCommunicationHistory.SetOwner(contact, false);
            controlAttachmentHistory.SetOwner(contact);

            // Attachments are cleared first and reloaded only when a contact exists and its
            // account supports them.
            controlAttachments.ClearAttachments();
            if (contact != null)
            {
                if (folderContactAccount != null && folderContactAccount.UnsupportedContactFields.HasFlag(UnsupportedFields
                        .Attachments))
                {
                    flowLayout_AddAttachment.Visible = false;
                    semiboldLabel_Attachments.Visible = false;
                }
                else
                {
                    controlAttachments.LoadAttachments(contact);
                    // The add-attachment link is shown only when the contact has no attachments.
                    flowLayout_AddAttachment.Visible = !controlAttachments.Attachments.Any();
                    semiboldLabel_Attachments.Visible = true;
                }

                if (contact.Type == ContactType.DistributionList)
                {
                    // allMembers counts every member, while the helper is asked for at most
                    // MaxContactsShow rows. A 14-member list shows up to 10 rows and a link for 14
                    // - 10 = 4 more.
                    int allMembers = contact.Members.Count;
                    IEnumerable<DistributionMember> members =
                        global::RenriVel.UI.Contacts.CommonOperations.GetDistributionMembers(contact, MaxContactsShow).ToList();

                    foreach (DistributionMember member in members)
                    {
                        // On a successful parse, the MailAddress becomes the row's Tag, which
                        // contextMenu_Details_Opening recognizes as an email.
                        MailAddress.TryCreate(member.Email, out MailAddress mailAddress);
                        addContactInfo("Emails", member.Email, (sender, e) =>
                        {
                            if (e.Button == MouseButtons.Left)
                            {
                                // The address is created again at click time, from the stored text
                                // and not from the TryCreate result.
                                formSendMail.CreateNew(MailAddress.Create(member.Email)).Show();
                            }
                        }, null, mailAddress);
                    }

                    int remaining = allMembers - MaxContactsShow;
                    if (remaining > 0)
                    {
                        addMoreNumber(flowLayout_ContactDetails, remaining);
                    }
                }
                else
                {
                    // The limit is filled in priority order: emails, then phones, then web pages.
                    // Example: 8 emails, 4 phones and 2 pages make 14 values, which is above the
                    // limit of 10. That gives emailsShow = min(8, 10) = 8, telephonesShow = max(0,
                    // min(4, 10 - 8)) = 2 and webpagesShow = max(0, min(2, 10 - 8 - 2)) = 0, and
                    // the link reports 14 - 10 = 4 more.
                    int allContactValues = contact.Emails.Count + contact.Telephones.Count +
                                           contact.HomePageURLs.Count();

                    // At or under the limit, every value is shown and the clamping branches are
                    // not used.
                    int emailsShow = allContactValues > MaxContactsShow
                        ? Math.Min(contact.Emails.Count, MaxContactsShow)
                        : contact.Emails.Count;

                    int telephonesShow = allContactValues > MaxContactsShow
                        ? Math.Max(0, Math.Min(contact.Telephones.Count, MaxContactsShow - emailsShow))
                        : contact.Telephones.Count;

                    int webpagesShow = allContactValues > MaxContactsShow
                        ? Math.Max(0, Math.Min(contact.HomePageURLs.Count(),
                            MaxContactsShow - emailsShow - telephonesShow))
                        : contact.HomePageURLs.Count();

                    foreach (ContactEmail email in contact.Emails.Take(emailsShow))
                    {
                        // A purpose-based display key is passed, so the localized key text is used
                        // only if that display key is null. getParentFromKey sends these three
                        // keys to the contact panel.
                        addContactInfo("Emails", email.Email.Address,
                            (sender, e) =>
                            {
                                if (e.Button == MouseButtons.Left)
                                {
                                    formSendMail.CreateNew(email.Email).Show();
                                }
                            }, global::RenriVel.UI.Contacts.CommonOperations.GetEmailTypeNameFromPurpose(email.Purpose), email);
                    }

                    foreach (ContactTelephone telephone in contact.Telephones.Take(telephonesShow))
                    {
                        addContactInfo("Telephones", telephone.Telephone,
                            (sender, e) =>
                            {
                                // Blank numbers are ignored. Other numbers are percent-encoded
                                // into a tel: URI, so "+420 123" becomes "tel:%2B420%20123".
                                if (e.Button == MouseButtons.Left && !string.IsNullOrWhiteSpace(telephone.Telephone))
                                {
                                    UIUtils.OpenUrl("tel:" + Uri.EscapeDataString(telephone.Telephone));
                                }
                            }, global::RenriVel.UI.Contacts.CommonOperations.GetPhoneTypeNameFromPurpose(telephone.Purpose), telephone);
                    }

                    foreach (ContactHomepage webPage in contact.HomePageURLs.Take(webpagesShow))
                    {
                        // Web page rows pass no value, so their Tag is the URL string, and the
                        // details context menu cancels itself for them.
                        addContactInfo("HomePageURLs", webPage.Url, (sender, e) =>
                        {
                            if (e.Button == MouseButtons.Left)
                            {
                                string url = webPage.Url;

                                if (!url.StartsWith("http://", StringComparison.CurrentCultureIgnoreCase) &&
                                    !url.StartsWith("https://", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    url = "http://" + url;
                                }

                                UIUtils.OpenUrl(url);
                            }
                        }, global::RenriVel.UI.Contacts.CommonOperations.GetURLTypeNameFromPurpose(webPage.Purpose));
                    }

                    // The link appears only when the three collections together exceed the limit,
                    // with the same subtraction as above.
                    int remaining = allContactValues - MaxContactsShow;
                    if (remaining > 0)
                    {
                        addMoreNumber(flowLayout_ContactDetails, remaining);
                    }

                    // Work and personal fields are added only when non-empty, with no limit. Their
                    // null callbacks make them selectable plain labels without a context menu.
                    if (!contact.Organization.IsNullOrEmpty())
                    {
                        addContactInfo("Organization", contact.Organization, null);
                    }

                    if (!contact.Title.IsNullOrEmpty())
                    {
                        addContactInfo("Title", contact.Title, null);
                    }

                    if (!contact.Department.IsNullOrEmpty())
                    {
                        addContactInfo("Department", contact.Department, null);
                    }

                    if (!contact.Office.IsNullOrEmpty())
                    {
                        addContactInfo("Office", contact.Office, null);
                    }

                    if (!contact.Profession.IsNullOrEmpty())
                    {
                        addContactInfo("Profession", contact.Profession, null);
                    }

                    if (!contact.AssistantsName.IsNullOrEmpty())
                    {
                        addContactInfo("AssistantsName", contact.AssistantsName, null);
                    }

                    if (!contact.AssistantsPhone.IsNullOrEmpty())
                    {
                        addContactInfo("AssistantsPhone", contact.AssistantsPhone, null);
                    }

                    if (!contact.ManagersName.IsNullOrEmpty())
                    {
                        addContactInfo("ManagersName", contact.ManagersName, null);
                    }

                    if (!contact.ManagersPhone.IsNullOrEmpty())
                    {
                        addContactInfo("ManagersPhone", contact.ManagersPhone, null);
                    }

                    if (!contact.Name.NickName.IsNullOrEmpty())
                    {
                        addContactInfo("NickName", contact.Name.NickName, null);
                    }

                    if (!contact.Name.Salutation.IsNullOrEmpty())
                    {
                        addContactInfo("Salutation", contact.Name.Salutation, null);
                    }

                    // DateTime.MinValue marks an unset date.
                    if (contact.Birthday != DateTime.MinValue)
                    {
                        // The age suffix needs a real year and an age above zero. A yearless date,
                        // a null age or an age of zero falls back to FormatDate.
                        if (YearlessDateUtils.HasYear(contact.Birthday) &&
                            RenriVel.Utils.DateTimeUtils.Age(contact.Birthday) is { } age && age > 0)
                        {
                            addContactInfo("Birthday",
                                string.Format(RenriVel.Resources.UI.Controls_base.ContactBirthdayAge,
                                    contact.Birthday.ToLongDateString(), age), null);
                        }
                        else
                        {
                            addContactInfo("Birthday", FormatDate(contact.Birthday), null);
                        }
                    }

                    if (contact.Anniversary != DateTime.MinValue)
                    {
                        // Anniversaries show the year count only above one year, unlike birthdays.
                        // A first anniversary therefore shows just the date.
                        if (YearlessDateUtils.HasYear(contact.Anniversary) &&
                            RenriVel.Utils.DateTimeUtils.Age(contact.Anniversary) is { } years && years > 1)
                        {
                            addContactInfo("Anniversary",
                                string.Format(RenriVel.Resources.UI.Controls_base.ContactAnniversaryYears,
                                    contact.Anniversary.ToLongDateString(), years), null);
                        }
                        else
                        {
                            addContactInfo("Anniversary", FormatDate(contact.Anniversary), null);
                        }
                    }

                    // At most five address blocks are shown. For example, seven addresses show
                    // five blocks and a link for 2 more, which opens the Addresses page of the
                    // contact form.
                    if (contact.Addresses.Count > 5)
                    {
                        foreach (var address in contact.Addresses.Take(5))
                        {
                            addAddress(address);
                        }

                        addMoreAddressNumber(flowLayout_Addresses, contact.Addresses.Count - 5);
                    }
                    else
                    {
                        foreach (var address in contact.Addresses)
                        {
                            addAddress(address);
                        }
                    }
                }

                // The flag is set before LoadNotes, so the LoadEnd from the resulting Load only
                // clears it instead of loading again.
                loadingNotes = true;
                LoadNotes();
            }

            // Each section (the parent table with its heading) is hidden when its flow panel
            // received no rows. The address panel is not in this list and keeps its visibility.
            foreach (FlowLayoutPanel p in flowPanels)
            {
                p.Parent.Visible = p.Controls.Count > 0;
                p.ResumeLayout();
            }

            flowLayout_Addresses.ResumeLayout();
            flowLayout_ContactInfo.ResumeLayout();

            controlCategoryContainer.ResumeLayout();
            tableLayout_Caption.ResumeLayout();
            ResumeLayout();
            // Forces one layout pass now that every container has resumed.
            PerformLayout();
        }

        /// <summary>
        /// Yearless dates use only the month-day pattern; dates with a year use the long date
        /// format.
        /// </summary>
        private static string FormatDate(DateTime date)
        {
            if (!YearlessDateUtils.HasYear(date))
            {
                return date.ToString(DateTimeUtils.CurrentDateTimeFormat.MonthDayPattern);
            }

            return date.ToLongDateString();
        }

        /// <summary>
        /// Recreates the header bitmap from the current contact through
        /// AvatarHelper.GetAvatarWithFallback, which is also called when contact is null.
        /// </summary>
        private void refreshContactAvatar()
        {
            // The previous bitmap belongs to this control and is released before its replacement
            // is created.
            if (contactAvatar != null)
            {
                contactAvatar.Dispose();
            }

            using UIAvatar avatar = AvatarHelper.GetAvatarWithFallback(contact, null, Program.AvatarManager);

            int avatarSize = ScaleUtils.Scale(this, AVATAR_SIZE);

            // The UIAvatar source is disposed by the using declaration when the method returns;
            // only the image it produced is kept.
            contactAvatar = avatar.GetImage(new Size(avatarSize, avatarSize));
            try
            {
                // Reading Width checks that the image is usable. An ArgumentException releases it
                // and leaves the avatar empty.
                _ = contactAvatar.Width;
            }
            catch (ArgumentException)
            {
                // Při rozpracování a odstraňování poškozených obrázků který tudy procházejí.
                contactAvatar.Dispose();
                contactAvatar = null;
            }

            // controlAvatar receives null when the image was rejected above.
            controlAvatar.Avatar = contactAvatar;
        }

        /// <summary>
        /// Sets the avatar control to the same scaled square as the bitmap on every layout of the
        /// caption row.
        /// </summary>
        private void tableLayout_Caption_Layout(object sender, LayoutEventArgs e)
        {
            // Resize avataru jde sem.
            int avatarSize = ScaleUtils.Scale(this, AVATAR_SIZE);
            controlAvatar.Size = new Size(avatarSize, avatarSize);
        }

        private void UISettingsManager_SettingsChanged(object sender, EventArgs e)
        {
            // Display setting changes reapply the grid style.
            setDataGridStyles();
        }

        private void setDataGridStyles()
        {
            UIUtils.SetDataGridStyleFromSettings(controlAttachmentHistory.DataGrid);
        }

        /// <summary>
        /// Adds a link for the given number of extra rows, with a scaled 12-pixel top gap in place
        /// of the usual 3. Clicking it opens the distribution list form or the General page of the
        /// contact form, depending on the type.
        /// </summary>
        private void addMoreNumber(FlowLayoutPanel layout, int number)
        {
            LinkLabelEx link = new LinkLabelEx();
            link.LinkBehavior = LinkBehavior.HoverUnderline;
            link.Text = string.Format(RenriVel.Resources.UI.Controls_base.ShowXmore, number);
            Padding margin = ScaleUtils.Scale(ScaleUtils.GetScaleFactor(this), this.defaultLabelMargin);
            margin = new Padding(margin.Left, ScaleUtils.Scale(this, 12), margin.Right, margin.Bottom);
            link.Margin = margin;
            link.AutoSize = true;
            layout.Controls.Add(link);
            layout.SetFlowBreak(link, true);
            ThemeSetter.SetThemeForControl(link);

            link.LinkClicked += (sender, e) =>
            {
                // contact is read at click time, so the link acts on whatever contact is shown
                // then; refreshContact removes these links with the other rows.
                if (contact.Type == ContactType.DistributionList)
                {
                    FormDistributionList.ShowDistributionListForm(contact, false);
                }
                else
                {
                    formContact.ShowContactForm(contact, page: formContact.UIContactPage.General);
                }
            };
        }

        /// <summary>
        /// The address variant uses the details table's padding as its margin, so it lines up with
        /// the address blocks, which use the same padding.
        /// </summary>
        private void addMoreAddressNumber(FlowLayoutPanel layout, int number)
        {
            LinkLabelEx link = new LinkLabelEx();
            link.LinkBehavior = LinkBehavior.HoverUnderline;
            link.Text = string.Format(RenriVel.Resources.UI.Controls_base.ShowXmoreAddresses, number);
            link.Margin = tableLayout_ContactDetails.Padding;
            layout.Controls.Add(link);
            layout.SetFlowBreak(link, true);
            ThemeSetter.SetThemeForControl(link);

            link.LinkClicked += (sender, e) =>
                formContact.ShowContactForm(contact, page: formContact.UIContactPage.Addresses);
        }

        /// <summary>
        /// Builds one key/value row: a right-aligned key label plus either a link label (when a
        /// callback is given) or a selectable plain label. The row goes into the panel chosen by
        /// key, with a flow break so each row starts on its own line.
        /// </summary>
        private void addContactInfo(string key, string stringValue, LinkLabelLinkClickedEventHandler callback,
            string displayKey = null, object value = null)
        {
            Padding margin = ScaleUtils.Scale(ScaleUtils.GetScaleFactor(this), this.defaultLabelMargin);

            // displayKey overrides the localized key text, and Tag keeps the raw key.
            SingleLineRightAlignedLabel keyLabel = new SingleLineRightAlignedLabel
            {
                Text = displayKey == null ? getLocalizedStringFromKey(key) : displayKey,
                Tag = key,
                AutoSize = true,
                Margin = margin,
                UseMnemonic = false
            };

            Control valueLabel;
            // Only link rows get the details context menu and a Tag value for it to inspect.
            if (callback != null)
            {
                SingleLineLinkLabel linkLabel = new SingleLineLinkLabel
                {
                    Text = stringValue,
                    AutoSize = true,
                    LinkBehavior = LinkBehavior.HoverUnderline,
                    Margin = margin,
                    TextAlign = ContentAlignment.MiddleLeft,
                    ContextMenuStrip = contextMenu_Details,
                    Tag = value ?? stringValue,
                    UseMnemonic = false
                };
                // The callback receives the event arguments, and each caller opens its action only
                // for the left mouse button.
                linkLabel.LinkClicked += callback;

                valueLabel = linkLabel;
            }
            else
            {
                valueLabel = new SelectableLabel
                {
                    Text = stringValue,
                    AutoSize = true,
                    Margin = margin,
                    TextAlign = ContentAlignment.MiddleLeft,
                    UseMnemonic = false
                };
            }

            ThemeSetter.SetThemeForControl(keyLabel);
            ThemeSetter.SetThemeForControl(valueLabel);

            FlowLayoutPanelEx rowLayout = new FlowLayoutPanelEx
            {
                AutoSize = true,
                WrapContents = false,
                Margin = Padding.Empty
            };

            rowLayout.Controls.Add(keyLabel);
            rowLayout.Controls.Add(valueLabel);

            // getParentFromKey returns null for unknown keys, so every key passed here must be one
            // of its listed cases.
            FlowLayoutPanel parent = getParentFromKey(key);
            parent.Controls.Add(rowLayout);
            parent.SetFlowBreak(rowLayout, true);
        }

        /// <summary>
        /// Adds one address block: a semibold heading for the purpose and one row for each
        /// non-empty part. An address with every part empty adds nothing, not even a heading.
        /// </summary>
        private void addAddress(ContactAddress address)
        {
            List<Tuple<string, string>> addressList = new List<Tuple<string, string>>();

            if (!address.Street.IsNullOrEmpty())
            {
                addressList.Add(new Tuple<string, string>(RenriVel.Resources.UI.Forms.Street, address.Street));
            }

            // City and ZIP share one row. When both are present they are joined as "City / ZIP",
            // for example "Brno / 60200"; when only one is present, that value is shown alone.
            if (!address.City.IsNullOrEmpty() || !address.Zip.IsNullOrEmpty())
            {
                string text;
                if (!address.City.IsNullOrEmpty() && !address.Zip.IsNullOrEmpty())
                {
                    text = address.City + " / " + address.Zip;
                }
                else
                {
                    text = !address.City.IsNullOrEmpty() ? address.City : address.Zip;
                }

                addressList.Add(new Tuple<string, string>(RenriVel.Resources.UI.Forms.CityZIP, text));
            }

            if (!address.County.IsNullOrEmpty())
            {
                addressList.Add(new Tuple<string, string>(RenriVel.Resources.UI.Forms.StateCounty, address.County));
            }

            if (!address.Country.IsNullOrEmpty())
            {
                addressList.Add(new Tuple<string, string>(RenriVel.Resources.UI.Forms.Country, address.Country));
            }

            if (!address.GEO.IsNullOrEmpty())
            {
                addressList.Add(new Tuple<string, string>(RenriVel.Resources.UI.Forms.GPS, address.GEO));
            }

            if (addressList.Count > 0)
            {
                Padding margin = ScaleUtils.Scale(ScaleUtils.GetScaleFactor(this), this.defaultLabelMargin);
                FlowLayoutPanelEx rowLayout = new FlowLayoutPanelEx
                {
                    AutoSize = true,
                    Margin = Padding.Empty,
                    Padding = tableLayout_ContactDetails.Padding
                };

                // The heading text is derived from the address purpose by
                // getAddressTypeNameFromPurpose.
                string adrTypeText = getAddressTypeNameFromPurpose(address.Purpose);

                // The heading copies padding and margin from the contact-information heading, so
                // address headings match the section headings.
                SemiboldLabel lblAdrTypeText = new SemiboldLabel
                {
                    Text = adrTypeText,
                    AutoSize = true,
                    Padding = semiboldLabel_ContactInformation.Padding,
                    Margin = semiboldLabel_ContactInformation.Margin
                };

                rowLayout.Controls.Add(lblAdrTypeText);
                rowLayout.SetFlowBreak(lblAdrTypeText, true);

                foreach (Tuple<string, string> item in addressList)
                {
                    FlowLayoutPanelEx rowLayout2 = new FlowLayoutPanelEx
                    {
                        AutoSize = true,
                        WrapContents = false,
                        Margin = Padding.Empty
                    };

                    SingleLineRightAlignedLabel lblAdrTypeText2 = new SingleLineRightAlignedLabel
                    {
                        Text = item.Item1,
                        AutoSize = true,
                        Margin = margin
                    };

                    SelectableLabel lblAdrTypeText3 = new SelectableLabel
                    {
                        Text = item.Item2,
                        AutoSize = true,
                        Margin = margin,
                        TextAlign = ContentAlignment.MiddleLeft
                    };

                    rowLayout2.Controls.Add(lblAdrTypeText2);
                    rowLayout2.Controls.Add(lblAdrTypeText3);

                    ThemeSetter.SetThemeForControl(lblAdrTypeText2);
                    ThemeSetter.SetThemeForControl(lblAdrTypeText3);

                    rowLayout.Controls.Add(rowLayout2);
                    rowLayout.SetFlowBreak(rowLayout2, true);
                }

                flowLayout_Addresses.Controls.Add(rowLayout);
                flowLayout_Addresses.SetFlowBreak(rowLayout, true);
            }
        }

        /// <summary>
        /// Maps a row key to its localized label, and an unknown key gives an empty label. The keys
        /// must stay in step with getParentFromKey and with the calls in refreshContact.
        /// </summary>
        private string getLocalizedStringFromKey(string key)
        {
            switch (key)
            {
                case "Emails":
                    return RenriVel.Resources.UI.Controls_base.Email;
                case "Telephones":
                    return RenriVel.Resources.UI.Controls_base.Phone;
                case "HomePageURLs":
                    return RenriVel.Resources.UI.Controls_base.Webpage;
                case "Organization":
                    return RenriVel.Resources.UI_base.Company;
                case "Title":
                    return RenriVel.Resources.UI_base.JobTitle;
                case "Department":
                    return RenriVel.Resources.UI_base.Department;
                case "Office":
                    return RenriVel.Resources.UI_base.Office;
                case "Profession":
                    return RenriVel.Resources.UI_base.Profession;
                case "AssistantsName":
                    return RenriVel.Resources.UI_base.AssistantsName;
                case "AssistantsPhone":
                    return RenriVel.Resources.UI_base.AssistantsPhone;
                case "ManagersName":
                    return RenriVel.Resources.UI_base.ManagersName;
                case "ManagersPhone":
                    return RenriVel.Resources.UI_base.ManagersPhone;
                case "NickName":
                    return RenriVel.Resources.UI_base.Nickname;
                case "Salutation":
                    return RenriVel.Resources.UI_base.Salutation;
                case "Birthday":
                    return RenriVel.Resources.UI_base.Birthday;
                case "Anniversary":
                    return RenriVel.Resources.UI_base.Anniversary;
            }

            return string.Empty;
        }

        /// <summary>
        /// Chooses the section panel for a row. These three panels form the flowPanels list in
        /// refreshContact, so what is added here decides which sections are shown.
        /// </summary>
        private FlowLayoutPanel getParentFromKey(string key)
        {
            switch (key)
            {
                case "Emails":
                case "Telephones":
                case "HomePageURLs":
                    return flowLayout_ContactDetails;
                case "Office":
                case "Department":
                case "Profession":
                case "Organization":
                case "ManagersName":
                case "Title":
                case "AssistantsName":
                case "AssistantsPhone":
                case "ManagersPhone":
                    return flowLayout_WorkDetails;
                case "Salutation":
                case "NickName":
                case "Birthday":
                case "Anniversary":
                    return flowLayout_PersonalDetails;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Adding a note opens the editor: the Details page of the contact form for contacts, or
        /// the distribution list form with true, where the show-more link passes false.
        /// </summary>
        private void linkLabel_AddNote_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (contact != null && e.Button == MouseButtons.Left)
            {
                if (contact.Type == ContactType.DistributionList)
                {
                    FormDistributionList.ShowDistributionListForm(contact, true);
                }
                else
                {
                    formContact.ShowContactForm(contact, page: formContact.UIContactPage.Details);
                }
            }
        }

        /// <summary>
        /// The add dialog is awaited, the add link's visibility is updated, and the attachments are
        /// then saved to the contact with ignoreRefresh set, so the save's own notifications do not
        /// rebuild the view.
        /// </summary>
        private async void linkLabel_AddAttachment_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (contact != null && e.Button == MouseButtons.Left)
            {
                await controlAttachments.ShowAddDialogAsync(FindForm());
                flowLayout_AddAttachment.Visible = !controlAttachments.Attachments.Any();

                ignoreRefresh = true;
                // The catch takes every exception and shows a warning instead, so the flag is
                // cleared on both paths.
                try
                {
                    controlAttachments.SaveAttachments(contact);
                }
                catch
                {
                    RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.OneOrMoreAttachmentContact,
                        RenriVel.Resources.UI.Forms.AttachmentOpeningFailed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                ignoreRefresh = false;
            }
        }

        /// <summary>
        /// Cuts off everything from the last underscore, then maps WORK and HOME to fixed texts.
        /// Any other value is formatted with underscores turned into spaces and its first letter
        /// raised. For example, "home_2" becomes "home", which matches HOME, and "other_1" becomes
        /// "Other". A purpose without an underscore is used whole.
        /// </summary>
        private string getAddressTypeNameFromPurpose(string purpose)
        {
            int index = purpose.LastIndexOf('_');
            if (index != -1)
            {
                purpose = purpose.Substring(0, index);
            }

            switch (purpose.ToUpper())
            {
                case "WORK":
                    return RenriVel.Resources.UI.Forms.AddressWork2;
                case "HOME":
                    return RenriVel.Resources.UI.Forms.AddressHome2;
                default:
                    return string.Format(RenriVel.Resources.UI.Forms.AddressDefault2,
                        purpose.Replace('_', ' ').FirstLetterUpper());
            }
        }

        /// <summary>
        /// Both icons are built at a scaled 16x16 with Color.Black and the add-note link's color,
        /// and are rebuilt on theme and scale changes.
        /// </summary>
        private void setImages()
        {
            Size size = ScaleUtils.Scale(this, new Size(16, 16));
            Image image = MultiResImageResources.Edit.GetSuitableImageForSizeRecolored(null, size, Color.Black, linkLabel_AddNote.LinkColor);
            pictureBox_AddNote.Image = image;

            image = MultiResImageResources.Attachment.GetSuitableImageForSizeRecolored( null, size, Color.Black, linkLabel_AddNote.LinkColor);
            pictureBox_AddAttachment.Image = image;
        }

        private void contextMenu_Details_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Items are rebuilt on every opening from the Tag of the label that opened the menu.
            // Any other Tag, including a web page URL string or no source control, cancels the
            // menu.
            contextMenu_Details.Items.ClearAndDispose();
            object sourceControlTag = contextMenu_Details.SourceControl?.Tag;

            if (sourceControlTag is MailAddress || sourceControlTag is ContactEmail)
            {
                ContactContextMenuBuilder.AddContextMenuForEmail(this.contextMenu_Details, contact, sourceControlTag);
            }
            else if (sourceControlTag is ContactTelephone)
            {
                // A phone row gets a menu built for that single number.
                ContactContextMenuBuilder contextMenuBuilder = new ContactContextMenuBuilder(this);
                ContactTelephone phone = (ContactTelephone)sourceControlTag;
                int abMenuItemStart = 0;
                contextMenuBuilder.CreatePhoneContextMenu(new List<ContactTelephone> { phone },
                    contextMenu_Details.Items, ref abMenuItemStart, true);
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void contextMenu_Avatar_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Without a contact, readOnly is false and every item stays visible. Otherwise every
            // item except Copy is hidden for read-only folders.
            bool readOnly = contact?.Folder.IsReadOnly == true;
            foreach (System.Windows.Forms.ToolStripItem item in contextMenu_Avatar.Items)
            {
                if (item == menuItem_Avatar_Copy)
                    continue; // Vždycky povoleno

                item.Visible = !readOnly;
            }
        }

        /// <summary>
        /// CheckOnClick toggles the item before Click is raised, so Checked already holds the new
        /// state, which is both saved and applied.
        /// </summary>
        private void menuItem_CommunicationHistory_ShowIncoming_Click(object sender, EventArgs e)
        {
            Program.Settings.ContactDetailsCommunicationHistoryShowIncoming =
                menuItem_CommunicationHistory_ShowIncoming.Checked;
            controlCommunicationHistory.ShowIncoming = menuItem_CommunicationHistory_ShowIncoming.Checked;
        }

        private void menuItem_CommunicationHistory_ShowOutgoing_Click(object sender, EventArgs e)
        {
            Program.Settings.ContactDetailsCommunicationHistoryShowOutgoing =
                menuItem_CommunicationHistory_ShowOutgoing.Checked;
            controlCommunicationHistory.ShowOutgoing = menuItem_CommunicationHistory_ShowOutgoing.Checked;
        }

        private void menuItem_CommunicationHistory_ShowEmails_Click(object sender, EventArgs e)
        {
            Program.Settings.ContactDetailsCommunicationHistoryShowEmails =
                menuItem_CommunicationHistory_ShowEmails.Checked;
            controlCommunicationHistory.ShowEmails = menuItem_CommunicationHistory_ShowEmails.Checked;
        }

        private void menuItem_CommunicationHistory_ShowIM_Click(object sender, EventArgs e)
        {
            Program.Settings.ContactDetailsCommunicationHistoryShowIM = menuItem_CommunicationHistory_ShowIM.Checked;
            controlCommunicationHistory.ShowIM = menuItem_CommunicationHistory_ShowIM.Checked;
        }

        /// <summary>
        /// When the header is not filtered, an empty string clears the filter. FilterChanged and
        /// FilterClear share this logic.
        /// </summary>
        private void searchHeader_CommunicationHistory_FilterChanged(object sender, EventArgs e)
        {
            controlCommunicationHistory.TextFilter = searchHeader_CommunicationHistory.IsFiltered
                ? searchHeader_CommunicationHistory.Text
                : "";
        }

        private void searchHeader_CommunicationHistory_FilterClear(object sender, EventArgs e)
        {
            controlCommunicationHistory.TextFilter = searchHeader_CommunicationHistory.IsFiltered
                ? searchHeader_CommunicationHistory.Text
                : "";
        }

        /// <summary>
        /// Same pattern as the communication history items: the new check state is saved to
        /// settings and then applied to the attachment history.
        /// </summary>
        private void menuItem_AttachmentHistory_ShowIncoming_Click(object sender, EventArgs e)
        {
            Program.Settings.ContactDetailsAttachmentHistoryShowIncoming = menuItem_AttachmentHistory_ShowIncoming.Checked;
            controlAttachmentHistory.ShowIncoming = menuItem_AttachmentHistory_ShowIncoming.Checked;
        }

        private void menuItem_AttachmentHistory_ShowOutgoing_Click(object sender, EventArgs e)
        {
            Program.Settings.ContactDetailsAttachmentHistoryShowOutgoing =
                menuItem_AttachmentHistory_ShowOutgoing.Checked;
            controlAttachmentHistory.ShowOutgoing = menuItem_AttachmentHistory_ShowOutgoing.Checked;
        }

        private void menuItem_AttachmentHistory_ShowOnlyMyConversations_Click(object sender, EventArgs e)
        {
            Program.Settings.ContactDetailsAttachmentHistoryShowOnlyMyConversations =
                menuItem_AttachmentHistory_ShowOnlyMyConversations.Checked;
            controlAttachmentHistory.ShowOnlyMyConversations =
                menuItem_AttachmentHistory_ShowOnlyMyConversations.Checked;
        }

        private void menuItem_AttachmentHistory_ShowWholeDomain_Click(object sender, EventArgs e)
        {
            Program.Settings.ContactDetailsAttachmentHistoryShowWholeDomain =
                menuItem_AttachmentHistory_ShowWholeDomain.Checked;
            controlAttachmentHistory.ShowWholeDomain = menuItem_AttachmentHistory_ShowWholeDomain.Checked;
        }

        /// <summary>
        /// Uses the same filter rule as the communication history header.
        /// </summary>
        private void searchHeader_AttachmentHistory_FilterClear(object sender, EventArgs e)
        {
            controlAttachmentHistory.TextFilter = searchHeader_AttachmentHistory.IsFiltered
                ? searchHeader_AttachmentHistory.Text
                : "";
        }

        private void searchHeader_AttachmentHistory_FilterChanged(object sender, EventArgs e)
        {
            controlAttachmentHistory.TextFilter = searchHeader_AttachmentHistory.IsFiltered
                ? searchHeader_AttachmentHistory.Text
                : "";
        }

        /// <summary>
        /// Hiding the bar from within the bar shows a hint, worded for the platform, on how to
        /// enable it again. It then turns off the global setting and this control's bar.
        /// </summary>
        private void controlCategoryClouds_HideNeeded(object sender, EventArgs e)
        {
            RenriVel.Common.UI.MessageBox.Show(this,
                OperatingSystem.IsMacOS()
                    ? RenriVel.Resources.UI.Controls_base.YouCanEnableTagBarContactMac
                    : RenriVel.Resources.UI.Controls_base.YouCanEnableTagBarContact,
                RenriVel.Resources.UI.Controls_base.TagBar, MessageBoxButtons.OK, MessageBoxIcon.Information);

            CommonSettings.ShowContactTagBar = false;
            // The equality guard in ShowTagBar makes a second assignment that arrives through the
            // setting's change event a no-op.
            ShowTagBar = false;
        }

        /// <summary>
        /// Only when WithDisplayName returns a different instance is the name written, the avatar
        /// regenerated and ContactNameChanged raised.
        /// </summary>
        private void textBox_Name_Leave(object sender, EventArgs e)
        {
            if (contact != null && !contact.Folder.IsReadOnly)
            {
                var name = contact.Name.WithDisplayName(textBox_Name.Text);
                if (!ReferenceEquals(contact.Name, name))
                {
                    contact.Name = name;
                    refreshContactAvatar();

                    ContactNameChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The picked image is read back from controlAvatar, stored on the contact as data, and the
        /// displayed bitmap is then regenerated from the contact.
        /// </summary>
        private void menuItem_Avatar_ChangePicture_Click(object sender, EventArgs e)
        {
            if (contact != null)
            {
                controlAvatar.ChoosePicture();
                contact.Avatar = AvatarHelper.ToData(controlAvatar.Avatar);
                refreshContactAvatar();
            }
        }

        private void menuItem_Avatar_RemovePicture_Click(object sender, EventArgs e)
        {
            if (contact != null)
            {
                // Clears the stored picture; the regenerated avatar then comes from the helper
                // alone.
                contact.Avatar = null;
                refreshContactAvatar();
            }
        }

        /// <summary>
        /// Clipboard errors raised as ExternalException, such as another process holding the
        /// clipboard, are ignored.
        /// </summary>
        private void menuItem_Avatar_Copy_Click(object sender, EventArgs e)
        {
            try
            {
                if (controlAvatar.Avatar is not null)
                {
                    Clipboard.SetImage(controlAvatar.Avatar);
                }
            }
            catch (ExternalException) { }
        }

        /// <summary>
        /// Enter writes the name at once but, unlike Leave, neither regenerates the avatar nor
        /// raises ContactNameChanged.
        /// </summary>
        private void textBox_Name_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && contact != null && !contact.Folder.IsReadOnly)
            {
                contact.Name = contact.Name.WithDisplayName(textBox_Name.Text);
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Owns both context menus created in InitializeComponent and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ControlPanelTabSwitcher controlPanelTabSwitcher;
        private SwitchPanel tabContactDetails;
        private SwitchPanel tabCommunicationHistory;
        private SwitchPanel tabAttachmentsHistory;
        private ControlCategoryClouds controlCategoryClouds;
        private TableLayoutPanelEx tableLayout_ContactDetails;
        private SemiboldLabel semiboldLabel_ContactInformation;
        private FlowLayoutPanelEx flowLayout_ContactDetails;
        private TableLayoutPanelEx tableLayout_CommunicationHistory;
        private ControlToolStripButton stripButton_CommunicationHistory;
        private ToolStripMenuItemEx menuItem_CommunicationHistory_ShowIncoming;
        private ToolStripMenuItemEx menuItem_CommunicationHistory_ShowOutgoing;
        private ToolStripSeparator separator_CommunicationHistory;
        private ToolStripMenuItemEx menuItem_CommunicationHistory_ShowEmails;
        private ToolStripMenuItemEx menuItem_CommunicationHistory_ShowIM;
        private ToolStripMenuItemEx menuItem_AttachmentHistory_ShowIncoming;
        private ToolStripMenuItemEx menuItem_AttachmentHistory_ShowOutgoing;
        private ToolStripSeparator separator_AttachmentHistory;
        private ToolStripMenuItemEx menuItem_AttachmentHistory_ShowOnlyMyConversations;
        private ToolStripMenuItemEx menuItem_AttachmentHistory_ShowWholeDomain;
        private ControlCommunicationHistory controlCommunicationHistory;
        private TableLayoutPanelEx tableLayout_AttachmentHistory;
        private ControlToolStripButton stripButton_AttachmentHistory;
        private ControlAttachmentHistory controlAttachmentHistory;
        private ControlSearchHeaderBase searchHeader_AttachmentHistory;
        private ControlSearchHeaderBase searchHeader_CommunicationHistory;
        private TableLayoutPanelEx tableLayoutPanelNotes;
        private SemiboldLabel semiboldLabel_Notes;
        private FlowLayoutPanelEx flowLayout_ContactInfo;
        private TableLayoutPanelEx tableLayout_WorkDetails;
        private SemiboldLabel semiboldLabel_WorkDetails;
        private FlowLayoutPanelEx flowLayout_WorkDetails;
        private TableLayoutPanelEx tableLayout_PersonalDetails;
        private SemiboldLabel semiboldLabel_PersonalDetails;
        private FlowLayoutPanelEx flowLayout_PersonalDetails;
        private FlowLayoutPanelEx flowLayoutPanel_AddNote;
        private PictureBoxEx pictureBox_AddNote;
        private LinkLabelEx linkLabel_AddNote;
        private FlowLayoutPanelEx flowLayout_Addresses;
        private ContextMenuStripEx contextMenu_Details;
        private ControlCategoryContainer controlCategoryContainer;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textBox_Name;
        private ControlChooseAvatar controlAvatar;
        private TableLayoutPanelEx tableLayout_Caption;
        private ContextMenuStripEx contextMenu_Avatar;
        private ToolStripMenuItemEx menuItem_Avatar_ChangePicture;
        private ToolStripMenuItemEx menuItem_Avatar_RemovePicture;
        private ToolStripSeparator menuItem_Avatar_Separator1;
        private ToolStripMenuItemEx menuItem_Avatar_Copy;
        /// <summary>
        /// Notes browser; its LoadEnd handler is attached in the constructor outside design mode.
        /// </summary>
        private AutoSizedWebBrowser webBrowser_Notes;
        private TableLayoutPanelEx tableLayout_Attachments;
        private SemiboldLabel semiboldLabel_Attachments;
        /// <summary>
        /// Attachment list set to read-only in the designer. Additions go through its add dialog
        /// and SaveAttachments.
        /// </summary>
        private ControlAttachmentsNonMail controlAttachments;
        private FlowLayoutPanelEx flowLayout_AddAttachment;
        private PictureBoxEx pictureBox_AddAttachment;
        private SingleLineLinkLabel linkLabel_AddAttachment;

        /// <summary>
        /// Builds the control tree: the tab switcher with three pages, and the caption container
        /// holding the avatar, the name box and the tag bar. It also wires every click, filter,
        /// menu opening and layout handler used above, and applies per-control resources for layout
        /// and text.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlContactDetail));
            controlPanelTabSwitcher = new ControlPanelTabSwitcher();
            tabContactDetails = new SwitchPanel();
            tableLayout_Attachments = new TableLayoutPanelEx();
            semiboldLabel_Attachments = new SemiboldLabel();
            controlAttachments = new ControlAttachmentsNonMail();
            flowLayout_AddAttachment = new FlowLayoutPanelEx();
            pictureBox_AddAttachment = new PictureBoxEx();
            linkLabel_AddAttachment = new SingleLineLinkLabel();
            tableLayoutPanelNotes = new TableLayoutPanelEx();
            semiboldLabel_Notes = new SemiboldLabel();
            webBrowser_Notes = new AutoSizedWebBrowser();
            flowLayoutPanel_AddNote = new FlowLayoutPanelEx();
            pictureBox_AddNote = new PictureBoxEx();
            linkLabel_AddNote = new LinkLabelEx();
            flowLayout_Addresses = new FlowLayoutPanelEx();
            flowLayout_ContactInfo = new FlowLayoutPanelEx();
            tableLayout_ContactDetails = new TableLayoutPanelEx();
            semiboldLabel_ContactInformation = new SemiboldLabel();
            flowLayout_ContactDetails = new FlowLayoutPanelEx();
            tableLayout_WorkDetails = new TableLayoutPanelEx();
            semiboldLabel_WorkDetails = new SemiboldLabel();
            flowLayout_WorkDetails = new FlowLayoutPanelEx();
            tableLayout_PersonalDetails = new TableLayoutPanelEx();
            semiboldLabel_PersonalDetails = new SemiboldLabel();
            flowLayout_PersonalDetails = new FlowLayoutPanelEx();
            tabCommunicationHistory = new SwitchPanel();
            controlCommunicationHistory = new ControlCommunicationHistory();
            tableLayout_CommunicationHistory = new TableLayoutPanelEx();
            searchHeader_CommunicationHistory = new ControlSearchHeaderBase();
            stripButton_CommunicationHistory = new ControlToolStripButton();
            menuItem_CommunicationHistory_ShowIncoming = new ToolStripMenuItemEx();
            menuItem_CommunicationHistory_ShowOutgoing = new ToolStripMenuItemEx();
            separator_CommunicationHistory = new ToolStripSeparator();
            menuItem_CommunicationHistory_ShowEmails = new ToolStripMenuItemEx();
            menuItem_CommunicationHistory_ShowIM = new ToolStripMenuItemEx();
            tabAttachmentsHistory = new SwitchPanel();
            controlAttachmentHistory = new ControlAttachmentHistory();
            tableLayout_AttachmentHistory = new TableLayoutPanelEx();
            searchHeader_AttachmentHistory = new ControlSearchHeaderBase();
            stripButton_AttachmentHistory = new ControlToolStripButton();
            menuItem_AttachmentHistory_ShowIncoming = new ToolStripMenuItemEx();
            menuItem_AttachmentHistory_ShowOutgoing = new ToolStripMenuItemEx();
            separator_AttachmentHistory = new ToolStripSeparator();
            menuItem_AttachmentHistory_ShowOnlyMyConversations = new ToolStripMenuItemEx();
            menuItem_AttachmentHistory_ShowWholeDomain = new ToolStripMenuItemEx();
            controlCategoryClouds = new ControlCategoryClouds();
            contextMenu_Details = new ContextMenuStripEx(components);
            controlCategoryContainer = new ControlCategoryContainer();
            tableLayout_Caption = new TableLayoutPanelEx();
            controlAvatar = new ControlChooseAvatar();
            contextMenu_Avatar = new ContextMenuStripEx(components);
            menuItem_Avatar_ChangePicture = new ToolStripMenuItemEx();
            menuItem_Avatar_RemovePicture = new ToolStripMenuItemEx();
            menuItem_Avatar_Separator1 = new ToolStripSeparator();
            menuItem_Avatar_Copy = new ToolStripMenuItemEx();
            textBox_Name = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            controlPanelTabSwitcher.SuspendLayout();
            tabContactDetails.SuspendLayout();
            tableLayout_Attachments.SuspendLayout();
            flowLayout_AddAttachment.SuspendLayout();
            tableLayoutPanelNotes.SuspendLayout();
            flowLayoutPanel_AddNote.SuspendLayout();
            flowLayout_ContactInfo.SuspendLayout();
            tableLayout_ContactDetails.SuspendLayout();
            tableLayout_WorkDetails.SuspendLayout();
            tableLayout_PersonalDetails.SuspendLayout();
            tabCommunicationHistory.SuspendLayout();
            tableLayout_CommunicationHistory.SuspendLayout();
            tabAttachmentsHistory.SuspendLayout();
            tableLayout_AttachmentHistory.SuspendLayout();
            controlCategoryContainer.SuspendLayout();
            tableLayout_Caption.SuspendLayout();
            contextMenu_Avatar.SuspendLayout();
            SuspendLayout();
            // 
            // controlPanelTabSwitcher
            // 
            controlPanelTabSwitcher.Controls.Add(tabContactDetails);
            controlPanelTabSwitcher.Controls.Add(tabCommunicationHistory);
            controlPanelTabSwitcher.Controls.Add(tabAttachmentsHistory);
            resources.ApplyResources(controlPanelTabSwitcher, "controlPanelTabSwitcher");
            controlPanelTabSwitcher.FirstTabOffset = 20;
            controlPanelTabSwitcher.Name = "controlPanelTabSwitcher";
            controlPanelTabSwitcher.TabSize = new Size(0, 0);
            controlPanelTabSwitcher.UnderlinedStyleFirstTabOffset = 20;
            // 
            // tabContactDetails
            // 
            tabContactDetails.Controls.Add(tableLayout_Attachments);
            tabContactDetails.Controls.Add(tableLayoutPanelNotes);
            tabContactDetails.Controls.Add(flowLayout_Addresses);
            tabContactDetails.Controls.Add(flowLayout_ContactInfo);
            resources.ApplyResources(tabContactDetails, "tabContactDetails");
            tabContactDetails.Name = "tabContactDetails";
            tabContactDetails.TabStop = true;
            // 
            // tableLayout_Attachments
            // 
            resources.ApplyResources(tableLayout_Attachments, "tableLayout_Attachments");
            tableLayout_Attachments.Controls.Add(semiboldLabel_Attachments, 0, 0);
            tableLayout_Attachments.Controls.Add(controlAttachments, 0, 1);
            tableLayout_Attachments.Controls.Add(flowLayout_AddAttachment, 0, 2);
            tableLayout_Attachments.Name = "tableLayout_Attachments";
            // 
            // semiboldLabel_Attachments
            // 
            semiboldLabel_Attachments.AutoEllipsis = true;
            resources.ApplyResources(semiboldLabel_Attachments, "semiboldLabel_Attachments");
            semiboldLabel_Attachments.Name = "semiboldLabel_Attachments";
            // 
            // controlAttachments
            // 
            resources.ApplyResources(controlAttachments, "controlAttachments");
            controlAttachments.Name = "controlAttachments";
            controlAttachments.ReadOnly = true;
            // 
            // flowLayout_AddAttachment
            // 
            resources.ApplyResources(flowLayout_AddAttachment, "flowLayout_AddAttachment");
            flowLayout_AddAttachment.Controls.Add(pictureBox_AddAttachment);
            flowLayout_AddAttachment.Controls.Add(linkLabel_AddAttachment);
            flowLayout_AddAttachment.Name = "flowLayout_AddAttachment";
            // 
            // pictureBox_AddAttachment
            // 
            pictureBox_AddAttachment.ImageAlign = ContentAlignment.TopLeft;
            resources.ApplyResources(pictureBox_AddAttachment, "pictureBox_AddAttachment");
            pictureBox_AddAttachment.Name = "pictureBox_AddAttachment";
            // 
            // linkLabel_AddAttachment
            // 
            resources.ApplyResources(linkLabel_AddAttachment, "linkLabel_AddAttachment");
            linkLabel_AddAttachment.Name = "linkLabel_AddAttachment";
            linkLabel_AddAttachment.TabStop = true;
            linkLabel_AddAttachment.LinkClicked += linkLabel_AddAttachment_LinkClicked;
            // 
            // tableLayoutPanelNotes
            // 
            resources.ApplyResources(tableLayoutPanelNotes, "tableLayoutPanelNotes");
            tableLayoutPanelNotes.Controls.Add(semiboldLabel_Notes, 0, 0);
            tableLayoutPanelNotes.Controls.Add(webBrowser_Notes, 0, 1);
            tableLayoutPanelNotes.Controls.Add(flowLayoutPanel_AddNote, 0, 2);
            tableLayoutPanelNotes.Name = "tableLayoutPanelNotes";
            // 
            // semiboldLabel_Notes
            // 
            semiboldLabel_Notes.AutoEllipsis = true;
            resources.ApplyResources(semiboldLabel_Notes, "semiboldLabel_Notes");
            semiboldLabel_Notes.Name = "semiboldLabel_Notes";
            // 
            // webBrowser_Notes
            // 
            resources.ApplyResources(webBrowser_Notes, "webBrowser_Notes");
            webBrowser_Notes.Name = "webBrowser_Notes";
            webBrowser_Notes.ChangeColorsWhenDark = true;
            // 
            // flowLayoutPanel_AddNote
            // 
            resources.ApplyResources(flowLayoutPanel_AddNote, "flowLayoutPanel_AddNote");
            flowLayoutPanel_AddNote.Controls.Add(pictureBox_AddNote);
            flowLayoutPanel_AddNote.Controls.Add(linkLabel_AddNote);
            flowLayoutPanel_AddNote.Name = "flowLayoutPanel_AddNote";
            // 
            // pictureBox_AddNote
            // 
            pictureBox_AddNote.ImageAlign = ContentAlignment.TopLeft;
            resources.ApplyResources(pictureBox_AddNote, "pictureBox_AddNote");
            pictureBox_AddNote.Name = "pictureBox_AddNote";
            // 
            // linkLabel_AddNote
            // 
            resources.ApplyResources(linkLabel_AddNote, "linkLabel_AddNote");
            linkLabel_AddNote.Name = "linkLabel_AddNote";
            linkLabel_AddNote.TabStop = true;
            linkLabel_AddNote.LinkClicked += linkLabel_AddNote_LinkClicked;
            // 
            // flowLayout_Addresses
            // 
            resources.ApplyResources(flowLayout_Addresses, "flowLayout_Addresses");
            flowLayout_Addresses.Name = "flowLayout_Addresses";
            // 
            // flowLayout_ContactInfo
            // 
            resources.ApplyResources(flowLayout_ContactInfo, "flowLayout_ContactInfo");
            flowLayout_ContactInfo.Controls.Add(tableLayout_ContactDetails);
            flowLayout_ContactInfo.Controls.Add(tableLayout_WorkDetails);
            flowLayout_ContactInfo.Controls.Add(tableLayout_PersonalDetails);
            flowLayout_ContactInfo.Name = "flowLayout_ContactInfo";
            // 
            // tableLayout_ContactDetails
            // 
            resources.ApplyResources(tableLayout_ContactDetails, "tableLayout_ContactDetails");
            tableLayout_ContactDetails.Controls.Add(semiboldLabel_ContactInformation, 0, 0);
            tableLayout_ContactDetails.Controls.Add(flowLayout_ContactDetails, 0, 1);
            tableLayout_ContactDetails.Name = "tableLayout_ContactDetails";
            // 
            // semiboldLabel_ContactInformation
            // 
            semiboldLabel_ContactInformation.AutoEllipsis = true;
            resources.ApplyResources(semiboldLabel_ContactInformation, "semiboldLabel_ContactInformation");
            semiboldLabel_ContactInformation.Name = "semiboldLabel_ContactInformation";
            // 
            // flowLayout_ContactDetails
            // 
            resources.ApplyResources(flowLayout_ContactDetails, "flowLayout_ContactDetails");
            flowLayout_ContactDetails.Name = "flowLayout_ContactDetails";
            // 
            // tableLayout_WorkDetails
            // 
            resources.ApplyResources(tableLayout_WorkDetails, "tableLayout_WorkDetails");
            tableLayout_WorkDetails.Controls.Add(semiboldLabel_WorkDetails, 0, 0);
            tableLayout_WorkDetails.Controls.Add(flowLayout_WorkDetails, 0, 1);
            tableLayout_WorkDetails.Name = "tableLayout_WorkDetails";
            // 
            // semiboldLabel_WorkDetails
            // 
            semiboldLabel_WorkDetails.AutoEllipsis = true;
            resources.ApplyResources(semiboldLabel_WorkDetails, "semiboldLabel_WorkDetails");
            semiboldLabel_WorkDetails.Name = "semiboldLabel_WorkDetails";
            // 
            // flowLayout_WorkDetails
            // 
            resources.ApplyResources(flowLayout_WorkDetails, "flowLayout_WorkDetails");
            flowLayout_WorkDetails.Name = "flowLayout_WorkDetails";
            // 
            // tableLayout_PersonalDetails
            // 
            resources.ApplyResources(tableLayout_PersonalDetails, "tableLayout_PersonalDetails");
            tableLayout_PersonalDetails.Controls.Add(semiboldLabel_PersonalDetails, 0, 0);
            tableLayout_PersonalDetails.Controls.Add(flowLayout_PersonalDetails, 0, 1);
            tableLayout_PersonalDetails.Name = "tableLayout_PersonalDetails";
            // 
            // semiboldLabel_PersonalDetails
            // 
            semiboldLabel_PersonalDetails.AutoEllipsis = true;
            resources.ApplyResources(semiboldLabel_PersonalDetails, "semiboldLabel_PersonalDetails");
            semiboldLabel_PersonalDetails.Name = "semiboldLabel_PersonalDetails";
            // 
            // flowLayout_PersonalDetails
            // 
            resources.ApplyResources(flowLayout_PersonalDetails, "flowLayout_PersonalDetails");
            flowLayout_PersonalDetails.Name = "flowLayout_PersonalDetails";
            // 
            // tabCommunicationHistory
            // 
            tabCommunicationHistory.Controls.Add(controlCommunicationHistory);
            tabCommunicationHistory.Controls.Add(tableLayout_CommunicationHistory);
            resources.ApplyResources(tabCommunicationHistory, "tabCommunicationHistory");
            tabCommunicationHistory.Name = "tabCommunicationHistory";
            tabCommunicationHistory.TabStop = true;
            // 
            // controlCommunicationHistory
            // 
            resources.ApplyResources(controlCommunicationHistory, "controlCommunicationHistory");
            controlCommunicationHistory.Name = "controlCommunicationHistory";
            controlCommunicationHistory.UseCanonicalSearch = true;
            // 
            // tableLayout_CommunicationHistory
            // 
            resources.ApplyResources(tableLayout_CommunicationHistory, "tableLayout_CommunicationHistory");
            tableLayout_CommunicationHistory.Controls.Add(searchHeader_CommunicationHistory, 0, 0);
            tableLayout_CommunicationHistory.Controls.Add(stripButton_CommunicationHistory, 1, 0);
            tableLayout_CommunicationHistory.Name = "tableLayout_CommunicationHistory";
            // 
            // searchHeader_CommunicationHistory
            // 
            resources.ApplyResources(searchHeader_CommunicationHistory, "searchHeader_CommunicationHistory");
            searchHeader_CommunicationHistory.Name = "searchHeader_CommunicationHistory";
            searchHeader_CommunicationHistory.StoreHistory = false;
            searchHeader_CommunicationHistory.FilterChanged += searchHeader_CommunicationHistory_FilterChanged;
            searchHeader_CommunicationHistory.FilterClear += searchHeader_CommunicationHistory_FilterClear;
            // 
            // stripButton_CommunicationHistory
            // 
            resources.ApplyResources(stripButton_CommunicationHistory, "stripButton_CommunicationHistory");
            stripButton_CommunicationHistory.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_CommunicationHistory_ShowIncoming, menuItem_CommunicationHistory_ShowOutgoing, separator_CommunicationHistory, menuItem_CommunicationHistory_ShowEmails, menuItem_CommunicationHistory_ShowIM });
            stripButton_CommunicationHistory.DropDownSplit = false;
            stripButton_CommunicationHistory.Name = "stripButton_CommunicationHistory";
            stripButton_CommunicationHistory.Style = ButtonDisplayStyle.Image;
            // 
            // menuItem_CommunicationHistory_ShowIncoming
            // 
            menuItem_CommunicationHistory_ShowIncoming.CheckOnClick = true;
            menuItem_CommunicationHistory_ShowIncoming.Name = "menuItem_CommunicationHistory_ShowIncoming";
            resources.ApplyResources(menuItem_CommunicationHistory_ShowIncoming, "menuItem_CommunicationHistory_ShowIncoming");
            menuItem_CommunicationHistory_ShowIncoming.Click += menuItem_CommunicationHistory_ShowIncoming_Click;
            // 
            // menuItem_CommunicationHistory_ShowOutgoing
            // 
            menuItem_CommunicationHistory_ShowOutgoing.CheckOnClick = true;
            menuItem_CommunicationHistory_ShowOutgoing.Name = "menuItem_CommunicationHistory_ShowOutgoing";
            resources.ApplyResources(menuItem_CommunicationHistory_ShowOutgoing, "menuItem_CommunicationHistory_ShowOutgoing");
            menuItem_CommunicationHistory_ShowOutgoing.Click += menuItem_CommunicationHistory_ShowOutgoing_Click;
            // 
            // separator_CommunicationHistory
            // 
            separator_CommunicationHistory.Name = "separator_CommunicationHistory";
            resources.ApplyResources(separator_CommunicationHistory, "separator_CommunicationHistory");
            // 
            // menuItem_CommunicationHistory_ShowEmails
            // 
            menuItem_CommunicationHistory_ShowEmails.CheckOnClick = true;
            menuItem_CommunicationHistory_ShowEmails.Name = "menuItem_CommunicationHistory_ShowEmails";
            resources.ApplyResources(menuItem_CommunicationHistory_ShowEmails, "menuItem_CommunicationHistory_ShowEmails");
            menuItem_CommunicationHistory_ShowEmails.Click += menuItem_CommunicationHistory_ShowEmails_Click;
            // 
            // menuItem_CommunicationHistory_ShowIM
            // 
            menuItem_CommunicationHistory_ShowIM.CheckOnClick = true;
            menuItem_CommunicationHistory_ShowIM.Name = "menuItem_CommunicationHistory_ShowIM";
            resources.ApplyResources(menuItem_CommunicationHistory_ShowIM, "menuItem_CommunicationHistory_ShowIM");
            menuItem_CommunicationHistory_ShowIM.Click += menuItem_CommunicationHistory_ShowIM_Click;
            // 
            // tabAttachmentsHistory
            // 
            tabAttachmentsHistory.Controls.Add(controlAttachmentHistory);
            tabAttachmentsHistory.Controls.Add(tableLayout_AttachmentHistory);
            resources.ApplyResources(tabAttachmentsHistory, "tabAttachmentsHistory");
            tabAttachmentsHistory.Name = "tabAttachmentsHistory";
            tabAttachmentsHistory.TabStop = true;
            // 
            // controlAttachmentHistory
            // 
            resources.ApplyResources(controlAttachmentHistory, "controlAttachmentHistory");
            controlAttachmentHistory.Multiline = false;
            controlAttachmentHistory.Name = "controlAttachmentHistory";
            controlAttachmentHistory.SortOrder = SortOrder.None;
            controlAttachmentHistory.UseCanonicalSearch = true;
            controlAttachmentHistory.BackColorChanged += controlAttachmentHistory_BackColorChanged;
            // 
            // tableLayout_AttachmentHistory
            // 
            resources.ApplyResources(tableLayout_AttachmentHistory, "tableLayout_AttachmentHistory");
            tableLayout_AttachmentHistory.Controls.Add(searchHeader_AttachmentHistory, 0, 0);
            tableLayout_AttachmentHistory.Controls.Add(stripButton_AttachmentHistory, 1, 0);
            tableLayout_AttachmentHistory.Name = "tableLayout_AttachmentHistory";
            // 
            // searchHeader_AttachmentHistory
            // 
            searchHeader_AttachmentHistory.AllowSuggestions = false;
            resources.ApplyResources(searchHeader_AttachmentHistory, "searchHeader_AttachmentHistory");
            searchHeader_AttachmentHistory.Name = "searchHeader_AttachmentHistory";
            searchHeader_AttachmentHistory.StoreHistory = false;
            searchHeader_AttachmentHistory.FilterChanged += searchHeader_AttachmentHistory_FilterChanged;
            searchHeader_AttachmentHistory.FilterClear += searchHeader_AttachmentHistory_FilterClear;
            // 
            // stripButton_AttachmentHistory
            // 
            resources.ApplyResources(stripButton_AttachmentHistory, "stripButton_AttachmentHistory");
            stripButton_AttachmentHistory.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_AttachmentHistory_ShowIncoming, menuItem_AttachmentHistory_ShowOutgoing, separator_AttachmentHistory, menuItem_AttachmentHistory_ShowOnlyMyConversations, menuItem_AttachmentHistory_ShowWholeDomain });
            stripButton_AttachmentHistory.DropDownSplit = false;
            stripButton_AttachmentHistory.Name = "stripButton_AttachmentHistory";
            stripButton_AttachmentHistory.Style = ButtonDisplayStyle.Image;
            // 
            // menuItem_AttachmentHistory_ShowIncoming
            // 
            menuItem_AttachmentHistory_ShowIncoming.CheckOnClick = true;
            menuItem_AttachmentHistory_ShowIncoming.Name = "menuItem_AttachmentHistory_ShowIncoming";
            resources.ApplyResources(menuItem_AttachmentHistory_ShowIncoming, "menuItem_AttachmentHistory_ShowIncoming");
            menuItem_AttachmentHistory_ShowIncoming.Click += menuItem_AttachmentHistory_ShowIncoming_Click;
            // 
            // menuItem_AttachmentHistory_ShowOutgoing
            // 
            menuItem_AttachmentHistory_ShowOutgoing.CheckOnClick = true;
            menuItem_AttachmentHistory_ShowOutgoing.Name = "menuItem_AttachmentHistory_ShowOutgoing";
            resources.ApplyResources(menuItem_AttachmentHistory_ShowOutgoing, "menuItem_AttachmentHistory_ShowOutgoing");
            menuItem_AttachmentHistory_ShowOutgoing.Click += menuItem_AttachmentHistory_ShowOutgoing_Click;
            // 
            // separator_AttachmentHistory
            // 
            separator_AttachmentHistory.Name = "separator_AttachmentHistory";
            resources.ApplyResources(separator_AttachmentHistory, "separator_AttachmentHistory");
            // 
            // menuItem_AttachmentHistory_ShowOnlyMyConversations
            // 
            menuItem_AttachmentHistory_ShowOnlyMyConversations.CheckOnClick = true;
            menuItem_AttachmentHistory_ShowOnlyMyConversations.Name = "menuItem_AttachmentHistory_ShowOnlyMyConversations";
            resources.ApplyResources(menuItem_AttachmentHistory_ShowOnlyMyConversations, "menuItem_AttachmentHistory_ShowOnlyMyConversations");
            menuItem_AttachmentHistory_ShowOnlyMyConversations.Click += menuItem_AttachmentHistory_ShowOnlyMyConversations_Click;
            // 
            // menuItem_AttachmentHistory_ShowWholeDomain
            // 
            menuItem_AttachmentHistory_ShowWholeDomain.CheckOnClick = true;
            menuItem_AttachmentHistory_ShowWholeDomain.Name = "menuItem_AttachmentHistory_ShowWholeDomain";
            resources.ApplyResources(menuItem_AttachmentHistory_ShowWholeDomain, "menuItem_AttachmentHistory_ShowWholeDomain");
            menuItem_AttachmentHistory_ShowWholeDomain.Click += menuItem_AttachmentHistory_ShowWholeDomain_Click;
            // 
            // controlCategoryClouds
            // 
            controlCategoryClouds.AllowHide = true;
            controlCategoryClouds.AllowLineBreak = false;
            controlCategoryClouds.ItemType = ItemType.Contact;
            controlCategoryClouds.ShowMoreItems = true;
            resources.ApplyResources(controlCategoryClouds, "controlCategoryClouds");
            controlCategoryClouds.Name = "controlCategoryClouds";
            controlCategoryClouds.HideNeeded += controlCategoryClouds_HideNeeded;
            // 
            // contextMenu_Details
            // 
            contextMenu_Details.Name = "contextMenu_Details";
            resources.ApplyResources(contextMenu_Details, "contextMenu_Details");
            contextMenu_Details.Opening += contextMenu_Details_Opening;
            // 
            // controlCategoryContainer
            // 
            controlCategoryContainer.CategoryControl = controlCategoryClouds;
            controlCategoryContainer.Controls.Add(tableLayout_Caption);
            controlCategoryContainer.Controls.Add(controlCategoryClouds);
            resources.ApplyResources(controlCategoryContainer, "controlCategoryContainer");
            controlCategoryContainer.Name = "controlCategoryContainer";
            controlCategoryContainer.OtherControl = tableLayout_Caption;
            // 
            // tableLayout_Caption
            // 
            resources.ApplyResources(tableLayout_Caption, "tableLayout_Caption");
            tableLayout_Caption.Controls.Add(controlAvatar, 0, 0);
            tableLayout_Caption.Controls.Add(textBox_Name, 1, 0);
            tableLayout_Caption.Name = "tableLayout_Caption";
            tableLayout_Caption.Layout += tableLayout_Caption_Layout;
            // 
            // controlAvatar
            // 
            controlAvatar.ContextMenuStrip = contextMenu_Avatar;
            resources.ApplyResources(controlAvatar, "controlAvatar");
            controlAvatar.Name = "controlAvatar";
            // 
            // contextMenu_Avatar
            // 
            contextMenu_Avatar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Avatar_ChangePicture, menuItem_Avatar_RemovePicture, menuItem_Avatar_Separator1, menuItem_Avatar_Copy });
            contextMenu_Avatar.Name = "contextMenu_Avatar";
            resources.ApplyResources(contextMenu_Avatar, "contextMenu_Avatar");
            contextMenu_Avatar.Opening += contextMenu_Avatar_Opening;
            // 
            // menuItem_Avatar_ChangePicture
            // 
            menuItem_Avatar_ChangePicture.Name = "menuItem_Avatar_ChangePicture";
            resources.ApplyResources(menuItem_Avatar_ChangePicture, "menuItem_Avatar_ChangePicture");
            menuItem_Avatar_ChangePicture.Click += menuItem_Avatar_ChangePicture_Click;
            // 
            // menuItem_Avatar_RemovePicture
            // 
            menuItem_Avatar_RemovePicture.Name = "menuItem_Avatar_RemovePicture";
            resources.ApplyResources(menuItem_Avatar_RemovePicture, "menuItem_Avatar_RemovePicture");
            menuItem_Avatar_RemovePicture.Click += menuItem_Avatar_RemovePicture_Click;
            // 
            // menuItem_Avatar_Separator1
            // 
            menuItem_Avatar_Separator1.Name = "menuItem_Avatar_Separator1";
            resources.ApplyResources(menuItem_Avatar_Separator1, "menuItem_Avatar_Separator1");
            // 
            // menuItem_Avatar_Copy
            // 
            menuItem_Avatar_Copy.Name = "menuItem_Avatar_Copy";
            resources.ApplyResources(menuItem_Avatar_Copy, "menuItem_Avatar_Copy");
            menuItem_Avatar_Copy.Click += menuItem_Avatar_Copy_Click;
            // 
            // textBox_Name
            // 
            textBox_Name.AllowRoundedCorners = false;
            textBox_Name.AllowThemeColors = false;
            resources.ApplyResources(textBox_Name, "textBox_Name");
            textBox_Name.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox_Name.Name = "textBox_Name";
            textBox_Name.KeyDown += textBox_Name_KeyDown;
            textBox_Name.Leave += textBox_Name_Leave;
            // 
            // ControlContactDetail
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(controlPanelTabSwitcher);
            Controls.Add(controlCategoryContainer);
            Name = "ControlContactDetail";
            resources.ApplyResources(this, "$this");
            controlPanelTabSwitcher.ResumeLayout(false);
            tabContactDetails.ResumeLayout(false);
            tabContactDetails.PerformLayout();
            tableLayout_Attachments.ResumeLayout(false);
            tableLayout_Attachments.PerformLayout();
            flowLayout_AddAttachment.ResumeLayout(false);
            flowLayout_AddAttachment.PerformLayout();
            tableLayoutPanelNotes.ResumeLayout(false);
            tableLayoutPanelNotes.PerformLayout();
            flowLayoutPanel_AddNote.ResumeLayout(false);
            flowLayoutPanel_AddNote.PerformLayout();
            flowLayout_ContactInfo.ResumeLayout(false);
            flowLayout_ContactInfo.PerformLayout();
            tableLayout_ContactDetails.ResumeLayout(false);
            tableLayout_ContactDetails.PerformLayout();
            tableLayout_WorkDetails.ResumeLayout(false);
            tableLayout_WorkDetails.PerformLayout();
            tableLayout_PersonalDetails.ResumeLayout(false);
            tableLayout_PersonalDetails.PerformLayout();
            tabCommunicationHistory.ResumeLayout(false);
            tabCommunicationHistory.PerformLayout();
            tableLayout_CommunicationHistory.ResumeLayout(false);
            tableLayout_CommunicationHistory.PerformLayout();
            tabAttachmentsHistory.ResumeLayout(false);
            tabAttachmentsHistory.PerformLayout();
            tableLayout_AttachmentHistory.ResumeLayout(false);
            tableLayout_AttachmentHistory.PerformLayout();
            controlCategoryContainer.ResumeLayout(false);
            controlCategoryContainer.PerformLayout();
            tableLayout_Caption.ResumeLayout(false);
            tableLayout_Caption.PerformLayout();
            contextMenu_Avatar.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
