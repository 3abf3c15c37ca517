/*
 * A recipient text box that turns typed, pasted or dropped text into blocks for contacts, mail
 * addresses and URIs, and offers address completions while the user types. When the base class
 * asks for suggestions, OnSuggestionNeeded finds the token around the caret and records where it
 * starts and how long it is. setContactsSuggestions then fills a sorted, capped list from the
 * local email suggestion provider and starts lookups on every address-lookup account; their
 * results are posted back to the creating thread and dropped if a newer request has replaced the
 * shared suggestion context. Choosing a row replaces the recorded token with a block built from
 * the row's value. A dictionary from each contact to its blocks is kept in step with the block
 * list by overriding the base add, insert, remove and clear methods, and it answers the contains
 * and remove-by-contact queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using RenriVel.UI.Controls;
using RenriVel.UI.Contacts;
using RenriVel.UI.DataObjects;
using RenriVel.Mail;
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.Storage.Application.Contact;
using RenriVel.Collections;
using RenriVel.Common.UI;
using dg = RenriVel.Common.UI.Controls.ControlDataGrid;
using textbox = RenriVel.Common.UI.Controls.ControlTextBox;
using Resources = RenriVel.Resources;
using RenriVel.UI.Controls.TextBox;

namespace RenriVel.UI.Controls
{
    public class ControlContactTextBox : ControlSuggestionTextBox<ControlContactTextBox.ContactSuggestion>
    {
        /// <summary>
        /// Snapshot of one remote lookup request: the text searched, how many more rows may still
        /// be added, and the token that cancels it. Its object identity is what
        /// AppendAsyncSuggestions compares with the current suggestionContext field to tell a live
        /// request from a stale one.
        /// </summary>
        protected class AsyncSuggestionContext
        {
            public AsyncSuggestionContext(string text, int limit, CancellationToken cancellationToken)
            {
                Text = text;
                Limit = limit;
                CancellationToken = cancellationToken;
            }

            public string Text
            {
                get;
                private set;
            }

            public int Limit
            {
                get;
                private set;
            }

            public CancellationToken CancellationToken
            {
                get;
                private set;
            }
        }

        /// <summary>
        /// Chooses how GetContactDisplayString renders a regular contact that has a primary email
        /// while short names are off.
        /// </summary>
        public enum EmailInsertStyle
        {
            /// <summary>
            /// Use Full (comma-separated entery of Name and Email address)
            /// </summary>
            Full,
            /// <summary>
            /// Use AddressOnly (comma-separated entry of Email address)
            /// </summary>
            AddressOnly
        }

        /// <summary>
        /// One row in the suggestion grid. It can carry the recipient-history contact it came from,
        /// which gives the row its reset image and lets it be removed from history.
        /// </summary>
        public class ContactSuggestion : Suggestion, IComparable<ContactSuggestion>
        {
            /// <summary>
            /// Set only by the six-argument constructor; a non-null value marks the row as coming
            /// from recipient history.
            /// </summary>
            private readonly ContactItem recipientHistoryItem;
            private readonly ControlContactTextBox textBox;

            public bool IsHistoryItem
            {
                get { return recipientHistoryItem != null; }
                set
                {
                    // Only a change from true to false removes anything. The field is readonly, so
                    // this instance still reports true afterwards; the refresh builds new row
                    // objects from a fresh search.
                    if (IsHistoryItem && !value)
                    {
                        RenriVel.Program.AccountManager.RecipientsHistoryFolder.ContactItems.Remove(recipientHistoryItem);
                        textBox.RefreshContactsSuggestions();
                    }
                }
            }

            public ContactSuggestion(ControlContactTextBox textBox, string caption, string details, object value, double score)
                : this(textBox, caption, details, value, null, score)
            { }

            /// <summary>
            /// Score is passed to the base and drives the sort order in CompareTo; remote rows are
            /// created with 0.
            /// </summary>
            public ContactSuggestion(ControlContactTextBox textBox, string caption, string details, object value, ContactItem recipientHistoryItem, double score)
                : base(caption, details, value, score)
            {
                this.textBox = textBox;
                this.recipientHistoryItem = recipientHistoryItem;
            }

            /// <summary>
            /// Sort order for currentSuggestions, used by the BinarySearch insertion in
            /// AppendSuggestions. A result of 0 means the two rows count as duplicates, and the
            /// second one is not inserted.
            /// </summary>
            public int CompareTo(ContactSuggestion other)
            {
                int d;
                // Negating reverses the score order so higher scores come first: 0.8 against 0.3
                // gives 1, negated to -1, so the 0.8 row precedes.
                if ((d = Score.CompareTo(other.Score) * -1) != 0) return d;
                if ((d = string.CompareOrdinal(Caption, other.Caption)) != 0) return d;
                if ((d = string.CompareOrdinal(Detail, other.Detail)) != 0) return d;
                // The final tie-breaker compares the values' string forms, so rows with equal
                // score, caption and detail are duplicates only when their values also print the
                // same.
                return string.CompareOrdinal(Value.ToString(), other.Value.ToString());
            }
        }

        /// <summary>
        /// Pairs a contact with one chosen address; either part may be null. It serves as a
        /// suggestion value and as the item type returned by GetContactsWithAddresses.
        /// </summary>
        public class ContactWithAddress
        {
            private ContactItem contact;
            private MailAddress address;

            public ContactItem Contact
            {
                get { return contact; }
            }

            public MailAddress Address
            {
                get { return address; }
            }

            public ContactWithAddress(ContactItem contact, MailAddress address)
            {
                this.contact = contact;
                this.address = address;
            }
        }

        private bool appendSemicolon = true;
        [System.ComponentModel.DefaultValue(true)]
        public bool AppendSemicolon
        {
            get { return appendSemicolon; }
            set { appendSemicolon = value; }
        }

        /// <summary>
        /// When true, accepting a distribution-list suggestion inserts one block per member instead
        /// of a single block for the list.
        /// </summary>
        private bool expandDistributionListAfterSuggestionSelected;
        [System.ComponentModel.DefaultValue(false)]
        public bool ExpandDistributionListAfterSuggestionSelected
        {
            get { return expandDistributionListAfterSuggestionSelected; }
            set { expandDistributionListAfterSuggestionSelected = value; }
        }

        /// <summary>
        /// Makes new address blocks use ToShortString and makes GetContactDisplayString return the
        /// contact caption.
        /// </summary>
        private bool useShortNames;
        [System.ComponentModel.DefaultValue(false)]
        public bool UseShortNames
        {
            get { return useShortNames; }
            set { useShortNames = value; }
        }

        /// <summary>
        /// Passed to every remote lookup; when it is NamesOrPhone, the local email suggestion
        /// provider is skipped entirely.
        /// </summary>
        private AddressType lookupAddressType = AddressType.NamesOrEmail;
        [System.ComponentModel.DefaultValue(AddressType.NamesOrEmail)]
        public AddressType LookupAddressType
        {
            get { return lookupAddressType; }
            set { lookupAddressType = value; }
        }

        /// <summary>
        /// Starting and reset width for the caption and detail columns; AppendSuggestions only
        /// widens them from this value.
        /// </summary>
        private const int TextColumnsDefaultWidth = 100;
        /// <summary>
        /// Fixed width of the third grid column, also added into the popup width when sizing the
        /// suggestion rectangle.
        /// </summary>
        private const int ResetButtonWidth = 22;

        /// <summary>
        /// Bound to the grid; AppendSuggestions keeps it sorted by ContactSuggestion.CompareTo and
        /// capped at MaxEntries.
        /// </summary>
        private BindableList<ContactSuggestion> currentSuggestions = new BindableList<ContactSuggestion>();

        /// <summary>
        /// Text last given to setContactsSuggestions, before quote stripping;
        /// RefreshContactsSuggestions searches it again.
        /// </summary>
        private string lastContactsSuggestionText;
        /// <summary>
        /// Captured in the constructor, so lookup callbacks are posted back to the thread that
        /// created the control.
        /// </summary>
        private SynchronizationContext synchronizationContext;
        /// <summary>
        /// Belongs to the latest remote lookup. It is replaced for each request and cancelled when
        /// local rows replace the list, enough rows arrive, the popup closes, focus leaves or the
        /// control is disposed.
        /// </summary>
        private CancellationTokenSource suggestionCancellationTokenSource;
        /// <summary>
        /// The request whose results are still wanted; setting it to null makes every pending
        /// callback ignore its results.
        /// </summary>
        private AsyncSuggestionContext suggestionContext;
        /// <summary>
        /// Text position where the token being completed begins; AcceptSuggestion removes text from
        /// here.
        /// </summary>
        protected textbox.TextPosition lastTokenStart;
        /// <summary>
        /// Same start as lastTokenStart, as a character index into the whole text.
        /// </summary>
        protected int lastTokenAbsolutePosition;
        /// <summary>
        /// Number of characters from the token start that AcceptSuggestion removes. OnTextChanged
        /// keeps it equal to caret minus start while the popup is visible.
        /// </summary>
        protected int lastTokenReplaceTextLength;

        /// <summary>
        /// Maps each contact to the ContactTextBlocks currently showing it, so a contact inserted
        /// twice has two entries. A key is removed as soon as its list becomes empty.
        /// </summary>
        private Dictionary<ContactItem, List<ContactTextBlock>> contactsCache
            = new Dictionary<ContactItem, List<ContactTextBlock>>();

        private bool showExpandableDistLists = true;
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowExpandableDistributionLists
        {
            get { return showExpandableDistLists; }
            set { showExpandableDistLists = value; }
        }

        private bool showOnlineStatuses = true;
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowOnlineStatuses
        {
            get { return showOnlineStatuses; }
            set { showOnlineStatuses = value; }
        }

        /// <summary>
        /// Delegates to the base property and gives the designer the same 3,2,3,2 default that the
        /// constructor sets.
        /// </summary>
        [System.ComponentModel.DefaultValue(typeof(Padding), "3,2,3,2")]
        public new Padding Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        /// <summary>
        /// Builds the three grid columns and, outside design mode, subscribes to IM status changes
        /// and adds the copy-address menu items.
        /// </summary>
        public ControlContactTextBox()
        {
            InitializeComponent();

            Padding = new Padding(3, 2, 3, 2);
            MaxEntries = 10; // cap for all entries (application/local, email history, remote)
            // Must run on the UI thread for posted lookup results to land there.
            synchronizationContext = SynchronizationContext.Current;

            dataGrid.DrawCell += new EventHandler<dg.DrawDataGridCellEventArgs>(dataGrid_DrawCell);

            // Column order fixes the indices used elsewhere: 0 is the caption, 1 the detail and 2
            // the reset button.
            dg.DataGridColumn col = new dg.DataGridColumn("Caption", string.Empty, TextColumnsDefaultWidth);
            col.UseFixedWidth = true;
            col.Binding = "Caption";
            col.EditMode = dg.EditModeType.None;
            dataGrid.Columns.Add(col);

            col = new dg.DataGridColumn("Detail", string.Empty, TextColumnsDefaultWidth);
            col.Binding = "Detail";
            col.EditMode = dg.EditModeType.None;
            dataGrid.Columns.Add(col);

            // The reset column has no text binding; setDataGridImages binds its image to
            // IsHistoryItem later.
            col = new dg.DataGridColumn("Reset", string.Empty, ResetButtonWidth);
            col.DisplayMode = dg.DataGridColumn.DisplayModeType.Image;
            col.HorizontalAlign = HorizontalAlignment.Center;
            col.ContentHorizontalAlign = HorizontalAlignment.Center;
            col.ContentVerticalAlign = dg.VerticalAlignment.Center;
            col.EditMode = dg.EditModeType.ClickableButton;
            col.UseFixedWidth = true;
            dataGrid.Columns.Add(col);

            // In design mode the IM subscription and the two copy menu items are skipped, and
            // Dispose skips the matching unsubscription.
            if (!UIUtils.DesignMode)
            {
                RenriVel.IM.IMManager.Instance.IMStatusChanged += new EventHandler<RenriVel.IM.IMContactAndStatusEventArgs>(Instance_IMStatusChanged);

                menuItem_Context_CopyAddress = new ToolStripMenuItem(Resources.UI.Controls_base.CopyAddress);
                menuItem_Context_CopyAddress.Click += new EventHandler(toolStripMenuItemCopyAddress_Click);

                menuItem_Context_CopyAllAddresses = new ToolStripMenuItem(Resources.UI.Controls_base.CopyAllAddresses);
                menuItem_Context_CopyAllAddresses.Click += new EventHandler(toolStripMenuItemCopyAllAddresses_Click);
                // The copy items go directly after the base Copy item, in this order. If Copy is
                // not in the menu, IndexOf returns -1 and they land at positions 0 and 1.
                int idxCopy = contextMenu.Items.IndexOf(menuItem_Context_Copy);
                contextMenu.Items.Insert(idxCopy + 1, menuItem_Context_CopyAddress);
                contextMenu.Items.Insert(idxCopy + 2, menuItem_Context_CopyAllAddresses);
            }
        }

        /// <summary>
        /// Creates the Edit contact item, a separator and the Add contact item, takes their text
        /// from resources, and appends them to the end of the inherited context menu;
        /// onContextMenuOpening decides their visibility.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuItem_Context_EditContact = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem_Context_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_AddContact = new System.Windows.Forms.ToolStripMenuItem();
            System.ComponentModel.ComponentResourceManager res = new System.ComponentModel.ComponentResourceManager(typeof(ControlContactTextBox));
            this.SuspendLayout();
            // 
            // toolStripMenuItemEditContact
            // 
            this.menuItem_Context_EditContact.Name = "toolStripMenuItemEditContact";
            this.menuItem_Context_EditContact.Size = new System.Drawing.Size(32, 19);
            res.ApplyResources(menuItem_Context_EditContact, "toolStripMenuItemEditContact");
            this.menuItem_Context_EditContact.Click += new System.EventHandler(this.toolStripMenuItemEditContact_Click);
            // 
            // toolStripSeparatorEdit1Contact
            // 
            this.menuItem_Context_Separator1.Name = "toolStripSeparatorEditContact";
            this.menuItem_Context_Separator1.Size = new System.Drawing.Size(6, 6);
            res.ApplyResources(menuItem_Context_Separator1, "toolStripSeparatorEditContact");
            // 
            // toolStripMenuItemAddContact
            // 
            this.menuItem_Context_AddContact.Name = "toolStripMenuItemAddContact";
            this.menuItem_Context_AddContact.Size = new System.Drawing.Size(32, 19);
            res.ApplyResources(menuItem_Context_AddContact, "toolStripMenuItemAddContact");
            this.menuItem_Context_AddContact.Click += new System.EventHandler(toolStripMenuItemAddContact_Click);
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_EditContact,
            this.menuItem_Context_Separator1,
            this.menuItem_Context_AddContact});

            this.Name = "controlContactTextBox";
            this.ResumeLayout(false);

        }

        #region ToolStripMenuItem

        private ToolStripSeparator menuItem_Context_Separator1;
        private ToolStripMenuItem menuItem_Context_EditContact;
        private ToolStripMenuItem menuItem_Context_AddContact;
        private ToolStripMenuItem menuItem_Context_CopyAddress;
        private ToolStripMenuItem menuItem_Context_CopyAllAddresses;

        #endregion

        /// <summary>
        /// Releases the IM subscription made in the constructor and cancels any remote lookup still
        /// running.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!UIUtils.DesignMode)
            {
                if (disposing)
                {
                    // A new delegate for the same method and instance compares equal, so this
                    // removes the handler added in the constructor and stops the manager from
                    // calling into a disposed control.
                    RenriVel.IM.IMManager.Instance.IMStatusChanged -= new EventHandler<RenriVel.IM.IMContactAndStatusEventArgs>(Instance_IMStatusChanged);
                }
            }
            // Cancellation runs whether or not disposing is true.
            if (suggestionCancellationTokenSource != null)
            {
                suggestionCancellationTokenSource.Cancel();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The reset image is applied at load and again after scaling, so its size follows the
        /// current scale.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            setDataGridImages();
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            setDataGridImages();
        }

        /// <summary>
        /// Status events can come from another thread. They are marshalled asynchronously to the UI
        /// thread before any block or grid is touched.
        /// </summary>
        private void Instance_IMStatusChanged(object sender, RenriVel.IM.IMContactAndStatusEventArgs e)
        {
            if(this.SafeInvokeRequired())
                this.SafeBeginInvoke(new MethodInvoker(delegate { OnIMContactPropertiesChanged(e); }));
            else
                OnIMContactPropertiesChanged(e);
        }

        /// <summary>
        /// Splits text into blocks at separator characters, ignoring separators inside double
        /// quotes. With parseWholeText every token is parsed; otherwise only the token around
        /// positionInsideText is parsed, and the text before and after it is kept as plain blocks.
        /// Each token becomes a parsed block if TryParseToBlock accepts it, otherwise plain text.
        /// Each separator becomes its own plain block, and whitespace after a separator becomes a
        /// separate plain block once the next token starts.
        /// </summary>
        protected override List<textbox.TextBlock> parseTextToBlocks(string text, int positionInsideText, bool parseWholeText)
        {
            List<textbox.TextBlock> ret = new List<textbox.TextBlock>();
            int from = 0;
            int searchFrom = 0;
            bool expectToken = false;
            if (!parseWholeText)
            {
                if (text.Length > 0 && positionInsideText == text.Length)
                {
                    positionInsideText--; // for next IndexOfAny
                    if (text.Length > 1 && isSeparatorChar(text[text.Length - 1]))
                        positionInsideText--; // should process con"tac|t; | at caret position corectly
                }
                // Finds the separator that ends the previous token; one past it is where parsing
                // starts.
                searchFrom = text.LastIndexOfAny(separatorChars, Math.Min(positionInsideText, text.Length - 1));
                if (searchFrom >= 0)
                    searchFrom++; //don't include separator
                // Set to true so that leading whitespace of the next token is split off as its own
                // block.
                if (searchFrom > 0)
                {
                    // include everything from the start of text, so user's dragging with selected etc works
                    ret.Add(new textbox.PlainTextBlock(text.Substring(0, searchFrom)));
                    from = searchFrom;
                    expectToken = true;
                }
                else
                    searchFrom = 0;
            }

            // Tracks an open quoted section. While it is open, only a closing quote changes state,
            // so commas and semicolons inside quotes never split a token.
            bool dblQuote = false;
            for (int i = searchFrom; i < text.Length; i++) // don't start parsing text from the begining
            {
                if (text[i] == '"' && dblQuote == true) // the end of dblQuote
                {
                    dblQuote = false;
                }
                else if (dblQuote == false) // we are in the middle of dblQuote block, no char isSep( see 2 lines above) is correct here
                {
                    // The last character also ends a token, so text without a trailing separator
                    // is still parsed.
                    if (isSeparatorChar(text[i]) || i == text.Length - 1)
                    {
                        string tok = text.Substring(from, i - from + (isSeparatorChar(text[i]) ? 0 : 1));
                        textbox.TextBlock parsedBlock;
                        if (TryParseToBlock(tok, out parsedBlock))
                            ret.Add(parsedBlock);
                        else if (tok.Length > 0)
                            ret.Add(new textbox.PlainTextBlock(tok));

                        // The separator is kept as its own plain block so the displayed text still
                        // contains it.
                        if (isSeparatorChar(text[i]))
                            ret.Add(new textbox.PlainTextBlock(text[i].ToString()));

                        expectToken = true;
                        from = i + 1;
                        // A partial parse stops after the first token that ends at or after the
                        // search start.
                        if (parseWholeText)
                            continue;  // search to the end
                        else
                            break;  // text position defines where we should stop
                    }
                    else if (expectToken && !char.IsWhiteSpace(text[i]))
                    {
                        // Whitespace between the previous separator and the first non-space
                        // character becomes a plain block of its own, and the token starts at that
                        // character. In "a; b" the blocks are the address, ";", " " and then the
                        // "b" token.
                        string ws = text.Substring(from, i - from);
                        if (!string.IsNullOrEmpty(ws))
                            ret.Add(new textbox.PlainTextBlock(ws));
                        from = i;
                        expectToken = false;
                    }
                    // This check runs after the token-start check, so a quote that opens a token
                    // first flushes the preceding whitespace.
                    if (text[i] == '"') // the start of dblQuote block 
                    {
                        expectToken = false;
                        dblQuote = true;
                    }
                }
            }
            // In a partial parse, the text after the parsed token is kept unchanged as one
            // trailing plain block.
            if (!parseWholeText && from < text.Length - 1) // add rest to the end (no more separators found)
                ret.Add(new textbox.PlainTextBlock(text.Substring(from)));
            return ret;
        }

        /// <summary>
        /// Accepts a trimmed token in the display form that MailAddress.TryCreateFromDisplay
        /// understands and turns it into an address block, in short or full form depending on
        /// UseShortNames. Anything else is left to the base parser.
        /// </summary>
        protected override bool TryParseToBlock(string text, out textbox.TextBlock block)
        {
            MailAddress ma;
            if (MailAddress.TryCreateFromDisplay(text.Trim(), out ma))
            {
                block = new MailAddressTextBlock(UseShortNames ? ma.ToShortString() : ma.ToString(), ma);
                return true;
            }
            return base.TryParseToBlock(text, out block);
        }

        /// <summary>
        /// Accepts contact data unless it also carries a file drop, and also accepts a read-only
        /// collection of MailAddress. Other data goes to the base handler.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            if ((ContactDataObject.IsContactDataObject(drgevent.Data) && !drgevent.Data.GetDataPresent(DataFormats.FileDrop))
                || drgevent.Data.GetDataPresent(typeof(System.Collections.ObjectModel.ReadOnlyCollection<MailAddress>)))
            {
                // Bit 8 of KeyState is the Ctrl key, so holding Ctrl copies and otherwise the
                // effect is Move.
                drgevent.Effect = (drgevent.KeyState & 8) != 0 ? DragDropEffects.Copy : DragDropEffects.Move;
            }
            else
                base.OnDragEnter(drgevent);
        }

        /// <summary>
        /// Must accept the same data as OnDragEnter, because the effect is computed again on every
        /// mouse move.
        /// </summary>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            if ((ContactDataObject.IsContactDataObject(drgevent.Data) && !drgevent.Data.GetDataPresent(DataFormats.FileDrop))
                || drgevent.Data.GetDataPresent(typeof(System.Collections.ObjectModel.ReadOnlyCollection<MailAddress>)))
            {
                drgevent.Effect = (drgevent.KeyState & 8) != 0 ? DragDropEffects.Copy : DragDropEffects.Move;
            }
            else
                base.OnDragOver(drgevent);
        }

        /// <summary>
        /// Inserts dropped contacts or addresses with insertToCaretPosition false; any other data
        /// goes to the base handler. textChangeType is restored to UserUndo afterwards.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            textChangeType = textbox.TextChangeType.None; // be able to re-tokenize on leave
            if (ContactDataObject.IsContactDataObject(drgevent.Data))
            {
                List<ContactItem> contacts = new List<ContactItem>();
                // Only ContactItem instances are inserted; other IContact implementations in the
                // drop are skipped.
                foreach (IContact iContact in ContactDataObject.GetContacts(drgevent.Data))
                {
                    if (iContact is ContactItem)
                    {
                        contacts.Add(iContact as ContactItem);
                    }
                }
                AddContacts(contacts, false);
            }
            else if (drgevent.Data.GetDataPresent(typeof(System.Collections.ObjectModel.ReadOnlyCollection<MailAddress>)))
            {
                System.Collections.ObjectModel.ReadOnlyCollection<MailAddress> addresses = (System.Collections.ObjectModel.ReadOnlyCollection<MailAddress>)drgevent.Data.GetData(typeof(System.Collections.ObjectModel.ReadOnlyCollection<MailAddress>));
                AddMailAddresses(addresses, false);
            }
            else
                base.OnDragDrop(drgevent);
            textChangeType = textbox.TextChangeType.UserUndo;
        }
        /// <summary>
        /// While the popup is visible, keeps the replace length equal to the caret minus the token
        /// start, never below 0. For a token at 10, typing three characters gives 3; deleting back
        /// past 10 gives 0.
        /// </summary>
        protected override void OnTextChanged(textbox.TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (popupHelper.Visible)
            {
                int caretAbsolutePos = getAbsoluteCharIndexFromTextPosition(CaretPosition);
                lastTokenReplaceTextLength = Math.Max(caretAbsolutePos - lastTokenAbsolutePosition, 0);
            }
        }

        /// <summary>
        /// Leaving the control drops any pending suggestions, then converts remaining typed text
        /// into blocks.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            suggestionContext = null;
            if (suggestionCancellationTokenSource != null)
            {
                suggestionCancellationTokenSource.Cancel();
            }
            // Clearing suggestionContext first means lookup results that arrive after focus is
            // lost are ignored.
            tryParseTextInCurrentBlock(true);

            // Make sure the updated blocks are drawn
            Invalidate();
        }

        protected override bool IsPlainTextBox
        {
            get { return false; }
        }

        /// <summary>
        /// Handles only contact data from the clipboard and returns false for anything else,
        /// including an unreadable clipboard.
        /// </summary>
        protected override bool PasteFromClipboard()
        {
            IDataObject iData = null;
            try
            {
                iData = BaseDataObject.GetClipboardDataObject();
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                // invalid data to clipboard
                return false;
            }
            // The second argument to IsContactDataObject is false here, while the drag handlers
            // use the one-argument form.
            if (iData != null && ContactDataObject.IsContactDataObject(iData, false))
            { // contact items
                // The selection is removed first so the pasted contacts replace it at the caret.
                deleteSelected();
                List<ContactItem> contacts = new List<ContactItem>();
                foreach (IContact iContact in ContactDataObject.GetContacts(iData))
                {
                    if (iContact is ContactItem)
                    {
                        contacts.Add(iContact as ContactItem);
                    }
                }
                AddContacts(contacts, true);
                return true;
            }
            return false;
        }
        /// <summary>
        /// now add 4 pixel to the original height for nice layout
        /// </summary>
        /// <returns>textbox.lineheight + 4</returns>
        protected override int GetLineHeight()
        {
            // The extra 4 pixels apply only when the block style is Inactive; any other style
            // keeps the base height.
            return base.GetLineHeight() + (SelectableTextBlockStyle == textbox.TextBlockStyle.Inactive ? 4 : 0);
        }

        /// <summary>
        /// Rendering and interaction for contact blocks are delegated to contact-aware helpers
        /// created for this control.
        /// </summary>
        protected override textbox.TextBlockRenderer GetTextBlockRenderer()
        {
            return new ContactTextBlockRenderer(this);
        }

        protected override textbox.TextBlockActionHandler GetTextBlockActionHandler()
        {
            return new ContactTextBlockActionHandler(this);
        }

        protected override void OnSuggestionNeeded(SuggestionNeededEventArgs e)
        {
            base.OnSuggestionNeeded(e);
            // The CompleteAddresses setting defaults to true when it is missing.
            if (e.Handled || !RenriVel.Program.Settings.GetValue("CompleteAddresses", true))
                return;

            int from = -1; // real start of suggestion
            // The caret is converted to an index into the whole text, because the token bounds
            // below index Text directly.
            int caretAbsolutePos = getAbsoluteCharIndexFromTextPosition(CaretPosition);

            // find the end of word
            int to = Math.Min(caretAbsolutePos, Text.Length - 1);
            {
                char i = Text[to];
                if (i == ',' || i == ';')
                {
                    // don't suggest right after comma if suggestion is already started
                    popupHelper.Close();
                    return;
                }
            }
            // Extends to the end of the current word so a token edited in the middle is searched
            // as a whole. If the character at to is not a letter or digit, to stays where it is.
            for (int i = to; i <= Text.Length - 1; ++i)
            {
                if (!char.IsLetterOrDigit(Text[i]))
                    break;
                to = i;
            }

            // don't start on whitespace
            while (to >= 0 && char.IsWhiteSpace(Text[to]))
                --to;

            // get text between caretAbsolutePosition and all separators before

            int idx = 0;
            // Marks the first index after the last selectable block before the token, so the
            // separator scan never reaches back into a parsed block.
            int wordStartPositionCache = 0;
            // Block lengths are summed to find block ends. Only blocks ending at or before to + 1
            // count.
            foreach (var tb in TextBlocks)
            {
                idx += tb.Text.Length;
                if (idx > to + 1)
                    break;
                // from is set one before the block end, so from + 1 is the first character after
                // the block.
                if (tb is textbox.SelectableTextBlock)
                {
                    wordStartPositionCache = idx;
                    from = idx - 1; // Note, not tested if selectable block contains separator characters and spaces.
                }
            }

            // The last comma or semicolon before to wins. Quoted text is skipped, and a backslash
            // inside quotes skips the next character, so an escaped quote does not end the quoted
            // section.
            for (int i = wordStartPositionCache; i <= to; ++i)
            {
                if (Text[i] == ';' || Text[i] == ',')
                {
                    from = i;
                }
                else if (Text[i] == '"')
                {
                    ++i;
                    for (; i < Text.Length && Text[i] != '"'; ++i)
                    {
                        if (Text[i] == '\\')
                            ++i;
                    }
                }
            }

            // Nothing to complete when the separator sits at the caret or at the very end of the
            // text.
            if (from == caretAbsolutePos || from == Text.Length - 1)
            {
                popupHelper.Close();
                return;
            }
            // Takes the characters from from + 1 through to, bounded by the text end. With from =
            // -1 this is the text from index 0.
            string text = Text.Substring(from + 1, Math.Min(to - from, Text.Length - from - 1));
            {
                // Leading spaces after a separator are not part of the search text, and a
                // whitespace-only token closes the popup.
                string newText = text.TrimStart();
                if (string.IsNullOrEmpty(newText))
                {
                    if (popupHelper.Visible)
                        popupHelper.Close();
                    return;
                }
                else
                {
                    // The replace start skips the trimmed leading spaces: 6 + 3 - 2 = 7 for " jo"
                    // after a separator at 5.
                    int replaceStart = from + 1 + text.Length - newText.Length;
                    lastTokenAbsolutePosition = replaceStart;
                    lastTokenStart = getTextPositionFromAbsoluteCharIndex(replaceStart, true);
                    // Equals the trimmed token length, to - from minus the removed spaces: 8 - 5 -
                    // 3 + 2 = 2 in the example above.
                    lastTokenReplaceTextLength = to - from - text.Length + newText.Length;
                    setContactsSuggestions(newText);
                }
            }
        }

        /// <summary>
        /// A non-empty array replaces the current rows and cancels the running lookup; an empty
        /// array only closes the popup.
        /// </summary>
        public override void SetSuggestions(ContactSuggestion[] suggestions)
        {
            // setContactsSuggestions calls this before it creates its new lookup, so the cancel
            // here only stops the previous request.
            if (suggestions.Length > 0)
            {
                currentSuggestions.Clear();
                suggestionContext = null;
                if (suggestionCancellationTokenSource != null)
                {
                    suggestionCancellationTokenSource.Cancel();
                }
                AppendSuggestions(suggestions);
            }
            else
                popupHelper.Close();
        }

        /// <summary>
        /// Decides whether a chosen row is actually inserted. If the user typed after the rows were
        /// last shown, the text from the token start to the caret must be a case-insensitive prefix
        /// of one of the contact's names or of the address. Example: typed "sm" accepts a contact
        /// whose last name begins with "Sm". Otherwise the row is always accepted.
        /// </summary>
        protected override void ChooseSuggestion(ContactSuggestion item, ConfirmationSource confirmationSource)
        {
            bool accept = false;
            // AppendSuggestions resets this flag each time rows are added, so it only reflects
            // typing since the last update.
            if (changedTextWhileSuggestionsVisible)
            {
                int tokenStart = getAbsoluteCharIndexFromTextPosition(lastTokenStart);
                int caretAbsolutePos = getAbsoluteCharIndexFromTextPosition(CaretPosition);
                // If the caret is at or before the token start, accept stays false and nothing is
                // inserted.
                if (caretAbsolutePos > tokenStart)
                {
                    string typedText = Text.Substring(tokenStart, caretAbsolutePos - tokenStart);
                    ContactItem contact = null;
                    MailAddress address = null;
                    if (item.Value is ContactItem)
                    {
                        contact = item.Value as ContactItem;
                        address = contact.PrimaryEmail != null ? contact.PrimaryEmail.Email : null;
                    }
                    else if (item.Value is ContactWithAddress)
                    {
                        contact = ((ContactWithAddress)item.Value).Contact;
                        address = ((ContactWithAddress)item.Value).Address;
                    }
                    else if (item.Value is MailAddress)
                        address = item.Value as MailAddress;
                    else if (item.Value is Uri)
                        address = null;
                    else
                        throw new ArgumentException();

                    // FileAs, first name, last name and display name are each tested against the
                    // typed text.
                    if (contact != null)
                    {
                        accept = contact.FileAs.StartsWith(typedText, StringComparison.CurrentCultureIgnoreCase)
                            || contact.Name.FirstName.StartsWith(typedText, StringComparison.CurrentCultureIgnoreCase)
                            || contact.Name.LastName.StartsWith(typedText, StringComparison.CurrentCultureIgnoreCase)
                            || contact.Name.DisplayName.StartsWith(typedText, StringComparison.CurrentCultureIgnoreCase);
                    }
                    // The bare address and its full string form are tested only when no contact
                    // name matched. A Uri value has neither a contact nor an address, so it is
                    // never accepted here.
                    if (!accept && address != null)
                    {
                        accept = address.Address.StartsWith(typedText, StringComparison.CurrentCultureIgnoreCase)
                            || address.ToString().StartsWith(typedText, StringComparison.CurrentCultureIgnoreCase);
                    }
                }
            }
            else
                accept = true;

            if (accept)
                AcceptSuggestion(item);
        }

        /// <summary>
        /// Removes the typed token, then inserts a block chosen by the type of the row's value, and
        /// scrolls to the end if the caret finished there.
        /// </summary>
        protected virtual void AcceptSuggestion(ContactSuggestion item)
        {
            int removeFrom = Math.Min(lastTokenStart.TextBlock.Text.Length, lastTokenStart.CharIndex);
            lastTokenStart.TextBlock.Text = lastTokenStart.TextBlock.Text.Remove(removeFrom, Math.Min(lastTokenStart.TextBlock.Text.Length - removeFrom, lastTokenReplaceTextLength));
            // The caret keeps its own block but moves to the token start index, clamped between 0
            // and that block's length.
            CaretPosition = new textbox.TextPosition(CaretPosition.TextBlock, Math.Min(CaretPosition.TextBlock.Text.Length, Math.Max(0, lastTokenStart.CharIndex)));

            // For an address value, AddMailAddress skips the invalid sentinel address.
            if (item.Value is MailAddress)
            {
                AddMailAddress(item.Value as MailAddress, true);
            }
            else if (item.Value is ContactWithAddress)
            {
                ContactWithAddress cwa = (ContactWithAddress)item.Value;
                // A distribution-list contact is either expanded into its members or inserted as
                // one block. A member without a contact is inserted from its email string.
                if (cwa.Contact != null && cwa.Contact.Type == ContactType.DistributionList)
                {
                    if (expandDistributionListAfterSuggestionSelected)
                    {
                        foreach (var member in UI.Contacts.CommonOperations.GetDistributionMembers(cwa.Contact))
                        {
                            if (member.Contact != null)
                                AddContact(member.Contact, true);
                            else
                                AddMailAddress(MailAddress.Create(member.Email), true);
                        }
                    }
                    else
                        AddContact(cwa.Contact, true);
                }
                else if (cwa.Contact != null && cwa.Address != null)
                    AddContactFromEmail(cwa.Contact, cwa.Address, true);
                else if (cwa.Address != null)
                    AddMailAddress(cwa.Address, true);
                else if (cwa.Contact != null)
                    AddContact(cwa.Contact, true);
            }
            else if (item.Value is Uri)
            {
                AddUri(item.Caption, item.Value as Uri, true);
            }
            else
            {
                // Any value other than a MailAddress, ContactWithAddress or Uri is inserted as its
                // string form followed by "; ".
                AddText(item.Value.ToString() + "; ", true);
            }

            // When the insertion ended at the end of the text, layout and repaint are forced first
            // so the scroll reaches the new block.
            if (getAbsoluteCharIndexFromTextPosition(CaretPosition) == Text.Length)
            {
                PerformLayout();
                Invalidate();
                ScrollToEnd(true);
            }
        }

        /// <summary>
        /// Resets the grid to an empty list, adds local suggestions, then, if the list is not full,
        /// starts remote lookups that fill the remaining rows asynchronously.
        /// </summary>
        private void setContactsSuggestions(string text)
        {
            // The list is rebound inside a begin/end update so the grid shows the emptied list
            // before new rows arrive.
            dataGrid.BeginUpdate();
            currentSuggestions.Clear();
            dataGrid.SetDataSource(currentSuggestions);
            dataGrid.EndUpdate();
            lastContactsSuggestionText = text;

            if (string.IsNullOrEmpty(text))
                return;
            // Surrounding quotes are stripped: "\"ab\"" becomes "ab". A lone quote both starts and
            // ends with a quote, gives Substring(1, 0) and returns empty.
            if (text.StartsWith("\"") && text.EndsWith("\"")) // remove quotation marks, beginning and ending
                text = text.Substring(1, Math.Max(text.Length - 2, 0));
            if (string.IsNullOrEmpty(text))
                return;

            // Local rows keep the history item so they show the reset image. A row from history
            // with no contact uses the history item as its contact.
            if(lookupAddressType != AddressType.NamesOrPhone)
            {
                List<EmailSuggestionProvider.EmailSuggestion> contactSuggestions = EmailSuggestionProvider.GetSuggestions(text, MaxEntries);
                List<ContactSuggestion> suggestions = new List<ContactSuggestion>(contactSuggestions.Count);
                foreach (var contactSuggestion in contactSuggestions)
                {
                    suggestions.Add(new ContactSuggestion(this, contactSuggestion.Caption, contactSuggestion.Detail, new ContactWithAddress(contactSuggestion.Contact ?? (ContactItem)contactSuggestion.HistoryItem, contactSuggestion.MailAddress), contactSuggestion.HistoryItem, contactSuggestion.Score));
                }
                SetSuggestions(suggestions.ToArray());
            }
            else
            {
                SetSuggestions(new ContactSuggestion[] {});
            }

            // The limit passed on is the remaining room: with 10 entries allowed and 4 local rows,
            // the context allows 6.
            if (currentSuggestions.Count < MaxEntries)
            {
                if (suggestionCancellationTokenSource != null)
                {
                    suggestionCancellationTokenSource.Cancel();
                }
                suggestionCancellationTokenSource = new CancellationTokenSource();
                // A new source and context are created for every request, so results from older
                // requests fail the identity check in AppendAsyncSuggestions.
                suggestionContext = new AsyncSuggestionContext(text, MaxEntries - currentSuggestions.Count, suggestionCancellationTokenSource.Token);
                // Every account that supports address lookup is queried with the same text and
                // token.
                foreach (IAccount account in RenriVel.Program.AccountManager.AllAccounts)
                {
                    IAddressLookupAccount lookupAccount = account as IAddressLookupAccount;
                    if (lookupAccount != null)
                    {
                        // Copying the field into a local makes each callback compare against the
                        // request it belongs to, not whatever the field holds when it runs.
                        AsyncSuggestionContext context = suggestionContext;
                        lookupAccount.LookupAddressesAsync(lookupAddressType, suggestionContext.Text, suggestionContext.CancellationToken,
                            (e, lookups) => AppendAsyncSuggestions(context, e, lookups));
                    }
                }
            }
        }

        /// <summary>
        /// Turns one account's lookup results into rows. Only successful, non-empty results are
        /// handled, and the work is posted to the UI thread.
        /// </summary>
        private void AppendAsyncSuggestions(AsyncSuggestionContext context, Commands.CompletionEventArgs e, AddressLookup[] lookups)
        {
            if (e.CompletionStatus == Commands.CompletionStatus.Success && lookups.Length != 0)
            {
                synchronizationContext.Post(a =>
                {
                    // The context is checked on the UI thread, after the post, because a newer
                    // request or a closed popup may have replaced it in the meantime.
                    if (suggestionContext != context)
                    {
                        return;
                    }

                    List<ContactSuggestion> suggestions = new List<ContactSuggestion>();
                    foreach (AddressLookup lookup in lookups)
                    {
                        bool found = false;
                        foreach (Uri address in lookup.Addresses)
                        {
                            // The first absolute mailto URI of an entry wins, and no URN rows are
                            // made for that entry.
                            if (address.IsAbsoluteUri && address.Scheme.Equals("mailto", StringComparison.OrdinalIgnoreCase))
                            {
                                // Substring(7) drops the seven-character "mailto:" prefix, leaving
                                // the address for MailAddress.Create.
                                MailAddress addr = MailAddress.Create(lookup.DisplayName, address.OriginalString.Substring(7));
                                // Rows whose address already appears as the detail of a current
                                // row are skipped. Duplicates within this batch are left to
                                // AppendSuggestions, which skips rows that compare equal.
                                if (currentSuggestions.Where(c => (addr.Address == c.Detail)).Count() == 0)
                                {
                                    suggestions.Add(new ContactSuggestion(this, lookup.DisplayName, addr.Address, addr, 0));
                                }
                                found = true;
                                break;
                            }
                        }
                        // An entry without a mailto address contributes each of its URN addresses
                        // that is not already a row value, with an empty detail.
                        if (!found)
                        {
                            foreach (Uri address in lookup.Addresses)
                            {
                                if (address.Scheme.Equals("urn", StringComparison.OrdinalIgnoreCase) && currentSuggestions.Where(c => address.Equals(c.Value)).Count() == 0)
                                {
                                    suggestions.Add(new ContactSuggestion(this, lookup.DisplayName, "", address, 0));
                                }
                            }
                        }
                    }
                    // Remote rows have score 0, so they sort after any row with a positive score.
                    AppendSuggestions(suggestions.ToArray());
                    // Once the list is full, the remaining lookups of this request are cancelled.
                    if (currentSuggestions.Count >= MaxEntries)
                    {
                        if (suggestionCancellationTokenSource != null)
                        {
                            suggestionCancellationTokenSource.Cancel();
                        }
                    }
                }, null);
            }
        }

        /// <summary>
        /// Closing the popup discards the rows and the pending request, so late results are
        /// ignored.
        /// </summary>
        protected override void OnPopupHelperClosed()
        {
            base.OnPopupHelperClosed();
            // The list is cleared so that the next search starts from an empty grid.
            currentSuggestions.Clear();
            suggestionContext = null;
            if (suggestionCancellationTokenSource != null)
            {
                suggestionCancellationTokenSource.Cancel();
            }
            // Give Chrome DataGrid the default widths:
            dataGrid.Columns[0].PreferredWidth = TextColumnsDefaultWidth;
            dataGrid.Columns[1].PreferredWidth = TextColumnsDefaultWidth;
        }

        /// <summary>
        /// Inserts rows in sorted order up to MaxEntries, skipping duplicates, then sizes the
        /// columns and the popup to the widest caption and detail and shows the popup if it is
        /// hidden. An empty array changes nothing.
        /// </summary>
        private void AppendSuggestions(ContactSuggestion[] suggestions)
        {
            // Lookup results can arrive after the grid has been disposed.
            if (dataGrid.IsDisposed || dataGrid.Disposing)
                return;

            // Marks the visible rows as matching the current text for ChooseSuggestion.
            changedTextWhileSuggestionsVisible = false;

            if (suggestions.Length > 0)
            {
                // The cap counts rows already present, so with 8 of 10 rows only two new rows can
                // be inserted.
                int count = currentSuggestions.Count;
                foreach (ContactSuggestion s in suggestions)
                {
                    if (count >= MaxEntries)
                        break;
                    // A negative result is the complement of the insertion point that keeps the
                    // order; a non-negative one means a row comparing equal already exists.
                    int i = currentSuggestions.BinarySearch(s);
                    if (i < 0)
                    {
                        currentSuggestions.Insert(~i, s);
                        ++count;
                    }
                }

                // Widths start from the default and only grow, measured over all rows, including
                // ones added earlier.
                int requiredWidthCaption = TextColumnsDefaultWidth, requiredWidthDetail = TextColumnsDefaultWidth;
                using (var g = dataGrid.CreateGraphics())
                {
                    foreach (ContactSuggestion s in currentSuggestions)
                    {
                        int num = 0;
                        // Rows whose value is a ContactItem get room for the status icon that
                        // dataGrid_DrawCell paints before the caption.
                        if (s.Value is ContactItem)
                            num = 1;

                        requiredWidthCaption = Math.Max(requiredWidthCaption, TextRenderer.MeasureText(g, s.Caption, dataGrid.Font).Width + num * (IconSize + 2) + dataGrid.Columns[0].CellSpacing.Left + dataGrid.Columns[0].CellSpacing.Right);
                        // Both text columns use column 0's cell spacing in the measurement, and
                        // the detail gets a further 5 pixels.
                        requiredWidthDetail = Math.Max(requiredWidthDetail, TextRenderer.MeasureText(g, s.Detail, dataGrid.Font).Width + 5 + dataGrid.Columns[0].CellSpacing.Left + dataGrid.Columns[0].CellSpacing.Right);
                    }
                }
                if (currentSuggestions.Count > 0)
                {
                    // With nothing selected, the first row is shown as hovered.
                    if (dataGrid.SelectedItemsCount == 0)
                        dataGrid.HoveredRow = 0;

                    SizeF factor = ScaleUtils.GetScaleFactor(this);
                    // The height is the scaled row height times the row count plus 1 and the grid
                    // padding. GetSuggestionRectangle returns the rectangle that sets both the
                    // popup's location and its size.
                    var suggestionRect = GetSuggestionRectangle(new Size(requiredWidthCaption + requiredWidthDetail + ResetButtonWidth + dataGrid.Columns[2].CellSpacing.Horizontal + dataGrid.Padding.Horizontal, ScaleUtils.Scale(factor, dataGrid.RowHeight) * currentSuggestions.Count + 1 + dataGrid.Padding.Vertical));
                    // The detail column is widened to fill the rectangle after the caption, the
                    // reset column and a 10-pixel margin.
                    requiredWidthDetail = Math.Max(requiredWidthDetail, suggestionRect.Width - 10 - requiredWidthCaption - dataGrid.Columns[2].Width);

                    // Measured widths are in scaled pixels and are divided back by the factor: at
                    // a factor of 1.5, a 300-pixel caption gets a preferred width of 200.
                    dataGrid.Columns[0].PreferredWidth = (int)(requiredWidthCaption / factor.Width);
                    dataGrid.Columns[1].PreferredWidth = (int)(requiredWidthDetail / factor.Width);

                    // The size is set before showing and again after, so the popup ends up at the
                    // computed size.
                    dataGrid.Size = suggestionRect.Size;
                    if (!popupHelper.Visible)
                    {
                        // Focus moves to the grid only when the popup is first shown, not on later
                        // appends.
                        popupHelper.Show(this, suggestionRect.Location);
                        dataGrid.Size = suggestionRect.Size;
                        dataGrid.Focus();
                    }
                }
                else popupHelper.Close();
            }
        }

        /// <summary>
        /// Searches again for the last text; this is how removed history rows disappear from the
        /// list.
        /// </summary>
        protected void RefreshContactsSuggestions()
        {
            setContactsSuggestions(lastContactsSuggestionText);
        }

        /// <summary>
        /// Refreshes the status of the first text block whose contact has an IM entry matching the
        /// changed one, then returns. Only if no block matches is the popup grid repainted for a
        /// ContactItem row with that IM entry.
        /// </summary>
        protected void OnIMContactPropertiesChanged(RenriVel.IM.IMContactAndStatusEventArgs e)
        {
            //refreshes status on the text in the controlContactTextBox
            foreach (textbox.TextBlock tbn in TextBlocks)
            {
                // Only contact blocks carry IM entries; address and plain blocks are passed over.
                if (tbn is ContactTextBlock)
                {
                    foreach (Contact.ContactIM im in ((ContactTextBlock)tbn).Contact.InstantMessengers)
                    {
                        if (im.SpecificUin == e.ContactIM.SpecificUin)
                        {
                            // Layout is redone only when RefreshStatus reports a change, but the
                            // control is repainted either way.
                            if (((ContactTextBlock)tbn).RefreshStatus())
                            {
                                tbn.NeedsLayout = true;
                                PerformLayout();
                            }
                            Invalidate();
                            return;
                        }
                    }
                }
            }
            //refreshes status on tooltip
            if (dataGrid.Visible)
            {
                // Rows with other value types have no IM entries and never trigger a repaint.
                foreach (ContactSuggestion sug in currentSuggestions)
                {
                    if (sug.Value is ContactItem)
                    {
                        foreach (RenriVel.Contact.ContactIM im in ((ContactItem)sug.Value).InstantMessengers)
                        {
                            if (im.SpecificUin == e.ContactIM.SpecificUin)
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
        /// Index 2 is the reset column added third in the constructor.
        /// </summary>
        protected override void dataGrid_CellClicked(object sender, dg.DataGridCellClickedEventArgs e)
        {
            //rigging it to prevent mouse click from calling AcceptSuggestion in the base class.
            if (e.Column.Index != 2)
            {
                base.dataGrid_CellClicked(sender, e);
            }
        }
        #region DataGridCellClickHandlers


        /// <summary>
        /// Custom-draws only the caption column: the background, the highest IM online-status icon
        /// for ContactItem rows, then the caption text. Other columns keep the default drawing
        /// because Handled stays false.
        /// </summary>
        void dataGrid_DrawCell(object sender, dg.DrawDataGridCellEventArgs e)
        {
            if (e.Column.Index == 0)
            {
                ContactSuggestion sgg = (ContactSuggestion)e.BoundObject;
                ContactItem contact = sgg.Value as ContactItem;
                // Vertical offset that centers the text. Example: height 20, font height 13 and
                // spacing 1 and 1 give (20 + 1 - 13 - 1 - 1) / 2 = 3.
                int paddingTop = (int)Math.Round((float)((e.Bounds.Height + 1 - e.Font.Height - e.Column.CellSpacing.Top - e.Column.CellSpacing.Bottom) / 2));
                var pos = e.ClientBounds.X;

                e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);
                if (contact != null && e.Column.Index == 0)
                {
                    // The icon is centered vertically, and the text start moves right by the icon
                    // size plus 2, matching the width added in AppendSuggestions.
                    Bitmap pic = RenriVel.UI.IM.OnlineStatusManager.GetOnlineStatusBitmap(RenriVel.IM.Common.GetHighestIMOnlineStatus(contact), new Size(IconSize, IconSize));
                    e.Graphics.DrawImage(pic, new Rectangle(pos, e.ClientBounds.Y + (e.ClientBounds.Height - IconSize) / 2, IconSize, IconSize));
                    pos += IconSize + 2;
                }
                // The text rectangle runs from the shifted start to the right edge of the cell.
                var rect = new Rectangle(pos, e.ClientBounds.Y + paddingTop, e.ClientBounds.Width - pos + e.ClientBounds.X, e.ClientBounds.Height - paddingTop);

                TextRendererEx.DrawText(e.Graphics, ((e.Column.Index == 0) ? sgg.Caption : sgg.Detail), e.Font, rect, e.TextColor, (TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix));
                // Marks the cell as drawn so the grid skips its own drawing for it.
                e.Handled = true;
            }
        }
        #endregion

        /// <summary>
        /// Adds contact to the textbox which will inherit contact's PrimaryEmail, if contact's emails are
        /// not empty.
        /// </summary>
        public void AddContact(ContactItem contact, bool insertToCaretPosition)
        {
            // With no email given, the ContactTextBlock constructor without an address is used.
            AddContact(contact, insertToCaretPosition, null);
        }

        /// <summary>
        /// Adds contact to the textbox. Note that if contact is a regular one, it may 
        /// contain several emails. Hence first email in the Emails list will be used.
        /// </summary>
        public void AddContact(ContactItem contact, bool insertToCaretPosition, MailAddress contactEmail)
        {
            // Both paths go through addOrInsertTextBlock, which adds the block to the contact
            // cache via the TextBlocks overrides.
            ContactTextBlock tb;
            if (contactEmail != null)
                tb = new ContactTextBlock(this, contact, contactEmail);
            else
                tb = new ContactTextBlock(this, contact);
            addOrInsertTextBlock(tb, insertToCaretPosition);
        }

        /// <summary>
        /// Adds multiple contacts to the textbox. If contact has non-empty Emails list,
        /// it will use the first email.
        /// </summary>
        public void AddContacts(IEnumerable<ContactItem> contacts, bool insertToCaretPosition)
        {
            // All blocks are built first and inserted in one call; no duplicate check is made
            // here.
            List<textbox.TextBlock> tbs = new List<textbox.TextBlock>();
            foreach (ContactItem c in contacts)
            {
                var tb = new ContactTextBlock(this, c);
                tbs.Add(tb);
            }
            addOrInsertTextBlocks(tbs, insertToCaretPosition);
        }

        /// <summary>
        /// Removes contact from the textbox. Note that if contact has more than one email,
        /// all of them will be removed from textbox.
        /// </summary>
        public void RemoveContact(ContactItem contact)
        {
            // Removes every block in the cache for this contact.
            RemoveContacts(new ContactItem[] {contact});
        }

        /// <summary>
        /// Removes a set of contacts from the textbox. Note that if any of contacts in the
        /// parameter has more than one email, all corresponding email addresses will be removed
        /// from the textbox.
        /// </summary>
        public void RemoveContacts(IEnumerable<ContactItem> contacts)
        {
            // Blocks are copied out of the cache before removal, because ContactCacheRemove
            // changes the same lists when blocks leave.
            List<textbox.TextBlock> tbs = new List<textbox.TextBlock>();
            foreach (ContactItem c in contacts)
            {
                // A null result means the contact has no blocks.
                IEnumerable<ContactTextBlock> arr = ContactCacheGet(c);
                if (arr != null)
                {
                    foreach (textbox.TextBlock b in arr)
                        tbs.Add(b);
                }
            }
            removeTextBlocks(tbs, true);
        }

        /// <summary>
        /// Removes specified MailAddress from the textbox, if it has been added. 
        /// </summary>
        public void RemoveMailAddress(MailAddress address) 
        {
            // Only address blocks are matched; a contact block showing the same address stays.
            RemoveMailAddresses(new MailAddress[] { address });
        }

        /// <summary>
        /// Removes a set of specified mail addresses, if any of them has been added. 
        /// </summary>
        public void RemoveMailAddresses(IEnumerable<MailAddress> addresses)
        {
            List<textbox.TextBlock> tbs = new List<textbox.TextBlock>();
            foreach (textbox.TextBlock b in TextBlocks)
            {
                foreach (MailAddress a in addresses)
                {
                    // Matching uses EqualAddress rather than reference equality.
                    if (b is MailAddressTextBlock && ((MailAddressTextBlock)b).Address.EqualAddress(a))
                    {
                        tbs.Add(b);
                    }
                }
            }
            removeTextBlocks(tbs, true);
        }

        /// <summary>
        /// Inserts one chosen address of a contact. A distribution list becomes a plain address
        /// block, not a contact block, so it is not added to the contact cache.
        /// </summary>
        public void AddContactFromEmail(ContactItem contact, MailAddress address, bool insertToCaretPosition)
        {
            textbox.TextBlock tb;
            if (contact.Type == ContactType.DistributionList)
                tb = new MailAddressTextBlock(UseShortNames ? address.ToShortString() : address.ToString(), address);
            else
                tb = new ContactTextBlock(this, contact, address);
            addOrInsertTextBlock(tb, insertToCaretPosition);
        }

        /// <summary>
        /// Checks is the contact has been added. If so, then do nothing.
        /// If not, adds the contact to the textbox. Note that if contact is a regular one, it may 
        /// contain several emails. Hence last selected email will be used. Default is the first email.
        /// </summary>
        public void AddContactWithCheck(ContactItem contact, bool insertToCaretPosition)
        {
            // The check uses the contact cache, so a contact already present under any of its
            // addresses is skipped.
            if (ContainsContact(contact))
                return;
            AddContact(contact, insertToCaretPosition);
        }

        /// <summary>
        /// Checks is the contacts in a range have been added. If so, then do nothing for a particular contact.
        /// If not, adds the contact to the textbox. Note that if contact is a regular one, it may 
        /// contain several emails.
        /// </summary>
        public void AddContactsWithCheck(IEnumerable<ContactItem> contacts, bool insertToCaretPosition)
        {
            // Contacts are checked against the cache as it stood before this call, so a contact
            // repeated in the input is inserted twice.
            List<textbox.TextBlock> tbs = new List<textbox.TextBlock>();
            foreach (ContactItem c in contacts)
            {
                if (ContainsContact(c))
                    continue;
                var tb = new ContactTextBlock(this, c);
                tbs.Add(tb);
            }
            addOrInsertTextBlocks(tbs, insertToCaretPosition);
        }

        public void AddUri(string caption, Uri address, bool insertToCaretPosition)
        {
            // The caption is the block's displayed text, and the URI is stored alongside it.
            UriTextBlock tb = new UriTextBlock(caption, address);
            addOrInsertTextBlock(tb, insertToCaretPosition);
        }

        public void AddMailAddress(MailAddress address, bool insertToCaretPosition)
        {
            // The invalid sentinel is recognised by comparing address strings, and it is never
            // inserted.
            if (address.Address != MailAddress.Invalid.Address)
            {
                // Unlike AddMailAddresses and TryParseToBlock, the long form here is
                // ToDisplayString.
                MailAddressTextBlock tb = new MailAddressTextBlock(UseShortNames ? address.ToShortString() : address.ToDisplayString(), address);
                addOrInsertTextBlock(tb, insertToCaretPosition);
            }
        }

        public void AddMailAddresses(IEnumerable<MailAddress> addresses, bool insertToCaretPosition)
        {
            List<textbox.TextBlock> tbs = new List<textbox.TextBlock>();
            foreach (MailAddress a in addresses)
            {
                if (a.Address != MailAddress.Invalid.Address)
                {
                    MailAddressTextBlock atb =
                        new MailAddressTextBlock(UseShortNames ? a.ToShortString() : a.ToString(), a);
                    tbs.Add(atb);
                }
            }
            // Nothing is inserted when every address was the invalid sentinel.
            if (tbs.Count > 0)
                addOrInsertTextBlocks(tbs, insertToCaretPosition);
        }
        /// <summary>
        /// Builds a recipient string from the blocks with distribution lists expanded. A list that
        /// has its own email contributes that email; otherwise its members are joined with
        /// SeparatorWithSpace. A separator is added after each recipient block unless the next
        /// plain block already starts with one. Example: two adjacent contact blocks get a
        /// separator between them, while a contact followed by "; " does not.
        /// </summary>
        public string GetTextWithExpandedDistributionLists()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < TextBlocks.Count; i++)
            {
                textbox.TextBlock tbn = TextBlocks[i];
                // Only recipient blocks can get a separator appended; plain text blocks are copied
                // as they are.
                if (tbn is ContactTextBlock || tbn is MailAddressTextBlock || tbn is UriTextBlock)
                {
                    // one block may be one contact entry
                    if (tbn is ContactTextBlock && ((ContactTextBlock)tbn).Contact.Type == ContactType.DistributionList)
                    {
                        int j = 0;
                        // A list with its own email is treated as one recipient, and its members
                        // are not listed.
                        ContactItem dlist = ((ContactTextBlock)tbn).Contact;
                        // expand distibution list
                        if (dlist.Emails.Any())
                        {
                            sb.Append(dlist.Emails.First().Email);
                        }
                        else
                        {
                            // Members with a contact are formatted by GetContactDisplayString;
                            // other members contribute their email string.
                            foreach (var m in
                                UI.Contacts.CommonOperations.GetDistributionMembers(dlist))
                            {
                                // The separator goes between members only, not before the first
                                // one.
                                if (j > 0)
                                    sb.Append(SeparatorWithSpace);
                                if (m.Contact != null)
                                {
                                    sb.Append(GetContactDisplayString(m.Contact));
                                }
                                else
                                    sb.Append(m.Email);
                                j++;
                            }
                        }
                    }
                    else
                        sb.Append(tbn.Text);

                    // A list with no email and no members still gets a separator here.
                    bool separatorFound = false; // add separator if it's missing
                    // Only the next block is inspected, and its leading whitespace is ignored by
                    // the Trim.
                    if (i < TextBlocks.Count - 1 && TextBlocks[i + 1] is textbox.PlainTextBlock)
                    {
                        string nextNodeText = TextBlocks[i + 1].Text.Trim();
                        if (nextNodeText.Length > 0 && isSeparatorChar(nextNodeText[0]))
                            separatorFound = true;
                    }
                    if (!separatorFound)
                        sb.Append(SeparatorWithSpace);
                }
                else
                {
                    // Plain text, including typed text that is not yet parsed, passes through as
                    // it is.
                    sb.Append(tbn.Text);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// True while at least one block for the contact is in the list; this relies on the key
        /// being removed when its last block goes.
        /// </summary>
        public bool ContainsContact(ContactItem contact)
        {
            return ContactCacheContains(contact);
        }

        /// <summary>
        /// Yields one entry per recipient: contact blocks with their chosen email, distribution
        /// lists expanded into members, and address blocks with a null contact. URI and plain
        /// blocks are omitted.
        /// </summary>
        public IEnumerable<ContactWithAddress> GetContactsWithAddresses()
        {
            // Pending typed text is parsed first so typed addresses are included. As this is an
            // iterator, the parse runs on the first MoveNext, not when the method is called.
            tryParseTextInCurrentBlock(true);
            foreach (textbox.TextBlock tb in TextBlocks)
            {
                if (tb is ContactTextBlock)
                {
                    ContactTextBlock ctb = (ContactTextBlock)tb;
                    // Member contacts may be null, and each member address comes from
                    // MailAddress.Create on the member's email string.
                    if (ctb.Contact.Type == ContactType.DistributionList)
                    {
                        foreach (var member in UI.Contacts.CommonOperations.GetDistributionMembers(ctb.Contact))
                        {
                            yield return new ContactWithAddress(member.Contact, MailAddress.Create(member.Email));
                        }
                    }
                    else
                    {
                        yield return new ContactWithAddress(ctb.Contact, ctb.Email);
                    }
                }
                else if (tb is MailAddressTextBlock)
                {
                    // Address blocks have no contact, so Contact is null in these entries.
                    yield return new ContactWithAddress(null, ((MailAddressTextBlock)tb).Address);
                }
            }
        }

        #region ContactCache

        /// <summary>
        /// The cache mirrors the block list, so it is emptied whenever the list is cleared.
        /// </summary>
        private void ContactCacheClear()
        {
            contactsCache.Clear();
        }

        /// <summary>
        /// Lookup relies on the ContactItem key's equality.
        /// </summary>
        private bool ContactCacheContains(ContactItem contact)
        {
            return contactsCache.ContainsKey(contact);
        }

        /// <summary>
        /// Non-contact blocks are ignored, so every add path can call this without checking the
        /// type.
        /// </summary>
        private void ContactCacheAdd(textbox.TextBlock block)
        {
            ContactTextBlock ctb = block as ContactTextBlock;
            if (ctb != null)
                ContactCacheAdd(ctb);
        }

        /// <summary>
        /// Creates the contact's list on first use. The same block added twice appears twice in the
        /// list.
        /// </summary>
        private void ContactCacheAdd(ContactTextBlock block)
        {
            List<ContactTextBlock> list;
            if (!contactsCache.TryGetValue(block.Contact, out list))
            {
                list = new List<ContactTextBlock>();
                contactsCache.Add(block.Contact, list);
            }
            list.Add(block);
        }

        /// <summary>
        /// Returns false for non-contact blocks and for contact blocks that are not in the cache.
        /// </summary>
        private bool ContactCacheRemove(textbox.TextBlock block)
        {
            ContactTextBlock ctb = block as ContactTextBlock;
            return ctb != null && ContactCacheRemove(ctb);
        }

        /// <summary>
        /// Removes one occurrence of the block. When the contact's list becomes empty, the key goes
        /// too, so ContainsContact turns false.
        /// </summary>
        private bool ContactCacheRemove(ContactTextBlock block)
        {
            bool result = false;
            List<ContactTextBlock> list;
            if (contactsCache.TryGetValue(block.Contact, out list) && list.Remove(block))
            {
                result = true;
                if (list.Count == 0)
                    contactsCache.Remove(block.Contact);
            }
            return result;
        }

        /// <summary>
        /// Returns a read-only view of the live list, or null when the contact has no blocks.
        /// </summary>
        private IEnumerable<ContactTextBlock> ContactCacheGet(ContactItem contact)
        {
            List<ContactTextBlock> list;
            if (contactsCache.TryGetValue(contact, out list))
            {
                // The view reflects later changes to the list, which is why RemoveContacts copies
                // it before removing.
                return list.AsReadOnly();
            }
            return null;
        }

        #endregion

        #region TextBlocks Override
        /// <summary>
        /// Each override calls the base first and then updates the cache, so the two never disagree
        /// about which contact blocks exist.
        /// </summary>
        protected override void TextBlocksClear()
        {
            base.TextBlocksClear();
            ContactCacheClear();
        }

        /// <summary>
        /// Every block appended through this path is also recorded in the cache.
        /// </summary>
        protected override void TextBlocksAdd(textbox.TextBlock textBlock)
        {
            base.TextBlocksAdd(textBlock);
            ContactCacheAdd(textBlock);
        }

        /// <summary>
        /// The sequence is enumerated twice, once by the base and once here.
        /// </summary>
        protected override void TextBlocksAddRange(IEnumerable<textbox.TextBlock> blocks)
        {
            base.TextBlocksAddRange(blocks);
            foreach (var block in blocks)
            {
                ContactCacheAdd(block);
            }
        }

        /// <summary>
        /// The insert position only matters to the base list; the cache keeps no order.
        /// </summary>
        protected override void TextBlocksInsert(int pos, textbox.TextBlock textBlock)
        {
            base.TextBlocksInsert(pos, textBlock);
            ContactCacheAdd(textBlock);
        }

        protected override void TextBlocksInsertRange(int pos, IEnumerable<textbox.TextBlock> blocks)
        {
            base.TextBlocksInsertRange(pos, blocks);
            foreach (var block in blocks)
            {
                ContactCacheAdd(block);
            }
        }

        /// <summary>
        /// The cache changes only if the base actually removed the block.
        /// </summary>
        protected override bool TextBlocksRemove(textbox.TextBlock textBlock)
        {
            if (base.TextBlocksRemove(textBlock))
            {
                ContactCacheRemove(textBlock);
                return true;
            }
            return false;
        }

        protected override void TextBlocksRemoveAt(int pos)
        {
            // The block is read before the base removal, because the index no longer refers to it
            // afterwards.
            textbox.TextBlock block = TextBlocks[pos];
            base.TextBlocksRemoveAt(pos);
            ContactCacheRemove(block);
        }
        #endregion

        #region Context Menu
        /// <summary>
        /// Rebuilds the contact-specific parts of the menu each time it opens: copy actions depend
        /// on how many contact or address blocks are selected, and the edit and IM items depend on
        /// whether a single contact block is selected.
        /// </summary>
        protected override void onContextMenuOpening()
        {
            base.onContextMenuOpening();

            // IM items from the previous opening are identified by their ContactIMTag and removed
            // before any new ones are built.
            List<ToolStripItem> itemsToRemove = new List<ToolStripItem>();
            foreach (ToolStripItem item in contextMenu.Items)
            {
                if (item.Tag != null && item is ToolStripMenuItem && item.Tag is Controls.ControlSidebar.ContextMenuBuilder.ContactIMTag)
                {
                    itemsToRemove.Add(item);
                }
            }
            foreach (ToolStripItem item in itemsToRemove)
            {
                contextMenu.Items.Remove(item);
            }

            // Only contact and address blocks count toward the copy actions.
            List<textbox.TextBlock> selectedItems = new List<textbox.TextBlock>();
            foreach (textbox.TextBlock tb in getSelectedTextBlocks())
            {
                if (tb is ContactTextBlock || tb is MailAddressTextBlock)
                    selectedItems.Add(tb);
            }
            // With one block, Copy address is shown unless it is a distribution list; with
            // several, only Copy all addresses is shown; with none, both are hidden.
            if (selectedItems.Count > 0)
            {
                if (selectedItems.Count == 1)
                {
                    if (selectedItems[0] is ContactTextBlock
                            && ((ContactTextBlock)selectedItems[0]).Contact.Type == ContactType.DistributionList)
                        menuItem_Context_CopyAddress.Visible = false;
                    else
                        menuItem_Context_CopyAddress.Visible = true;
                    menuItem_Context_CopyAllAddresses.Visible = false;
                }
                else
                {
                    menuItem_Context_CopyAddress.Visible = false;
                    menuItem_Context_CopyAllAddresses.Visible = true;
                }
            }
            else
                menuItem_Context_CopyAddress.Visible = menuItem_Context_CopyAllAddresses.Visible = false;

            // True only for a non-empty selection inside one contact block whose contact is not
            // from recipient history.
            bool ContactToolStripsVisible = false;
            // A collapsed selection counts as no selection here, even inside a contact block.
            if (!areEqualTextPositions(selectionManager.SelEnd, selectionManager.SelStart)
                && selectionManager.SelEnd.TextBlock == selectionManager.SelStart.TextBlock
                && selectionManager.SelStart.TextBlock is ContactTextBlock)
            {
                ContactItem contact = ((ContactTextBlock)selectionManager.SelStart.TextBlock).Contact;
                ContactToolStripsVisible = !UI.Contacts.CommonOperations.IsRecipientsHistoryContact(contact);
                if (contact.InstantMessengers.Count > 0)
                {
                    // IM items are inserted after the IM separator. bottomIM starts at its index,
                    // and CreateIMContextMenu passes back by ref the index it reaches.
                    int idx = contextMenu.Items.IndexOf(menuItem_Context_SeparatorIM);
                    int bottomIM = idx;
                    Controls.ControlSidebar.ContextMenuBuilder helper = new UI.Controls.ControlSidebar.ContextMenuBuilder(this);
                    helper.FocusedContact = contact;
                    helper.CreateIMContextMenu(contact, contextMenu.Items, null, ref bottomIM);
                    // The separator is shown only if the helper actually added items.
                    menuItem_Context_SeparatorIM.Visible = bottomIM > idx;
                }
                else
                    menuItem_Context_SeparatorIM.Visible = false;
            }
            else
                menuItem_Context_SeparatorIM.Visible = false;

            // The Edit item and the two separators follow ContactToolStripsVisible.
            menuItem_Context_EditContact.Visible = menuItem_Context_SeparatorIM.Visible
                    = menuItem_Context_SeparatorSelectAll.Visible
                    = ContactToolStripsVisible;

            // Add contact shows whenever the selection starts and ends in the same block and Edit
            // is hidden, including a collapsed caret. The click handler then acts only on address
            // blocks.
            menuItem_Context_Separator1.Visible = menuItem_Context_AddContact.Visible
                = selectionManager.SelEnd.TextBlock == selectionManager.SelStart.TextBlock && !ContactToolStripsVisible;
        }

        /// <summary>
        /// Opens the contact form for a regular contact or the list form for a distribution list;
        /// other contact types do nothing.
        /// </summary>
        private void toolStripMenuItemEditContact_Click(object sender, EventArgs e)
        {
            if (selectionManager.SelEnd.TextBlock == selectionManager.SelStart.TextBlock
                && selectionManager.SelStart.TextBlock is ContactTextBlock)
            {
                ContactItem contact = ((ContactTextBlock)selectionManager.SelStart.TextBlock).Contact;
                // The type is checked here as well, since the menu item's visibility does not
                // depend on it.
                if (contact.Type == ContactType.Regular)
                {
                    Forms.formContact.ShowContactForm(contact, null);
                }
                else if (contact.Type == ContactType.DistributionList)
                {
                    Forms.FormDistributionList.ShowDistributionListForm(contact);
                }
            }
        }

        /// <summary>
        /// Creates a contact from the selected address block; with any other selection it does
        /// nothing.
        /// </summary>
        private void toolStripMenuItemAddContact_Click(object sender, EventArgs e)
        {
            if (selectionManager.SelEnd.TextBlock == selectionManager.SelStart.TextBlock
                && selectionManager.SelStart.TextBlock is MailAddressTextBlock)
            {
                MailAddress mailAddress = ((MailAddressTextBlock)selectionManager.SelStart.TextBlock).Address;
                RenriVel.UI.Contacts.CommonOperations.CreateContactInFolder(this, mailAddress);
            }
        }

        /// <summary>
        /// Copies only the bare address, without the display name, of the single selected contact
        /// or address block.
        /// </summary>
        private void toolStripMenuItemCopyAddress_Click(object sender, EventArgs e)
        {
            if (selectionManager.SelEnd.TextBlock == selectionManager.SelStart.TextBlock)
            {
                MailAddress addr = null;
                if (selectionManager.SelStart.TextBlock is ContactTextBlock)
                    addr = ((ContactTextBlock)selectionManager.SelStart.TextBlock).Email;
                else if (selectionManager.SelStart.TextBlock is MailAddressTextBlock)
                    addr = ((MailAddressTextBlock)selectionManager.SelStart.TextBlock).Address;
                if (addr != null)
                {
                    // Clipboard failures are swallowed, so the click has no effect when the
                    // clipboard cannot be written.
                    try
                    {
                        Clipboard.SetText(addr.Address);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Joins the bare addresses of all selected contact and address blocks with
        /// SeparatorWithSpace; nothing is copied when none has an address.
        /// </summary>
        private void toolStripMenuItemCopyAllAddresses_Click(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            foreach (textbox.TextBlock tb in getSelectedTextBlocks())
            {
                MailAddress addr = null;
                if (tb is ContactTextBlock)
                    addr = ((ContactTextBlock)tb).Email;
                else if (tb is MailAddressTextBlock)
                    addr = ((MailAddressTextBlock)tb).Address;
                if (addr != null)
                {
                    // The separator goes between addresses only, not before the first one.
                    if (sb.Length > 0)
                        sb.Append(SeparatorWithSpace);
                    sb.Append(addr.Address);
                }
            }
            if (sb.Length > 0)
            {
                try
                {
                    Clipboard.SetText(sb.ToString());
                }
                catch { }
            }
        }

        #endregion

        /// <summary>
        /// Read by GetContactDisplayString; changing it does not re-render blocks that already
        /// exist.
        /// </summary>
        EmailInsertStyle emailInsert = EmailInsertStyle.Full;
        [System.ComponentModel.DefaultValue(EmailInsertStyle.Full)]
        public EmailInsertStyle EmailInsert
        {
            get { return emailInsert; }
            set
            {
                emailInsert = value;
            }
        }

        /// <summary>
        /// Text used for a contact when expanding distribution lists. A distribution list,
        /// short-name mode or a contact without a primary email gives the caption. AddressOnly
        /// gives the bare address. An email with a name gives its display string. Otherwise the
        /// result is the caption in quotes followed by the address in angle brackets, such as "X"
        /// &lt;a@b&gt;.
        /// </summary>
        public string GetContactDisplayString(ContactItem contact)
        {
            // Distribution lists always show their caption, whatever the insert style.
            if (contact.Type == ContactType.DistributionList)
                return contact.Caption;
            // Short-name mode takes priority over EmailInsert.
            if (!UseShortNames && contact.PrimaryEmail != null)
            {
                // AddressOnly drops both the email's name and the caption.
                if (EmailInsert == EmailInsertStyle.AddressOnly)
                    return contact.PrimaryEmail.Email.Address;
                else if (!string.IsNullOrEmpty(contact.PrimaryEmail.Email.Name))
                    return contact.PrimaryEmail.Email.ToDisplayString();
                else
                    return string.Format("\"{0}\" <{1}>", contact.Caption, contact.PrimaryEmail.Email.Address);
            }
            else
                return contact.Caption;
        }

        #region Private Methods

        /// <summary>
        /// Binds the reset column's image to IsHistoryItem, with the cross image picked for 16 by
        /// 16 scaled to this control; it is called again on every rescale.
        /// </summary>
        private void setDataGridImages()
        {
            foreach (dg.DataGridColumn col in dataGrid.Columns)
            {
                if (col.Name == "Reset")
                {
                    // The loop stops at the first column named Reset.
                    col.SetBindingImage("IsHistoryItem", UI.MultiResImageResources.CrossGray.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16))));
                    break;
                }
            }
        }

        #endregion
    }
}
