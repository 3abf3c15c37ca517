/*
 * Custom painting and text coloring for conversation-list grid cells, where a row is either a
 * conversation (ConversationItem) or one of its expanded messages (MailItem). DataGrid_DrawCell
 * lets the base class draw first, then takes over specific cells and sets e.Handled when it paints
 * them. Those cells are the message-count badge column, the sender and recipient columns, the
 * single-line subject cell, and the multi-line folder cell. The single-line subject cell also
 * hosts icons, the count badge, a folder name and categories when their own columns are hidden.
 * DrawMessageCount paints the rounded count badge with an expand arrow for both the count column
 * and the subject cell. CreateView fills the per-account address map that GetMyAddresses reads
 * when the people columns are drawn, and DataGrid_CellNeedForegroundColor picks text colors by
 * unread state, category, snooze and multi-line position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Resources;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Filter;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.UI.Categories;
using RenriVel.UI.Forms;
using System.Drawing.Drawing2D;
using RenriVel.QuickActions;
using RenriVel.Utils.Text;
using RenriVel.Accounts.Mail;
using RenriVel.Utils;
using RenriVel.Common.UI.ImageList;
using System.Windows.Forms;
using System.Text.Json;
using RenriVel.ErrorReporter;
using System.ComponentModel;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Controls.Mail
{
  public partial class controlConversations : controlConversationsNonGenericParent, ICategoryGroupEditable, IControlWithPopup
  {
    protected partial class ConversationItemBehaviour : MessageItemBehaviour<ConversationItem, MailItem>, IDisposable
    {
      /// <summary>
      /// Each branch that paints a cell fills it with e.BackBrush first, because it draws over
      /// whatever the base class has already put there.
      /// </summary>
      public override void DataGrid_DrawCell(object? sender, DrawDataGridCellEventArgs e)
      {
        // The base drawing runs before the null-column check, so cells without a column still get
        // the default painting.
        base.DataGrid_DrawCell(sender, e);
        if (e.Column == null) return;

        // Each cast gives null when the row is not of that type, and the branches below test these
        // results to tell conversation rows from message rows.
        var conversation = e.BoundObject as ConversationItem;
        var mailMessage = e.BoundObject as MailItem;
        var mailInfo = e.BoundObject as IMailMessageItem;

        if (conversation != null && e.Column.Name == MessageCountColumnName)
        {
          var messageCount = conversation.MessageCount;
          // A conversation with a single message gets no badge and falls through, leaving the cell
          // as the base drawing left it.
          if (messageCount > 1)
          {
            var paintRect = e.ClientBounds;

            e.Handled = true;
            e.Graphics.FillRectangle(e.BackBrush, paintRect);
            DrawMessageCount(e.Column, e.Graphics, paintRect, e.RowIndex, messageCount);
            return;
          }
        }
        else if (conversation != null && (e.Column.Name == PeopleColumnName || e.Column.Name == SendersColumnName || e.Column.Name == PeopleOutgoingColumnName || e.Column.Name == RecipientsColumnName))
        {
          string text;
          // People and Senders list the conversation's senders with no prefix, while the
          // outgoing-people and Recipients columns list recipients after a "To: " prefix. Both are
          // fitted to the cell width and are given the account's own addresses.
          if (e.Column.Name == PeopleColumnName || e.Column.Name == SendersColumnName)
            text = FitPeopleToColumn(string.Empty, conversation.Senders, GetMyAddresses(conversation), e.ClientBounds.Width, e.Graphics, e.Font);
          else
            text = FitPeopleToColumn(UI_base.To + ": ", conversation.Recipients, GetMyAddresses(conversation), e.ClientBounds.Width, e.Graphics, e.Font);

          e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);
          // In multi-line mode the column's own content position supplies the alignment, and
          // otherwise the text is vertically centered. Every case adds single-line, no-prefix and
          // end-ellipsis.
          TextFormatFlags flags = (parentItemList.DataGrid.MultiLine && e.Column.MultiLineContentPosition != null
                                    ? e.Column.MultiLineContentPosition.TextFlags
                                    : TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding) |
                                  TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis;
          // For rows whose top lies at or above the grid's content start, the existing clip region
          // is kept so that the text does not paint outside it.
          if (e.Bounds.Y <= parentItemList.DataGrid.ContentVerticalStart)
            flags |= TextFormatFlags.PreserveGraphicsClipping;

          // Search-highlighted words take the highlighting renderer, and other text is drawn
          // plainly.
          if (e.HighlightWords != null)
            TextRendererEx.DrawTextWithHighlightAndOffset(e.Graphics, text, e.HighlightWords, 0,
                                                      e.Font, e.ClientBounds, e.TextColor,
                                                      Color.Transparent, e.HighlightColor, flags);
          else
            TextRendererEx.DrawText(e.Graphics, text, e.Font, e.ClientBounds, e.TextColor, flags);

          e.Handled = true;
          return;
        }
        else if (e.Column.Name == SubjectColumnName && !parentItemList.DataGrid.MultiLine)
        {
          // In single-line mode the subject cell also shows the indicators whose own columns are
          // hidden. Right-side items (icons, badge, folder) add their widths to length, and inline
          // categories on the left add to categoriesWidth.
          e.Handled = true;
          e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);

          var categoriesWidth = 0;
          int length = 0;

          bool showCategories = false,
               showAttachment = false,
               showEncrypted = false,
               showSigned = false,
               showSnoozed = false,
               showMessageCount = false,
               showTrackingPixel = false,
               showNotes = false,
               showSyncState = false,
               showPreview = false,
               showFolder = false;
          // Scanning the visible columns decides which indicators already have a column. An
          // indicator is drawn inline only when its column is absent.
          foreach (var col in parentItemList.DataGrid.Columns)
          {
            if (col.Name == CATEGORY_COLUMN_NAME)
              showCategories = true;
            else if (col.Name == AttachmentColumnName)
              showAttachment = true;
            else if (col.Name == EncryptedColumnName)
              showEncrypted = true;
            else if (col.Name == SignedColumnName)
              showSigned = true;
            else if (col.Name == SnoozedColumnName)
              showSnoozed = true;
            else if (col.Name == MessageCountColumnName)
              showMessageCount = true;
            else if (col.Name == TrackingPixelColumnName)
              showTrackingPixel = true;
            else if (col.Name == NoteColumnName)
              showNotes = true;
            else if (col.Name == SyncStateColumnName)
              showSyncState = true;
            else if (col.Name == FolderColumnName)
              showFolder = true;
            else if (col.Name == PreviewColumnName)
              showPreview = true;
          }

          var theme = ThemeManager.Instance.GetActiveTheme(parentItemList);
          List<Image>? iconsToDraw = null;

          // Each indicator checks the conversation-level flag or the message-level flag, whichever
          // object exists, and reserves one scaled 16-pixel icon width.
          if (!showAttachment && ((conversation?.HasAttachments ?? false) || (mailMessage?.HasAttachments ?? false)))
          {
            length += scaled16.Width;
            iconsToDraw ??= new List<Image>();
            iconsToDraw.Add(MultiResImageResources.Attachment.GetSuitableImageForSizeRecolored(null, scaled16, Color.Black, theme.MainFormGridImageTintColor).EnsureNotNull());
          }
          if (!showEncrypted && ((conversation?.HasEncryptedMessages ?? false) || (mailMessage?.IsEncrypted ?? false)))
          {
            length += scaled16.Width;
            iconsToDraw ??= new List<Image>();
            iconsToDraw.Add(MultiResImageResources.Encrypt.GetSuitableImageForSizeRecolored(null, scaled16, Color.Black, theme.MainFormGridImageTintColor).EnsureNotNull());
          }
          if (!showSigned && ((conversation?.HasSignedMessages ?? false) || (mailMessage?.IsSigned ?? false)))
          {
            length += scaled16.Width;
            iconsToDraw ??= new List<Image>();
            iconsToDraw.Add(MultiResImageResources.Sign.GetSuitableImageForSizeRecolored(null, scaled16, Color.Black, theme.MainFormGridImageTintColor).EnsureNotNull());
          }
          if (!showSnoozed && ((conversation?.EverSnoozed ?? false) || (mailMessage?.EverSnoozed ?? false)))
          {
            length += scaled16.Width;
            iconsToDraw ??= new List<Image>();
            iconsToDraw.Add(MultiResImageResources.Snooze.GetSuitableImageForSizeRecolored(null, scaled16, Color.Black, theme.MainFormGridImageTintColor).EnsureNotNull());
          }
          if (!showTrackingPixel && ((conversation?.HasTrackingPixel ?? false) || (mailMessage?.HasTrackingPixel ?? false)))
          {
            length += scaled16.Width;
            iconsToDraw ??= new List<Image>();
            iconsToDraw.Add(MultiResImageResources.TrackingPixel.GetSuitableImageForSizeRecolored(null, scaled16, Color.Black, theme.MainFormGridImageTintColor).EnsureNotNull());
          }
          if (!showNotes && ((conversation?.HasNotes ?? false) || (mailMessage?.HasNotes ?? false)))
          {
            length += scaled16.Width;
            iconsToDraw ??= new List<Image>();
            iconsToDraw.Add(MultiResImageResources.Note.GetSuitableImageForSizeRecolored(null, scaled16, Color.Black, theme.MainFormGridImageTintColor).EnsureNotNull());
          }
          // Any sync state ordered after Synchronized shows an icon: Moved uses the move icon and
          // every other such state uses the uploading icon.
          if (!showSyncState && mailInfo != null && mailInfo.SyncState > MailSyncState.Synchronized)
          {
            length += scaled16.Width;
            iconsToDraw ??= new List<Image>();
            iconsToDraw.Add((mailInfo.SyncState == MailSyncState.Moved
                             ? MultiResImageResources.MoveMail
                             : MultiResImageResources.Uploading).GetSuitableImageForSizeRecolored(null, scaled16, Color.Black, theme.MainFormGridImageTintColor).EnsureNotNull());
          }

          if (conversation != null && !showMessageCount)
          {
            var messageCount = conversation.MessageCount;
            if (messageCount > 1)
            {
              // The badge width grows with the digit count. For 12 messages that is 17 + 2 * 6 + 5
              // = 34 units before scaling, placed flush against the cell's right edge.
              var countDigits = conversation.MessageCount.ToString().Length;
              var width = ScaleUtils.Scale(parentItemList, 17 + countDigits * (6) + 5);

              var paintRect = new Rectangle(e.ClientBounds.Right - width, e.ClientBounds.Top, width, e.ClientBounds.Height);
              DrawMessageCount(e.Column, e.Graphics, paintRect, e.RowIndex, messageCount);
              length += width;

              // The field keeps the bounds of the most recently drawn inline badge and is
              // overwritten on every such row.
              messageCountRect = new Rectangle(paintRect.Left, paintRect.Top, paintRect.Width, paintRect.Height);
            }
          }

          if (iconsToDraw != null)
          {
            // Icons start at Right - length, so they sit just left of the badge and are vertically
            // centered. For example, two 16-pixel icons plus a 34-pixel badge give length 66, so
            // the icons land at Right-66 and Right-50 and the badge at Right-34.
            var rect = new Rectangle(e.ClientBounds.Right - length, e.ClientBounds.Top + (e.ClientBounds.Height - scaled16.Height) / 2, scaled16.Width, scaled16.Height);
            foreach (var image in iconsToDraw)
            {
              e.Graphics.DrawImage(image, rect);
              rect.X += scaled16.Width;
            }
          }
          // A 6-pixel gap separates the subject text from the right-side block, but only when that
          // block is non-empty.
          if (length > 0) length += 6;

          var behaviour = TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.EndEllipsis | TextFormatFlags.TextBoxControl |
                          TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter;
          // The folder name is shown only for message rows, only when messages from other folders
          // are enabled, and only when the folder column is hidden. Trash folders are flagged to
          // the drawing call.
          if (!showFolder && mailMessage != null && Program.Settings.ConversationsShowMessagesFromOtherFolders)
          {
            var folderName = mailMessage.DisplayFolderName;
            if (!string.IsNullOrEmpty(folderName))
            {
              var folderBounds = DrawFolderName(e, length, theme, behaviour, folderName, mailMessage.Folder.SpecialType == SpecialFolderType.Trash);
              // The folder width plus 6 is reserved, and another 6 is added when nothing was
              // reserved before. An empty right side therefore ends up with a 12-pixel margin
              // beyond the folder name.
              length += folderBounds.Width + 6 + (length > 0 ? 0 : 6);
            }
          }

          // The subject falls back from the conversation subject, to the message envelope subject,
          // to an empty string.
          var displaySubject = conversation?.Subject ?? mailMessage?.Envelope.Subject ?? string.Empty;
          // For message rows with the preview column hidden, the preview text, stripped of
          // invisible characters, replaces the subject.
          if (mailMessage != null && !showPreview && mailMessage.Preview != null)
            displaySubject = mailMessage.Preview.StripInvisibleCharacters();

          // Categories are inlined here only when their own column is hidden and the single-line
          // tag option is not Disabled.
          if (!showCategories && Program.Settings.InlinedTagsInSinglelineOptions != ShowTagsOptionsSingleline.Disabled)
          {
            var scaleFactor = ScaleUtils.GetScaleFactor(parentItemList);
            // Measures the subject text, so that up to a scaled 100 pixels of it (textMinWidth)
            // stays visible before the categories shrink.
            var dateSize = TextRenderer.MeasureText(e.Graphics, displaySubject, e.Font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
            var textMaxWidth = e.ClientBounds.Width - length; // max space for text
            var textMinWidth = textMaxWidth - Math.Min(dateSize.Width, ScaleUtils.Scale(scaleFactor, 100));
            IEnumerable<CategoryItem> itemCategories = Enumerable.Empty<CategoryItem>();
            // Conversation rows always ask for top-level categories, while message rows ask for
            // top-level or sub-item categories according to the column kind.
            if (conversation != null)
              itemCategories = RenriVel.UI.Categories.CommonOperations.GetDisplayCategories(conversation, parentItemList.Folder, true, false);
            else if (mailMessage != null)
              itemCategories = RenriVel.UI.Categories.CommonOperations.GetDisplayCategories(mailMessage, parentItemList.Folder, !e.Column.IsSubItemColumn, e.Column.IsSubItemColumn);
            
            if (itemCategories.Any())
            {
              // The category font is created once, at 90% of the list font size, and then reused.
              if (categoryFont == null)
                categoryFont = FontCache.CreateFont(parentItemList.Font.FontFamily, parentItemList.Font.SizeInPoints * 0.9f);
              // Full-width categories are used unless they would eat into the reserved minimum
              // text width, in which case they fall back to the compact form. The compact form is
              // also used whenever compact categories are forced.
              if (!UseCompactCategories)
              {
                categoriesWidth = CategoryPaintUtils.GetTotalCategoryWidth(itemCategories, categoryFont, scaleFactor, cachedStringWidths);
                if (textMinWidth < categoriesWidth)
                  categoriesWidth = CategoryPaintUtils.GetTotalCategoryCompactWidth(itemCategories, scaleFactor);
              }
              else
                categoriesWidth = CategoryPaintUtils.GetTotalCategoryCompactWidth(itemCategories, scaleFactor);
              

              // If even the chosen width exceeds the free space, no categories are drawn and their
              // width is reset to zero.
              if (textMaxWidth >= categoriesWidth)
              {
                // The cached pen is rebuilt only when the text color changes, and the old pen is
                // disposed first.
                if (foregroundPen?.Color != e.TextColor)
                {
                  foregroundPen?.Dispose();
                  foregroundPen = new Pen(e.TextColor);
                }
                CategoryPaintUtils.DrawCategories(e.Graphics,
                  new Rectangle(e.ClientBounds.X, e.ClientBounds.Y, categoriesWidth,
                    e.ClientBounds.Height), itemCategories, categoryFont, cachedStringWidths,
                  scaleFactor, foregroundPen, parentItemList, UseCompactCategories);
                // Adds a 6-pixel gap between the categories and the subject text.
                categoriesWidth += 6;
              }
              else categoriesWidth = 0;
            }
          }

          // The subject area starts after the categories and loses both the category width and the
          // right-side reserved width.
          Rectangle rectangle = e.ClientBounds;
          rectangle.X += categoriesWidth;
          rectangle.Width -= (categoriesWidth + length);
          TextRendererEx.DrawTextWithHighlightAndOffset(e.Graphics, displaySubject, e.HighlightWords, 0,
                                                        e.Font, rectangle, e.TextColor,
                                                        Color.Transparent, e.HighlightColor, TextFormatFlags.NoPadding | behaviour);

        }
        #region FolderName
        else if (e.Column.Name == FolderColumnName && parentItemList.DataGrid.MultiLine && e.Column.MultiLineContentPosition != null)
        {
          // In multi-line mode the folder cell shows the conversation's folder text for
          // conversation rows. Message rows show the folder name only when other-folder messages
          // are enabled, and otherwise get an empty name so nothing is drawn. A row of neither
          // type returns without marking the cell handled.
          if (conversation == null && mailMessage == null) return;

          string? folderName = conversation != null
                                 ? parentItemList.GetFolderTextConversation(conversation, false)
                                 : Program.Settings.ConversationsShowMessagesFromOtherFolders
                                 ? mailMessage!.DisplayFolderName
                                 : string.Empty;

          if (!string.IsNullOrEmpty(folderName))
            DrawFolderName(e, null, ThemeManager.Instance.GetActiveTheme(parentItemList),
                           TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.EndEllipsis | TextFormatFlags.TextBoxControl |
                           TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter,
                           folderName, mailMessage != null && mailMessage.Folder.SpecialType == SpecialFolderType.Trash);

          // The cell is marked handled even when the name was empty and nothing was drawn.
          e.Handled = true;
        }
        #endregion
      }


      /// <summary>
      /// Draws a rounded badge holding the count and an expand arrow. The arrow points down on the
      /// row whose sub-items are expanded, and right on every other row.
      /// </summary>
      private void DrawMessageCount(DataGridColumn column, Graphics graphics, Rectangle clientBounds, Int32 rowIndex, Int64 messageCount)
      {
        // The caller's smoothing mode is saved so it can be restored after the anti-aliased badge
        // is drawn.
        var mode = graphics.SmoothingMode;
        var scaleFactor = ScaleUtils.GetScaleFactor(parentItemList);
        // The count font is created lazily at 90% of the grid font and then reused.
        messageCountFont ??= FontCache.CreateFont(parentItemList.DataGrid.Font.Name, parentItemList.DataGrid.Font.SizeInPoints * 0.9f);
        var fontHeight = messageCountFont.Height;
        // The badge is at least the font height and a scaled 16 pixels tall, but never taller than
        // the cell. For example, with font height 13, scale 1 and a 20-pixel cell, the height is
        // 16 and the badge top sits 2 pixels below the cell top.
        var height = Math.Min(Math.Max(fontHeight, ScaleUtils.Scale(scaleFactor, 16)), clientBounds.Height);
        var heightDiff = clientBounds.Height - height;
        var topDiff = clientBounds.Y + heightDiff / 2;
        // A multi-line content position overrides the centering: bottom-aligned flags anchor the
        // badge to the cell bottom, and flags without vertical centering anchor it to the top.
        if (column.MultiLineContentPosition != null)
        {
          if ((column.MultiLineContentPosition.TextFlags & TextFormatFlags.Bottom) != 0)
          {
            topDiff = clientBounds.Bottom - height;
          }
          else if ((column.MultiLineContentPosition.TextFlags & TextFormatFlags.VerticalCenter) == 0)
            topDiff = clientBounds.Y;
        }

        var borderThickness = ScaleUtils.Scale(scaleFactor, 1);
        // The half-pixel offsets align the anti-aliased outline with pixel boundaries, and the
        // width is trimmed by a scaled 4 pixels.
        RectangleF rect = new RectangleF(clientBounds.X + borderThickness - 0.5f, topDiff - 0.5f, clientBounds.Width - ScaleUtils.Scale(scaleFactor, 4), height);
        // An odd height grows upward by the border thickness. At scale 1, a 17-pixel badge becomes
        // 18 pixels tall and starts one pixel higher.
        if (rect.Height % 2f > 0f)
        {
          rect.Y -= borderThickness;
          rect.Height += borderThickness;
        }

        // A badge with no positive width or height is skipped entirely, and the smoothing mode is
        // then never changed.
        if (rect.Width > 0 && rect.Height > 0)
        {
          graphics.SmoothingMode = SmoothingMode.HighQuality;
          IColorTheme theme = ThemeManager.Instance.GetActiveTheme(parentItemList);
          using (GraphicsPath path = ExtendedGraphics.GetRoundedRect(rect, 3))
          {
            using (SolidBrush brush = new SolidBrush(theme.MainFormGridConversationCountBackground))
            {
              graphics.FillPath(brush, path);

              // The arrow bitmaps are built on first use, and on macOS they are rebuilt on every
              // draw.
              if (bitmapArrowDown == null || OperatingSystem.IsMacOS())
                RefreshBitmaps(graphics, theme);

              Image? bitmap = parentItemList.DataGrid.SubItemsExpandedItemRow == rowIndex ? bitmapArrowDown : bitmapArrowRight;
              // The arrow sits near the badge's right edge: its left side is three quarters of an
              // icon width plus a scaled 3 pixels in from that edge, and it is vertically
              // centered.
              Rectangle size = new Rectangle((int)(Math.Ceiling(rect.X) + rect.Width - (scaled16.Width * 3 / 4) - ScaleUtils.Scale(scaleFactor, 3)), (int)(Math.Ceiling(rect.Y) + (rect.Height - scaled16.Height) / 2f), scaled16.Width, scaled16.Height);
              // ReSharper disable once AssignNullToNotNullAttribute
              graphics.DrawImage(bitmap, size);

              var countFlags = TextFormatFlags.NoPadding | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.NoPrefix |
                               TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter;
              var numberSize = TextRendererEx.MeasureText(messageCount.ToString(), messageCountFont, new Size(int.MaxValue, int.MaxValue), countFlags).Width;
              // The number's box ends just left of the arrow and is widened by a scaled 8 pixels,
              // and the text is centered horizontally inside it.
              RectangleF textRect = new RectangleF(size.X - numberSize - borderThickness, rect.Y + (rect.Height - fontHeight) / 2f, numberSize + ScaleUtils.Scale(scaleFactor, 8), fontHeight);

              // On macOS the text is shifted down by one pixel.
              var textToDraw = OperatingSystem.IsMacOS() ? CommonUIUtils.Move(CommonUIUtils.ToRectangle(textRect), 0, 1) : Rectangle.Round(textRect);
              TextRendererEx.DrawText(graphics, messageCount.ToString(), messageCountFont, textToDraw, theme.MainFormGridConversationCountForeground, countFlags);

              graphics.SmoothingMode = mode;
            }
          }
        }

      }

      /// <summary>
      /// The account-address map must be refreshed here so that later people-column drawing marks
      /// the right addresses. Pinned items go to the end when the sort fields put the pinned group
      /// last, and to the top otherwise.
      /// </summary>
      public override ICollectionView<ConversationItem> CreateView(IViewProvider viewProvider, IUIDispatcher dispatcher, CancellationToken cancellationToken, params SortField[] sortFields)
      {
        accountAddresses = GetAccountAddresses(viewProvider);
        return viewProvider.CreateConversationView(dispatcher, cancellationToken, parentItemList.ViewModifiers with { PinnedPosition = IsPinnedGroupAtEnd(sortFields) ? PinnedItemsPosition.End : PinnedItemsPosition.Top }, sortFields);
      }

      /// <summary>
      /// Maps each account to its mail addresses. Only providers that expose accounts contribute,
      /// and accounts with no mail binding or an empty address list are left out, so the result may
      /// be empty.
      /// </summary>
      private static Dictionary<IAccount, MailAddress[]> GetAccountAddresses(IViewProvider viewProvider)
      {
        var addresses = new Dictionary<IAccount, MailAddress[]>();
        if (viewProvider is IViewProviderWithAccounts withAccounts)
        {
          foreach (var account in withAccounts.Accounts)
          {
            if (account.GetBindingAccount<MailAccount>() is { } mailAccount &&
                mailAccount.MailAddresses is { } mailAddresses &&
                mailAddresses.Length > 0)
            {
              addresses[account] = mailAddresses;
            }
          }
        }

        return addresses;
      }

      /// <summary>
      /// Returns an empty array when the conversation has no account or its account is not in the
      /// map.
      /// </summary>
      private MailAddress[] GetMyAddresses(ConversationItem conversation)
      {
        var account = conversation.Account;
        if (account != null &&
            accountAddresses.TryGetValue(account, out var mailAddresses))
        {
          return mailAddresses;
        }

        return Array.Empty<MailAddress>();
      }

      /// <summary>
      /// The first rule that matches sets e.Color and returns. Unread color takes precedence, then
      /// a category color (for conversations only), then the snooze color, then the multi-line line
      /// colors, and finally the theme's default grid font color.
      /// </summary>
      private void DataGrid_CellNeedForegroundColor(object? sender, DataGridCellNeedColorEventArgs e)
      {
        IColorTheme theme = ThemeManager.Instance.GetActiveTheme(parentItemList);

        // The unread color applies only when it is not transparent and either the setting asks for
        // different colors, or the setting asks for theme colors and the theme enables them by
        // default.
        var showUnreadColor = e.BoundObject is IMailMessageItem { IsUnread: true };
        var conditionMet = showUnreadColor &&
          (Program.Settings.TextAndBackgroundStyleForUnreadOptions == TextAndBackgroundStyleForUnreadOptions.UseDifferentColors ||
          (Program.Settings.TextAndBackgroundStyleForUnreadOptions == TextAndBackgroundStyleForUnreadOptions.UseThemeColors &&
          theme.UseMessagesUnreadColorsByDefault));
        if (showUnreadColor && !theme.MessagesUnreadForeground.IsTransparent() && conditionMet)
        {
          e.Color = theme.MessagesUnreadForeground;
          return;
        }

        if (e.BoundObject is ConversationItem conversation)
        {
          Color primaryCategoryColor = parentItemList.DataGrid.ForeColor;
          // The first non-system category that yields a drawing color supplies the text color
          // through the out parameter, adjusted for contrast against the grid background.
          if (Program.Settings.UseCategoryColorsForLists &&
              RenriVel.UI.Categories.CommonOperations.GetDisplayCategories(conversation, parentItemList.Folder, true, false).FirstOrDefault(c => !c.IsSystemCategory && c.TryGetDrawingColor(out primaryCategoryColor)) is not null)
          {
            e.Color = PaintUtils.ChangeColorForLowContrast(primaryCategoryColor, parentItemList.DataGrid.BackColor);
            return;
          }

          if (e.Column.Name == ReceivedColumnName)
          {
            // In the Received column, a conversation shown later than its received date (snoozed)
            // uses the snooze color.
            if (conversation.ShowAfterDate > conversation.ReceivedDate)
            {
              e.Color = theme.MainFormGridSnoozeFontColor;
              return;
            }
          }

          // In multi-line mode, color follows the line a column sits on: the first text column,
          // the time column, or the preview, folder and RSVP third line.
          if (parentItemList.DataGrid.MultiLine)
          {
            if (e.Column == firstTextColumn)
            {
              e.Color = theme.MessagesMultilineFirstLineColor;
              return;
            }

            if (e.Column == timeColumn)
            {
              e.Color = theme.MessagesMultilineTimeColor;
              return;
            }

            if (e.Column.Name == PreviewColumnName || e.Column.Name == FolderColumnName || e.Column.Name == RsvpColumnName)
            {
              e.Color = theme.MessagesMultilineThirdLineColor;
              return;
            }

            // Unread rows reach this point when the unread color was not applied. Their remaining
            // columns use the first-line color instead of the second-line color.
            e.Color = showUnreadColor ? theme.MessagesMultilineFirstLineColor : theme.MessagesMultilineSecondLineColor;
            return;
          }

          e.Color = theme.MainFormDataGridColors.FontColor;
        }
        else if (e.BoundObject is MailItem mailMessage)
        {
          // Message rows follow the same snooze and multi-line rules as conversations. They have
          // no category or unread override here, and they use the sub-item column references.
          if (e.Column.Name == ReceivedColumnName)
          {
            if (mailMessage.ShowAfterDate > mailMessage.ReceivedDate)
            {
              e.Color = theme.MainFormGridSnoozeFontColor;
              return;
            }
          }

          if (parentItemList.DataGrid.MultiLine)
          {
            // The sub-item columns are separate objects from the conversation-level columns, so
            // they are compared by reference on their own.
            if (e.Column == subItemsFirstTextColumn)
            {
              e.Color = theme.MessagesMultilineFirstLineColor;
              return;
            }

            if (e.Column == subItemsTimeColumn)
            {
              e.Color = theme.MessagesMultilineTimeColor;
              return;
            }

            if (e.Column.Name == PreviewColumnName || e.Column.Name == FolderColumnName || e.Column.Name == RsvpColumnName)
            {
              e.Color = ThemeManager.Instance.GetActiveTheme(parentItemList).MessagesMultilineThirdLineColor;
              return;
            }

            // Message rows always use the second-line color for any other column in multi-line
            // mode.
            e.Color = theme.MessagesMultilineSecondLineColor;
            return;
          }

          e.Color = theme.MainFormDataGridColors.FontColor;
        }
      }
    }
  }
}
