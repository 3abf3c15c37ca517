/*
 * Adapts the generic item list's data grid to show mail conversations, one row per conversation.
 * The constructor subscribes the behaviour to the grid's per-cell events, and each handler fills
 * in the requested font, colour, image, width, tooltip or accessibility text, or draws the cell
 * itself; handlers pick columns by name or by column reference. Fonts are built lazily on first
 * use and the first-line pair is cleared when the grid font changes. Clicks on the Flag and Icon
 * columns query every mail of the clicked conversation and flag, unflag or toggle its read state.
 * GetColumnConfig supplies column layouts for the conversation kinds, and two static helpers
 * combine query conditions and decide descending sorting for outgoing folders.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Forms;
using RenriVel.Common.UI.Themes;
using RenriVel.Printing;
using RenriVel.Resources.UI;
using RenriVel.Storage.Query;
using RenriVel.UI.Categories;
using RenriVel.UI.Forms;
using RenriVel.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Views;
using RenriVel.Accounts;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
    public partial class controlConversations : controlConversationsNonGenericParent, ICategoryGroupEditable
    {
        protected partial class MailItemBehaviour : controlItemListGeneric<ConversationItem, ConversationItemCollection>.ItemBehaviour, IDisposable
        {
            /// <summary>
            /// Timer whose Tick handler is wired in the constructor; its interval follows the
            /// system keyboard repeat speed.
            /// </summary>
            private System.Windows.Forms.Timer selectTimer;
            private controlConversations parentControl;
            /// <summary>
            /// First-line fonts are built together on first request in DataGrid_CellNeedFont and
            /// set back to null when the grid font changes, so the next request rebuilds them from
            /// the new font.
            /// </summary>
            private Font firstLineFont;
            private Font firstLineFontHighlight;
            /// <summary>
            /// Built once, on the first message-count badge drawn, at 90% of the grid font size.
            /// </summary>
            private Font messageCountFont;
            private RenriVel.Mail.MailAddress myAddress;
            private MeasureTextCache measureCache;
            /// <summary>
            /// Handlers compare these column objects by reference, not by name.
            /// </summary>
            private RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn firstTextColumn, timeColumn, secondTextColumn, categoryColumn, messageCountColumn, accountColumn;

            private bool useCompactLayoutForSmallWidth = Program.Settings.GetValue("UseCompactLayoutInMailViewForSmallWidth", true);
            private bool alwaysUseCompactLayout = Program.Settings.GetValue("AlwaysUseCompactLayoutInMailView", true);

            public MailItemBehaviour(controlConversations parentControl)
            {
                this.parentControl = parentControl;

                // Passing the parent's components container adds the timer to it, so it is
                // disposed along with the container's other components.
                selectTimer = new System.Windows.Forms.Timer(parentControl.components);
                selectTimer.Tick += selectTimer_Tick;

                try
                {
                    // KeyboardSpeed runs from 0 to 31, so the interval is 1000 / ((speed + 2) / 2)
                    // ms, truncated: speed 31 gives 1000 / 16.5 = 60 ms, speed 0 gives 1000 ms.
                    selectTimer.Interval = (int) (1000.0m / ((SystemInformation.KeyboardSpeed + 2) * 0.5m));
                }
                catch (NotImplementedException)
                {
                    // Fixed 100 ms fallback used when reading the keyboard speed throws
                    // NotImplementedException.
                    selectTimer.Interval = 100;
                }

                parentControl.DataGrid.FontChanged += DataGrid_FontChanged;
                parentControl.DataGrid.CellNeedFont += DataGrid_CellNeedFont;
                parentControl.DataGrid.CellNeedForegroundColor += DataGrid_CellNeedForegroundColor;
                parentControl.DataGrid.CellNeedImage += DataGrid_CellNeedImage;
                parentControl.DataGrid.HoveredRowChanged += DataGrid_HoveredRowChanged;
                parentControl.DataGrid.CellClicked += DataGrid_CellClicked;
                parentControl.DataGrid.DrawCell += DataGrid_DrawCell;
                parentControl.DataGrid.CellNeedWidth += DataGrid_CellNeedWidth;
                parentControl.DataGrid.CellNeedToolTip += DataGrid_CellNeedToolTip;
                parentControl.DataGrid.NeedAccessibilityItemText += DataGrid_NeedAccessibilityItemText;

                this.measureCache = new MeasureTextCache(Size.Empty, TextFormatFlags.NoPadding, 1000);
            }

            private void DataGrid_NeedAccessibilityItemText(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs e)
            {
                // Rows that are not conversations leave e.Value untouched.
                if (e.BoundObject is not ConversationItem c)
                    return;
                e.Value = c.IsUnread ? Controls_base.UnreadConversation : Controls_base.ReadConversation;
            }

            private void DataGrid_FontChanged(object sender, EventArgs e)
            {
                // The message-count font is not cleared here; only the two first-line fonts are
                // rebuilt on the next CellNeedFont.
                firstLineFont = firstLineFontHighlight = null;
            }

            private void DataGrid_CellNeedToolTip(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridNeedToolTipEventArgs e)
            {
                // Category and Sent/Received tooltips apply only in multi-line mode; the Account
                // tooltip applies in both modes, and any other column keeps the grid's default
                // tooltip action.
                if (parentControl.DataGrid.MultiLine && e.Column.Name == "Category")
                {
                    e.Action = ControlDataGrid.CustomToolTipAction.CustomText;
                    e.Text = CommonOperations.GetCategoryDisplayNames((ConversationItem)e.BoundObject, parentControl.Folder);
                }
                else if (parentControl.DataGrid.MultiLine && e.Column.Name is "Sent" or "Received")
                {
                    e.Action = ControlDataGrid.CustomToolTipAction.FormattedTime;
                }
                else if (e.Column.Name == "Account")
                {
                    // A bound object that is not a conversation gives a null tooltip text.
                    e.Text = e.BoundObject is ConversationItem accountConv ? AccountUtils.GetAccountName(accountConv) : null;
                    e.Action = ControlDataGrid.CustomToolTipAction.CustomText;
                }
            }

            private void DataGrid_CellNeedWidth(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridMasterDetailComboOwnerDrawNeedWidthEventArgs e)
            {
                if (e.Column.Name == "MessageCount")
                {
                    // A conversation with zero or one message gets width 0, which collapses its
                    // badge; the same rule decides in DataGrid_DrawCell whether a badge is drawn.
                    if (((ConversationItem)e.DataObject).MessageCount > 1)
                    {
                        int length = ((ConversationItem)e.DataObject).MessageCount.ToString().Length;
                        // Width grows by 6 units per digit beyond two, before DPI scaling: 7 or 42
                        // messages give 25, 150 gives 31, 1200 gives 37.
                        if (length >= 3)
                        {
                            e.PreferredWidth = ScaleUtils.Scale(parentControl, 25 + (length - 2) * 6);
                        }
                        else
                        {
                            e.PreferredWidth = ScaleUtils.Scale(parentControl, 25);
                        }
                    }
                    else
                    {
                        e.PreferredWidth = 0;
                    }
                }
            }

            private void DataGrid_DrawCell(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DrawDataGridCellEventArgs e)
            {
                if (e.Column.Name == "MessageCount")
                {
                    long messageCount = ((ConversationItem)e.BoundObject).MessageCount;
                    if (messageCount > 1)
                    {
                        // The smoothing mode is saved here and restored after the anti-aliased
                        // badge is drawn, so later cells paint with the original mode.
                        SmoothingMode smoothingMode = e.Graphics.SmoothingMode;
                        // Marked handled before the size check, so a cell too small for a badge
                        // still shows only its filled background and no default text.
                        e.Handled = true;
                        e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);

                        SizeF scale = ScaleUtils.GetScaleFactor(parentControl);
                        if (messageCountFont == null)
                        {
                            messageCountFont = FontCache.CreateFont(parentControl.DataGrid.Font.Name, parentControl.DataGrid.Font.SizeInPoints * 0.9f);
                        }

                        // Badge height is the font height plus 6, capped at the cell height minus
                        // 8 (both scaled). Example at 100% with font height 15 and cell height 30:
                        // min(21, 22) = 21, leaving skipHeight 9.
                        int height = Math.Min(messageCountFont.Height + ScaleUtils.Scale(scale, 6), e.ClientBounds.Height - ScaleUtils.Scale(scale, 8));
                        int skipHeight = e.ClientBounds.Height - height;

                        // The badge is centred vertically by skipHeight / 2 (integer division, 4
                        // in the example above), offset half a pixel up and left, and narrowed by
                        // 4 scaled pixels so it does not touch the next column.
                        var rect = new RectangleF(e.ClientBounds.X + ScaleUtils.Scale(scale, 1) - 0.5f, e.ClientBounds.Y + (skipHeight / 2) - 0.5f, e.ClientBounds.Width - ScaleUtils.Scale(scale, 4), e.ClientBounds.Height - skipHeight);
                        // A very narrow or short cell can make the width or height zero or
                        // negative; then the badge and its text are skipped.
                        if (rect.Width > 0 && rect.Height > 0)
                        {
                            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

                            IColorTheme theme = ThemeManager.Instance.GetActiveTheme(parentControl);

                            using (GraphicsPath path = ExtendedGraphics.GetRoundedRect(rect, 3))
                            {
                                using (Brush b = new SolidBrush(theme.MainFormGridConversationCountBackground))
                                {
                                    e.Graphics.FillPath(b, path);
                                }
                            }

                            // The count text is centred in the whole cell bounds rather than in
                            // the rounded badge rectangle.
                            TextRendererEx.DrawText(e.Graphics, messageCount.ToString(), messageCountFont, e.ClientBounds, theme.MainFormGridConversationCountForeground, TextFormatFlags.HorizontalCenter |
                                TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.NoPadding);

                            e.Graphics.SmoothingMode = smoothingMode;
                        }
                    }
                }
                else if (e.Column.Name == "People" || e.Column.Name == "Senders" || e.Column.Name == "PeopleOutgoing" || e.Column.Name == "Recipients")
                {
                    string name;
                    var conv = (ConversationItem)e.BoundObject;
                    // People and Senders both list senders without a prefix; the outgoing columns
                    // list recipients after the localized "To: " label.
                    if (e.Column.Name == "People" || e.Column.Name == "Senders")
                    {
                        name = FitPeopleToColumn("", conv.Senders, e.ClientBounds.Width, e.Graphics, e.Font);
                    }
                    else
                    {
                        name = FitPeopleToColumn(Resources.UI_base.To + ": ", conv.Recipients, e.ClientBounds.Width, e.Graphics, e.Font);
                    }

                    // Because the cell is marked handled, the background must be filled here
                    // before the text is drawn.
                    e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);

                    const TextFormatFlags flags = TextFormatFlags.VerticalCenter
                                    | TextFormatFlags.SingleLine
                                    | TextFormatFlags.NoPrefix
                                    | TextFormatFlags.EndEllipsis |
                                    // avoid WordBreak, this performs a very costly dichotomy search
                                    TextFormatFlags.NoPadding;
                    TextFormatFlags tflags = flags;
                    // Rows whose top lies at or above the grid's content start keep the current
                    // graphics clip while drawing, so their text stays inside the clipped area.
                    if (e.Bounds.Y <= parentControl.DataGrid.ContentVerticalStart)
                    {
                        tflags |= TextFormatFlags.PreserveGraphicsClipping;
                    }
                    TextRendererEx.DrawText(e.Graphics, name, e.Font, e.ClientBounds, e.TextColor, tflags);
                    e.Handled = true;
                }
            }

            public override ICollectionView<ConversationItem> CreateView(IViewProvider viewProvider, IUIDispatcher dispatcher, CancellationToken cancellationToken, params SortField[] sortFields)
            {
                // The cached own address is recomputed on every view creation: the first address
                // of the folder's bound mail account, or null when the provider is not a folder or
                // has no bound mail account.
                if (viewProvider is Folder f && AccountUtils.GetBindingAccount<RenriVel.Accounts.Mail.MailAccount>(f.Account) is { } mailAcc)
                    this.myAddress = mailAcc.MailAddresses.FirstOrDefault();
                else this.myAddress = null;

                // The parent's view modifiers and the requested sort fields are passed straight to
                // the conversation view.
                return viewProvider.CreateConversationView(dispatcher, cancellationToken, parentControl.ViewModifiers, sortFields);
            }

            private void DataGrid_CellNeedFont(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedFontEventArgs e)
            {
                if (e.BoundObject is ConversationItem conv)
                {
                    // Only the first text column and the time column get a custom font; other
                    // columns keep the grid default.
                    if (ReferenceEquals(e.Column, firstTextColumn))
                    {
                        if (firstLineFont == null)
                        {
                            var font = parentControl.DataGrid.Font;
                            firstLineFont = FontCache.CreateFont(font.Name, font.SizeInPoints * 1.1f, font.Style);
                            // A semibold face of the same family is preferred for unread rows;
                            // when none exists, the 110% font is made bold instead.
                            if (FontCache.SemiboldFontExists(font.Name, out string semiboldFontName))
                            {
                                firstLineFontHighlight = FontCache.CreateFont(semiboldFontName, font.SizeInPoints * 1.1f, font.Style);
                            }
                            else
                            {
                                firstLineFontHighlight = FontCache.CreateFont(firstLineFont, font.Style | FontStyle.Bold);
                            }
                        }

                        // Unread conversations use the highlighted font so they stand out from
                        // read ones.
                        e.Font = conv.IsUnread ? firstLineFontHighlight : firstLineFont;
                    }
                    else if (ReferenceEquals(e.Column, timeColumn))
                    {
                        var font = parentControl.DataGrid.Font;
                        // The time column gets a 90% font on every request, keeping the grid
                        // font's style.
                        e.Font = FontCache.CreateFont(font.Name, font.SizeInPoints * 0.9f, font.Style);
                    }
                }
            }

            private void DataGrid_CellNeedForegroundColor(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedColorEventArgs e)
            {
                if (e.BoundObject is ConversationItem conv)
                {
                    // When the setting is on, a category colour wins over every other colour rule
                    // below, including the snooze colour.
                    if (Program.Settings.GetValue("UseCategoryColorsForLists", false))
                    {
                        // Categories whose name starts with a backslash are skipped; the first
                        // remaining display category gives the colour.
                        var cat = CommonOperations.GetDisplayCategories(conv, null).FirstOrDefault(c => !c.Name.StartsWith(@"\"));
                        if (cat != null)
                        {
                            // The category colour is adjusted against the grid background so text
                            // stays readable.
                            e.Color = PaintUtils.ChangeColorForLowContrast(cat.Color, parentControl.DataGrid.BackColor);
                            return;
                        }
                    }

                    IColorTheme theme = ThemeManager.Instance.GetActiveTheme(parentControl);
                    // A Received cell turns the snooze colour when the conversation is set to show
                    // again after its received date.
                    if (e.Column.Name == "Received" && conv.ShowAfterDate > conv.ReceivedDate)
                    {
                        e.Color = theme.MainFormGridSnoozeFontColor;
                    }
                    else if (parentControl.DataGrid.MultiLine)
                    {
                        if (ReferenceEquals(e.Column, firstTextColumn))
                        {
                            e.Color = theme.MessagesMultilineFirstLineColor;
                        }
                        else if (ReferenceEquals(e.Column, timeColumn))
                        {
                            e.Color = theme.MessagesMultilineTimeColor;
                        }
                        else
                        {
                            e.Color = theme.MessagesMultilineSecondLineColor;
                        }
                    }
                    else
                    {
                        e.Color = theme.MainFormDataGridColors.FontColor;
                    }
                }
            }

            /// <summary>
            /// Both add hooks return null whatever they are given.
            /// </summary>
            public override object OnNeedItemToAdd()
            {
                return null;
            }

            public override object OnAddingNewItem(object itemToAdd)
            {
                return null;
            }

            private void DataGrid_CellNeedImage(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs e)
            {
                // A flagged conversation always shows the flag; an unflagged one shows a grey flag
                // only on the hovered row, as a click hint.
                if (e.Column.Name == "Flag")
                {
                    var conv = e.BoundObject as ConversationItem;
                    if (conv != null)
                    {
                        if (conv.IsFlagged)
                        {
                            e.Value = MultiResImageResources.Flag.GetSuitableImageForSize(ScaleUtils.Scale(parentControl, new Size(16, 16)), false);
                        }
                        else if (e.RowIndex == parentControl.DataGrid.HoveredRow)
                        {
                            IColorTheme theme = ThemeManager.Instance.GetActiveTheme(parentControl);
                            Size s = ScaleUtils.Scale(parentControl, new Size(16, 16));
                            // The grey images use this reference colour; when the theme's hover
                            // colour differs, the image is recoloured from it to the theme colour,
                            // otherwise it is used as is.
                            Color c = Color.FromArgb(0xC7, 0xC7, 0xC7);
                            if (!CommonPaintUtils.ARGBEquals(theme.MessagesHoverFlagUnreadColor, c))
                            {
                                e.Value = MultiResImageResources.FlagGray.GetSuitableImageForSizeRecolored(null, s, c, theme.MessagesHoverFlagUnreadColor);
                            }
                            else
                            {
                                e.Value = MultiResImageResources.FlagGray.GetSuitableImageForSize(s, false);
                            }
                        }
                    }

                }
                else if (e.Column.Name == "Icon")
                {
                    var conv = e.BoundObject as ConversationItem;
                    if (conv != null)
                    {
                        // Unread rows always show the unread mail icon; read rows show the grey
                        // mark only while hovered, mirroring the Flag column.
                        if (conv.IsUnread)
                        {
                            e.Value = RenriVel.UI.Mail.CommonOperations.GetMailIcon(parentControl, MailFlags.Unseen, ScaleUtils.Scale(parentControl, new Size(16, 16)));
                        }
                        else if (e.RowIndex == parentControl.DataGrid.HoveredRow)
                        {
                            IColorTheme theme = ThemeManager.Instance.GetActiveTheme(parentControl);
                            Size s = ScaleUtils.Scale(parentControl, new Size(16, 16));
                            Color c = Color.FromArgb(0xC7, 0xC7, 0xC7);
                            if (!CommonPaintUtils.ARGBEquals(theme.MessagesHoverFlagUnreadColor, c))
                            {
                                e.Value = MultiResImageResources.MarkGray.GetSuitableImageForSizeRecolored(null, s, c, theme.MessagesHoverFlagUnreadColor);
                            }
                            else
                            {
                                e.Value = MultiResImageResources.MarkGray.GetSuitableImageForSize(s, false);
                            }
                        }
                    }
                }
            }

            private void DataGrid_HoveredRowChanged(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridHoveredRowChangedEventArgs e)
            {
                // Both the previous and the new hovered row are repainted, so the hover-only grey
                // images disappear from one and appear on the other.
                parentControl.DataGrid.InvalidateWithCheck(e.OldHoveredRow);
                parentControl.DataGrid.InvalidateWithCheck(e.HoveredRow);
            }

            private void DataGrid_CellClicked(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs e)
            {
                var conv = e.BoundObject as ConversationItem;
                // Only left clicks on a real column of a conversation row act; any other click is
                // ignored here.
                if (e.Column != null && e.MouseButtons == MouseButtons.Left && conv != null)
                {
                    if (e.Column.Name == "Flag")
                    {
                        bool wantFlag = !conv.IsFlagged;
                        // Every mail item with this conversation id is gathered through a filtered
                        // folder built from the conversation's folder.
                        MailItemCollection items = conv.Folder.CreateFilteredFolder(new QueryDefinition(new ConversationIdQuery(conv.ConversationId)), false).MailItems;
                        // The newest mail by received date; null when the query finds no items, in
                        // which case flagging does nothing.
                        MailItem last = items.OrderByDescending(m => m.ReceivedDate).FirstOrDefault();
                        if (wantFlag)
                        {
                            // Flagging marks only the newest message, while unflagging clears the
                            // whole conversation.
                            if (last != null)
                            {
                                last.Flagged = true;
                            }
                        }
                        else
                        {
                            // Items are grouped by their own folder and each folder's collection
                            // unflags its group. Example: two messages in one folder and one in
                            // another give two UnFlag calls, with two and one items.
                            items.GroupBy(m => m.Folder).ToList().ForEach(g => g.Key.MailItems.UnFlag(g));
                        }

                    }
                    else if (e.Column.Name == "Icon")
                    {
                        MailItemCollection items = conv.Folder.CreateFilteredFolder(new QueryDefinition(new ConversationIdQuery(conv.ConversationId)), false).MailItems;
                        // Automatic mark-as-read on the detail view is turned off first, so it
                        // does not override this explicit toggle for the shown message.
                        if (parentControl.BoundMessageDetail != null)
                        {
                            parentControl.BoundMessageDetail.AllowAutoMarkAsRead = false;
                        }
                        // The whole conversation is toggled as one: any unread state marks all its
                        // items read, otherwise all are marked unread.
                        if (conv.IsUnread)
                        {
                            parentControl.MarkAsRead(items);
                        }
                        else
                        {
                            parentControl.MarkAsUnread(items);
                        }
                    }
                }
            }

            public override ColumnConfig GetColumnConfig(ColumnConfigKind kind, bool multiline, bool all)
            {
                // Only the four conversation kinds get a layout; any other kind returns null.
                if (kind is ColumnConfigKind.Conversations or ColumnConfigKind.ConversationsOutgoing or ColumnConfigKind.ConversationsWithAccount or ColumnConfigKind.ConversationsOutgoingWithAccount)
                {
                    var columns = new List<ColumnItem>();
                    ColumnItem incomingDate = null, outgoingDate = null;
                    columns.Add(new ColumnItem("Flag", 24));
                    columns.Add(new ColumnItem("Icon", 24));
                    if (kind is ColumnConfigKind.Conversations or ColumnConfigKind.ConversationsWithAccount)
                    {
                        columns.Add(new ColumnItem("Senders", 150));
                    }
                    else
                    {
                        columns.Add(new ColumnItem("Recipients", 150));
                    }

                    columns.Add(new ColumnItem("Subject", 260));

                    // The non-short-circuit | gives the same result here; when all is set, both
                    // date columns and Delivered are included whatever the kind.
                    if ((kind is ColumnConfigKind.Conversations or ColumnConfigKind.ConversationsWithAccount) | all)
                    {
                        incomingDate = new ColumnItem("Received", 120);
                        columns.Add(incomingDate);
                        if (all)
                        {
                            columns.Add(new ColumnItem("Delivered", 120));
                        }
                    }

                    // Example: ConversationsOutgoing without all yields Flag, Icon, Recipients,
                    // Subject, Sent, Category, Attachment, Encrypted, Signed, MessageCount.
                    if ((kind is ColumnConfigKind.ConversationsOutgoing or ColumnConfigKind.ConversationsOutgoingWithAccount) | all)
                    {
                        outgoingDate = new ColumnItem("Sent", 120);
                        columns.Add(outgoingDate);
                    }

                    columns.Add(new ColumnItem("Category", 90));
                    columns.Add(new ColumnItem("Attachment", 24));
                    columns.Add(new ColumnItem("Encrypted", 24));
                    columns.Add(new ColumnItem("Signed", 24));

                    // Snoozed exists only for incoming kinds unless all is set.
                    if ((kind is ColumnConfigKind.Conversations or ColumnConfigKind.ConversationsWithAccount) | all)
                    {
                        columns.Add(new ColumnItem("Snoozed", 24));
                    }
                    columns.Add(new ColumnItem("MessageCount", 40));
                    if (kind is ColumnConfigKind.ConversationsWithAccount or ColumnConfigKind.ConversationsOutgoingWithAccount)
                    {
                        // The AccountName text column is added only for the full single-line list;
                        // the Account column is added for every with-account kind.
                        if (all && !multiline)
                        {
                            columns.Add(new ColumnItem("AccountName", 120));
                        }
                        columns.Add(new ColumnItem("Account", 24));
                    }
                    // Incoming kinds sort by Received and outgoing kinds by Sent; each date column
                    // is always created in its branch for its own kinds, so the chosen one is
                    // never null.
                    string defaultColumn = kind is ColumnConfigKind.Conversations or ColumnConfigKind.ConversationsWithAccount ? incomingDate.Name : outgoingDate.Name;
                    // Both sort slots use the default column, with SortOrder values left at their
                    // defaults.
                    return new ColumnConfig(kind, columns.ToArray(), new[] {defaultColumn, defaultColumn}, new SortOrder[2], multiline);
                }

                return null;
            }
        }

        private static QueryCondition ApplyAdditionalCondition(QueryCondition baseQuery, ref AdditionalConditionScope scope)
        {
            // Without an additional condition the base query is returned unchanged; otherwise both
            // must match.
            return scope.additionalCondition == null ? baseQuery : BooleanQuery.MatchAll(new[] { baseQuery, scope.additionalCondition });
        }

        internal static bool IsSortedDesc(Folder f)
        {
            // True only for folders whose type includes the OutgoingMessages bit and whose
            // QueryTextAndFolders is null.
            return (f.Type & FolderType.OutgoingMessages) != 0 && f.QueryTextAndFolders == null;
        }
    }
}
