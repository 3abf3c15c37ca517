/*
 * Defines how the conversation list grid treats each column. It builds column definitions, cell
 * text and images, sort fields and group titles, and lays out the compact multi-line view. Every
 * member switches on the same column-name strings, so a new column needs matching cases in
 * CreateDataGridColumn, GetCellText, GetSortField and, where relevant, LayoutFields. When a folder
 * is bound, selection changes are debounced through selectTimer. Each debounced or direct update
 * raises SelectedMessageChanging, refreshes the bound detail pane with the current item, then
 * raises SelectedMessageChanged. LayoutFields writes the role fields (firstTextColumn, timeColumn,
 * secondTextColumn and others) before giving each one a multi-line position.
 */
using Licensing.Zaltavex;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Resources;
using RenriVel.Resources.UI;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.UI.Categories;
using static RenriVel.UI.Controls.ControlMessageDetail.ControlMailDetail;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
  /// <summary>
  ///  Displays conversations..
  /// </summary>
  public partial class controlConversations : controlConversationsNonGenericParent, Categories.ICategoryGroupEditable
  {
    /// <summary>
    /// How this class interract with the <see cref="controlItemListGeneric{TItem}.ItemBehaviour"/>.
    /// </summary>
    protected partial class MailItemBehaviour : controlItemListGeneric<ConversationItem, ConversationItemCollection>.ItemBehaviour, IDisposable
    {
      /// <summary>
      /// Builds a column definition from its name; any name without a case throws
      /// ArgumentOutOfRangeException, so callers may only pass names listed here.
      /// </summary>
      public override DataGridColumn CreateDataGridColumn(string name)
      {
        DataGridColumn column;

        switch (name)
        {
          case "Attachment":
            column = new DataGridColumn(name, UI_base.Attachment, 24) { DisplayMode = DataGridColumn.DisplayModeType.Image, HorizontalAlign = HorizontalAlignment.Center, ContentHorizontalAlign = HorizontalAlignment.Center, ContentVerticalAlign = VerticalAlignment.Middle, AllowSelection = false, UseFixedWidth = true };
            column.SetBindingImage("HasAttachments");
            // Two group intervals pair a 0 bound with the "no attachments" label and a null bound
            // with the "with attachments" label, giving a two-way grouping of the rows.
            column.GroupIntervals = new List<DataGridGroupInterval>
            {
              new DataGridGroupInterval(0L, Controls_base.NoAttachments),
              new DataGridGroupInterval(null, Controls_base.WithAtachments)
            };
            // Group headers use the interval labels as plain text, and letter lookup is switched
            // off because an image column has no leading letter to jump to.
            column.GroupTextType = DataGridGroupTextType.Text;
            column.UseLetterLookup = false;
            break;

          case "Flag":
            column = new DataGridColumn(name, UI_base.Flag, 24) { DisplayMode = DataGridColumn.DisplayModeType.Image, HorizontalAlign = HorizontalAlignment.Center, ContentHorizontalAlign = HorizontalAlignment.Center, ContentVerticalAlign = VerticalAlignment.Middle, AllowSelection = false, UseFixedWidth = true };
            column.SetBindingImage("IsFlagged");
            column.GroupIntervals = new List<DataGridGroupInterval>
            {
              new DataGridGroupInterval(0L, Controls_base.NoFlag),
              new DataGridGroupInterval(null, Controls_base.Flagged)
            };
            column.GroupTextType = DataGridGroupTextType.Text;
            column.UseLetterLookup = false;
            break;

          case "Subject":
            // Subject is the only column created with letter lookup turned on, so typing letters
            // in the grid can only jump by subject.
            column = new DataGridColumn(name, UI_base.Subject, 260)
            {
              Binding = "Subject",
              UseLetterLookup = true,
            };
            break;

          case "Snoozed":
            // This local is declared inside the Snoozed section, but a switch block shares one
            // scope, so the Encrypted and Signed sections below assign it again without declaring
            // it.
            var intervals = new List<DataGridGroupInterval> {
                  new DataGridGroupInterval(0L, Controls_base.Snoozed), new DataGridGroupInterval(null, Controls_base.NotSnoozed) };
            column = new DataGridColumn(name, UI_base.Snoozed, 24) { DisplayMode = DataGridColumn.DisplayModeType.Image, HorizontalAlign = HorizontalAlignment.Center, ContentHorizontalAlign = HorizontalAlignment.Center, ContentVerticalAlign = VerticalAlignment.Middle, AllowSelection = false, UseFixedWidth = true, GroupIntervals = intervals, GroupTextType = DataGridGroupTextType.Text, UseLetterLookup = false };
            column.SetBindingImage("EverSnoozed");
            break;

          case "Received":
            // The "Received" header is bound to ShowAfterDate, not to ReceivedDate; GetSortField
            // maps this column to ShowAfterDate too, so display and sort agree.
            column = new DataGridColumn(name, UI_base.Received, 120) { Binding = "ShowAfterDate" };

            // The ShowCompleteDate setting is read each time a column is created, so changing it
            // only affects columns built afterwards; "g" is the standard general short date/time
            // format.
            if (Program.Settings.GetValue("ShowCompleteDate", false))
            {
              column.DateTimeFormat = "g";
            }
            else
            {
              column.DateTimeFormat = "[smart2]";
            }

            column.GroupIntervals = DataGridGroup.GetGroupIntervalsForUniversalDate();
            column.GroupTextType = DataGridGroupTextType.TextDate;
            column.UseLetterLookup = false;
            break;
          case "Delivered":
            // "Delivered" is the column bound to the stored ReceivedDate, and GetSortField sorts
            // it by ReceivedDate.
            column = new DataGridColumn(name, UI_base.Delivered, 120) { Binding = "ReceivedDate" };

            if (Program.Settings.GetValue("ShowCompleteDate", false))
            {
              column.DateTimeFormat = "g";
            }
            else
            {
              column.DateTimeFormat = "[smart2]";
            }

            column.GroupIntervals = DataGridGroup.GetGroupIntervalsForUniversalDate();
            column.GroupTextType = DataGridGroupTextType.TextDate;
            column.UseLetterLookup = false;
            break;

          case "Sent":
            // Sent has no property binding; its text comes from the "Sent" case of GetCellText,
            // which also marks dates that are not yet reached.
            column = new DataGridColumn(name, UI_base.Sent, 120) { UseCustomBinding = true };

            if (Program.Settings.GetValue("ShowCompleteDate", false))
            {
              column.DateTimeFormat = "g";
            }
            else
            {
              column.DateTimeFormat = "[smart2]";
            }

            column.GroupIntervals = DataGridGroup.GetGroupIntervalsForUniversalDate();
            column.GroupTextType = DataGridGroupTextType.TextDate;
            column.UseLetterLookup = false;
            break;

          case "Icon":
            column = new DataGridColumn(name, Controls_base.ReadStatus, 24) { DisplayMode = DataGridColumn.DisplayModeType.Image, HorizontalAlign = HorizontalAlignment.Center, ContentHorizontalAlign = HorizontalAlignment.Center, ContentVerticalAlign = VerticalAlignment.Middle };
            // The image follows IsUnread, but the column also uses custom binding, so its text
            // comes from the "Icon" case of GetCellText.
            column.SetBindingImage("IsUnread");
            column.AllowSelection = false;
            column.UseFixedWidth = true;
            column.UseCustomBinding = true;
            column.GroupIntervals = new List<DataGridGroupInterval>
            {
              new DataGridGroupInterval(0L, Controls_base.Read),
              new DataGridGroupInterval(null, Controls_base.Unread)
            };
            column.GroupTextType = DataGridGroupTextType.Text;
            column.UseLetterLookup = false;
            break;

          case "Category":
            // Categories are edited in place through a multi-cell check list, and
            // SortFieldCallback localizes the names so that sorting follows the displayed text.
            column = new DataGridColumn(name, UI_base.Tag, 60)
            {
              EditMode = EditModeType.UseEditControl,
              EditStyle = EditStyleType.MultipleCellsCheckList,
              Binding = "Categories",
              GroupTextType = DataGridGroupTextType.CustomText,
              SortFieldCallback = CommonOperations.LocalizeCategories,
              UseCustomEditControl = true,
              CellSpacing = new Padding(2, 1, 2, 1),
              UseLetterLookup = false,
            };
            break;

          case "AccountName":
            column = new DataGridColumn(name, UI_base.AccountName, 120)
            {
              GroupTextType = DataGridGroupTextType.CustomText,
              EditMode = EditModeType.ReadOnly,
              UseLetterLookup = false,
            };
            break;

          case "Account":
            column = new DataGridColumn(name, UI_base.AccountIcon, 24)
            {
              GroupTextType = DataGridGroupTextType.CustomText,
              EditMode = EditModeType.ReadOnly,
              UseFixedWidth = true,
              DisplayMode = DataGridColumn.DisplayModeType.Image,
              UseBindingImages = true,
              ContentVerticalAlign = VerticalAlignment.Middle,
            };
            break;

          // Senders and People share one definition, and Recipients and PeopleOutgoing share
          // another; GetCellText and GetSortField treat each pair the same way.
          case "Senders":
          case "People":
            column = new DataGridColumn(name, UI_base.From, 150)
            {
              UseLetterLookup = false,
            };
            break;

          case "Recipients":
          case "PeopleOutgoing":
            column = new DataGridColumn(name, UI_base.To, 150)
            {
              UseLetterLookup = false,
            };
            break;

          case "MessageCount":
            // Message counts are drawn in image mode without a sort arrow; GetCellText leaves the
            // cell empty when a conversation holds a single message.
            column = new DataGridColumn(name, UI_base.MessageCount, 40)
            {
              DisplayMode = DataGridColumn.DisplayModeType.Image,
              HorizontalAlign = HorizontalAlignment.Center,
              AllowSelection = false,
              UseFixedWidth = true,
              ShowSortArrow = false,
              UseLetterLookup = false,
            };
            break;

          case "Encrypted":
            column = new DataGridColumn(name, Controls_base.Encrypted2, 24) { DisplayMode = DataGridColumn.DisplayModeType.Image, HorizontalAlign = HorizontalAlignment.Center, ContentHorizontalAlign = HorizontalAlignment.Center, ContentVerticalAlign = VerticalAlignment.Middle, AllowSelection = false, UseFixedWidth = true };
            intervals = new List<DataGridGroupInterval>
            {
              new DataGridGroupInterval(0L, Controls_base.NotEncrypted),
              new DataGridGroupInterval(null, Controls_base.Encrypted2)
            };
            column.GroupIntervals = intervals;
            column.GroupTextType = DataGridGroupTextType.Text;
            column.UseLetterLookup = false;
            break;

          case "Signed":
            column = new DataGridColumn(name, Controls_base.Signed, 24) { DisplayMode = DataGridColumn.DisplayModeType.Image, HorizontalAlign = HorizontalAlignment.Center, ContentHorizontalAlign = HorizontalAlignment.Center, ContentVerticalAlign = VerticalAlignment.Middle, AllowSelection = false, UseFixedWidth = true };
            intervals = new List<DataGridGroupInterval>
            {
              new DataGridGroupInterval(0L, Controls_base.NotSigned),
              new DataGridGroupInterval(null, Controls_base.Signed)
            };
            column.GroupIntervals = intervals;
            column.GroupTextType = DataGridGroupTextType.Text;
            column.UseLetterLookup = false;
            break;

          default:
            throw new ArgumentOutOfRangeException(nameof(name));
        }

        // Every column built above passes through setColumnImages before it is returned.
        setColumnImages(column);

        return column;
      }

      public override string GetFontSelectionBindingProperty()
      {
        // Names the item property the grid reads to choose the row font, so unread conversations
        // are drawn apart from read ones.
        return "IsUnread";
      }

      /// <summary>
      /// Shows the localized "me" label when the person's address matches myAddress, and the short
      /// form of the address otherwise.
      /// </summary>
      private string PersonToShortString(ConversationPerson person)
      {
        string id;
        if (person.Address.EqualAddress(myAddress))
        {
          id = Controls_base.MeAsParticipantInConversationList;
        }
        else
        {
          id = person.Address.ToShortString();
        }

        return id;
      }

      /// <summary>
      /// Shortens a people list to fit a column by replacing the second name with an ellipsis and
      /// dropping names from the third position on, keeping the first and last. Example with a
      /// zero-width prefix, column 150, five names of width 40, separator 10 and ellipsis 10: the
      /// total is 240, the ellipsis makes it 210, dropping two names leaves 110, and the result is
      /// "A, …, E". Lists of fewer than three names are never shortened, and an empty list returns
      /// the prefix alone.
      /// </summary>
      private string FitPeopleToColumn(string prefix, IList<ConversationPerson> people, int columnWidth, Graphics g, Font font)
      {
        var list = new List<string>(people.Select(PersonToShortString));

        // Widths come from measureCache, so repeated measurements of the same strings with the
        // same font reuse earlier results.
        int allowedWidth = columnWidth - measureCache.GetSize(g, font, prefix).Width;
        int separatorWidth = measureCache.GetSize(g, font, ", ").Width;

        List<int> widths = new List<int>(list.Select(p => measureCache.GetSize(g, font, p).Width));

        int totalWidth = widths.Sum() + (widths.Count - 1) * separatorWidth;

        if (totalWidth > allowedWidth && list.Count >= 3)
        {
          list[1] = "…";
          // widths[1] keeps the old width after the swap; this is harmless because the loop below
          // only reads and removes index 2.
          totalWidth += measureCache.GetSize(g, font, "…").Width - widths[1];

          // The loop stops at three entries (first, ellipsis, last) even if the text still
          // overflows.
          while (totalWidth > allowedWidth && list.Count > 3)
          {
            totalWidth -= separatorWidth + widths[2];
            list.RemoveAt(2);
            widths.RemoveAt(2);
          }
        }

        return prefix + string.Join(", ", list);
      }

      public override Image GetCellImage(int rowIndex, DataGridColumn column, ConversationItem conversation)
      {
        if (column.Name == "Account")
        {
          // Only the Account column gets a per-row image, a 16×16 avatar scaled for the parent
          // control; other image columns take their image from bindings.
          return conversation.GetAccountAvatar(ScaleUtils.Scale(parentControl, new Size(16, 16)));
        }
        return null;
      }

      public override string GetCellText(int rowIndex, DataGridColumn column, ConversationItem conversation)
      {
        switch (column.Name)
        {
          case "Icon":
            // The cell text is the negated flag, so "True" means the conversation has been read.
            return (!conversation.IsUnread).ToString();

          case "People":
          case "Senders":
            return conversation.Senders.Select(PersonToShortString).JoinElements(", ");
		 
          case "PeopleOutgoing":
          case "Recipients":
            return conversation.Recipients.Select(PersonToShortString).JoinElements(", ");

          case "MessageCount":
            if (conversation.MessageCount == 1)
            {
              // don't show the "1" value
              return "";
            }

            return conversation.MessageCount.ToString();

          case "AccountName":
            return conversation.GetAccountName();

          case "Category":
            return CommonOperations.GetCategoryDisplayNames(conversation, parentControl.Folder);

          case "Sent":
            // The date is formatted by the grid using the column's DateTimeFormat. If that moment
            // is now or later in UTC, the text is wrapped in the SendingDelayedTo format to show a
            // send that is still pending.
            string text = parentControl.DataGrid.GetDateTimeCellText(column, conversation.Date);
            if (conversation.Date.ToUniversalTime() >= DateTime.UtcNow)
            {
              text = string.Format(UI_base.SendingDelayedTo, text);
            }
            return text;

          default:
            return string.Empty;
        }
      }

      /// <summary>
      /// Maps a column to its conversation sort field; unknown names fall back to ShowAfterDate
      /// here instead of throwing as CreateDataGridColumn does.
      /// </summary>
      public override SortField GetSortField(string columnName)
      {
        switch (columnName)
        {
          case "Flag":
            return ConversationSort.IsFlagged;

          case "Icon":
            return ConversationSort.IsUnread;

          case "People":
          case "Senders":
            return ConversationSort.Senders;

          case "PeopleOutgoing":
          case "Recipients":
            return ConversationSort.Recipients;

          case "Subject":
            return ConversationSort.Subject;

          case "Sent":
            return ConversationSort.OriginationDate;

          case "Category":
            return ConversationSort.GetCategorySort(CommonOperations.LocalizeCategoryName);

          case "Attachment":
            return ConversationSort.HasAttachments;

          case "Encrypted":
            return ConversationSort.HasEncryptedMessages;

          case "Signed":
            return ConversationSort.HasSignedMessages;

          case "Snoozed":
            return ConversationSort.EverSnoozed;

          case "Account":
          case "AccountName":
            // Accounts sort by their configured name. When no account is found, the raw id is
            // used, and a null id becomes an empty string so the key is never null.
            return ConversationSort.GetAccountSort(a => Program.AccountManager.GetAccountById(a)?.Configuration.AccountName ?? a ?? string.Empty);

          case "MessageCount":
            return ConversationSort.MessageCount;

          case "Delivered":
            return ConversationSort.ReceivedDate;

          case "Received":
          default:
            return ConversationSort.ShowAfterDate;
        }
      }

      /// <summary>
      /// Group titles for Category and account columns come from the first item of the group, so
      /// each such group is assumed to hold at least one item. Other columns leave e.Text
      /// unchanged.
      /// </summary>
      public override void NeedGroupTitle(object sender, DataGridNeedGroupTitleEventArgs e)
      {
        switch (e.Column.Name)
        {
          case "Category":
            // The folder is passed as null here, while cell text passes parentControl.Folder to
            // the same helper.
            e.Text = CommonOperations.GetCategoryDisplayNames((ConversationItem)e.Group.DataSource[0], null);
            break;

          case "Account":
          case "AccountName":
            e.Text = ((ConversationItem)e.Group.DataSource[0]).GetAccountName();
            break;
        }
      }

      /// <summary>
      /// Decides whether the first row should be selected. When the primary sort is by show-after
      /// or origination date, the first row is selected only for descending order. Otherwise the
      /// secondary sort is checked the same way, and failing that the answer follows ascending
      /// order of the primary sort. Example: [Subject ascending, ShowAfterDate descending] gives
      /// true through the second field. At least one sort field is required.
      /// </summary>
      public override bool ShouldSelectFirst(SortField[] sortFields)
      {      
        if (sortFields[0].Expression.Equals(MailSort.ShowAfterDate.Expression) || sortFields[0].Expression.Equals(MailSort.OriginationDate.Expression))
          return sortFields[0].Sort == SortField.SortOrder.Descending;
        
        if (sortFields.Length > 1)
        {
          if (sortFields[1].Expression.Equals(MailSort.ShowAfterDate.Expression) || sortFields[1].Expression.Equals(MailSort.OriginationDate.Expression))
            return sortFields[1].Sort == SortField.SortOrder.Descending;
        }

        return sortFields[0].Sort == SortField.SortOrder.Ascending;
      }

      public override void OnOpen(object sender, EventArgs e)
      {
        // A read-only list ignores open requests.
        if (parentControl.ReadOnly)
        {
          return;
        }

        parentControl.PerformOpenAction(false);
      }

      public override void OnSelect(object sender, EventArgs e)
      {
        // A fresh selection lets the detail pane mark the message as read automatically again.
        if (parentControl.BoundMessageDetail is not null)
        {
          parentControl.BoundMessageDetail.AllowAutoMarkAsRead = true;
        }

        // With a folder bound, the timer is restarted on every selection change, so quick
        // successive changes lead to one update when it finally ticks. Without a folder, the
        // update runs at once. selectTimer must exist whenever a folder is set.
        if (parentControl.Folder is not null)
        {
          selectTimer!.Stop();
          selectTimer!.Start();
        }
        else
        {
          this.UpdateSelectedMessage();
        }
      }

      private void selectTimer_Tick(object sender, EventArgs e)
      {
        // Stopping first makes the timer fire once per restart instead of repeating.
        selectTimer!.Stop();
        UpdateSelectedMessage();
      }

      /// <summary>
      /// The order is fixed: SelectedMessageChanging is raised before the detail pane is refreshed
      /// with CurrentItem, and SelectedMessageChanged is raised after it.
      /// </summary>
      private void UpdateSelectedMessage()
      {
        if (parentControl.SelectedMessageChanging is not null)
        {
          parentControl.SelectedMessageChanging(this, EventArgs.Empty);
        }

        parentControl.messageDetail?.Refresh(parentControl.CurrentItem);

        if (parentControl.SelectedMessageChanged is not null)
        {
          parentControl.SelectedMessageChanged(this, EventArgs.Empty);
        }
      }

      public override void OnUseGroupsChanged(bool useGroups)
      {
        // Stores the grouping choice so the mail view can restore it later.
        Program.Settings.SetValue("UseGroupsInMailView", useGroups);
      }

      public override void OnRefreshItems(object sender, NotifyCollectionChangedEventArgs<ConversationItem> e)
      {
      }

      public override bool UseCustomLayout
      {
        get
        {
          // The threshold comes from the MailViewCompactLayoutWidth setting (default 600) and is
          // scaled for the parent control before it is compared with the grid width.
          int compactLayoutWidth = ScaleUtils.Scale(parentControl, Program.Settings.GetValue("MailViewCompactLayoutWidth", 600));
          // The width-based rule takes precedence; alwaysUseCompactLayout is only consulted when
          // useCompactLayoutForSmallWidth is off.
          if (useCompactLayoutForSmallWidth)
          {
            return parentControl.DataGrid.Width < compactLayoutWidth;
          }
          else if (alwaysUseCompactLayout)
          {
            return true;
          }
          return false;
        }
      }

      /// <summary>
      /// Gives each visible column a role in the multi-line layout, in grid column order. The first
      /// People, Senders, Recipients, PeopleOutgoing or Subject column becomes the first text
      /// column, the first Received or Sent column the time column, and the next text-type column
      /// the second text column. Delivered is not a time candidate.
      /// </summary>
      public override void LayoutFields(ControlDataGrid controlDataGrid, DataGridRefreshMultilineContentPositionsEventArgs e)
      {
        firstTextColumn = null;
        timeColumn = null;
        secondTextColumn = null;
        var otherColumns = new List<DataGridColumn>();
        foreach (var c in controlDataGrid.Columns)
        {
          if (firstTextColumn == null)
          {
            if (c.Name == "People" || c.Name == "PeopleOutgoing"||
                c.Name == "Senders" || c.Name == "Recipients" ||
                c.Name == "Subject")
            {
              firstTextColumn = c;
              // continue stops the same column from also being tested for the later roles, so one
              // column fills at most one role.
              continue;
            }
          }

          if (timeColumn == null)
          {
            if (c.Name == "Received" || c.Name == "Sent")
            {
              timeColumn = c;
              continue;
            }
          }

          if (secondTextColumn == null)
          {
            if (c.Name == "People" || c.Name == "PeopleOutgoing" ||
                c.Name == "Senders" || c.Name == "Recipients" ||
                c.Name == "Subject")
            {
              secondTextColumn = c;
              continue;
            }
          }
          // Columns left over go here. A leftover column that is not fixed width, such as a third
          // text column, gets no position from this method.
          switch (c.Name)
          {
            case "Category":
              categoryColumn = c;
              break;
            case "MessageCount":
              messageCountColumn = c;
              break;
            case "Account":
              accountColumn = c;
              break;
            default:
              if (c.UseFixedWidth)
              {
                otherColumns.Add(c);
              }
              break;
          }
        }

        // The subtle colour is a mix of the normal text colour and the dark control colour,
        // weighted by 0.3, used for the secondary details below.
        Color subtleColor = ColorMixer.Mix(SystemColors.ControlText, SystemColors.ControlDark, 0.3f);


        if (timeColumn != null)
        {
          // The time, first text and Icon positions pass 0 as the first argument; the second text,
          // category, account, count, Flag and other fixed columns pass 1.
          timeColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 1, 0, new Padding(22, 10, 6, 0), useLineAlign: true, SystemColors.ControlText, TextFormatFlags.Right);
        }

        if (firstTextColumn != null)
        {
          firstTextColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 2, 0, new Padding(3 + e.HorizontalMargin, 6, 3, 0), false, SystemColors.ControlText, TextFormatFlags.NoPadding);
        }

        if (secondTextColumn != null)
        {
          secondTextColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 4 + 1, 0, new Padding(3 + e.HorizontalMargin, 4, 30, 0), false, subtleColor, TextFormatFlags.NoPadding);
        }
                
        if (categoryColumn != null)
        {
          categoryColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 1, 0, new Padding(3, 2, 10, 0), useLineAlign: true, subtleColor, TextFormatFlags.Right);
        }

        if (accountColumn != null)
        {
          // Offsets the 16-pixel avatar by half the spare line height plus 2; for a line height of
          // 24 this gives (24 − 16) / 2 + 2 = 6.
          int g = (e.LineHeight - 16) / 2 + 2;
          accountColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 0, 0, new Padding(3, g, 8, 0), true, subtleColor, TextFormatFlags.Right);
        }

        if (messageCountColumn != null)
        {
          messageCountColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 1, 0, new Padding(3, 2, 8, 0), true, subtleColor, TextFormatFlags.Right);
        }

        // Each extra fixed-width column takes the next value counting down from 4 (4, 3, 2, …),
        // while Icon and Flag have fixed positions and take no value.
        int i = 4;
        foreach (var c in otherColumns)
        {
          if (c.Name == "Icon")
          {
            c.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 0, 24, new Padding(6 + e.HorizontalMargin, 8, 6, 0), false, SystemColors.ControlText, TextFormatFlags.Left);
          }
          else if (c.Name == "Flag")
          {
            c.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 0, 24, new Padding(6 + e.HorizontalMargin, 4, 6, 0), false, SystemColors.ControlText, TextFormatFlags.Left);
          }
          else
          {
            c.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, i, 24, new Padding(3, 5, 10, 0), useLineAlign: true, SystemColors.ControlText, TextFormatFlags.Right);
            i--;
          }
          
        }
      }

      public override DataObjects.BaseDataObject GetDataObject(IEnumerable<ConversationItem> items)
      {
        // The drag or copy data uses the current folder when it is a Folder, and falls back to
        // FolderNew when it is null or of another type.
        return MailDataObject.Create(items, parentControl.Folder as Folder ?? parentControl.FolderNew);
      }
    }
  }
}
