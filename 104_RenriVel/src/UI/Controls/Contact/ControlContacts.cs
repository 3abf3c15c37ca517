/*
 * Supplies the contact list's per-row behaviour: how a contact grid builds its data view, which
 * columns each layout kind shows, and how some cells are painted, coloured and given tooltips. The
 * behaviour keeps a back reference to its owning ControlContacts and hooks that control's data
 * grid for foreground colour and tooltip requests. An avatar image cache is shared by the painting
 * code and by the lifecycle hooks. The cache is filled lazily while cells draw, cleared on folder
 * change, pruned when items are removed, and disposed with the behaviour. Each cache update
 * repaints the whole grid.
 */
using System.Collections.ObjectModel;

using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.Interop;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Views;
using RenriVel.Utils;

using static RenriVel.Accounts.AccountUtils;
using static RenriVel.Common.UI.ScaleUtils;
using static RenriVel.Common.UI.TextRendererEx;
using static RenriVel.UI.Controls.controlItemListGeneric<RenriVel.Storage.Application.Contact.ContactItem>;
using static System.Windows.Forms.TextFormatFlags;

namespace RenriVel.UI.Controls.Contact;

/// <summary>
/// Represents control for managing contacts.
/// </summary>
public partial class ControlContacts : ControlContactsNonGenericParent, RenriVel.UI.Categories.ICategoryGroupEditable, IControlWithPopup
{
    /// <summary>
    /// Item behaviour for this control.
    /// </summary>
    protected partial class ContactItemBehaviour : ItemBehaviour
    {
        #region Columns

        /// <summary>
        /// Used only by the attachment layout in GetColumnConfig.
        /// </summary>
        private const string DetailColumnName = "Detail";

        /// <summary>
        /// These names serve both as the ColumnItem names in GetColumnConfig and as the keys
        /// compared against e.Column.Name in the draw and tooltip handlers, so renaming one changes
        /// both the layout and the matching.
        /// </summary>
        private const string FullNameColumnName = "Full Name";
        private const string PrefixColumnName = "Prefix";
        private const string GivenNameColumn = "Given Name";
        private const string MiddleNameColumn = "Middle Name";
        private const string SurnameColumnName = "Surname";
        private const string SuffixColumnName = "Suffix";
        private const string FileAsColumnName = "File As";
        private const string JobTitleColumnName = "Job Title";
        private const string CompanyColumnName = "Company";
        private const string NicknameColumnName = "Nickname";
        private const string MobilePhoneColumnName = "Mobile Phone";
        private const string WorkPhoneColumnName = "Work Phone";
        private const string WorkPhone2ColumnName = "Work Phone 2";
        private const string FaxColumnName = "Fax";
        private const string CarPhoneColumnName = "Car Phone";
        private const string CompanyPhoneColumnName = "Company Phone";
        private const string HomePhoneColumnName = "Home Phone";
        private const string HomePhone2ColumnName = "Home Phone 2";
        private const string HomeFaxColumnName = "Home Fax";
        private const string OtherPhoneColumnName = "Other Phone";
        private const string EmailColumnName = "E-mail";
        private const string Email2ColumnName = "E-mail 2";
        private const string Email3ColumnName = "E-mail 3";
        private const string EmailDisplayAsColumnName = "E-mail Display As";
        private const string Email2DisplayAsColumnName = "E-mail 2 Display As";
        private const string Email3DisplayAsColumnName = "E-mail 3 Display As";
        private const string WorkAddressStreetColumnName = "Work Address Street";
        private const string WorkAddressCityColumnName = "Work Address City";
        private const string WorkAddressZipColumnName = "Work Address Zip";
        private const string WorkAddressCountyColumnName = "Work Address County";
        private const string WorkAddressCountryColumnName = "Work Address Country";
        private const string HomeAddressStreetColumnName = "Home Address Street";
        private const string HomeAddressCityColumnName = "Home Address City";
        private const string HomeAddressZipColumnName = "Home Address Zip";
        private const string HomeAddressCountyColumnName = "Home Address County";
        private const string HomeAddressCountryColumnName = "Home Address Country";
        private const string OtherAddressStreetColumnName = "Other Address Street";
        private const string OtherAddressCityColumnName = "Other Address City";
        private const string OtherAddressZipColumnName = "Other Address Zip";
        private const string OtherAddressCountyColumnName = "Other Address County";
        private const string OtherAddressCountryColumnName = "Other Address Country";
        /// <summary>
        /// The instant-messaging columns appear only in the friends layout or when all columns are
        /// requested.
        /// </summary>
        private const string IMAIMColumnName = "AIM";
        private const string IMGaduGaduColumnName = "GaduGadu";
        private const string IMGoogleTalkColumnName = "GoogleTalk";
        private const string IMIRCColumnName = "IRC";
        private const string IMJabberColumnName = "Jabber";
        private const string IMMSNColumnName = "MSN";
        private const string IMSkypeColumnName = "Skype";
        private const string IMYahooColumnName = "Yahoo";
        private const string IMOtherIMColumnName = "Other IM";
        private const string CommentColumnName = "Comment";
        private const string HobbiesColumnName = "Hobbies";
        private const string DepartmentColumnName = "Department";
        private const string ProfessionColumnName = "Profession";
        private const string OfficeColumnName = "Office";

        /// <summary>
        /// Cells in this column get the contact's account name as a custom tooltip in
        /// DataGrid_CellNeedToolTip.
        /// </summary>
        private const string AccountColumnName = "Account";

        /// <summary>
        /// Public, unlike the other names, so code outside this class can refer to the attachment
        /// column.
        /// </summary>
        public const string AttachmentColumnName = "Attachment";

        #endregion

        #region Fields

        /// <summary>
        /// Built in the constructor with three entries in the order Female, Male, Unknown.
        /// </summary>
        private readonly BindableList<UIGender> listGenders;

        /// <summary>
        /// Back reference used for the data grid, the scale factor, row selection, the open handler
        /// and UI-thread invocation.
        /// </summary>
        private readonly ControlContacts parentControl;

        /// <summary>
        /// In multiline mode this column's cells take the theme's first-line colour and every other
        /// column takes the second-line colour.
        /// </summary>
        private Common.UI.Controls.ControlDataGrid.DataGridColumn firstTextColumn;

        private Common.UI.Controls.ControlDataGrid.DataGridColumn secondTextColumn;

        private Common.UI.Controls.ControlDataGrid.DataGridColumn categoryColumn;

        private Common.UI.Controls.ControlDataGrid.DataGridColumn imageColumn;

        private Common.UI.Controls.ControlDataGrid.DataGridColumn accountColumn;

        /// <summary>
        /// Target avatar edge in unscaled pixels; it is scaled by the control's factor and then
        /// capped at twice the row height.
        /// </summary>
        private const int AVATAR_SIZE = 40;
        /// <summary>
        /// Width given to the Icon column in the attachment layout, wide enough to hold the avatar
        /// plus some margin.
        /// </summary>
        private const int IMAGE_COLUMN_SIZE = 56;

        /// <summary>
        /// Set in the constructor and set to null in Dispose; callers use null-conditional access,
        /// so calls made after disposal do nothing.
        /// </summary>
        private UIAvatarImageCache avatarCache;

        private string? oldFileAs;
        #endregion

        #region Constructor

        /// <summary>
        /// Opening an item is delegated to the parent control rather than handled here.
        /// </summary>
        public override void OnOpen(object sender, EventArgs e)
        {
            parentControl.HandleBehaviourOnOpen();
        }

        /// <summary>
        /// The grid's row-selection decision comes straight from the parent control's current
        /// ShouldSelectRow value.
        /// </summary>
        public override bool ShouldSelectRow()
        {
            return parentControl.ShouldSelectRow;
        }

        /// <summary>
        /// Constructs a contact item behaviour.
        /// </summary>
        /// <param name="parentControl">Parent <see cref="ControlContacts"/>.</param>
        public ContactItemBehaviour(ControlContacts parentControl) : base(parentControl)
        {
            // Stored before the event subscriptions below, because the handlers read
            // parentControl.
            this.parentControl = parentControl;

            listGenders =
            [
                new UIGender(Gender.Female),
                new UIGender(Gender.Male),
                new UIGender(Gender.Unknown)
            ];

            // Colour and tooltip requests from the parent's grid are routed to this behaviour's
            // handlers.
            parentControl.DataGrid.CellNeedForegroundColor += DataGrid_CellNeedForegroundColor;
            parentControl.DataGrid.CellNeedToolTip += DataGrid_CellNeedToolTip;

            // The cache wraps the application-wide avatar manager; its AvatarUpdated event
            // triggers a grid repaint so newly loaded avatars appear.
            avatarCache = new UIAvatarImageCache(Program.AvatarManager);
            avatarCache.AvatarUpdated += avatarCache_AvatarUpdated;
        }

        #endregion

        /// <inheritdoc />
        public override ICollectionView<ContactItem> CreateView(IViewProvider viewProvider,
            IUIDispatcher dispatcher,
            CancellationToken cancellationToken,
            params Storage.Query.SortField[] sortFields)
        {
            // The provider builds the contact view with the requested sort fields, dispatcher and
            // cancellation token; this behaviour adds no filtering of its own.
            return viewProvider.CreateContactView(dispatcher, cancellationToken, sortFields);
        }

        /// <inheritdoc />
        public override void Dispose()
        {
            // The base is disposed first. The cache handler is then detached before the cache is
            // disposed, so no repaint can be requested through a disposed cache.
            base.Dispose();

            if (avatarCache != null)
            {
                avatarCache.AvatarUpdated -= avatarCache_AvatarUpdated;
            }
            avatarCache?.Dispose();
            avatarCache = null;
        }

        /// <summary>
        /// Invalidates the entire grid through the parent's SafeBeginInvoke rather than a single
        /// row, because the event carries no item; each visible Icon cell then fetches its avatar
        /// from the cache again.
        /// </summary>
        private void avatarCache_AvatarUpdated(object sender, EventArgs e)
        {
            parentControl.SafeBeginInvoke(() =>
            {
                parentControl.DataGrid.Invalidate();
            });
        }

        /// <inheritdoc />
        public override void OnFolderChanged(object? sender, EventArgs e)
        {
            // Dropping all cached avatars on a folder change keeps avatars from the previous
            // folder from staying in memory.
            avatarCache?.Clear();
        }

        /// <inheritdoc />
        public override void DataGrid_DrawCell(object? sender, Common.UI.Controls.ControlDataGrid.DrawDataGridCellEventArgs e)
        {
            // The base draws the cell first; the code below either leaves that result as it is or
            // paints over it and sets Handled.
            base.DataGrid_DrawCell(sender, e);

            if (e.Column.Name == FullNameColumnName)
            {
                ContactItem contact = (ContactItem)e.BoundObject.EnsureNotNull();
                // Only distribution lists get the custom name cell with a group icon; ordinary
                // contacts keep the base rendering.
                if (contact.Type == ContactType.DistributionList)
                {
                    // Single line with an end ellipsis and no mnemonic prefix, so an ampersand in
                    // a list name is shown literally.
                    TextFormatFlags flags =
                        NoPadding | SingleLine | EndEllipsis | VerticalCenter |
                        NoPrefix | PreserveGraphicsClipping;

                    // Erases what the base drew so the name and icon can be laid out again.
                    e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);

                    SizeF factor = RenriVel.Common.UI.ScaleUtils.GetScaleFactor(parentControl);
                    // The group icon is 16 pixels before scaling, and the padding between text and
                    // icon is 6 before scaling.
                    int groupIconSize = RenriVel.Common.UI.ScaleUtils.Scale(factor, 16);

                    // When the cell is no wider than the icon, nothing more is drawn after the
                    // fill above, and Handled stays false.
                    if (e.Bounds.Width > groupIconSize)
                    {
                        int padding = RenriVel.Common.UI.ScaleUtils.Scale(factor, 6);

                        var dlImageManager = MultiResImageResources.DistributionList;
                        // The image variant is picked for the scaled size, and the second argument
                        // is true when the cell's text colour is light.
                        Image groupIcon = dlImageManager.GetSuitableImageForSize(new Size(groupIconSize, groupIconSize), !e.TextColor.IsDarkColor());

                        // The measured width decides how far right the icon sits, directly after
                        // the text.
                        Size textSize = TextRendererEx.MeasureText(contact.Name.DisplayName, e.Font, new Size(e.ClientBounds.Width - groupIcon.Width + padding, e.ClientBounds.Height), flags);

                        // The icon's x offset is min(text width, width − icon − padding) +
                        // padding, so it follows the text but never spills past the cell. For
                        // example, with width 200, icon 16 and padding 6, text 80 wide puts the
                        // icon at left+86, while text 190 wide is clamped to 178, giving left+184,
                        // so the icon ends exactly at the right edge.
                        e.Graphics.DrawImage(
                            groupIcon,
                            e.ClientBounds.Left + Math.Min(textSize.Width, e.ClientBounds.Width - groupIcon.Width - padding) + padding,
                            e.ClientBounds.Top + (e.ClientBounds.Height - groupIcon.Height) / 2,
                            groupIcon.Width, groupIcon.Height);

                        // The text rectangle is narrowed by the icon and the padding, so a long
                        // name ends in an ellipsis before the space the icon can occupy.
                        TextRendererEx.DrawText(
                            e.Graphics,
                            contact.Name.DisplayName,
                            e.Font,
                            new Rectangle(e.ClientBounds.X, e.ClientBounds.Y, e.Bounds.Width - groupIcon.Width - padding, e.ClientBounds.Height),
                            e.TextColor,
                            flags);

                        e.Handled = true;
                    }
                }
            }
            else if (e.Column.Name == "Icon")
            {
                // The Icon column draws the contact's avatar on top of the base output without
                // setting Handled.
                ContactItem contact = (ContactItem)e.BoundObject.EnsureNotNull();

                SizeF factor = RenriVel.Common.UI.ScaleUtils.GetScaleFactor(parentControl);
                // For example, with a 22-pixel row the cap is 44. If the scaled avatar size is 60,
                // imageSize becomes 44; in a 40-pixel multiline row the cap is 80, so 60 is kept.
                int imageSize = Math.Min(e.Bounds.Height * 2, RenriVel.Common.UI.ScaleUtils.Scale(factor, AVATAR_SIZE));

                // The image is null once the cache has been disposed; DrawAvatar then receives
                // null for the image.
                Image? currentImg = avatarCache?.GetAvatar(contact, null, new Size(imageSize, imageSize));

                // Centred horizontally in the cell's client area but vertically in the whole row,
                // so the avatar is centred on the row rather than on the cell.
                Rectangle rect = new Rectangle(
                    e.ClientBounds.X + (e.ClientBounds.Width - imageSize) / 2,
                    e.RowBounds.Y + (e.RowBounds.Height - imageSize) / 2,
                    imageSize,
                    imageSize
                );

                AvatarPaintUtils.DrawAvatar(e.Graphics, currentImg, rect);
            }
        }

        /// <summary>
        /// Handles the collection changed event by cleaning up cached avatars for removed items.
        /// </summary>
        /// <param name="e">Collection changed event arguments.</param>
        public void HandleCollectionChanged(NotifyCollectionChangedEventArgs<ContactItem> e)
        {
            // Only Remove notifications that carry OldItems evict avatars; other actions leave the
            // cache untouched and rely on the clear done on folder change.
            if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems != null)
            {
                foreach (ContactItem item in e.OldItems)
                {
                    avatarCache?.RemoveFromCache(item, null);
                }
            }
        }

        private void DataGrid_CellNeedToolTip(object? sender, Common.UI.Controls.ControlDataGrid.DataGridNeedToolTipEventArgs e)
        {
            if (e.Column.Name == AccountColumnName)
            {
                // Falls back to an empty string when the bound object is not a ContactItem or has
                // no account name, and requests that the custom tooltip be shown.
                e.Text = (e.BoundObject as ContactItem)?.GetAccountName() ?? string.Empty;
                e.Action = Common.UI.Controls.ControlDataGrid.CustomToolTipAction.Show;
            }
        }

        private void DataGrid_CellNeedForegroundColor(object sender, Common.UI.Controls.ControlDataGrid.DataGridCellNeedColorEventArgs e)
        {
            // Category colouring runs first against the current folder and the grid background; in
            // multiline mode the theme colour set below replaces it.
            if (e.BoundObject is ICategorizableItem categoryItem)
            {
                e.Color = PaintUtils.GetCategorizableItemColorForDataGrid(categoryItem, parentItemList.Folder, parentControl.DataGrid.BackColor, e.Color);
            }

            if (parentControl.DataGrid.MultiLine)
            {
                // A multiline row shows its first line in one theme colour and all other columns
                // in the second-line colour.
                if (e.Column == firstTextColumn)
                {
                    e.Color = Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(parentControl).MessagesMultilineFirstLineColor;
                }
                else
                {
                    e.Color = Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(parentControl).MessagesMultilineSecondLineColor;
                }
            }
        }

        /// <inheritdoc />
        public override ColumnConfig? GetColumnConfig(ColumnConfigKind kind, bool multiline, bool all)
        {
            // Each view kind comes as a pair, either short and multiline or two attachment
            // variants. These flags fold each pair into one test.
            // The contact module's views (ColumnDefaultConfigPair.Contacts*) take the list of the
            // same columns: address book and people as all contacts, by company as my contacts,
            // by location as company contacts, custom as friends and the phone list as recipients.
            bool isAllContactsConfig = kind == ColumnConfigKind.AllContactsShort || kind == ColumnConfigKind.AllContactsMultiline ||
                kind is ColumnConfigKind.ContactsAddressBook or ColumnConfigKind.ContactsAddressBookWithFolder or ColumnConfigKind.ContactsPeople or ColumnConfigKind.ContactsPeopleWithFolder;
            bool isMyContactsConfig = kind == ColumnConfigKind.MyContactsShort || kind == ColumnConfigKind.MyContactsMultiline ||
                kind is ColumnConfigKind.ContactsByCompany or ColumnConfigKind.ContactsByCompanyWithFolder;
            bool isCompanyConfig = kind == ColumnConfigKind.CompanyContactsShort || kind == ColumnConfigKind.CompanyContactsMultiline ||
                kind is ColumnConfigKind.ContactsByLocation or ColumnConfigKind.ContactsByLocationWithFolder;
            bool isFriendsConfig = kind == ColumnConfigKind.FriendsContactsShort || kind == ColumnConfigKind.FriendsContactsMultiline ||
                kind is ColumnConfigKind.ContactsCustom or ColumnConfigKind.ContactsCustomWithFolder;
            bool isRecipientConfig = kind == ColumnConfigKind.RecipientsShort || kind == ColumnConfigKind.RecipientsMultiline ||
                kind is ColumnConfigKind.ContactsPhoneList or ColumnConfigKind.ContactsPhoneListWithFolder;
            // The attachment kinds use a separate fixed layout further down instead of the shared
            // builder.
            bool isAttachmentConfig = kind == ColumnConfigKind.AttachmentContacts || kind == ColumnConfigKind.AttachmentContactsShort;

            // Both name columns are 120 wide. Every layout returned below sorts ascending by File
            // As.
            ColumnItem fullName = new ColumnItem(FullNameColumnName, 120);
            ColumnItem fileAs = new ColumnItem(FileAsColumnName, 120);
            ColumnItem sortedItem = fileAs;

            // Recipients, Personal, Company, AllContacts and Friends
            if (isRecipientConfig || isMyContactsConfig || isCompanyConfig || isAllContactsConfig || isFriendsConfig)
            {
                List<ColumnItem> columnItems = new List<ColumnItem>();

                // The attachment column is left out only for the all-contacts kinds when all is
                // false, and the category column below follows the same rule.
                if (!isAllContactsConfig || isFriendsConfig || all)
                {
                    columnItems.Add(new ColumnItem(AttachmentColumnName, 22));
                }
                columnItems.Add(fullName);

                // The separate name parts appear only in the friends layout or when all columns
                // are requested.
                if (isFriendsConfig || all)
                {
                    columnItems.Add(new ColumnItem(PrefixColumnName, 70));
                    columnItems.Add(new ColumnItem(GivenNameColumn, 100));
                    columnItems.Add(new ColumnItem(MiddleNameColumn, 100));
                    columnItems.Add(new ColumnItem(SurnameColumnName, 100));
                    columnItems.Add(new ColumnItem(SuffixColumnName, 70));
                }

                columnItems.Add(fileAs);

                // Job title and company are left out of the recipients and all-contacts layouts
                // unless all is set.
                if (isMyContactsConfig || isCompanyConfig || isFriendsConfig || all)
                {
                    columnItems.Add(new ColumnItem(JobTitleColumnName, 80));
                    columnItems.Add(new ColumnItem(CompanyColumnName, 120));
                }

                if (!isAllContactsConfig || isFriendsConfig || all)
                {
                    columnItems.Add(new ColumnItem(CATEGORY_COLUMN_NAME, 60));
                }

                // Mobile, work and home phone appear in every layout of this group except
                // all-contacts, unless all is set.
                if (isRecipientConfig || isMyContactsConfig || isCompanyConfig || isFriendsConfig || all)
                {
                    columnItems.Add(new ColumnItem(MobilePhoneColumnName, 80));
                    columnItems.Add(new ColumnItem(WorkPhoneColumnName, 80));
                }

                if (isFriendsConfig || all)
                {
                    columnItems.Add(new ColumnItem(WorkPhone2ColumnName, 80));
                    columnItems.Add(new ColumnItem(FaxColumnName, 80));
                    columnItems.Add(new ColumnItem(CarPhoneColumnName, 80));
                    columnItems.Add(new ColumnItem(CompanyPhoneColumnName, 80));
                }

                if (isRecipientConfig || isMyContactsConfig || isCompanyConfig || isFriendsConfig || all)
                {
                    columnItems.Add(new ColumnItem(HomePhoneColumnName, 80));
                }

                if (isFriendsConfig || all)
                {
                    columnItems.Add(new ColumnItem(HomePhone2ColumnName, 80));
                    columnItems.Add(new ColumnItem(HomeFaxColumnName, 80));
                    columnItems.Add(new ColumnItem(OtherPhoneColumnName, 80));
                }

                // E-mail is left out only for recipients unless all is set. For example,
                // AllContactsShort without all yields just Full Name, File As and E-mail, while
                // RecipientsShort yields Attachment, Full Name, File As, Category, Mobile Phone,
                // Work Phone and Home Phone.
                if (!isRecipientConfig || isFriendsConfig || all)
                {
                    columnItems.Add(new ColumnItem(EmailColumnName, 100));
                }

                if (isFriendsConfig || all)
                {
                    columnItems.Add(new ColumnItem(EmailDisplayAsColumnName, 100));
                    columnItems.Add(new ColumnItem(Email2ColumnName, 100));
                    columnItems.Add(new ColumnItem(Email2DisplayAsColumnName, 100));
                    columnItems.Add(new ColumnItem(Email3ColumnName, 100));
                    columnItems.Add(new ColumnItem(Email3DisplayAsColumnName, 100));
                }

                if (isFriendsConfig || all)
                {
                    columnItems.Add(new ColumnItem("Work Address Mailing Name", 120));
                    columnItems.Add(new ColumnItem(WorkAddressStreetColumnName, 120));
                }

                // The company layout adds work city and country but not the rest of the work
                // address.
                if (isCompanyConfig || isFriendsConfig || all)
                {
                    columnItems.Add(new ColumnItem(WorkAddressCityColumnName, 120));
                }

                if (isFriendsConfig || all)
                {
                    columnItems.Add(new ColumnItem(WorkAddressZipColumnName, 120));
                    columnItems.Add(new ColumnItem(WorkAddressCountyColumnName, 120));
                }

                if (isCompanyConfig || isFriendsConfig || all)
                {
                    columnItems.Add(new ColumnItem(WorkAddressCountryColumnName, 120));
                }

                // Everything from here to Updated is shown only for the friends layout or when all
                // columns are requested.
                if (isFriendsConfig || all)
                {
                    columnItems.Add(new ColumnItem("Home Address Mailing Name", 120));
                    columnItems.Add(new ColumnItem(HomeAddressStreetColumnName, 120));
                    columnItems.Add(new ColumnItem(HomeAddressCityColumnName, 120));
                    columnItems.Add(new ColumnItem(HomeAddressZipColumnName, 120));
                    columnItems.Add(new ColumnItem(HomeAddressCountyColumnName, 120));
                    columnItems.Add(new ColumnItem(HomeAddressCountryColumnName, 120));
                    columnItems.Add(new ColumnItem("Other Address Mailing Name", 120));
                    columnItems.Add(new ColumnItem(OtherAddressStreetColumnName, 120));
                    columnItems.Add(new ColumnItem(OtherAddressCityColumnName, 120));
                    columnItems.Add(new ColumnItem(OtherAddressZipColumnName, 120));
                    columnItems.Add(new ColumnItem(OtherAddressCountyColumnName, 120));
                    columnItems.Add(new ColumnItem(OtherAddressCountryColumnName, 120));

                    columnItems.Add(new ColumnItem("Web page", 120));
                    columnItems.Add(new ColumnItem("Web page 2", 120));
                    columnItems.Add(new ColumnItem("Web page 3", 120));

                    columnItems.Add(new ColumnItem(IMAIMColumnName, 80));
                    columnItems.Add(new ColumnItem(IMGaduGaduColumnName, 80));
                    columnItems.Add(new ColumnItem(IMGoogleTalkColumnName, 80));
                    columnItems.Add(new ColumnItem(IMIRCColumnName, 80));
                    columnItems.Add(new ColumnItem(IMJabberColumnName, 80));
                    columnItems.Add(new ColumnItem(IMMSNColumnName, 80));
                    columnItems.Add(new ColumnItem(IMSkypeColumnName, 80));
                    columnItems.Add(new ColumnItem(IMYahooColumnName, 80));
                    columnItems.Add(new ColumnItem(IMOtherIMColumnName, 80));

                    columnItems.Add(new ColumnItem(CommentColumnName, 120));
                    columnItems.Add(new ColumnItem("Languages", 120));
                    columnItems.Add(new ColumnItem("Assistant's Name", 120));
                    columnItems.Add(new ColumnItem("Assistant's Phone", 120));
                    columnItems.Add(new ColumnItem("Manager's Name", 120));
                    columnItems.Add(new ColumnItem("Manager's Phone", 120));
                    columnItems.Add(new ColumnItem("Referred By", 120));
                    columnItems.Add(new ColumnItem("Spouse", 120));
                    columnItems.Add(new ColumnItem("Children", 120));
                    columnItems.Add(new ColumnItem("Birthday", 120));
                    columnItems.Add(new ColumnItem("Anniversary", 120));
                    columnItems.Add(new ColumnItem(HobbiesColumnName, 120));
                    columnItems.Add(new ColumnItem(DepartmentColumnName, 120));
                    columnItems.Add(new ColumnItem(ProfessionColumnName, 120));
                    columnItems.Add(new ColumnItem(OfficeColumnName, 120));
                    columnItems.Add(new ColumnItem("Bank Account", 120));
                    columnItems.Add(new ColumnItem("Salutation", 120));
                    columnItems.Add(new ColumnItem(NicknameColumnName, 120));
                    columnItems.Add(new ColumnItem("Gender", 120));

                    columnItems.Add(new ColumnItem("Freebusy URL", 120));
                    columnItems.Add(new ColumnItem("Calendar URI", 120));
                    columnItems.Add(new ColumnItem("Calendar Request URI", 120));

                    columnItems.Add(new ColumnItem("Created", 120));
                    columnItems.Add(new ColumnItem("Updated", 120));
                }

                // Folder and Account are added for the five Multiline kinds, for friends, or when
                // all is set. For example, ContactsPeople without all gets neither column.
                if ((kind == ColumnConfigKind.AllContactsMultiline || kind == ColumnConfigKind.MyContactsMultiline ||
                    kind == ColumnConfigKind.CompanyContactsMultiline || kind == ColumnConfigKind.FriendsContactsMultiline || kind == ColumnConfigKind.RecipientsMultiline) ||
                    isFriendsConfig || all)
                {
                    columnItems.Add(new ColumnItem("Folder", 150));
                    columnItems.Add(new ColumnItem(AccountColumnName, 24));
                }

                // The account name as text is offered only in the full column list.
                if (all)
                {
                    columnItems.Add(new ColumnItem("AccountName", 120));
                }

                // The multiline flag is passed straight through to the ColumnConfig, independent
                // of which kind was asked for.
                return new ColumnConfig(kind, columnItems.ToArray(), sortedItem.Name, SortOrder.Ascending, multiline);
            }
            else if (isAttachmentConfig)
            {
                // The attachment layout is fixed, with the avatar Icon column placed second, after
                // Full Name.
                List<ColumnItem> columnItems = new List<ColumnItem>();

                columnItems.Add(fullName);
                columnItems.Add(new ColumnItem("Icon", IMAGE_COLUMN_SIZE));
                columnItems.Add(fileAs);
                columnItems.Add(new ColumnItem(DetailColumnName, 100));

                columnItems.Add(new ColumnItem(CATEGORY_COLUMN_NAME, 60));
                columnItems.Add(new ColumnItem(AttachmentColumnName, 22));

                // AttachmentContacts without all ends at the Attachment column (six columns); the
                // short kind adds Account.
                if (kind == ColumnConfigKind.AttachmentContactsShort || all)
                {
                    columnItems.Add(new ColumnItem(AccountColumnName, 24));
                }

                return new ColumnConfig(kind, columnItems.ToArray(), sortedItem.Name, SortOrder.Ascending, multiline);
            }

            // Any kind outside these groups has no contact column layout, and callers receive
            // null.
            return null;
        }
    }
}
