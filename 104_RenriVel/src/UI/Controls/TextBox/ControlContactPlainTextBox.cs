/*
 * Completes the address token under the caret from contacts, recipient history and account address
 * lookups, in a plain-text box whose separators are commas and semicolons. When a suggestion is
 * requested, updateLastToken finds the token at the caret and records where it starts and how long
 * it is. setContactsSuggestions then queries the suggestion provider on a worker thread, and while
 * fewer than MaxEntries results exist, SearchContactsAsync asks each address-lookup account and
 * merges their callbacks on the captured UI context. SetSuggestions and AppendSuggestions keep
 * currentSuggestions sorted and free of duplicates and size the popup, and accepting a row
 * replaces the recorded token range with the chosen address. Two cancellation sources and the
 * suggestionContext reference let a newer round discard the results of older ones.
 */
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.TextBox
{
    /// <summary>
    /// Binds the generic suggestion text box to ContactSuggestion, so the popup rows, their order
    /// and the history-removal buttons all work on that type.
    /// </summary>
    public class ControlContactPlainTextBox : ControlSuggestionTextBox<ControlContactPlainTextBox.ContactSuggestion>
    {
        /// <summary>
        /// Immutable snapshot of one account-lookup round: the token text, a result limit and the
        /// token that cancels the round. Lookup callbacks capture the instance that was current
        /// when they started and compare it by reference with the suggestionContext field, so
        /// results from a round that has since been replaced or cleared are dropped.
        /// </summary>
        protected class AsyncSuggestionContext
        {
            public AsyncSuggestionContext(string text, int limit, CancellationToken cancellationToken)
            {
                Text = text;
                Limit = limit;
                CancellationToken = cancellationToken;
            }

            public string Text { get; private set; }
            public int Limit { get; private set; }
            public CancellationToken CancellationToken { get; private set; }
        }

        /// <summary>
        /// One popup row. Besides the caption, detail, value and score kept by the base Suggestion,
        /// it remembers at most one source it can be deleted from: a recipient-history ContactItem
        /// or an AddressLookup, depending on which constructor created it. CompareTo defines the
        /// order in which currentSuggestions is kept.
        /// </summary>
        public class ContactSuggestion : Suggestion, IComparable<ContactSuggestion>
        {
            private readonly ContactItem recipientHistoryItem;
            private readonly AddressLookup addressLookup;

            private readonly ControlContactPlainTextBox textBox;

            /// <summary>
            /// True when the row can be removed from history: it came from a recipient-history
            /// item, or from an address lookup that reports CanRemove. The Reset column's cross
            /// image is bound to this property.
            /// </summary>
            public bool IsHistoryItem
            {
                get => recipientHistoryItem != null || (addressLookup != null && addressLookup.CanRemove);
                set
                {
                    // Only a change from true to false acts; setting true, or setting false on a
                    // row that is not a history item, does nothing. A removable address lookup is
                    // removed through its own account; otherwise a history ContactItem is removed
                    // from the recipients history folder only when it belongs to the fallback mail
                    // account.
                    if (IsHistoryItem && !value)
                    {
                        if (addressLookup != null && addressLookup.CanRemove)
                        {
                            addressLookup.Account.RemoveAddressAsync(addressLookup, CancellationToken.None);
                        }
                        else if(recipientHistoryItem != null && recipientHistoryItem.Folder.Account == Program.AccountManager.FallbackMailAccount)
                        {
                            Program.AccountManager.RecipientsHistoryFolder.ContactItems.Remove(recipientHistoryItem);
                        }

                        // Reruns the last token's query so the popup is rebuilt after the removal.
                        textBox.RefreshContactsSuggestions();
                    }
                }
            }

            /// <summary>
            /// Creates a row with no removable source; it chains to the history overload with a
            /// null item, so IsHistoryItem is false.
            /// </summary>
            public ContactSuggestion(ControlContactPlainTextBox textBox, string caption, string details, object value, double score) : this(textBox, caption, details, value, (ContactItem)null, score) { }

            public ContactSuggestion(ControlContactPlainTextBox textBox, string caption, string details, object value, AddressLookup addressLookup, double score) : base(caption, details, value, score)
            {
                this.textBox = textBox;
                this.addressLookup = addressLookup;
            }

            public ContactSuggestion(ControlContactPlainTextBox textBox, string caption, string details, object value, ContactItem recipientHistoryItem, double score) : base(caption, details, value, score)
            {
                this.textBox = textBox;
                this.recipientHistoryItem = recipientHistoryItem;
            }

            /// <summary>
            /// Orders rows by descending score, then by caption, detail and value text with ordinal
            /// comparison; a null other sorts before this row. Example: for scores 0.9 and 0.5,
            /// 0.9.CompareTo(0.5) is 1, negated to -1, so the 0.9 row comes first. A result of zero
            /// is what AppendSuggestions treats as a duplicate.
            /// </summary>
            public int CompareTo(ContactSuggestion other)
            {
                if (other == null)
                {
                    return 1;
                }

                int c;
                if ((c = Score.CompareTo(other.Score) * -1) != 0)
                {
                    return c;
                }

                if ((c = string.CompareOrdinal(Caption, other.Caption)) != 0)
                {
                    return c;
                }

                if ((c = string.CompareOrdinal(Detail, other.Detail)) != 0)
                {
                    return c;
                }

                // Last tie-breaker: the values' string forms, so two rows compare equal only when
                // score, caption, detail and value text all match.
                return string.CompareOrdinal(Value.ToString(), other.Value.ToString());
            }
        }

        /// <summary>
        /// Unscaled pixel size of the avatar column and image; it is scaled by the control's DPI
        /// factor wherever it is drawn or measured.
        /// </summary>
        private const int AVATAR_SIZE = 35;
        /// <summary>
        /// Unscaled width of the column holding the history-removal cross.
        /// </summary>
        private const int ResetButtonWidth = 22;

        public ControlContactPlainTextBox()
        {
            // Captured on the creating thread; lookup callbacks and worker tasks Post their grid
            // and popup changes through it. If no context was current, those Posts are skipped
            // because of the null-conditional calls.
            synchronizationContext = SynchronizationContext.Current;

            // The dots indicator starts hidden and docked at the right edge; SearchContactsAsync
            // shows it only in chat mode while lookups are still pending.
            controlWaiting.Visible = false;
            controlWaiting.Style = ControlWaiting.WaitingStyle.Dots;
            controlWaiting.Dock = DockStyle.Right;
            controlWaiting.Margin = new Padding(4);
            Controls.Add(controlWaiting);

            SetTheme();

            // Outside the designer the theme event is always subscribed, and the IM status event
            // only if the IM manager is already initialized; Dispose undoes both under the same
            // conditions.
            if (!UIUtils.DesignMode)
            {
                if (IMManager.IsInitialized)
                {
                    imManager = IMManager.Instance;
                    imManager.IMStatusChanged += Instance_IMStatusChanged;
                }
                ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
            }
        }

        /// <summary>
        /// Setting this also switches an already created grid between multi-line and single-line
        /// rows; CreateDataGridColumns reads it to decide whether caption and avatar columns exist.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowContactNameInSuggestions
        {
            get => showContactNameInSuggestions;
            set
            {
                showContactNameInSuggestions = value;

                if (dataGrid != null)
                {
                    dataGrid.MultiLine = value;
                }
            }
        }

        [DefaultValue(true)]
        public bool ShowRecipientsHistory { get; set; } = true;
        /// <summary>
        /// Sent-folder suggestions are requested only when both this and the global
        /// ShowSuggestionsFromSentFolder setting are on.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowSentSuggestions { get; set; } = true;

        /// <summary>
        /// Address type handed to account lookups; AddressType.From skips the provider query in
        /// setContactsSuggestions entirely.
        /// </summary>
        [DefaultValue(AddressType.EmailAddress)]
        public AddressType LookupAddressType { get; set; } = AddressType.EmailAddress;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISet<IAccount> SuggestionsContactsAccounts { get; set; }


        [DefaultValue(null)]
        public ContactType? SuggestionsContactType { get; set; }
        /// <summary>
        /// Chat mode: keeps provider results that have a contact but no mail address, limits
        /// account lookups to the chat provider's folder account, resolves urn lookups to IM
        /// contacts, drops duplicate contact rows and uses the shorter wait with the waiting
        /// indicator.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowChatContacts { get; set; }

        /// <summary>
        /// Created on first read, unless one was assigned earlier: a dummy provider in the
        /// designer, otherwise the application's shared email provider.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISuggestionProvider SuggestionProvider
        {
            get
            {
                if (suggestionProvider == null)
                {
                    if (UIUtils.DesignMode)
                    {
                        suggestionProvider = new DummySuggestionProvider();
                    }
                    else
                    {
                        suggestionProvider = Program.EmailSuggestionProvider;
                    }
                }

                return suggestionProvider;
            }
            set => suggestionProvider = value;
        }

        protected override bool IsPlainTextBox => true;

        /// <summary>
        /// Rows shown in the popup, kept sorted by ContactSuggestion.CompareTo and capped at
        /// MaxEntries by AppendSuggestions; the grid is bound to this list in
        /// setContactsSuggestions.
        /// </summary>
        protected BindableList<ContactSuggestion> currentSuggestions = new BindableList<ContactSuggestion>();

        /// <summary>
        /// Where the token being completed begins, as a block-relative position, its absolute
        /// character index, and how many characters AcceptSuggestion removes from that block; all
        /// three are set by updateLastToken.
        /// </summary>
        protected TextPosition lastTokenStart;
        protected int lastTokenAbsolutePosition;
        protected int lastTokenReplaceTextLength;

        private readonly SynchronizationContext synchronizationContext;

        /// <summary>
        /// Raw token text of the last query, kept so RefreshContactsSuggestions can repeat it
        /// exactly.
        /// </summary>
        private string lastContactsSuggestionText = String.Empty;
        private bool showContactNameInSuggestions = true;

        private readonly ControlWaiting controlWaiting = new ControlWaiting();
        /// <summary>
        /// Cancels the account lookups of the current round; it is replaced by every
        /// SearchContactsAsync call and cancelled when the popup closes, focus leaves, a non-empty
        /// list is set, or the control is disposed.
        /// </summary>
        private CancellationTokenSource suggestionCancellationTokenSource;
        /// <summary>
        /// Identity of the current lookup round; null when no round should deliver results.
        /// </summary>
        private AsyncSuggestionContext suggestionContext;

        /// <summary>
        /// Cancels the provider query of setContactsSuggestions; each new query cancels the
        /// previous source and creates a fresh one.
        /// </summary>
        private CancellationTokenSource loadSuggestionsCts = new CancellationTokenSource();
        private ISuggestionProvider suggestionProvider;
        /// <summary>
        /// Set only when IM was initialized at construction; Dispose checks it for null before
        /// unsubscribing.
        /// </summary>
        private readonly IMManager imManager;

        /// <summary>
        /// When the popup is connected to a ControlWithButton parent, it spans that parent instead
        /// of only this text box. The rectangle is moved to screen coordinates, given the parent's
        /// left edge and the parent's width cut at the working area's right edge, then converted
        /// back. Example: a parent at screen X 1700 with width 400 and a working area ending at
        /// 1920 gives width 220.
        /// </summary>
        protected override Rectangle GetSuggestionRectangle(Size preferredSize)
        {
            var rectangle = base.GetSuggestionRectangle(preferredSize);

            if (!ConnectPopupToControl || !(Parent is ControlWithButton parentControl))
            {
                return rectangle;
            }

            var screenRect = new Rectangle(PointToScreen(rectangle.Location), rectangle.Size);
            screenRect.X = parentControl.PointToScreen(Point.Empty).X;
            screenRect.Width = Math.Min(parentControl.Width, Screen.FromControl(this).WorkingArea.Right - screenRect.X);

            return new Rectangle(
                PointToClient(screenRect.Location),
                screenRect.Size);
        }

        /// <summary>
        /// Reports the ControlWithButton parent as the popup's source when connected, matching the
        /// rectangle computed above.
        /// </summary>
        protected override Control GetConnectedSuggestionPopupSourceControl(out Rectangle sourceClientBounds)
        {
            if (ConnectPopupToControl && Parent is ControlWithButton parentControl)
            {
                sourceClientBounds = parentControl.ClientRectangle;
                return parentControl;
            }

            return base.GetConnectedSuggestionPopupSourceControl(out sourceClientBounds);
        }

        private void ThemeManager_ThemeChanged(object sender, EventArgs e)
        {
            SetTheme();
        }

        /// <summary>
        /// Colors the waiting indicator from the active theme; it runs at construction and on every
        /// theme change.
        /// </summary>
        private void SetTheme()
        {
            var theme = ThemeManager.Instance.GetActiveTheme(this);

            controlWaiting.BackColor = theme.TextBoxBackground;
            controlWaiting.ForeColor = theme.SpinningWheelForeground;
        }

        /// <summary>
        /// Losing focus drops the current lookup round, so pending account results are discarded by
        /// AppendAsyncSuggestions, and cancels its lookups before passing the current block to
        /// tryParseTextInCurrentBlock and repainting.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);

            suggestionContext = null;
            suggestionCancellationTokenSource?.Cancel();

            tryParseTextInCurrentBlock(true);

            Invalidate();
        }

        /// <summary>
        /// While the popup is open, edits only recompute the token range without a new query, so an
        /// accepted row replaces the text as it now stands.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);

            if (popupHelper != null && popupHelper.Visible)
            {
                updateLastToken(false);
            }
        }

        /// <summary>
        /// A ControlWithButton parent is repainted whenever the popup opens or closes.
        /// </summary>
        protected override void SetSuggestionsOpen(bool value, Size preferredSize)
        {
            base.SetSuggestionsOpen(value, preferredSize);

            if (Parent is ControlWithButton parentControl)
            {
                parentControl.Invalidate();
            }
        }

        /// <summary>
        /// Hooks the avatar drawing, detail color and multi-line layout handlers, then applies the
        /// current name setting and the cross images to the new grid.
        /// </summary>
        protected override void CreateDataGrid()
        {
            base.CreateDataGrid();

            dataGrid.DrawCell += dataGrid_DrawCell;
            dataGrid.CellNeedForegroundColor += DataGrid_CellNeedForegroundColor;
            dataGrid.RefreshMultilineContentPosition += DataGrid_RefreshMultilineContentPosition;

            dataGrid.MultiLine = showContactNameInSuggestions;
            dataGrid.MultilineLineHeight = 21;

            setDataGridImages();
        }

        /// <summary>
        /// Places each column's content in multi-line rows. Columns are found by name, and one that
        /// does not exist is skipped. The detail text is indented past the avatar: with a
        /// horizontal margin of 0 its left padding is 6 + 35 + 6 = 47. The reset image gets a top
        /// padding of half the spare row height, e.g. (42 - 16) / 2 = 13 for a 42-pixel row, which
        /// centers the 16-pixel cross.
        /// </summary>
        private void DataGrid_RefreshMultilineContentPosition(object sender, DataGridRefreshMultilineContentPositionsEventArgs e)
        {
            DataGridColumn captionColumn = null, avatarColumn = null, detailColumn = null, resetColumn = null;

            foreach (var column in dataGrid.Columns)
            {
                if (column.Name == CaptionColumnName)
                {
                    captionColumn = column;
                }
                else if (column.Name == "Avatar")
                {
                    avatarColumn = column;
                }
                else if (column.Name == "Detail")
                {
                    detailColumn = column;
                }
                else if (column.Name == "Reset")
                {
                    resetColumn = column;
                }
            }

            // Secondary color for detail and reset content, mixed from the system text and dark
            // control colors.
            var secondaryColor = ColorMixer.Mix(SystemColors.ControlText, SystemColors.ControlDark, 0.3f);
            if (avatarColumn != null)
            {
                avatarColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 1, AVATAR_SIZE, new Padding(6 + e.HorizontalMargin, 6, 6, 0), color: dataGrid.ForeColor);
            }

            if (captionColumn != null)
            {
                captionColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 2, 0, new Padding(6 + e.HorizontalMargin, 6, 3, 0), color: dataGrid.ForeColor);
            }

            if (detailColumn != null)
            {
                detailColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 1, 0, new Padding(6 + e.HorizontalMargin + AVATAR_SIZE + 6, 4, 30, 0), color: secondaryColor);
            }

            if (resetColumn != null)
            {
                resetColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 0, 0, new Padding(3, (dataGrid.CurrentRowHeightUnscaled - 16) / 2, 10, 0), true, secondaryColor, TextFormatFlags.Right);
            }
        }

        /// <summary>
        /// Caption and avatar columns exist only when contact names are shown, the detail column
        /// always, and the Reset column only when recipient history is shown; the drawing, color,
        /// layout and click handlers find these columns by name.
        /// </summary>
        protected override void CreateDataGridColumns()
        {
            if (ShowContactNameInSuggestions)
            {
                DataGridColumn column = new DataGridColumn(CaptionColumnName, string.Empty, 50);
                column.UseFixedWidth = true;
                column.SetBinding<ContactSuggestion>(item => item.Caption);
                column.EditMode = EditModeType.ReadOnly;
                dataGrid.Columns.Add(column);

                column = new DataGridColumn("Avatar", string.Empty, AVATAR_SIZE);
                column.DisplayMode = DataGridColumn.DisplayModeType.ImageOnly;
                column.UseFixedWidth = true;
                column.AllowSelection = false;
                dataGrid.Columns.Add(column);
            }

            {
                var column = new DataGridColumn("Detail", string.Empty, 50);
                column.SetBinding<ContactSuggestion>(item => item.Detail);
                column.EditMode = EditModeType.ReadOnly;
                dataGrid.Columns.Add(column);
            }

            if (ShowRecipientsHistory)
            {
                DataGridColumn column = new DataGridColumn("Reset", String.Empty, ResetButtonWidth);
                column.DisplayMode = DataGridColumn.DisplayModeType.ImageOnly;
                column.HorizontalAlign = HorizontalAlignment.Center;
                column.ContentHorizontalAlign = HorizontalAlignment.Center;
                column.ContentVerticalAlign = VerticalAlignment.Center;
                column.EditMode = EditModeType.ReadOnly;
                column.UseFixedWidth = true;

                dataGrid.Columns.Add(column);
            }
        }

        /// <summary>
        /// Unsubscribes under the same run-time conditions the constructor used, and cancels any
        /// outstanding account lookups before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!UIUtils.DesignMode && disposing)
            {
                if (imManager != null)
                {
                    imManager.IMStatusChanged -= Instance_IMStatusChanged;
                }
                ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
            }

            suggestionCancellationTokenSource?.Cancel();
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Binds the cross image to IsHistoryItem on the Reset column: the getter decides whether
        /// the cross appears, and the setter receives the new value, where anything other than true
        /// becomes false. The icon is picked for 16x16 scaled to this control, which is why
        /// ScaleControl reruns this.
        /// </summary>
        private void setDataGridImages()
        {
            if (ShowRecipientsHistory)
            {
                foreach (var column in dataGrid.Columns)
                {
                    if (column.Name == "Reset")
                    {
                        var crossIcon = ImageResources.CrossGray.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16)), false);
                        column.SetBindingImage<ContactSuggestion>(item => item.IsHistoryItem, (item, value) => item.IsHistoryItem = Equals(value, true), crossIcon);
                    }
                }
            }
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            if (dataGrid != null)
            {
                setDataGridImages();
            }
        }

        /// <summary>
        /// IM status events may arrive on another thread; they are marshalled to the UI thread
        /// before blocks or the grid are touched.
        /// </summary>
        private void Instance_IMStatusChanged(object sender, IMContactAndStatusEventArgs e)
        {
            if (this.SafeInvokeRequired())
            {
                this.SafeBeginInvoke(new Action(() => OnIMContactPropertiesChanged(e)));
                return;
            }

            OnIMContactPropertiesChanged(e);
        }

        /// <summary>
        /// Keeps detail text readable: when its YIQ contrast with the row background is below 70,
        /// its lightness is changed by 0.5 on dark backgrounds or by -0.5 on light ones. Other
        /// columns keep their color.
        /// </summary>
        private void DataGrid_CellNeedForegroundColor(object sender, DataGridCellNeedColorEventArgs e)
        {
            if (e.Column?.Name == "Detail")
            {
                var contrast = e.Color.GetYiqContrast(e.BackgroundColor);
                if (contrast < 70)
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
        }

        /// <summary>
        /// Paints the avatar cell. The row value may be a ContactWithAddress, a bare ContactItem or
        /// a bare MailAddress, and the contact and address come from whichever applies. The image
        /// side is the smaller of twice the cell height and the scaled avatar size: a 21-pixel cell
        /// at 100% gives min(42, 35) = 35. It is centered in the cell's width and the row's height,
        /// and only rows with a contact get the IM online status drawn.
        /// </summary>
        private void dataGrid_DrawCell(object sender, DrawDataGridCellEventArgs e)
        {
            if (e.Column.Name == "Avatar")
            {
                var item = (ContactSuggestion)e.BoundObject.EnsureNotNull();

                var contactValue = item.Value as ContactWithAddress;
                var contact = contactValue?.Contact ?? item.Value as ContactItem;
                var address = contactValue?.Address ?? item.Value as MailAddress;

                using (var avatar = AvatarHelper.GetAvatarWithFallback(contact, address?.Address, Program.AvatarManager))
                {
                    var factor = ScaleUtils.GetScaleFactor(this);

                    var avatarSize = Math.Min(e.Bounds.Height * 2, ScaleUtils.Scale(factor, AVATAR_SIZE));
                    using (var image = avatar.GetImage(new Size(avatarSize, avatarSize)))
                    {
                        var avatarBounds = new Rectangle(e.ClientBounds.X + (e.ClientBounds.Width - avatarSize) / 2, e.RowBounds.Y + (e.RowBounds.Height - avatarSize) / 2, avatarSize, avatarSize);

                        if (contact != null)
                        {
                            AvatarPaintUtils.DrawOnlineStatusWithAvatar(e.Graphics, image, contact.GetHighestIMOnlineStatus(), avatarBounds, dataGrid.BackColor, factor);
                        }
                        else
                        {
                            AvatarPaintUtils.DrawAvatar(e.Graphics, image, avatarBounds);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tabs in pasted text are replaced with spaces after the base processing.
        /// </summary>
        protected override string pasteTextOverride(string str)
        {
            string result = base.pasteTextOverride(str);

            return result.Replace("\t", " ");
        }

        /// <summary>
        /// Updates the first contact block whose contact has an IM entry with the changed UIN: if
        /// its status changed the block is laid out again, and the box is repainted either way.
        /// Only when no block matches is the visible grid repainted, if a row's ContactItem value
        /// has that UIN.
        /// </summary>
        protected void OnIMContactPropertiesChanged(IMContactAndStatusEventArgs e)
        {
            foreach (var textblock in TextBlocks)
            {
                if (textblock is ContactTextBlock contactTextBlock)
                {
                    foreach (var contactIm in contactTextBlock.Contact.InstantMessengers)
                    {
                        if (contactIm.SpecificUin == e.ContactIM.SpecificUin)
                        {
                            if (contactTextBlock.RefreshStatus())
                            {
                                textblock.NeedsLayout = true;

                                PerformLayout();
                            }

                            Invalidate();
                            return;
                        }
                    }
                }
            }

            if (dataGrid != null && dataGrid.Visible)
            {
                foreach (var suggestion in currentSuggestions)
                {
                    if (suggestion.Value is ContactItem contact)
                    {
                        foreach (var contactIm in contact.InstantMessengers)
                        {
                            if (contactIm.SpecificUin == e.ContactIM.SpecificUin)
                            {
                                dataGrid.Invalidate();
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A click on the Reset column, when that column exists, does not reach the base handler,
        /// so removing a history entry does not also choose that row.
        /// </summary>
        protected override void dataGrid_CellClicked(object sender, DataGridCellClickedEventArgs e)
        {
            if (e.Column?.Name != "Reset" || !ShowRecipientsHistory)
            {
                base.dataGrid_CellClicked(sender, e);
            }
        }

        /// <summary>
        /// Token completion runs only when the base did not handle the request and address
        /// completion is enabled in settings.
        /// </summary>
        protected override void OnSuggestionNeeded(SuggestionNeededEventArgs e)
        {
            base.OnSuggestionNeeded(e);

            if (e.Handled)
            {
                return;
            }

            if (!Program.Settings.CompleteAddresses)
            {
                return;
            }

            updateLastToken(true);
        }

        /// <summary>
        /// Finds the token around the caret and records its range; with handleSuggestions it also
        /// closes the popup or starts a query. The end is extended rightward over non-space
        /// characters but not into a selectable block, then trailing whitespace is dropped. The
        /// start follows the last comma or semicolon outside double quotes, or the end of the last
        /// selectable block before the token.
        /// </summary>
        private void updateLastToken(bool handleSuggestions)
        {
            int lastEmail = -1;
            // caretIndex is the character just before the caret; end clamps it into the text, so
            // an empty text or a caret at position 0 gives 0.
            int caretIndex = getAbsoluteCharIndexFromTextPosition(CaretPosition) - 1;
            int end = Math.Max(0, Math.Min(caretIndex, Text.Length - 1));

            // A caret directly before a comma or semicolon means the token is already terminated,
            // so the popup is closed.
            if (handleSuggestions && Text.Length > end + 1)
            {
                char suggestionChar = Text[end + 1];
                if ((suggestionChar == ',') || (suggestionChar == ';'))
                {
                    popupHelper.Close();
                    return;
                }
            }

            int textBlockStartIndex = 0;
            int textBlockMaxEnd = -1;
            // Finds the first selectable block that reaches past the caret; the rightward scan
            // below must stop before its first character.
            foreach (TextBlock block in TextBlocks)
            {
                if ((block is SelectableTextBlock) && (textBlockStartIndex + block.Text.Length > (end + 1)))
                {
                    textBlockMaxEnd = textBlockStartIndex - 1;
                    break;
                }
                else
                {
                    textBlockStartIndex += block.Text.Length;
                }
            }

            if (textBlockMaxEnd == -1)
            {
                textBlockMaxEnd = Text.Length;
            }

            // Extends end across the rest of the word under the caret. Example: in "ann, bob" with
            // the caret after the first "b" of "bob", end moves from 5 to 7.
            for (int i = end; i <= Math.Min(textBlockMaxEnd, Text.Length - 1); i++)
            {
                if (!char.IsWhiteSpace(Text[i]))
                {
                    end = i;
                }
                else
                {
                    break;
                }
            }

            // Moves end back over whitespace, so a caret after a trailing space still targets the
            // preceding word.
            while ((end >= 0) && (Text.Length > end) && char.IsWhiteSpace(Text[end]))
            {
                end--;
            }

            textBlockStartIndex = 0;
            int textBlockMinStart = 0;

            // Records the end of the last selectable block that finishes at or before the token
            // end; the token can't start inside it, and lastEmail points at its last character.
            foreach (TextBlock block in TextBlocks)
            {
                textBlockStartIndex += block.Text.Length;

                if (textBlockStartIndex > (end + 1))
                {
                    break;
                }

                if (block is SelectableTextBlock)
                {
                    textBlockMinStart = textBlockStartIndex;
                    lastEmail = textBlockStartIndex - 1;
                }
            }

            if (Text.Length > 0)
            {
                // Separators inside a double-quoted display name are ignored; inside quotes a
                // backslash makes the scan jump over the next character, and the quote scan never
                // passes end.
                for (int i = textBlockMinStart; i <= end; i++)
                {
                    if ((Text[i] == ';') || (Text[i] == ','))
                    {
                        lastEmail = i;
                    }
                    else if (Text[i] == '"')
                    {
                        i++;
                        while ((i < end) && (Text[i] != '"'))
                        {
                            if (Text[i] == '\\')
                            {
                                i++;
                            }

                            i++;
                        }
                    }
                }
            }

            // Nothing to complete when the last separator sits just before the caret or is the
            // final character of the text.
            if (lastEmail == caretIndex || lastEmail == (Text.Length - 1))
            {
                if (handleSuggestions)
                {
                    popupHelper.Close();
                }
            }
            else
            {
                // The token runs from after the separator to end; leading whitespace is trimmed
                // for the query but still counted in the positions. Example: "ann, bo" with the
                // caret at the end gives lastEmail 3, token " bo", text "bo", start index 3 + 1 +
                // 3 - 2 = 5 and replace length 6 - 3 - 3 + 2 = 2.
                var lastToken = Text.AsSpan(lastEmail + 1, Math.Min((end - lastEmail), Text.Length - lastEmail - 1));
                string text = lastToken.TrimStart().ToString();

                // An empty token closes an open popup instead of querying.
                if (handleSuggestions && String.IsNullOrEmpty(text))
                {
                    if (popupHelper.Visible)
                    {
                        popupHelper.Close();
                    }
                    return;
                }

                int lastTokenBegin = lastEmail + 1 + lastToken.Length - text.Length;
                lastTokenAbsolutePosition = lastTokenBegin;

                lastTokenStart = getTextPositionFromAbsoluteCharIndex(lastTokenBegin, true);
                lastTokenReplaceTextLength = end - lastEmail - lastToken.Length + text.Length;

                if (handleSuggestions)
                {
                    setContactsSuggestions(text);
                }
            }
        }
        
        /// <summary>
        /// An empty list closes the popup. Otherwise the current rows are replaced, and the pending
        /// lookup round is dropped and cancelled so its later results are not merged into this
        /// list.
        /// </summary>
        public override void SetSuggestions(ContactSuggestion[] suggestions)
        {
            if (suggestions.Length == 0)
            {
                popupHelper.Close();
            }
            else
            {
                currentSuggestions.Clear();

                suggestionContext = null;
                suggestionCancellationTokenSource?.Cancel();

                AppendSuggestions(suggestions);
            }
        }

        /// <summary>
        /// If the text changed while the popup was visible, the row is accepted only if the text
        /// between the token start and the caret is still a case-insensitive prefix of the
        /// contact's file-as, first, last or display name, or of the address or its full string
        /// form. Example: typed "jo" still matches a display name "John". An empty range or a bare
        /// Uri value is then never accepted, and an unexpected value type throws. Without such a
        /// change the row is accepted directly.
        /// </summary>
        protected override void ChooseSuggestion(ContactSuggestion item, ConfirmationSource confirmationSource)
        {
            bool chosen = false;

            if (changedTextWhileSuggestionsVisible)
            {
                int start = getAbsoluteCharIndexFromTextPosition(lastTokenStart);
                int end = getAbsoluteCharIndexFromTextPosition(CaretPosition);

                if (end > start)
                {
                    var span = Text.AsSpan(start, end - start);

                    ContactItem contact = null;
                    MailAddress address;

                    switch (item.Value)
                    {
                        case ContactItem c:
                            contact = c;
                            address = contact.PrimaryEmail?.Email;
                            break;
                        case ContactWithAddress contactWithAddress:
                            contact = contactWithAddress.Contact;
                            address = contactWithAddress.Address;
                            break;
                        case MailAddress a:
                            address = a;
                            break;
                        case Uri _:
                            address = null;
                            break;
                        default:
                            throw new ArgumentException();
                    }

                    if (contact != null)
                    {
                        chosen = contact.FileAs.AsSpan().StartsWith(span, StringComparison.CurrentCultureIgnoreCase) || 
                            contact.Name.FirstName.AsSpan().StartsWith(span, StringComparison.CurrentCultureIgnoreCase) || 
                            contact.Name.LastName.AsSpan().StartsWith(span, StringComparison.CurrentCultureIgnoreCase) ||
                            contact.Name.DisplayName.AsSpan().StartsWith(span, StringComparison.CurrentCultureIgnoreCase);
                    }

                    if (!chosen)
                    {
                        if (address != null)
                        {
                            chosen = address.Address.AsSpan().StartsWith(span, StringComparison.CurrentCultureIgnoreCase) || 
                                address.ToString().AsSpan().StartsWith(span, StringComparison.CurrentCultureIgnoreCase);
                        }
                    }
                }
            }
            else
            {
                chosen = true;
            }

            if (chosen)
            {
                AcceptSuggestion(item);
            }
        }

        /// <summary>
        /// Removes the recorded token from its block, clamping index and length to the block's
        /// text, moves the caret to the token start and inserts the chosen address. Example: for
        /// the token "bo" at block index 5 with replace length 2, those two characters are removed
        /// and the caret is set to 5.
        /// </summary>
        protected virtual void AcceptSuggestion(ContactSuggestion item)
        {
            //clear last name
            int index = Math.Min(lastTokenStart.TextBlock.Text.Length, lastTokenStart.CharIndex);
            changeTextBlockText(lastTokenStart.TextBlock, lastTokenStart.TextBlock.Text.Remove(index, Math.Min(lastTokenStart.TextBlock.Text.Length - index, lastTokenReplaceTextLength)));
            CaretPosition = new TextPosition(CaretPosition.TextBlock, Math.Min(CaretPosition.TextBlock.Text.Length, Math.Max(0, lastTokenStart.CharIndex)));

            //add newly selected name
            AcceptSuggestionInternal(item);

            //scroll to the end of the text box because text can be scrolled out of view after the layout changes
            if (getAbsoluteCharIndexFromTextPosition(CaretPosition) == Text.Length)
            {
                PerformLayout();
                Invalidate();
                ScrollToEnd(true);
            }
        }

        /// <summary>
        /// Inserts the bare address for MailAddress and ContactWithAddress values, and the string
        /// form of anything else, such as a Uri from an address lookup.
        /// </summary>
        protected virtual void AcceptSuggestionInternal(ContactSuggestion item)
        {
            if (item.Value is MailAddress address)
            {
                AddText(address.Address, true);
            }
            else if (item.Value is ContactWithAddress suggestion)
            {
                AddText(suggestion.Address.Address, true);
            }
            else
            {
                AddText(item.Value.ToString() ?? string.Empty, true);
            }
        }

        /// <summary>
        /// Starts a suggestion round for one token. The grid is created if needed and emptied, the
        /// previous provider query is cancelled, and the raw text is saved for
        /// RefreshContactsSuggestions. Surrounding double quotes are stripped before querying; a
        /// lone quote character leaves an empty string and ends the round.
        /// </summary>
        private async void setContactsSuggestions(string text)
        {
            if (dataGrid == null)
            {
                CreateDataGrid();
            }

            dataGrid.BeginUpdate();

            currentSuggestions.Clear();
            dataGrid.SetDataSource(currentSuggestions);

            dataGrid.EndUpdate();

            // Each round owns a fresh token, and an older round that sees its cancellation at the
            // checks before or after the worker step stops there.
            loadSuggestionsCts.CancelSafely();
            loadSuggestionsCts = new CancellationTokenSource();
            var token = loadSuggestionsCts.Token;

            lastContactsSuggestionText = text;

            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            if (text.StartsWith("\"") && text.EndsWith("\""))
            {
                text = text.Substring(1, Math.Max(text.Length - 2, 0));                
            }

            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            var suggestionsList = new List<ContactSuggestion>(MaxEntries);

            // The provider runs on the thread pool; after the await, execution continues on the
            // caller's synchronization context if one was current.
            await Task.Run(() =>
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                if (LookupAddressType != AddressType.From)
                {
                    foreach (var suggestion in SuggestionProvider.GetSuggestions(text, MaxEntries, ShowRecipientsHistory, ShowContactNameInSuggestions, ShowSentSuggestions && Program.Settings.ShowSuggestionsFromSentFolder, true, token: token))
                    {
                        // Provider results need a mail address; in chat mode a result with a
                        // contact but no address is kept with MailAddress.Invalid. The row value
                        // pairs the contact, or else the history item, with that address.
                        var address = suggestion.MailAddress ?? (ShowChatContacts && suggestion.Contact != null ? MailAddress.Invalid : null);
                        if (address != null)
                        {
                            var contact = suggestion.Contact ?? suggestion.HistoryItem;

                            suggestionsList.Add(new ContactSuggestion(this, String.IsNullOrEmpty(suggestion.Caption) ? ContactComposer.UnnamedContactCaption : suggestion.Caption, suggestion.Detail, new ContactWithAddress(contact, address), suggestion.HistoryItem, suggestion.Score));
                        }
                    }
                }
            });

            if (token.IsCancellationRequested)
            {
                return;
            }
            
            // Fewer than MaxEntries provider results start an account search seeded with them; a
            // full list is shown at once. In chat mode only the chat provider's folder account is
            // searched, and only if it supports address lookup, otherwise the provider results are
            // final. Outside chat mode every non-IM account is passed, and SearchContactsAsync
            // keeps those that support address lookup.
            if (suggestionsList.Count < MaxEntries)
            {
                if (ShowChatContacts)
                {
                    if (SuggestionProvider is ChatContactSuggestionProvider chatSuggestionProvider && chatSuggestionProvider.SuggestionFolder.Account is IAddressLookupAccount)
                    {
                        SearchContactsAsync(text, suggestionsList, [chatSuggestionProvider.SuggestionFolder.Account]);
                    }
                    else
                    {
                        SetSuggestions(suggestionsList.ToArray());
                    }
                }
                else
                {
                    SearchContactsAsync(text, suggestionsList, Program.AccountManager.AllAccounts.Where(a => a is not IIMAccount));
                }
            }
            else
            {
                SetSuggestions(suggestionsList.ToArray());
            }
        }

        /// <summary>
        /// Asks each address-lookup account for matches and shows the merged list once enough
        /// results exist or the waits end. Each callback posts its merge to the captured context
        /// and then signals its own account event. Two worker tasks coordinate through wait
        /// handles: one decides how long to wait, the other posts the final SetSuggestions once
        /// that wait, or reaching MaxEntries, allows it.
        /// </summary>
        private void SearchContactsAsync(string text, List<ContactSuggestion> suggestionsList, IEnumerable<IAccount> accounts)
        {
            suggestionCancellationTokenSource?.Cancel();
            suggestionCancellationTokenSource = new CancellationTokenSource();

            // AppendAsyncSuggestions compares this context by reference; a newer round or a
            // cleared field makes the callbacks of this round discard their results.
            suggestionContext = new AsyncSuggestionContext(text, MaxEntries - currentSuggestions.Count, suggestionCancellationTokenSource.Token);

            ManualResetEvent limitReachedResetEvent = new ManualResetEvent(false);
            List<ManualResetEvent> accountWaitHandles = new List<ManualResetEvent>();

            ManualResetEvent allAccountsFetchedResetEvent = new ManualResetEvent(false);
            ManualResetEvent chatResetEvent = new ManualResetEvent(false);

            foreach (var account in accounts)
            {
                if (account is IAddressLookupAccount addressLookupAccount)
                {
                    var accountResetEvent = new ManualResetEvent(false);

                    accountWaitHandles.Add(accountResetEvent);

                    // Captured per round, so each callback checks the context it was started with
                    // and not whatever the field holds later.
                    var context = suggestionContext;
                    addressLookupAccount.LookupAddressesAsync(LookupAddressType, suggestionContext.Text, suggestionContext.CancellationToken,
                        (e, lookups) =>
                        {
                            synchronizationContext?.Post(
                                s =>
                                {
                                    // Merging runs on the captured context. In chat mode, results
                                    // whose ContactWithAddress equals one already in the list are
                                    // dropped. Reaching MaxEntries signals limitReachedResetEvent,
                                    // which ends the wait early.
                                    lock (suggestionsList)
                                    {
                                        var temp = AppendAsyncSuggestions(context, suggestionsList, e, addressLookupAccount, lookups);

                                        if (ShowChatContacts)
                                        {
                                            //we need a manual join because of ordering by scores
                                            temp = temp.Where(s => !suggestionsList.Any(c => ContactSuggestionEqual(c, s))).ToList();
                                        }

                                        suggestionsList.AddRange(temp);

                                        if (suggestionsList.Count >= MaxEntries)
                                        {
                                            limitReachedResetEvent.Set();
                                        }
                                    }
                                },
                                null);

                            accountResetEvent.Set();
                        });
                }
            }

            // With no lookup-capable account, the provider results are shown right away and no
            // waits start.
            if (accountWaitHandles.Count == 0)
            {
                SetSuggestions(suggestionsList.ToArray());
                return;
            }

            // Timing task: outside chat mode it waits for all accounts for up to 3 seconds and
            // then signals allAccountsFetchedResetEvent; in chat mode it waits up to 1 second,
            // then shows the waiting indicator on the UI context and signals chatResetEvent from
            // there.
            Task.Run(() =>
            {
                if (ShowChatContacts)
                {
                    var waitHandles = accountWaitHandles.ToArray();

                    //wait for session to be connected
                    WaitHandle.WaitAll(waitHandles, 1_000);

                    synchronizationContext?.Post(
                        d =>
                        {
                            if (accountWaitHandles.Count > 0)
                            {
                                controlWaiting.Visible = true;
                            }

                            chatResetEvent.Set();
                        },
                        null);
                }
                else
                {
                    WaitHandle.WaitAll(accountWaitHandles.ToArray(), 3_000);

                    allAccountsFetchedResetEvent.Set();
                }
            });

            // Publishing task: outside chat mode the list is posted once the limit is reached or
            // the timing task has finished; in chat mode it needs any account completion or the
            // limit, and then the chatResetEvent signal. The posted step hides the indicator and
            // calls SetSuggestions with the merged list.
            Task.Run(() =>
            {
                if (ShowChatContacts)
                {
                    WaitHandle.WaitAny(new List<WaitHandle>(accountWaitHandles) { limitReachedResetEvent }.ToArray());
                    chatResetEvent.WaitOne();
                }
                else
                {
                    WaitHandle.WaitAny(new WaitHandle[]
                    {
                        limitReachedResetEvent,
                        allAccountsFetchedResetEvent
                    });
                }

                synchronizationContext?.Post(
                    d =>
                    {
                        controlWaiting.Visible = false;

                        SetSuggestions(suggestionsList.ToArray());
                    },
                    null);
            });
        }

        /// <summary>
        /// Two rows are equal when both hold ContactWithAddress values that compare equal with that
        /// type's == operator; otherwise the rows themselves are compared with ==.
        /// </summary>
        private bool ContactSuggestionEqual(ContactSuggestion s1, ContactSuggestion s2)
        {
            if (s1.Value is ContactWithAddress c1 && s2.Value is ContactWithAddress c2)
            {
                return c1 == c2;
            }

            return s1 == s2;
        }

        /// <summary>
        /// Turns one account's lookup results into new rows. Nothing is returned if the lookup did
        /// not run to completion, found nothing, or belongs to a round that is no longer current.
        /// For each lookup, the first mailto address that parses as a mail address yields a row
        /// named after the lookup, unless an existing row's detail already holds that address. Only
        /// without such an address are urn addresses used: in chat mode an IM account's contact
        /// with that component UID becomes a contact row, otherwise the urn itself becomes a row
        /// unless a shown row already has that value.
        /// </summary>
        private List<ContactSuggestion> AppendAsyncSuggestions(AsyncSuggestionContext context, List<ContactSuggestion> existingSuggestions, CompletionEventArgs e, IAddressLookupAccount addressLookupAccount, AddressLookup[] lookups)
        {
            if (e.CompletionStatus == CompletionStatus.RanToCompletion && lookups.Length > 0)
            {
                //check if we are still relevant
                if (suggestionContext != context)
                {
                    return [];
                }

                var newSuggestions = new List<ContactSuggestion>();

                foreach (var lookup in lookups)
                {
                    bool added = false;
                    //add mailto addresses mapped to actual mail addresses
                    foreach (var address in lookup.Addresses)
                    {
                        // Substring(7) removes the seven characters of the "mailto:" prefix,
                        // leaving the address text that is both validated and used.
                        if (address.IsAbsoluteUri && address.Scheme.Equals("mailto", StringComparison.OrdinalIgnoreCase) && MailAddress.TryCreate(address.OriginalString.Substring(7), out _))
                        {
                            MailAddress addr = MailAddress.Create(lookup.DisplayName, address.OriginalString.Substring(7));
                            if (existingSuggestions.Where(c => addr.EqualAddress(MailAddress.Create(c.Detail))).Count() == 0)
                            {
                                newSuggestions.Add(new ContactSuggestion(this, lookup.DisplayName, addr.Address, addr, lookup, 0));
                            }
                            added = true;
                            break;
                        }
                    }

                    //add urn addresses as they may not be mapped to email addresses (e.g. they could be user ids or phone numbers)
                    if (!added)
                    {
                        foreach (var address in lookup.Addresses)
                        {
                            if (address.Scheme.Equals("urn", StringComparison.OrdinalIgnoreCase))
                            {
                                if (ShowChatContacts)
                                {
                                    //the user should be resolved without our help
                                    if (addressLookupAccount is IIMAccount imAccount)
                                    {
                                        Folder contactsFolder = imAccount.GetHomeSet(FolderType.Contact).FirstOrDefault();
                                        if (contactsFolder != null)
                                        {
                                            ContactItem contact = contactsFolder.ContactItems.FindItemByComponentUid(address.AbsoluteUri);
                                            if (contact != null)
                                            {
                                                ContactSuggestion suggestion = new ContactSuggestion(this, contact.FileAs, contact.PrimaryEmailAddress, new ContactWithAddress(contact, contact.PrimaryEmail?.Email ?? MailAddress.Invalid), (ContactItem)null, 0);
                                                newSuggestions.Add(suggestion);
                                                continue;
                                            }
                                        }
                                    }
                                }

                                if (currentSuggestions.Where(c => address.Equals(c.Value)).Count() == 0)
                                {
                                    newSuggestions.Add(new ContactSuggestion(this, lookup.DisplayName, "", address, lookup, 0));
                                }
                            }
                        }
                    }
                }

                if ((currentSuggestions.Count >= MaxEntries) && (suggestionCancellationTokenSource != null))
                {
                    //we have enough suggestions already, cancel the query
                    suggestionCancellationTokenSource.Cancel();
                }

                return newSuggestions;
            }

            return new List<ContactSuggestion>();
        }

        /// <summary>
        /// Closing the popup empties the rows and ends the current lookup round.
        /// </summary>
        protected override void OnPopupHelperClosed()
        {
            base.OnPopupHelperClosed();

            currentSuggestions.Clear();
            suggestionContext = null;
            suggestionCancellationTokenSource?.Cancel();
        }

        /// <summary>
        /// Merges rows into currentSuggestions and opens or resizes the popup; nothing happens
        /// while the grid is being disposed. Each row is inserted where BinarySearch reports, which
        /// keeps the list in CompareTo order, a row equal to an existing one is skipped, and
        /// insertion stops at MaxEntries rows. Example: existing scores 0.9 and 0.3 and a new 0.5
        /// row give insertion index 1.
        /// </summary>
        private void AppendSuggestions(ContactSuggestion[] suggestions)
        {
            if (dataGrid.IsDisposed || dataGrid.Disposing)
            {
                return;
            }

            // Resets the flag ChooseSuggestion checks, so rows of a fresh list are accepted
            // without re-matching the typed text until the flag is set again.
            changedTextWhileSuggestionsVisible = false;

            if (suggestions.Length > 0)
            {
                int count = currentSuggestions.Count;

                //check duplicity of the new suggestions, insert them into currentSuggestions list so they remain sorted
                foreach (var suggestion in suggestions)
                {
                    if (count >= MaxEntries)
                    {
                        break;
                    }

                    int destIndex = currentSuggestions.BinarySearch(suggestion);

                    if (destIndex < 0)
                    {
                        //item not found
                        currentSuggestions.Insert(~destIndex, suggestion);
                        count++;
                    }
                }

                if (currentSuggestions.Count > 0)
                {
                    if (dataGrid.SelectedItemsCount == 0)
                    {
                        dataGrid.HoveredRow = 0;
                    }

                    var popupBounds = UpdateDataGridSize(currentSuggestions);

                    // A closed popup is shown at the computed location; a one-shot Opening handler
                    // recomputes the size right before it opens and then unsubscribes itself.
                    if (!popupHelper.Visible)
                    {
                        CancelEventHandler popupOpening = null;
                        popupOpening = (sender, args) =>
                        {
                            var newPopupBounds = UpdateDataGridSize(currentSuggestions);

                            SetSuggestionPopupSize(newPopupBounds.Size);

                            popupHelper.Opening -= popupOpening;
                        };
                        popupHelper.Opening += popupOpening;

                        popupHelper.Show(this, popupBounds.Location);
                        ConfigurePopupDecorationFromActualBounds();
                    }
                    else
                    {
                        // An open popup is resized only when the grid's size differs from the
                        // computed one. When the popup's bottom lies within this control's height,
                        // as when it opens above the box, its top moves by the height difference
                        // so the bottom edge stays put: shrinking from 100 to 60 pixels moves it
                        // down by 40.
                        var ddSize = dataGrid.Size;

                        if (ddSize != popupBounds.Size)
                        {
                            var actualBounds = popupHelper.Bounds;
                            var origPos = PointToClient(actualBounds.Location);

                            SetSuggestionPopupSize(popupBounds.Size);

                            if (origPos.Y + actualBounds.Height <= Height)
                            {
                                popupHelper.SetBounds(actualBounds.X, actualBounds.Y + ddSize.Height - popupBounds.Size.Height, popupHelper.Bounds.Width, popupHelper.Bounds.Height);
                            }

                            ConfigurePopupDecorationFromActualBounds();
                        }
                    }
                }
                else
                {
                    popupHelper.Close();
                }
            }
        }

        /// <summary>
        /// Computes the popup rectangle for a list of rows: the width is the widest caption or
        /// detail text plus a 12-pixel margin, plus the avatar width and, with history shown, the
        /// Reset column and another margin; the height is one scaled row per entry plus 1. Example
        /// at 100% with a widest text of 150 pixels and history shown: 162 + 35 + 22 + 12 = 231
        /// pixels.
        /// </summary>
        private Rectangle UpdateDataGridSize(IList<ContactSuggestion> suggestions)
        {
            var scaleFactor = ScaleUtils.GetScaleFactor(this);
            int avatarSize = ScaleUtils.Scale(scaleFactor, AVATAR_SIZE);
            int width = 0;
            int normalHorizontalMargin = ScaleUtils.Scale(scaleFactor, 12);

            foreach (var suggestion in suggestions)
            {
                width = Math.Max(width, TextRenderer.MeasureText(suggestion.Caption, dataGrid.Font).Width + normalHorizontalMargin);
                width = Math.Max(width, TextRenderer.MeasureText(suggestion.Detail, dataGrid.Font).Width + normalHorizontalMargin);
            }

            return GetSuggestionRectangle(new Size(width + avatarSize + (ShowRecipientsHistory ? ScaleUtils.Scale(scaleFactor, ResetButtonWidth) + normalHorizontalMargin : 0), (ScaleUtils.Scale(this, dataGrid.CurrentRowHeightUnscaled) * suggestions.Count) + 1));
        }

        /// <summary>
        /// Repeats the last query with the saved raw token text; it runs after a history entry is
        /// removed.
        /// </summary>
        protected void RefreshContactsSuggestions()
        {
            setContactsSuggestions(lastContactsSuggestionText);
        }
    }
}
