/*
 * Offers contact suggestions for at-mentions in the mail HTML editor and tracks mentions the
 * editor adds or removes. Suggestions come from two paths. With an empty query, contacts supplied
 * by DefaultSuggestions handlers are listed first and the list is filled up from the recipients
 * history. With typed text, the shared email suggestion provider is queried, with a retry on the
 * fallback text. Choosing a suggestion writes a mention into the current browser and raises
 * ContactChosen, while the browser's own add and remove notifications are turned into MentionAdded
 * and MentionRemoved. Subscriptions to those browser events move with BrowserChanged and are
 * dropped in Dispose.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.UI.Controls.Chat;
using RenriVel.Utils;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Contacts;

namespace RenriVel.UI.Controls.Mail;

/// <summary>
/// Popup window helper control for at-mention contact suggestions in <see cref="HtmlEditorControl"/>.
/// </summary>
internal class MailAtMentionPopupWindowHelper : BaseSuggestionPopupWindowHelper<MailAtMentionPopupWindowHelper.ContactSuggestion>
{
    /// <summary>
    /// Gets or sets a value indicating whether the history of recipients is shown.
    /// </summary>
    [DefaultValue(true)]
    public bool ShowRecipientsHistory { get; set; } = true;

    /// <summary>
    /// Gets or sets a value indicating whether the sent folder is shown.
    /// </summary>
    [DefaultValue(true)]
    public bool ShowSentSuggestions { get; set; } = true;

    /// <summary>
    /// The shared email suggestion provider, read once when this helper is created.
    /// ChooseSuggestion also checks its SuggestionFolder to decide whether a mention may point at
    /// an instant messenger identity instead of a mailto address.
    /// </summary>
    public ISuggestionProvider SuggestionProvider { get; } = Program.EmailSuggestionProvider;

    /// <summary>
    /// Unscaled avatar size in pixels. It sets the avatar column width, the cap on the drawn
    /// avatar, the left indent of the detail line and the extra popup width, so changing it affects
    /// all four.
    /// </summary>
    private const int AVATAR_SIZE = 35;

    /// <summary>
    /// Raised after ChooseSuggestion inserts a mention, with the chosen contact (may be null) and
    /// address.
    /// </summary>
    public event EventHandler<ContactChosenEventArgs>? ContactChosen;

    /// <summary>
    /// Raised when the editor reports a new mailto mention, carrying the first valid address parsed
    /// from it.
    /// </summary>
    public event EventHandler<MentionAddedEventArgs>? MentionAdded;

    /// <summary>
    /// Raised when the editor reports a removed mention whose URL yields a valid address.
    /// </summary>
    public event EventHandler<MentionRemovedEventArgs>? MentionRemoved;

    /// <summary>
    /// Occurs when suggestions are needed. The provided suggestions are listed first;
    /// if there are fewer than the maximum number of entries, the rest are taken from the recipients history.
    /// </summary>
    public event EventHandler<DefaultSuggestionsEventArgs>? DefaultSuggestions;

    /// <summary>
    /// Column name used both to bind the caption column and to find it again when the multiline
    /// layout is refreshed.
    /// </summary>
    public const string CaptionColumnName = nameof(ContactSuggestion.DisplayCaption);

    /// <summary>
    /// Registers this helper with the base class for the at-mention suggestion type, which tells it
    /// which editor suggestions to handle.
    /// </summary>
    public MailAtMentionPopupWindowHelper(IContainer container)
        : base(HtmlEditorControl.HtmlEditorBrowser.SuggestionType.AtMention, container)
    {
    }

    /// <summary>
    /// Moves the mention subscriptions from the old browser to the new one, so only the current
    /// browser's notifications reach this helper and no handler is attached twice.
    /// </summary>
    protected override void BrowserChanged(HtmlEditorControl.HtmlEditorBrowser newBrowser, HtmlEditorControl.HtmlEditorBrowser? oldBrowser)
    {
        base.BrowserChanged(newBrowser, oldBrowser);

        if (oldBrowser != null)
        {
            oldBrowser.NewAtMention -= ControlMessageEditor_NewAtMention;
            oldBrowser.RemoveAtMention -= ControlMessageEditor_RemoveAtMention;
        }

        newBrowser.NewAtMention += ControlMessageEditor_NewAtMention;
        newBrowser.RemoveAtMention += ControlMessageEditor_RemoveAtMention;
    }

    /// <summary>
    /// Unhooks from the browser that is current at disposal, so a browser that outlives this helper
    /// no longer holds its handlers.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (browser != null)
        {
            browser.NewAtMention -= ControlMessageEditor_NewAtMention;
            browser.RemoveAtMention -= ControlMessageEditor_RemoveAtMention;
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Any mention change closes the popup first. Only absolute mailto URIs are handled here; other
    /// schemes are ignored.
    /// </summary>
    private void ControlMessageEditor_NewAtMention(object? sender, HtmlEditorControl.HtmlEditorBrowser.NewAtMentionEventArgs e)
    {
        Close();
        if (Uri.TryCreate(e.Url, UriKind.Absolute, out Uri? newUri) &&
            newUri.Scheme.Equals("mailto", StringComparison.OrdinalIgnoreCase))
        {
            // Skips the seven characters of "mailto:" and keeps the first valid To address. If
            // none parses, no event is raised.
            var toAddress = new MailtoUriParser(newUri.AbsoluteUri[7..])
                .GetValidToAddresses()
                .FirstOrDefault();

            if (toAddress != null)
            {
                MentionAdded?.Invoke(this, new MentionAddedEventArgs(toAddress));
            }
        }
    }

    /// <summary>
    /// Mirrors the add handler, but any absolute URI is parsed the same way, with its first seven
    /// characters dropped before address parsing.
    /// </summary>
    private void ControlMessageEditor_RemoveAtMention(object? sender, HtmlEditorControl.HtmlEditorBrowser.RemoveAtMentionEventArgs e)
    {
        Close();
        if (Uri.TryCreate(e.Url, UriKind.Absolute, out Uri? newUri))
        {
            var toAddress = new MailtoUriParser(newUri.AbsoluteUri[7..])
                .GetValidToAddresses()
                .FirstOrDefault();

            if (toAddress != null)
            {
                MentionRemoved?.Invoke(this, new MentionRemovedEventArgs(toAddress));
            }
        }
    }

    /// <summary>
    /// Default list for an empty query. Event-supplied contacts are gathered first, then merged
    /// with the recipients history by GetDefaultSuggestions.
    /// </summary>
    protected override async Task<IEnumerable<ContactSuggestion>> GetDefaultSuggestionsAsync(CancellationToken cancellationToken)
    {
        var containers = await GetDefaultSuggestionsFromEventAsync(cancellationToken)
            .ConfigureAwait(false);

        return GetDefaultSuggestions(containers, cancellationToken);
    }

    /// <summary>
    /// Runs the DefaultSuggestions event through Marshalling.SafeInvokeAsync. Handlers fill a fresh
    /// list on the event args, and that list is returned.
    /// </summary>
    private async Task<IEnumerable<ContactWithAddress>> GetDefaultSuggestionsFromEventAsync(CancellationToken cancellationToken)
    {
        var result = await Marshalling.SafeInvokeAsync(this, () =>
        {
            // A cancelled request skips the event. The null result then becomes an empty sequence,
            // unless the throw below fires first.
            if (cancellationToken.IsCancellationRequested)
            {
                return null;
            }

            var parameters = new DefaultSuggestionsEventArgs();
            DefaultSuggestions?.Invoke(this, parameters);

            return parameters.Suggestions;
        }).ConfigureAwait(false);

        // Cancellation is checked again after the marshalled call, because the token may have been
        // cancelled while it waited.
        cancellationToken.ThrowIfCancellationRequested();

        // Without handlers or after an early return, callers get an empty sequence instead of
        // null.
        return result ?? [];
    }

    private IEnumerable<ContactSuggestion> GetDefaultSuggestions(IEnumerable<ContactWithAddress> defaultSuggestions, CancellationToken cancellationToken)
    {
        var suggestions = new List<ContactSuggestion>(MaxEntries);
        var contacts = new HashSet<ContactItem>();
        var addresses = new HashSet<MailAddress>();
        var emails = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        foreach (var container in defaultSuggestions)
        {
            cancellationToken.ThrowIfCancellationRequested();
            if (suggestions.Count >= MaxEntries)
            {
                break;
            }

            MailAddress mailAddress = container.Address;
            // An entry without a contact gets one looked up by address and display name, and the
            // first match is used. If none is found, the entry is listed as a bare address.
            var contact = container.Contact ?? Program.AccountManager.FindContactByEmailAndDisplayName(mailAddress.Address, mailAddress.Name, true, false).FirstOrDefault();

            cancellationToken.ThrowIfCancellationRequested();

            if (contact != null)
            {
                // Only the address set is checked here, so a known contact is not dropped because
                // a contactless entry used the same text earlier.
                if (addresses.Add(mailAddress))
                {
                    var displayCaption = contact.Caption;

                    // short-circuit if CN and FN are empty; in Outlook sometimes the name is the email address
                    if (string.IsNullOrWhiteSpace(displayCaption))
                    {
                        displayCaption = mailAddress.Name;
                    }

                    contacts.Add(contact);
                    emails.Add(mailAddress.Address);
                    suggestions.Add(new ContactSuggestion(displayCaption, mailAddress.Address, new ContactWithAddress(contact, mailAddress), null, 0));
                }
            }
            else if (addresses.Add(mailAddress) && emails.Add(mailAddress.Address))
            {
                var displayCaption = mailAddress.Name;

                suggestions.Add(new ContactSuggestion(displayCaption, mailAddress.Address, container, null, 0));
            }
        }

        // The history is read only when the event entries left room in the list.
        if (suggestions.Count < MaxEntries)
        {
            Folder historyFolder = Program.AccountManager.RecipientsHistoryFolder;
            // Queries the recipients history folder by its own condition, or everything when it
            // has none, newest lastSend first and capped at MaxEntries. A folder without a contact
            // repository yields no history.
            IEnumerable<IContactRepositoryItem>? recipients = historyFolder.ItemRepositories.ContactRepository?
                .Find(historyFolder.Query?.Condition ?? new TrueQuery(), new OrderModifier(new SortField("lastSend", SortField.SortOrder.Descending)), MaxEntries);

            cancellationToken.ThrowIfCancellationRequested();

            if (recipients != null)
            {
                foreach (IContactRepositoryItem item in recipients)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    var contact = new ContactItem(historyFolder, item);

                    // History contacts without a primary email cannot form a mention and are
                    // skipped.
                    if (contact.PrimaryEmail != null)
                    {
                        MailAddress mailAddress = contact.PrimaryEmail.Email;
                        if (contacts.Add(contact))
                        {
                            if (addresses.Add(mailAddress))
                            {
                                var displayCaption = contact.Caption;

                                // short-circuit if CN and FN are empty; in Outlook sometimes the name is the email address
                                if (string.IsNullOrWhiteSpace(displayCaption))
                                {
                                    displayCaption = mailAddress.Name;
                                }

                                contacts.Add(contact);
                                emails.Add(mailAddress.Address);
                                suggestions.Add(new ContactSuggestion(displayCaption, mailAddress.Address, new ContactWithAddress(contact, mailAddress), null, 0));
                            }
                        }

                        // Stops as soon as the list is full, even though the query may return more
                        // rows.
                        if (suggestions.Count >= MaxEntries)
                        {
                            break;
                        }
                    }
                }
            }
        }

        cancellationToken.ThrowIfCancellationRequested();

        return suggestions;
    }

    /// <summary>
    /// Queries the provider with the typed text and passes the event-supplied contacts along, so
    /// they are part of the same lookup. Sent-folder results are used only when both this helper
    /// and the global setting allow them.
    /// </summary>
    protected override async Task<IEnumerable<ContactSuggestion>> GetSuggestionsAsync(string text, string? fallbackText, CancellationToken cancellationToken)
    {
        var defaultSuggestions = await GetDefaultSuggestionsFromEventAsync(cancellationToken)
            .ConfigureAwait(false);

        List<EmailSuggestion> suggestions = SuggestionProvider.GetSuggestions(text, MaxEntries, ShowRecipientsHistory, true,
            ShowSentSuggestions && Program.Settings.ShowSuggestionsFromSentFolder, false, defaultSuggestions);

        cancellationToken.ThrowIfCancellationRequested();

        // A second attempt is made only when the first query found nothing and a fallback was
        // given.
        if (suggestions.Count == 0 && fallbackText != null)
        {
            // An empty fallback means "show the defaults", so the same list as for an empty query
            // is returned.
            if (fallbackText == "")
            {
                return GetDefaultSuggestions(defaultSuggestions, cancellationToken);
            }

            suggestions = SuggestionProvider.GetSuggestions(fallbackText, MaxEntries, ShowRecipientsHistory, true,
                ShowSentSuggestions && Program.Settings.ShowSuggestionsFromSentFolder, false, defaultSuggestions);

            cancellationToken.ThrowIfCancellationRequested();
        }

        var result = new List<ContactSuggestion>(suggestions.Count);
        foreach (EmailSuggestion suggestion in suggestions)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // A suggestion with no contact falls back to its history item, and the result is
            // wrapped with the address as a ContactWithAddress, which ChooseSuggestion requires.
            ContactItem contact = suggestion.Contact ?? suggestion.HistoryItem;
            result.Add(new ContactSuggestion(suggestion.Caption, suggestion.Detail, new ContactWithAddress(contact, suggestion.MailAddress), suggestion.HistoryItem, suggestion.Score));
        }

        cancellationToken.ThrowIfCancellationRequested();

        return result;
    }

    /// <summary>
    /// Builds a borderless, header-less grid that selects on hover. Each row shows the caption, an
    /// avatar column that is drawn by hand, and the address detail.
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

        // The caption column binds to DisplayCaption, so blank captions show the unnamed-contact
        // caption.
        var saveAsColumn = new DataGridColumn(CaptionColumnName, string.Empty, 100)
        {
            EditMode = EditModeType.ReadOnly
        };
        saveAsColumn.SetBinding<ContactSuggestion>(item => item.DisplayCaption, null);
        dataGrid.Columns.Add(saveAsColumn);

        // The avatar column has no binding. Its image is painted in dataGrid_DrawCell, and its
        // width is fixed to the unscaled avatar size.
        dataGrid.Columns.Add(new DataGridColumn("Avatar", string.Empty, AVATAR_SIZE)
        {
            DisplayMode = DataGridColumn.DisplayModeType.ImageOnly,
            UseFixedWidth = true,
            AllowSelection = false
        });

        var emailColumn = new DataGridColumn(nameof(ContactSuggestion.Detail), string.Empty, 50)
        {
            EditMode = EditModeType.ReadOnly
        };
        emailColumn.SetBinding<ContactSuggestion>(item => item.Detail, null);
        dataGrid.Columns.Add(emailColumn);

        // These three handlers paint the avatar, adjust the detail colour and place the columns on
        // two lines.
        dataGrid.DrawCell += dataGrid_DrawCell;
        dataGrid.CellNeedForegroundColor += DataGrid_CellNeedForegroundColor;
        dataGrid.RefreshMultilineContentPosition += DataGrid_RefreshMultilineContentPosition;

        return dataGrid;
    }

    /// <summary>
    /// Keeps the detail text readable. When its YIQ contrast against the background is below 70, it
    /// is lightened by half on dark backgrounds and darkened by half on light ones.
    /// </summary>
    private void DataGrid_CellNeedForegroundColor(object? sender, DataGridCellNeedColorEventArgs e)
    {
        if (e.Column?.Name == "Detail" && e.Color.GetYiqContrast(e.BackgroundColor) < 70)
        {
            if (e.BackgroundColor.IsDarkColor())
            {
                e.Color = RenriVel.Common.UI.ColorMixer.ChangeLightnessNonLinear(e.Color, 0.5f);
            }
            else
            {
                e.Color = RenriVel.Common.UI.ColorMixer.ChangeLightnessNonLinear(e.Color, -0.5f);
            }
        }
    }

    /// <summary>
    /// Paints the avatar for a row from the contact and address held in the suggestion's value. The
    /// avatar helper is given both and is expected to supply a fallback image when no picture
    /// exists.
    /// </summary>
    private void dataGrid_DrawCell(object? sender, DrawDataGridCellEventArgs e)
    {
        if (e.Column.Name == "Avatar")
        {
            var contact = (ContactSuggestion)e.BoundObject.EnsureNotNull();

            var contactWithAddress = contact.Value as ContactWithAddress;
            var contactItem = contactWithAddress?.Contact ?? contact.Value as ContactItem;

            var address = contactWithAddress?.Address ?? contact.Value as MailAddress;

            using (var avatar = AvatarHelper.GetAvatarWithFallback(contactItem, address?.Address, Program.AvatarManager))
            {
                var factor = ScaleUtils.GetScaleFactor(Browser);
                // Size is the scaled avatar size, capped at twice the cell height. For example, a
                // 21-pixel cell caps it at 42; inside a 50-pixel-wide client area the image then
                // starts 4 pixels in, and it is centred vertically in the whole row.
                int size = Math.Min(e.Bounds.Height * 2, ScaleUtils.Scale(factor, AVATAR_SIZE));

                var image = avatar.GetImage(new Size(size, size));
                try
                {
                    // no need to scale bounds, because vertical space is limited either way

                    // center in Bounds
                    var bounds = new Rectangle(e.ClientBounds.X + (e.ClientBounds.Width - size) / 2, e.RowBounds.Y + (e.RowBounds.Height - size) / 2, size, size);

                    AvatarPaintUtils.DrawAvatar(e.Graphics, image, bounds);
                }
                finally
                {
                    image?.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Lays out each row in two lines. The avatar and caption sit on the first line, and the detail
    /// sits on the second, below the caption. Columns are found by name, and a column that is not
    /// found is left alone.
    /// </summary>
    private void DataGrid_RefreshMultilineContentPosition(object? sender, DataGridRefreshMultilineContentPositionsEventArgs e)
    {
        DataGridColumn? subjectColumn = null;
        DataGridColumn? avatarColumn = null;
        DataGridColumn? fileSizeColumn = null;

        foreach (DataGridColumn column in dataGrid.Columns)
        {
            if (column.Name == CaptionColumnName)
            {
                subjectColumn = column;
            }
            else if (column.Name == "Avatar")
            {
                avatarColumn = column;
            }
            else if (column.Name == nameof(ContactSuggestion.Detail))
            {
                fileSizeColumn = column;
            }
        }

        // The detail line uses a colour mixed from the control text colour and the dark control
        // colour, so it appears muted next to the caption.
        var subjectColor = ColorMixer.Mix(SystemColors.ControlText, SystemColors.ControlDark, 0.3f);

        // avatar picture
        if (avatarColumn != null)
        {
            avatarColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 1, AVATAR_SIZE, new Padding(6 + e.HorizontalMargin, 6, 6, 0), false, dataGrid.ForeColor, TextFormatFlags.HidePrefix);
        }

        // caption
        if (subjectColumn != null)
        {
            subjectColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 2, 0, new Padding(6 + e.HorizontalMargin, 6, 3, 0), false, dataGrid.ForeColor, TextFormatFlags.HidePrefix);
        }

        // detail
        if (fileSizeColumn != null)
        {
            // The left padding adds the avatar width and a 6-pixel gap, so the detail starts
            // beside the avatar rather than under it.
            fileSizeColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 1, 0, new Padding(6 + e.HorizontalMargin + AVATAR_SIZE + 6, 4, 6, 0), false, subjectColor, TextFormatFlags.HidePrefix);
        }
    }

    /// <summary>
    /// Only suggestions whose value is a ContactWithAddress are inserted; any other value is
    /// ignored and no event is raised.
    /// </summary>
    protected override void ChooseSuggestion(ContactSuggestion item)
    {
        if (item.Value is ContactWithAddress contactWithAddress)
        {
            // The default link target is the plain mailto address. IM aliases replace it only when
            // the provider has a suggestion folder and the contact has a primary IM.
            string alias = "mailto:" + contactWithAddress.Address.Address;

            if (SuggestionProvider.SuggestionFolder != null)
            {
                if (contactWithAddress.Contact?.PrimaryIM != null)
                {
                    var im = contactWithAddress.Contact.PrimaryIM;

                    // A Contact-type IM becomes a user mention and any other type a channel
                    // mention, using Uin. IRC entries are then switched back to a user mention
                    // that uses SpecificUin instead.
                    alias = im.ContactType == IMContactType.Contact ? "mentionuser://" + im.Uin : "mentionchannel://" + im.Uin;

                    if (im.ContactType == IMContactType.IRC)
                    {
                        alias = "mentionuser://" + im.SpecificUin;
                    }
                }
            }

            // The visible text is the caption, or the bare address when the caption is blank. The
            // encoded address and the alias go with it.
            Browser.SetAtMention(!string.IsNullOrWhiteSpace(item.Caption) ? item.Caption! : contactWithAddress.Address.Address, contactWithAddress.Address.ToEncodedString(), alias);
            ContactChosen?.Invoke(this, new ContactChosenEventArgs(contactWithAddress.Contact, contactWithAddress.Address));
        }
    }

    /// <summary>
    /// Sizes the popup to its widest line: the widest caption or detail text plus 12 scaled pixels,
    /// plus the scaled avatar width. The height is the scaled row height times the number of rows.
    /// </summary>
    protected override Size UpdateDataGridSize(IList<ContactSuggestion> suggestions)
    {
        var factor = ScaleUtils.GetScaleFactor(Browser);
        int emojiWidth = ScaleUtils.Scale(factor, AVATAR_SIZE);
        int maxNeededLength = 0;

        // The actual size needed is: textlength/2 since we draw two lines, but with very long texts, some parts are cut off;
        // workaround: get width of the two texts and increase the size accordingly
        int padding = ScaleUtils.Scale(factor, 12);
        foreach (ContactSuggestion suggestion in suggestions)
        {
            var contact = suggestion.Value as ContactItem;

            // Enlarge column based on IM's in contact
            if (contact != null)
            {
                var _ = contact.InstantMessengers.Count;
            }

            // Both lines are measured, because the caption and the detail each occupy a full line
            // of the row.
            maxNeededLength = Math.Max(maxNeededLength, TextRenderer.MeasureText(suggestion.DisplayCaption, dataGrid.Font).Width + padding);
            maxNeededLength = Math.Max(maxNeededLength, TextRenderer.MeasureText(suggestion.Detail, dataGrid.Font).Width + padding);
        }

        // For example, with a factor of 1, a 42-pixel row and 3 suggestions, the height is 127;
        // the base GetSuggestionSize then takes this size and returns the final one.
        return GetSuggestionSize(new Size(maxNeededLength + emojiWidth, (int)((dataGrid.CurrentRowHeightUnscaled * factor.Height) * suggestions.Count + 1)));
    }

    /// <summary>
    /// A suggestion row: caption, detail text, an arbitrary value (a ContactWithAddress when built
    /// by this helper) and a score. It can also carry the recipients-history contact it came from.
    /// </summary>
    public class ContactSuggestion : Suggestion, IComparable<ContactSuggestion>
    {
        private readonly ContactItem? recipientHistoryItem;

        public ContactSuggestion(string caption, string details, object value, double score)
            : this(caption, details, value, null, score)
        {
        }

        /// <summary>
        /// The history item may be null. The short constructor always passes null.
        /// </summary>
        public ContactSuggestion(string caption, string details, object value, ContactItem? recipientHistoryItem, double score)
            : base(caption, details, value, score)
        {
            this.recipientHistoryItem = recipientHistoryItem;
        }

        /// <summary>
        /// Text shown in the caption column: the caption, or the shared unnamed-contact caption
        /// when it is null, empty or whitespace.
        /// </summary>
        public string DisplayCaption
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(this.Caption))
                {
                    return this.Caption;
                }

                return ContactComposer.UnnamedContactCaption;
            }
        }

        /// <summary>
        /// Orders by descending score, then by ordinal caption, then by detail, then by the value's
        /// string form. A null other sorts before this instance.
        /// </summary>
        public int CompareTo(ContactSuggestion other)
        {
            if (other == null)
            {
                return 1;
            }

            int result;

            // Negating the comparison puts higher scores first. For example, 0.9 against 0.5 gives
            // 1, which becomes -1, so 0.9 sorts first.
            if ((result = Score.CompareTo(other.Score) * -1) != 0)
            {
                return result;
            }

            if ((result = string.CompareOrdinal(Caption, other.Caption)) != 0)
            {
                return result;
            }

            if ((result = string.CompareOrdinal(Detail, other.Detail)) != 0)
            {
                return result;
            }

            // Last tie-break: the string forms of the two values, compared ordinally.
            return string.CompareOrdinal(Value.ToString(), other.Value.ToString());
        }
    }

    /// <summary>
    /// Arguments for ContactChosen. Contact is null when the chosen address had no contact.
    /// </summary>
    public class ContactChosenEventArgs : EventArgs
    {
        public ContactItem? Contact { get; }
        public MailAddress Email { get; }

        public ContactChosenEventArgs(ContactItem? contact, MailAddress email)
        {
            Contact = contact;
            Email = email;
        }
    }

    /// <summary>
    /// Arguments for MentionAdded, holding the first valid address parsed from the mention link.
    /// </summary>
    public class MentionAddedEventArgs : EventArgs
    {
        public MentionAddedEventArgs(MailAddress email)
        {
            Email = email;
        }

        public MailAddress Email { get; }
    }

    /// <summary>
    /// Arguments for MentionRemoved, holding the address parsed from the removed mention link.
    /// </summary>
    public class MentionRemovedEventArgs : EventArgs
    {
        public MentionRemovedEventArgs(MailAddress email)
        {
            Email = email;
        }

        public MailAddress Email { get; }
    }

    /// <summary>
    /// Handlers add entries to this list. GetDefaultSuggestions lists them before the history, in
    /// the order they were added.
    /// </summary>
    public class DefaultSuggestionsEventArgs : EventArgs
    {
        public List<ContactWithAddress> Suggestions { get; } = [];
    }

    private enum PopupDirection
    {
        Up = 0,
        Down = 1,
    }
}
