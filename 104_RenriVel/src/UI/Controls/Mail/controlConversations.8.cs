/*
 * Builds the per-message side of a conversation list, where each conversation row can be expanded
 * into the individual mail items it contains. MapColumnToSubItemColumn creates a sub-item grid
 * column for a conversation-level column, matched by column name and bound to MailItem members
 * where a binding is set. NeedSubItemsDataSource runs a conversation-id query, optionally narrowed
 * to the current folder or its category, when a row with more than one message is expanded, and
 * orders the result to match the conversation sort where it can. Search-term highlighting and
 * theme changes are also handled here, using the owning list's highlight query and grid columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Query;
using ConversationSort = RenriVel.Storage.Mail.Query.ConversationSort;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Query;
using RenriVel.UI.Categories;
using RenriVel.Indexer;
using RenriVel.Import.Mbox;

namespace RenriVel.UI.Controls.Mail
{
    public partial class controlConversations : controlConversationsNonGenericParent,
        RenriVel.UI.Categories.ICategoryGroupEditable, RenriVel.UI.Controls.IControlWithPopup
    {

        protected partial class ConversationItemBehaviour : RenriVel.UI.Controls.MessageItemBehaviour<ConversationItem,MailItem>, IDisposable
        {
            /// <summary>
            /// Maps a conversation-level column to the column used for the expanded message rows,
            /// choosing the case by the column's Name only; header text, width and other properties
            /// of the incoming column are ignored except in the fallback case.
            /// </summary>
            private DataGridColumn MapColumnToSubItemColumn(DataGridColumn column)
            {
                // Each case builds a fresh DataGridColumn, so sub-item columns share no state with
                // the conversation column they mirror.
                switch (column.Name)
                {
                    case MessageItemBehaviour<ConversationItem, MailItem>.FolderColumnName:
                        // The folder column is built by a shared helper so its settings live in
                        // one place.
                        return CreateSubItemFolderColumn();

                    case MessageItemBehaviour<ConversationItem, MailItem>.RsvpColumnName:
                        // Narrow non-selectable column with custom binding; no member binding is
                        // set here.
                        return new DataGridColumn(column.Name, RenriVel.Resources.UI.Controls_base.rsvp, 24) { AllowSelection = false, UseCustomBinding = true };

                    case MessageItemBehaviour<ConversationItem, MailItem>.AvatarColumnName:
                        // Fixed 30-pixel centered image-and-text column; no binding is attached in
                        // this case.
                        return new DataGridColumn(column.Name, RenriVel.Resources.UI_base.Avatar, 30)
                                   {
                                       DisplayMode = DataGridColumn.DisplayModeType.ImageAndText,
                                       HorizontalAlign = HorizontalAlignment.Center,
                                       ContentHorizontalAlign = HorizontalAlignment.Center,
                                       ContentVerticalAlign = VerticalAlignment.Center,
                                       UseFixedWidth = true,
                                       AllowSelection = false
                                   };

                    case MessageItemBehaviour<ConversationItem, MailItem>.AttachmentColumnName:
                        // Icon-style columns such as this one are fixed width, centered on both
                        // axes and not selectable, and receive their images from SetColumnImages.
                        var attachmentCol = new DataGridColumn(column.Name, RenriVel.Resources.UI_base.Attachment, 24)
                                                {
                                                    DisplayMode = DataGridColumn.DisplayModeType.ImageAndText,
                                                    HorizontalAlign = HorizontalAlignment.Center,
                                                    ContentHorizontalAlign = HorizontalAlignment.Center,
                                                    ContentVerticalAlign = VerticalAlignment.Center,
                                                    AllowSelection = false,
                                                    UseFixedWidth = true
                                                };
                        // Images must be attached before the column is returned, since the caller
                        // gets no other chance to set them here.
                        SetColumnImages(attachmentCol);
                        return attachmentCol;

                    // Both people-style columns share one plain text column with letter lookup
                    // turned off.
                    case PeopleColumnName:
                    case SendersColumnName:
                        return new DataGridColumn(column.Name, RenriVel.Resources.UI_base.From, 150)
                        {
                            UseLetterLookup = false
                        };

                    // Same header resource and settings as the sender-side case above, so these
                    // rows show the same column text.
                    case RecipientsColumnName:
                    case PeopleOutgoingColumnName:
                        return new DataGridColumn(column.Name, RenriVel.Resources.UI_base.From, 150)
                        {
                            UseLetterLookup = false
                        };
                    case MessageItemBehaviour<ConversationItem, MailItem>.FlagColumnName:
                        // Unlike most icon columns, the flag column also binds its image to a
                        // MailItem member.
                        DataGridColumn flagged = new DataGridColumn(column.Name, RenriVel.Resources.UI_base.Flag, 24)
                        {
                            DisplayMode = DataGridColumn.DisplayModeType.ImageAndText,
                            HorizontalAlign = HorizontalAlignment.Center,
                            ContentHorizontalAlign = HorizontalAlignment.Center,
                            ContentVerticalAlign = VerticalAlignment.Center,
                            AllowSelection = false,
                            UseFixedWidth = true
                        };
                        // The image binding reads MailItem.Flagged for each message row.
                        flagged.SetBindingImage<MailItem>(item => item.Flagged);
                        SetColumnImages(flagged);
                        return flagged;

                    case PinColumnName:
                        // Pin column gets images but no member binding in this method.
                        var pinned = new DataGridColumn(column.Name, RenriVel.Resources.UI_base.Pin, 24)
                        {
                            DisplayMode = DataGridColumn.DisplayModeType.ImageAndText,
                            HorizontalAlign = HorizontalAlignment.Center,
                            ContentHorizontalAlign = HorizontalAlignment.Center,
                            ContentVerticalAlign = VerticalAlignment.Center,
                            AllowSelection = false,
                            UseFixedWidth = true
                        };
                        SetColumnImages(pinned);
                        return pinned;

                    case SnoozedColumnName:
                        // Snoozed also disables letter lookup, unlike the other icon columns.
                        var snoozed = new DataGridColumn(column.Name, RenriVel.Resources.UI_base.Snoozed, 24)
                        {
                            DisplayMode = DataGridColumn.DisplayModeType.ImageAndText,
                            HorizontalAlign = HorizontalAlignment.Center,
                            ContentHorizontalAlign = HorizontalAlignment.Center,
                            ContentVerticalAlign = VerticalAlignment.Center,
                            AllowSelection = false,
                            UseFixedWidth = true,
                            UseLetterLookup = false
                        };
                        SetColumnImages(snoozed);
                        return snoozed;

                    case ReceivedColumnName:
                        // Uses the standard .NET "g" short date and time format when complete
                        // dates are on, otherwise the grid's own "[smart2]" format token; content
                        // is right-aligned.
                        DataGridColumn received = new DataGridColumn(column.Name, RenriVel.Resources.UI_base.Received, 120)
                        {
                            UseLetterLookup = false,
                            DateTimeFormat = RenriVel.Program.Settings.ShowCompleteDate ? "g" : "[smart2]",
                            ContentHorizontalAlign = HorizontalAlignment.Right
                        };
                        // The Received column shows MailItem.ShowAfterDate, not ReceivedDate.
                        received.SetBinding<MailItem>(item => item.ShowAfterDate, null);
                        return received;

                    case MessageItemBehaviour<ConversationItem, MailItem>.IconColumnName:
                        // Read-status column; UseCustomBinding is set together with an image
                        // binding below.
                        var col = new DataGridColumn(column.Name, RenriVel.Resources.UI.Controls_base.ReadStatus, 24)
                        {
                            DisplayMode = DataGridColumn.DisplayModeType.ImageAndText,
                            HorizontalAlign = HorizontalAlignment.Center,
                            ContentHorizontalAlign = HorizontalAlignment.Center,
                            ContentVerticalAlign = VerticalAlignment.Center,
                            AllowSelection = false,
                            UseFixedWidth = true,
                            UseCustomBinding = true
                        };
                        // The status image is chosen from MailItem.ActionFlags.
                        col.SetBindingImage<MailItem>(item => item.ActionFlags);
                        return col;

                    case DeliveredColumnName:
                        // Same date format choice as Received, but left at default alignment.
                        var delivered = new DataGridColumn(column.Name, RenriVel.Resources.UI_base.Delivered, 120)
                        {
                            UseLetterLookup = false,
                            DateTimeFormat = RenriVel.Program.Settings.ShowCompleteDate ? "g" : "[smart2]"
                        };
                        // Delivered is the column that shows MailItem.ReceivedDate.
                        delivered.SetBinding<MailItem>(item => item.ReceivedDate, null);
                        return delivered;

                    case SentColumnName:
                        // Sent uses the same date format switch and sets no member binding here.
                        return new DataGridColumn(column.Name, RenriVel.Resources.UI_base.Sent, 120)
                        {
                            DateTimeFormat = RenriVel.Program.Settings.ShowCompleteDate ? "g" : "[smart2]",
                            UseLetterLookup = false
                        };

                    case CATEGORY_COLUMN_NAME:
                        // The tag column is editable on click through a custom edit control, with
                        // 2-pixel horizontal and 1-pixel vertical cell spacing.
                        return new DataGridColumn(column.Name, RenriVel.Resources.UI_base.Tag, 60)
                        {
                            EditMode = EditModeType.Editable,
                            EditStyle = EditStyleType.OnClick,
                            UseCustomEditControl = true,
                            CellSpacing = new Padding(2, 1, 2, 1),
                            UseLetterLookup = false,
                            UseCustomBinding = true
                        };

                    case EncryptedColumnName:
                        // Encrypted, signed and tracking columns also mark themselves with
                        // IsSubItemColumn.
                        var encryp = new DataGridColumn(column.Name, RenriVel.Resources.UI.Controls_base.Encrypted2, 24)
                        {
                            DisplayMode = DataGridColumn.DisplayModeType.ImageAndText,
                            HorizontalAlign = HorizontalAlignment.Center,
                            ContentHorizontalAlign = HorizontalAlignment.Center,
                            ContentVerticalAlign = VerticalAlignment.Center,
                            AllowSelection = false,
                            UseFixedWidth = true,
                            IsSubItemColumn = true
                        };
                        SetColumnImages(encryp);
                        return encryp;

                    case SignedColumnName:
                        var sign = new DataGridColumn(column.Name, RenriVel.Resources.UI.Controls_base.Signed, 24)
                        {
                            DisplayMode = DataGridColumn.DisplayModeType.ImageAndText,
                            HorizontalAlign = HorizontalAlignment.Center,
                            ContentHorizontalAlign = HorizontalAlignment.Center,
                            ContentVerticalAlign = VerticalAlignment.Center,
                            AllowSelection = false,
                            UseFixedWidth = true,
                            IsSubItemColumn = true
                        };
                        SetColumnImages(sign);
                        return sign;

                    case MessageItemBehaviour<ConversationItem, MailItem>.PreviewColumnName:
                        // The preview column keeps letter lookup on, may contain emoji, and groups
                        // by universal-date intervals.
                        DataGridColumn prev = new DataGridColumn(column.Name, RenriVel.Resources.UI_base.Preview, 150)
                        {
                            UseLetterLookup = true,
                            GroupIntervalsGenerator = DataGridGroup.GetGroupIntervalsForUniversalDate,
                            GroupTextType = DataGridGroupTextType.Intervals, MayContainEmoji = true

                        };
                        // Rows show MailItem.Preview text.
                        prev.SetBinding<MailItem>(item => item.Preview, null);
                        return prev;

                    case MessageItemBehaviour<ConversationItem, MailItem>.TrackingPixelColumnName:
                        // Tracking-pixel indicator column, built like the encrypted and signed
                        // columns.
                        var tracking = new DataGridColumn(column.Name, RenriVel.Resources.UI.Controls_base.TrackingPixel, 24)
                        {
                            DisplayMode = DataGridColumn.DisplayModeType.ImageAndText,
                            HorizontalAlign = HorizontalAlignment.Center,
                            ContentHorizontalAlign = HorizontalAlignment.Center,
                            ContentVerticalAlign = VerticalAlignment.Center,
                            AllowSelection = false,
                            UseFixedWidth = true,
                            IsSubItemColumn = true
                        };
                        SetColumnImages(tracking);
                        return tracking;

                    case MessageItemBehaviour<ConversationItem, MailItem>.SubjectColumnName:
                        // Widest default column at 260 pixels, with letter lookup enabled.
                        var subject = new DataGridColumn(column.Name, RenriVel.Resources.UI_base.Subject, 260)
                        {
                            UseLetterLookup = true
                        };
                        // Binds to the nested Envelope.Subject of each message.
                        subject.SetBinding<MailItem>(item => item.Envelope.Subject, null);
                        return subject;

                    case MessageItemBehaviour<ConversationItem, MailItem>.NoteColumnName:
                        // Notes indicator column with images and no member binding.
                        var note = new DataGridColumn(column.Name, RenriVel.Resources.UI.Forms.Notes, 24)
                        {
                            DisplayMode = DataGridColumn.DisplayModeType.ImageAndText,
                            HorizontalAlign = HorizontalAlignment.Center,
                            ContentHorizontalAlign = HorizontalAlignment.Center,
                            ContentVerticalAlign = VerticalAlignment.Center,
                            AllowSelection = false,
                            UseFixedWidth = true
                        };
                        SetColumnImages(note);
                        return note;

                    case MessageItemBehaviour<ConversationItem, MailItem>.ClassificationColumnName:
                        // Sets custom binding and also binds to MailItem.Classification.
                        var classification = new DataGridColumn(column.Name, RenriVel.Resources.UI_base.Classification, 60)
                        {
                            UseLetterLookup = false,
                            UseCustomBinding = true
                        };
                        classification.SetBinding<MailItem>(item=> item.Classification, null);
                        return classification;

                    case MessageItemBehaviour<ConversationItem, MailItem>.SyncStateColumnName:
                        // Sync-state indicator column, images only.
                        var sync = new DataGridColumn(column.Name, RenriVel.Resources.UI.Mail.SyncState_Column, 24)
                        {
                            DisplayMode = DataGridColumn.DisplayModeType.ImageAndText,
                            HorizontalAlign = HorizontalAlignment.Center,
                            ContentHorizontalAlign = HorizontalAlignment.Center,
                            ContentVerticalAlign = VerticalAlignment.Center,
                            AllowSelection = false,
                            UseFixedWidth = true
                        };
                        SetColumnImages(sync);
                        return sync;

                    default:
                        // Any unmatched name yields a placeholder with width -1, named
                        // "subitemDummy_" plus the column name and titled "dummy_" plus the column
                        // text; for a column "Size" titled "Size" this gives "subitemDummy_Size"
                        // and "dummy_Size".
                        return new DataGridColumn($"subitemDummy_{column.Name}", $"dummy_{column.Text}", -1);
                }
            }

            /// <summary>
            /// Folder column for message rows: custom binding, group text taken from ToString,
            /// flagged as a sub-item column.
            /// </summary>
            private DataGridColumn CreateSubItemFolderColumn()
            {
                return new DataGridColumn(MessageItemBehaviour<ConversationItem, MailItem>.FolderColumnName, RenriVel.Resources.UI_base.Folder, 150)
                {
                    UseCustomBinding = true,
                    GroupTextType = DataGridGroupTextType.FromToString,
                    IsSubItemColumn = true
                };
            }

            /// <summary>
            /// The property is named as a plain string, so the compiler does not check it against
            /// MailItem's members.
            /// </summary>
            public override string GetSubItemFontSelectionBindingProperty()
            {
                return "IsUnread";
            }

            /// <summary>
            /// Loads the messages shown under an expanded conversation row, returning a new list on
            /// each call.
            /// </summary>
            public override IList<MailItem> NeedSubItemsDataSource(ConversationItem boundObject)
            {
                // Conversations that cannot expand get an empty list rather than null.
                if (!CanExpandSubItems(boundObject))
                {
                    return new List<MailItem>();
                }

                // CurrentSortField may be null, and so may its Fields; both fall through to the
                // default order below.
                var columnSort = conversationsControl.CurrentSortField;
                // Only the first sort field is checked: sorting by "date" keeps that sort for the
                // messages, while sorting by e.g. "from", or having no sort, orders messages by
                // ShowAfterDate instead.
                var order = new[] { "subject", "showAfterDate", "receivedDate", "date" }.Contains(columnSort?.Fields?.FirstOrDefault() ?? string.Empty)
                    ? new OrderModifier(columnSort)
                    : new OrderModifier(ConversationSort.ShowAfterDate);
                
                // Base condition: all messages sharing the conversation id, in any folder.
                var condition = (QueryCondition)new ConversationIdQuery(boundObject.ConversationId);
                
                // With the setting on, messages from every folder stay in the result and the steps
                // below are skipped.
                if (!RenriVel.Program.Settings.ConversationsShowMessagesFromOtherFolders)
                {
                    // if original folder is not a folder with search criteria, filter messages only to this folder
                    if (parentItemList.Folder is Folder {QueryTextAndFolders: null} folder)
                    {
                        QueryCondition folderCondition;
                        // A folder tied to a category filters by that category name; otherwise it
                        // filters by the folder's Oid.
                        if (folder.AssociatedCategoryName == null)
                        {
                            folderCondition = new FolderIdQuery(folder.Oid);
                        }
                        else
                        {
                            folderCondition = new CategoryNameQuery(folder.AssociatedCategoryName);
                        }
                        // Both conditions must match, so only messages of this conversation that
                        // are also in this folder or category remain.
                        condition = BooleanQuery.MatchAll(condition, folderCondition);
                    }
                }
                
                    
                // When the list's folder is not a Folder with QueryTextAndFolders null, only the
                // conversation condition is applied here.
                return boundObject.Folder.CreateFilteredFolder(condition, false).MailItems.OrderBy(order).ToList();
            }

            /// <summary>
            /// Expandable only with at least two messages: MessageCount 2 expands, MessageCount 1
            /// does not.
            /// </summary>
            public override bool CanExpandSubItems(ConversationItem boundObject)
            {
                return boundObject.MessageCount > 1;
            }

            /// <summary>
            /// Picks words to highlight in a column from the list's current highlight query.
            /// </summary>
            protected override void DataGrid_ColumnNeedHighlightWord(object sender, DataGridColumnNeedHighlightWordEventArgs e)
            {
                // Without a highlight query, e.HighlightWords is left as it was.
                var query = parentItemList.HighlightQuery;
                if (query == null)
                {
                    return;
                }

                // Subject cells highlight values taken from subject conditions of the search
                // query.
                if (e.Column.Name == MessageItemBehaviour<ConversationItem, MailItem>.SubjectColumnName)
                {
                    e.HighlightWords = this.GetValueFromSearchQuery<SubjectQuery>();
                }
                else if (e.Column.Name == PeopleColumnName || e.Column.Name == PeopleOutgoingColumnName || e.Column.Name == SendersColumnName || e.Column.Name == RecipientsColumnName)
                {
                    // A single fuzzy address query highlights its display name or address
                    // directly.
                    if (query is FuzzyMailAddressQuery fuzzy)
                    {
                        e.HighlightWords = new[] { fuzzy.DisplayNameOrAddress };
                    }
                    else if (query is BooleanQuery booleanQuery)
                    {
                        // For a boolean query, every fuzzy address term inside it is collected; a
                        // null result leaves HighlightWords null. Other query types set nothing
                        // for these people columns and do not reach the base handler.
                        var fuzzyValues = booleanQuery.GetValueFromSearchConditionQuery<FuzzyMailAddressQuery>();
                        e.HighlightWords = fuzzyValues?.Select(p => p.DisplayNameOrAddress);
                    }
                }
                else
                {
                    // All remaining columns use the base class highlighting.
                    base.DataGrid_ColumnNeedHighlightWord(sender, e);
                }
            }

            /// <summary>
            /// Refreshes theme-dependent images after a theme switch.
            /// </summary>
            public override void OnThemeChanged()
            {
                // Both cached arrow bitmaps are cleared, so the old theme's arrows are not kept in
                // these fields.
                this.bitmapArrowDown = null;
                this.bitmapArrowRight = null;
                // Images are reapplied to every column of the parent grid, not only to those built
                // in this file.
                foreach (DataGridColumn column in parentItemList.DataGrid.Columns)
                {
                    SetColumnImages(column);
                }
            }
        }
    }
}
