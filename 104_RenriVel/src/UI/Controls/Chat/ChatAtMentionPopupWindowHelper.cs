/*
 * Offers @-mention suggestions for a chat HTML editor, runs the selected entry in a suggestion
 * popup, and inserts the chosen mention. Each query first raises DefaultSuggestions to collect
 * caller-supplied contacts. With no typed text, that list is deduplicated and capped as it stands.
 * With typed text, the list is handed to SuggestionProvider together with the query, and the
 * provider's results are mapped into UserSuggestion rows. The grid shows a caption, an avatar and
 * a detail column across a two-line row, and its size is computed from the measured text. Choosing
 * a row writes a mailto or IM mention link into the editor and then raises UserChosen.
 */
using System.ComponentModel;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Contact;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.UI.Controls.TextBox;
using RenriVel.Utils;
using RenriVel.UI.Contacts;

namespace RenriVel.UI.Controls.Chat;

internal class ChatAtMentionPopupWindowHelper : BaseSuggestionPopupWindowHelper<ChatAtMentionPopupWindowHelper.UserSuggestion>
{
    /// <summary>
    /// Unscaled avatar edge in pixels. It is scaled for painting and popup sizing, but it is used
    /// unscaled in the multi-line layout padding.
    /// </summary>
    private const int AVATAR_SIZE = 35;

    /// <summary>
    /// Used both to create the caption column and to find it again in the layout handler, so the
    /// two names stay in step.
    /// </summary>
    public const string CaptionColumnName = "Caption";

    /// <summary>
    /// Passed straight to SuggestionProvider on every typed query.
    /// </summary>
    [DefaultValue(true)]
    public bool ShowRecipientsHistory { get; set; } = true;

    /// <summary>
    /// Has an effect only when Program.Settings.ShowSuggestionsFromSentFolder is also true, because
    /// the two are ANDed before the call.
    /// </summary>
    [DefaultValue(true)]
    public bool ShowSentSuggestions { get; set; } = true;

    /// <summary>
    /// When its SuggestionFolder is non-null, ChooseSuggestion builds IM mention links instead of
    /// mailto links.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ISuggestionProvider SuggestionProvider { get; set; } = Program.EmailSuggestionProvider;

    /// <summary>
    /// Raised after the mention is inserted. Contact may be null, while Email always holds the
    /// resolved address.
    /// </summary>
    public event EventHandler<UserChosenEventArgs> UserChosen;

    /// <summary>
    /// Handlers fill the preset Suggestions list. It is raised for default queries and again for
    /// every typed query.
    /// </summary>
    public event EventHandler<DefaultSuggestionsEventArgs> DefaultSuggestions;

    public ChatAtMentionPopupWindowHelper(IContainer container) : base(HtmlEditorControl.HtmlEditorBrowser.SuggestionType.AtMention, container)
    {
    }

    /// <summary>
    /// The event's list goes through the same dedup and MaxEntries cap that the empty fallback path
    /// in GetSuggestionsAsync uses.
    /// </summary>
    protected override async Task<IEnumerable<UserSuggestion>> GetDefaultSuggestionsAsync(CancellationToken cancellationToken)
    {
        IEnumerable<ContactWithAddress> defaultSuggestions = await GetDefaultSuggestionsFromEventAsync(cancellationToken).ConfigureAwait(false);

        return GetDefaultSuggestions(defaultSuggestions, cancellationToken);
    }

    /// <summary>
    /// Raises DefaultSuggestions through SafeInvokeAsync and returns the handlers' list, or an
    /// empty sequence when the delegate returned null.
    /// </summary>
    private async Task<IEnumerable<ContactWithAddress>> GetDefaultSuggestionsFromEventAsync(CancellationToken cancellationToken)
    {
        List<ContactWithAddress> defaultSuggestions = await this.SafeInvokeAsync(() =>
        {
            // Skips raising the event when the query was already cancelled. The check after the
            // await then throws.
            if (cancellationToken.IsCancellationRequested)
                return null;

            DefaultSuggestionsEventArgs e = new DefaultSuggestionsEventArgs();
            DefaultSuggestions?.Invoke(this, e);

            return e.Suggestions;
        }).ConfigureAwait(false);

        // Cancellation may arrive while the invoke is pending, so it is checked again before the
        // result is used.
        cancellationToken.ThrowIfCancellationRequested();

        return defaultSuggestions ?? [];
    }

    /// <summary>
    /// Turns contacts into rows keyed by IM uin or mail address, in input order, keeping the first
    /// row per key. The result never holds more than MaxEntries rows, and every row has score 0.
    /// </summary>
    private IEnumerable<UserSuggestion> GetDefaultSuggestions(IEnumerable<ContactWithAddress> defaultSuggestions, CancellationToken cancellationToken)
    {
        List<UserSuggestion> suggestions = new List<UserSuggestion>(MaxEntries);

        HashSet<ContactItem> processedContacts = new HashSet<ContactItem>();
        HashSet<string> processedUins = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        HashSet<string> suggestionText = new HashSet<string>();

        foreach (ContactWithAddress defaultSuggestion in defaultSuggestions)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // The cap is checked before an entry is processed, so reaching MaxEntries stops the
            // loop and later entries are never examined.
            if (suggestions.Count >= MaxEntries)
                break;

            // imAccount is null when there is no contact or its account is not an IIMAccount. The
            // key then falls back to the mail address.
            IIMAccount imAccount = (defaultSuggestion.Contact?.Account as IIMAccount);
            // Accounts with UserChannelMentions key the entry on the contact's primary IM uin and
            // fall back to the mail address. Every other account keys it on the mail address.
            string uin = imAccount?.Capabilities.HasFlag(IMAccountCapabilities.UserChannelMentions) == true ? (defaultSuggestion.Contact?.PrimaryIM?.Uin ?? defaultSuggestion.Address.Address) : defaultSuggestion.Address.Address;
            ContactItem defaultSuggestionContact = defaultSuggestion.Contact;

            cancellationToken.ThrowIfCancellationRequested();

            string text;
            ContactItem item;

            if (defaultSuggestionContact != null)
            {
                // Only add contact if it's not a duplicate contact nor an address already present in another contact
                if (!suggestionText.Add(uin))
                    continue;

                text = defaultSuggestionContact.Caption;

                if (String.IsNullOrWhiteSpace(text))
                    text = ContactComposer.UnnamedContactCaption;

                processedContacts.Add(defaultSuggestionContact);
                // Recording the key here lets a later contact-less entry with the same key, in any
                // letter case, be rejected in the other branch.
                processedUins.Add(uin);

                item = defaultSuggestionContact;

                suggestions.Add(new UserSuggestion(text, uin, defaultSuggestion, item, 0));
            }
            else
            {
                if (!suggestionText.Add(uin))
                    continue;

                if (!processedUins.Add(uin))
                    continue;

                // Without a contact the visible caption is the bare address.
                text = uin;

                if (String.IsNullOrWhiteSpace(text))
                    text = ContactComposer.UnnamedContactCaption;

                // item is null here, so the row carries no history contact.
                item = defaultSuggestionContact;

                suggestions.Add(new UserSuggestion(text, uin, defaultSuggestion, item, 0));
            }
        }

        cancellationToken.ThrowIfCancellationRequested();

        return suggestions;
    }

    /// <summary>
    /// Queries the provider with text. If nothing is found and fallbackText is non-null, an empty
    /// fallback returns the default list, and any other fallback is queried once more. A null
    /// fallback leaves the empty result as it is.
    /// </summary>
    protected override async Task<IEnumerable<UserSuggestion>> GetSuggestionsAsync(string text, string fallbackText, CancellationToken cancellationToken)
    {
        IEnumerable<ContactWithAddress> defaultSuggestions = await GetDefaultSuggestionsFromEventAsync(cancellationToken).ConfigureAwait(false);
        // The default contacts are passed to the provider as well. The sent-folder flag needs both
        // this control's property and the global setting.
        List<EmailSuggestion> suggestions = SuggestionProvider.GetSuggestions(text, MaxEntries, ShowRecipientsHistory, true, (ShowSentSuggestions && Program.Settings.ShowSuggestionsFromSentFolder), false, defaultSuggestions, default);

        cancellationToken.ThrowIfCancellationRequested();

        if (suggestions.Count == 0 && fallbackText != null)
        {
            if (fallbackText == String.Empty)
                return GetDefaultSuggestions(defaultSuggestions, cancellationToken);
            else
            {
                suggestions = SuggestionProvider.GetSuggestions(fallbackText, MaxEntries, ShowRecipientsHistory, true, (ShowSentSuggestions && Program.Settings.ShowSuggestionsFromSentFolder), false, defaultSuggestions, default);
                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        List<UserSuggestion> mappedSuggestions = new List<UserSuggestion>(suggestions.Count);
        foreach (EmailSuggestion item in suggestions)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Rows built from history entries get the history item as their contact, so the avatar
            // painter and ChooseSuggestion can still find one.
            ContactItem contact = item.Contact ?? item.HistoryItem;
            // Provider captions that are null or empty are replaced with the unnamed-contact
            // caption, and the provider's score is kept for sorting.
            mappedSuggestions.Add(new UserSuggestion(String.IsNullOrEmpty(item.Caption) ? ContactComposer.UnnamedContactCaption : item.Caption, item.Detail, new ContactWithAddress(contact, item.MailAddress), item.HistoryItem, item.Score));
        }

        cancellationToken.ThrowIfCancellationRequested();

        return mappedSuggestions;
    }

    #region Grid

    /// <summary>
    /// Builds a header-less, read-only grid with hover selection and multi-line rows. Caption and
    /// Detail are bound to UserSuggestion properties. Avatar has no binding and is painted in
    /// dataGrid_DrawCell.
    /// </summary>
    protected override ControlDataGrid GetSuggestionsDataGrid()
    {
        var dataGrid = new ControlDataGrid
        {
            AutoScaleMode = AutoScaleMode.None,
            AllowRoundedCorners = false,
            HoverSelection = true,
            FakeFocused = true,
            BorderStyle = BorderStyle.None,
            ShowColumnHeader = false,
            Margin = new Padding(0),
            EditableMode = ControlDataGrid.EditableModeType.Nothing,
            FullRowSelect = true,
            ShowFocusRectangle = false,
            UseOddItemBackColor = false,
            GridStyle = ControlDataGrid.GridStyleFormat.None,
            AutomaticallyResizeColumnsToFit = true,
            MultiLine = true,
            MultilineLineHeight = 21
        };

        var captionColumn = new DataGridColumn(CaptionColumnName, String.Empty, 100) { EditMode = EditModeType.ReadOnly };
        captionColumn.SetBinding<UserSuggestion>(item => item.Caption);
        dataGrid.Columns.Add(captionColumn);

        // The fixed width keeps the image column at AVATAR_SIZE while the other columns are
        // auto-fitted.
        dataGrid.Columns.Add(new DataGridColumn("Avatar", String.Empty, AVATAR_SIZE)
        {
            DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
            UseFixedWidth = true,
            AllowSelection = false
        });

        var detailColumn = new DataGridColumn("Detail", String.Empty, 50) { EditMode = EditModeType.ReadOnly };
        detailColumn.SetBinding<UserSuggestion>(item => item.Detail);
        dataGrid.Columns.Add(detailColumn);

        dataGrid.DrawCell += dataGrid_DrawCell;
        dataGrid.CellNeedForegroundColor += DataGrid_CellNeedForegroundColor;
        // Column positions inside a multi-line row come from this handler, not from the column
        // order.
        dataGrid.RefreshMultilineContentPosition += DataGrid_RefreshMultilineContentPosition;

        return dataGrid;
    }

    /// <summary>
    /// Only detail text is adjusted. When its YIQ contrast with the background is below 70, it is
    /// made lighter on dark backgrounds and darker on light ones by a 0.5 nonlinear step.
    /// </summary>
    private void DataGrid_CellNeedForegroundColor(object sender, DataGridCellNeedColorEventArgs e)
    {
        if (e.Column?.Name == "Detail")
        {
            if (e.Color.GetYiqContrast(e.BackgroundColor) < 70)
            {
                if (e.BackgroundColor.IsDarkColor())
                    e.Color = RenriVel.Common.UI.ColorMixer.ChangeLightnessNonLinear(e.Color, 0.50f);
                else
                    e.Color = RenriVel.Common.UI.ColorMixer.ChangeLightnessNonLinear(e.Color, -0.50f);
            }
        }
    }

    /// <summary>
    /// Paints only the Avatar cell. A row's Value may be a ContactWithAddress, a bare ContactItem
    /// or a bare MailAddress, and each form is unpacked to a contact and an address for the avatar
    /// lookup.
    /// </summary>
    private void dataGrid_DrawCell(object sender, DrawDataGridCellEventArgs e)
    {
        if (e.Column.Name == "Avatar")
        {
            UserSuggestion suggestion = (UserSuggestion)e.BoundObject.EnsureNotNull();

            var contactWithAddress = suggestion.Value as ContactWithAddress;
            ContactItem contact = contactWithAddress?.Contact ?? suggestion.Value as ContactItem;
            MailAddress address = contactWithAddress?.Address ?? suggestion.Value as MailAddress;

            using (UIAvatar avatar = AvatarHelper.GetAvatarWithFallback(contact, address?.Address, Program.AvatarManager))
            {
                SizeF scaleFactor = ScaleUtils.GetScaleFactor(Browser);
                // The edge is capped at twice the cell height. At scale 2 with a 30-pixel cell it
                // is min(60, 70) = 60.
                int avatarSize = Math.Min(e.Bounds.Height * 2, ScaleUtils.Scale(scaleFactor, AVATAR_SIZE));
                Image image = avatar.GetImage(new Size(avatarSize, avatarSize));

                try
                {
                    // Calculate the scaled size and center it both horizontally and vertically with respect to the bounds
                    Rectangle bounds = new Rectangle(e.ClientBounds.X + (e.ClientBounds.Width - avatarSize) / 2, // X-coordinate
                                                     e.RowBounds.Y + (e.RowBounds.Height - avatarSize) / 2,       // Y-coordinate
                                                     avatarSize,                // Width
                                                     avatarSize);               // Height


                    AvatarPaintUtils.DrawAvatar(e.Graphics, image, bounds);
                }
                finally
                {
                    // The image returned by GetImage is disposed here, separately from the avatar
                    // object, which the using block disposes.
                    image?.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Runs on layout refresh and places each column by name, so a missing column is skipped. Every
    /// left inset adds e.HorizontalMargin. With a margin of 4, avatar and caption start at 10 and
    /// detail at 10 + 35 + 6 = 51, past the avatar's width.
    /// </summary>
    private void DataGrid_RefreshMultilineContentPosition(object sender, DataGridRefreshMultilineContentPositionsEventArgs e)
    {
        DataGridColumn captionColumn = null;
        DataGridColumn avatarColumn = null;
        DataGridColumn detailColumn = null;

        foreach (DataGridColumn column in dataGrid.Columns)
        {
            if (column.Name == CaptionColumnName)
                captionColumn = column;
            else if (column.Name == "Avatar")
                avatarColumn = column;
            else if (column.Name == "Detail")
                detailColumn = column;
        }

        // The detail text colour is 30% of the way from ControlText toward ControlDark.
        Color detailColor = ColorMixer.Mix(SystemColors.ControlText, SystemColors.ControlDark, 0.30f);

        if (avatarColumn != null)
            avatarColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 1, AVATAR_SIZE, new Padding(6 + e.HorizontalMargin, 6, 6, 0), false, dataGrid.ForeColor, TextFormatFlags.NoPadding);

        if (captionColumn != null)
            captionColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 2, 0, new Padding(6 + e.HorizontalMargin, 6, 3, 0), false, dataGrid.ForeColor, TextFormatFlags.NoPadding);

        if (detailColumn != null)
            detailColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 1, 0, new Padding(6 + e.HorizontalMargin + AVATAR_SIZE + 6, 4, 6, 0), false, detailColor, TextFormatFlags.NoPadding);
    }

    #endregion

    #region Suggestions

    /// <summary>
    /// Acts only on ContactWithAddress values. The address is the row's own address, then the
    /// contact's primary email, then MailAddress.Invalid, so it is never null.
    /// </summary>
    protected override void ChooseSuggestion(UserSuggestion item)
    {
        if (item.Value is ContactWithAddress contactWithAddress)
        {
            MailAddress mailAddress = contactWithAddress.Address ?? contactWithAddress.Contact?.PrimaryEmail?.Email ?? MailAddress.Invalid;

            string href = $"mailto:{mailAddress.Address}";
            // With a SuggestionFolder and a primary IM, the link becomes an IM mention instead of
            // mailto. Direct chats link to their SpecificUin but still pass the Uin as the query
            // value.
            if (SuggestionProvider.SuggestionFolder != null)
            {
                if (contactWithAddress.Contact?.PrimaryIM != null)
                {
                    ContactIM primaryIm = contactWithAddress.Contact.PrimaryIM;

                    href = primaryIm.ContactType  == IMContactType.Contact ? $"mentionuser://{primaryIm.Uin}?uin={primaryIm.Uin}" : $"mentionchannel://{primaryIm.Uin}?uin={primaryIm.Uin}";
                    
                    if (primaryIm.ContactType is IMContactType.Chat)
                        href = $"mentionuser://{primaryIm.SpecificUin}?uin={primaryIm.Uin}";
                }
            }

            // The editor receives the caption as the visible text, the encoded address, and the
            // link built above.
            Browser.SetAtMention(item.Caption, mailAddress.ToEncodedString(), href);

            UserChosen?.Invoke(this, new UserChosenEventArgs(contactWithAddress.Contact, mailAddress));
        }
    }

    #endregion

    #region Suggestions list

    /// <summary>
    /// Width is the widest caption or detail text plus a scaled 12-pixel pad, plus the scaled
    /// avatar. Height is the scaled row height times the row count plus 1, truncated. For example,
    /// 3 rows of 40 at scale 1 give 121.
    /// </summary>
    protected override Size UpdateDataGridSize(IList<UserSuggestion> suggestions)
    {
        SizeF scaleFactor = ScaleUtils.GetScaleFactor(Browser);
        int avatarSize = ScaleUtils.Scale(scaleFactor, AVATAR_SIZE);

        int width = 0;
        int padding = ScaleUtils.Scale(scaleFactor, 12);

        foreach (var newItem in suggestions)
        {
            ContactItem contact = newItem.Value as ContactItem;
            int imCount = contact?.InstantMessengers.Count ?? 0;
            width = Math.Max(width, TextRenderer.MeasureText(newItem.Caption, dataGrid.Font).Width + padding);
            width = Math.Max(width, TextRenderer.MeasureText(newItem.Detail, dataGrid.Font).Width + padding);
        }

        return GetSuggestionSize(new Size(width + avatarSize, (int)(dataGrid.CurrentRowHeightUnscaled * scaleFactor.Height * suggestions.Count + 1f)));
    }

    #endregion

    #region Helper classes

    /// <summary>
    /// Sorts by score in descending order, then by ordinal caption, then detail, then the string
    /// form of Value. A null other compares as smaller, so nulls sort first.
    /// </summary>
    public class UserSuggestion(string caption, string details, object value, double score) : Suggestion(caption, details, value, score), IComparable<UserSuggestion>
    {
        private readonly ContactItem recipientHistoryItem;

        public UserSuggestion(string caption, string details, object value, ContactItem recipientHistoryItem, double score) : this(caption, details, value, score)
        {
            this.recipientHistoryItem = recipientHistoryItem;
        }

        public int CompareTo(UserSuggestion other)
        {
            if (other is null)
                return 1;

            int result;

            // Negating the comparison puts higher scores first, so 0.9 sorts before 0.5.
            if ((result = Score.CompareTo(other.Score) * -1) != 0)
                return result;

            if ((result = String.CompareOrdinal(Caption, other.Caption)) != 0)
                return result;

            if ((result = String.CompareOrdinal(Detail, other.Detail)) != 0)
                return result;

            return String.CompareOrdinal(Value.ToString(), other.Value.ToString());
        }
    }

    /// <summary>
    /// An immutable payload carrying the contact, if any, and the address that went into the
    /// mention.
    /// </summary>
    public class UserChosenEventArgs(ContactItem contact, MailAddress email) : EventArgs
    {
        public ContactItem Contact { get; } = contact;

        public MailAddress Email { get; } = email;
    }

    public class DefaultSuggestionsEventArgs : EventArgs
    {
        /// <summary>
        /// The list is created once and never replaced, so handlers add to it instead of assigning
        /// a new one.
        /// </summary>
        public List<ContactWithAddress> Suggestions { get; } = new List<ContactWithAddress>();
    }

    private enum PopupDirection
    {
        Up,
        Down
    }

    #endregion
}
