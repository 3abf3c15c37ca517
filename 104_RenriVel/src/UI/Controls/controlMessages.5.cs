/*
 * Builds and drives the mail-specific behaviour of a message list grid. CreateDataGridColumn turns
 * a column name into a configured DataGridColumn. GetCellText, GetCellImage, GetSortField and
 * NeedGroupTitle later answer per-row and per-column queries for those same names, so a name
 * handled in one switch usually needs matching cases in the others. Selection changes reach the
 * reading pane through OnSelect, which either refreshes at once or restarts selectTimer so that
 * only the last of several quick selections refreshes the detail. Grouping preference and layout
 * choice are read from or written to Program.Settings and the behaviour's own flags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Themes;
using RenriVel.Resources;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.UI.Categories;
using static RenriVel.UI.Controls.ControlMessageDetail.ControlMailDetail;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using Control = System.Windows.Forms.Control;
using DataGridColumn = RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// A control which displays a list of messages.
    /// </summary>
    public partial class controlMessages : controlMessagesNonGenericParent
    {
        protected partial class MailItemBehaviour : ItemBehaviour, IDisposable
        {
            /// <summary>
            /// Maps a column name to a new column with its caption, default width, binding,
            /// grouping and lookup options. Any name outside the listed cases throws
            /// ArgumentOutOfRangeException, so only the known names ever reach setColumnImages
            /// below. Columns with no Binding set here ("Sent", "From", "To", "AccountName") get
            /// their text from GetCellText.
            /// </summary>
            public override DataGridColumn CreateDataGridColumn(string name)
            {
                DataGridColumn column;

                // Reused by the cases that group by fixed value ranges; each case assigns its own
                // list before using it.
                List<DataGridGroupInterval> intervals;

                switch (name)
                {
                    case "Priority":
                        // Image-only, fixed 24-pixel column with no cell selection; the same
                        // layout is repeated for the Attachment, Flag, Snoozed, Encrypted and
                        // Signed cases.
                        column = new DataGridColumn(name, UI_base.Priority, 24)
                        {
                            DisplayMode = DataGridColumn.DisplayModeType.Image,
                            HorizontalAlign = HorizontalAlignment.Center,
                            ContentHorizontalAlign = HorizontalAlignment.Center,
                            ContentVerticalAlign = VerticalAlignment.Center,
                            AllowSelection = false,
                            UseFixedWidth = true
                        };

                        // Three groups for priority: bounds 0 and 1, plus a final interval with a
                        // null bound, each captioned from Controls_base.
                        intervals = new List<DataGridGroupInterval>
                        {
                            new DataGridGroupInterval(0L, Controls_base.Low),
                            new DataGridGroupInterval(1L, Controls_base.Normal),
                            new DataGridGroupInterval(null, Controls_base.High)
                        };

                        column.GroupIntervals = intervals;
                        // Caption text type makes group headers use the interval captions rather
                        // than the raw values.
                        column.GroupTextType = DataGridGroupTextType.Caption;
                        // Letter lookup is switched off for image columns, since there is no text
                        // to jump to by first letter.
                        column.UseLetterLookup = false;
                        break;
                    case "Attachment":
                        column = new DataGridColumn(name, UI_base.Attachment, 24)
                        {
                            DisplayMode = DataGridColumn.DisplayModeType.Image,
                            HorizontalAlign = HorizontalAlignment.Center,
                            ContentHorizontalAlign = HorizontalAlignment.Center,
                            ContentVerticalAlign = VerticalAlignment.Center,
                            AllowSelection = false,
                            UseFixedWidth = true
                        };

                        // Two groups only: a bound of 0 and a final null-bounded interval for the
                        // rest.
                        intervals = new List<DataGridGroupInterval>
                        {
                            new DataGridGroupInterval(0L, Controls_base.NoAttachments),
                            new DataGridGroupInterval(null, Controls_base.WithAtachments),
                        };

                        column.GroupIntervals = intervals;
                        column.GroupTextType = DataGridGroupTextType.Caption;
                        column.UseLetterLookup = false;
                        break;
                    case "Flag":
                        column = new DataGridColumn(name, UI_base.Flag, 24)
                        {
                            DisplayMode = DataGridColumn.DisplayModeType.Image,
                            HorizontalAlign = HorizontalAlignment.Center,
                            ContentHorizontalAlign = HorizontalAlignment.Center,
                            ContentVerticalAlign = VerticalAlignment.Center
                        };
                        // The flag image is bound to the item's Flagged property; GetCellImage
                        // also supplies the flag picture for this column, including the hover-only
                        // gray flag.
                        column.SetBindingImage("Flagged");

                        column.AllowSelection = false;
                        // Edit mode reacts on mouse down, so a click on the flag cell is handled
                        // immediately rather than after a selection.
                        column.EditMode = EditModeType.CursorOnMouseDown;
                        column.UseFixedWidth = true;

                        intervals = new List<DataGridGroupInterval>
                        {
                            new DataGridGroupInterval(0L, Controls_base.Flagged),
                            new DataGridGroupInterval(null, Controls_base.NoFlag),
                        };

                        column.GroupIntervals = intervals;
                        column.GroupTextType = DataGridGroupTextType.Caption;
                        column.UseLetterLookup = false;

                        break;
                    case "Snoozed":
                        // The intervals are built first here because this case sets all grouping
                        // options inside the object initializer instead of after it.
                        intervals = new List<DataGridGroupInterval>
                        {
                            new DataGridGroupInterval(0L, Controls_base.Snoozed),
                            new DataGridGroupInterval(null, Controls_base.NotSnoozed),
                        };

                        column = new DataGridColumn(name, UI_base.Snoozed, 24)
                        {
                            DisplayMode = DataGridColumn.DisplayModeType.Image,
                            HorizontalAlign = HorizontalAlignment.Center,
                            ContentHorizontalAlign = HorizontalAlignment.Center,
                            ContentVerticalAlign = VerticalAlignment.Center,

                            AllowSelection = false,
                            UseFixedWidth = true,
                            GroupIntervals = intervals,
                            GroupTextType = DataGridGroupTextType.Caption,
                            UseLetterLookup = false,
                        };

                        // The image follows EverSnoozed, the same property GetSortField uses for
                        // this column.
                        column.SetBindingImage("EverSnoozed");

                        break;
                    case "Subject":
                        // The only text column whose binding reaches into the envelope; letter
                        // lookup lets typing jump to subjects by their first letter.
                        column = new DataGridColumn(name, UI_base.Subject, 260)
                        {
                            Binding = "Envelope.Subject",
                            UseLetterLookup = true
                        };
                        break;
                    case "Received":
                        column = new DataGridColumn(name, UI_base.Received, 120)
                        {
                            Binding = "ShowAfterDate"
                        };

                        // With ShowCompleteDate on, "g" is the .NET general short date and time
                        // pattern; otherwise the grid's own "[smart2]" format string is used. The
                        // same choice is repeated for the Delivered and Sent columns.
                        if (Program.Settings.GetValue("ShowCompleteDate", false))
                        {
                            column.DateTimeFormat = "g";
                        }
                        else
                        {
                            column.DateTimeFormat = "[smart2]";
                        }

                        // Date columns group by the shared universal date intervals and show the
                        // formatted value as the group header.
                        column.GroupIntervals = DataGridGroup.GetGroupIntervalsForUniversalDate();
                        column.GroupTextType = DataGridGroupTextType.DisplayValue;
                        column.UseLetterLookup = false;
                        break;
                    case "Delivered":
                        column = new DataGridColumn(name, UI_base.Delivered, 120)
                        {
                            Binding = "ReceivedDate"
                        };

                        if (Program.Settings.GetValue("ShowCompleteDate", false))
                        {
                            column.DateTimeFormat = "g";
                        }
                        else
                        {
                            column.DateTimeFormat = "[smart2]";
                        }

                        column.GroupIntervals = DataGridGroup.GetGroupIntervalsForUniversalDate();
                        column.GroupTextType = DataGridGroupTextType.DisplayValue;
                        column.UseLetterLookup = false;
                        break;
                    case "Sent":
                        // No Binding is set; the text comes from the "Sent" case of GetCellText,
                        // which can add a delayed-sending note.
                        column = new DataGridColumn(name, UI_base.Sent, 120);

                        if (Program.Settings.GetValue("ShowCompleteDate", false))
                        {
                            column.DateTimeFormat = "g";
                        }
                        else
                        {
                            column.DateTimeFormat = "[smart2]";
                        }

                        column.GroupIntervals = DataGridGroup.GetGroupIntervalsForUniversalDate();
                        column.GroupTextType = DataGridGroupTextType.DisplayValue;
                        column.UseLetterLookup = false;
                        break;
                    case "Size":
                        // Right-aligned size column; with UseCustomBinding the shown text is
                        // produced by GetCellText through TextHelpers.SizeToString rather than by
                        // raw binding.
                        column = new DataGridColumn(name, UI_base.Size, 70)
                        {
                            ContentHorizontalAlign = HorizontalAlignment.Right,
                            GroupIntervals = DataGridGroup.GetGroupIntervalsForSize(),
                            GroupTextType = DataGridGroupTextType.DisplayValue,
                            Binding = "Size",
                            UseCustomBinding = true,
                            UseLetterLookup = false
                        };
                        break;
                    case "Folder":
                        // Cells show the folder's DisplayName, but NeedGroupTitle uses the
                        // folder's DisplayPath for group headers.
                        column = new DataGridColumn(name, UI_base.Folder, 150)
                        {
                            Binding = "Folder.DisplayName",
                            GroupTextType = DataGridGroupTextType.Value,
                            UseLetterLookup = true
                        };
                        break;
                    case "Icon":
                        column = new DataGridColumn(name, UI_base.Icon, 24)
                        {
                            DisplayMode = DataGridColumn.DisplayModeType.Image,
                            HorizontalAlign = HorizontalAlignment.Center,
                            ContentHorizontalAlign = HorizontalAlignment.Center,
                            ContentVerticalAlign = VerticalAlignment.Center
                        };

                        // The icon image follows ActionFlags; the picture itself is chosen in
                        // GetCellImage, and GetCellText gives the flag names as the text value.
                        column.SetBindingImage("ActionFlags");

                        column.AllowSelection = false;
                        column.UseFixedWidth = true;
                        column.UseCustomBinding = true;

                        // Two groups: a 0-bounded interval captioned Unread and a null-bounded one
                        // captioned Read.
                        intervals = new List<DataGridGroupInterval>
                        {
                            new DataGridGroupInterval(0L, Controls_base.Unread),
                            new DataGridGroupInterval(null, Controls_base.Read),
                        };

                        column.GroupIntervals = intervals;
                        column.GroupTextType = DataGridGroupTextType.Caption;
                        column.UseLetterLookup = false;
                        break;
                    case "Category":
                        // Category cells are editable through a custom edit control opened on
                        // mouse down; SortFieldCallback localizes the categories, and the small
                        // CellSpacing pads each cell.
                        column = new DataGridColumn(name, UI_base.Tag, 60)
                        {
                            EditMode = EditModeType.CursorOnMouseDown,
                            EditStyle = EditStyleType.Edit,
                            Binding = "Categories",
                            GroupTextType = DataGridGroupTextType.Value,
                            SortFieldCallback = RenriVel.UI.Categories.CommonOperations.LocalizeCategories,
                            UseGroups = true,
                            UseCustomEditControl = true,
                            CellSpacing = new Padding(2, 1, 2, 1),
                            UseLetterLookup = false
                        };
                        break;
                    case "AccountName":
                        // Read-only text column whose text and group title both come from
                        // GetAccountName.
                        column = new DataGridColumn(name, UI_base.AccountName, 90)
                        {
                            GroupTextType = DataGridGroupTextType.Value,
                            EditMode = EditModeType.ReadOnly,
                            UseLetterLookup = false
                        };
                        break;
                    case "Account":
                        // Image column whose picture is the account avatar returned by
                        // GetCellImage.
                        column = new DataGridColumn(name, UI_base.AccountIcon, 24)
                        {
                            GroupTextType = DataGridGroupTextType.Value,
                            EditMode = EditModeType.ReadOnly,
                            UseFixedWidth = true,
                            DisplayMode = DataGridColumn.DisplayModeType.Image,
                            UseBindingImages = true,
                            ContentVerticalAlign = VerticalAlignment.Center
                        };
                        break;
                    case "From":
                        column = new DataGridColumn(name, UI_base.From, 150)
                        {
                            UseLetterLookup = true
                        };
                        break;
                    case "To":
                        column = new DataGridColumn(name, UI_base.To, 150)
                        {
                            UseLetterLookup = true
                        };
                        break;
                    case "Encrypted":
                        // Caption and positive group share the same Controls_base.Encrypted2 text.
                        column = new DataGridColumn(name, Controls_base.Encrypted2, 24)
                        {
                            DisplayMode = DataGridColumn.DisplayModeType.Image,
                            HorizontalAlign = HorizontalAlignment.Center,
                            ContentHorizontalAlign = HorizontalAlignment.Center,
                            ContentVerticalAlign = VerticalAlignment.Center,
                            AllowSelection = false,
                            UseFixedWidth = true
                        };

                        intervals = new List<DataGridGroupInterval>
                        {
                            new DataGridGroupInterval(0L, Controls_base.NotEncrypted),
                            new DataGridGroupInterval(null, Controls_base.Encrypted2),
                        };

                        column.GroupIntervals = intervals;
                        column.GroupTextType = DataGridGroupTextType.Caption;
                        column.UseLetterLookup = false;
                        break;
                    case "Signed":
                        column = new DataGridColumn(name, Controls_base.Signed, 24)
                        {
                            DisplayMode = DataGridColumn.DisplayModeType.Image,
                            HorizontalAlign = HorizontalAlignment.Center,
                            ContentHorizontalAlign = HorizontalAlignment.Center,
                            ContentVerticalAlign = VerticalAlignment.Center,
                            AllowSelection = false,
                            UseFixedWidth = true
                        };

                        // Same two-group layout as Encrypted, with NotSigned for the 0-bounded
                        // interval.
                        intervals = new List<DataGridGroupInterval>
                        {
                            new DataGridGroupInterval(0L, Controls_base.NotSigned),
                            new DataGridGroupInterval(null, Controls_base.Signed),
                        };

                        column.GroupIntervals = intervals;
                        column.GroupTextType = DataGridGroupTextType.Caption;
                        column.UseLetterLookup = false;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(name));
                }

                // Applied to every successfully created column after the switch, whatever its
                // case.
                setColumnImages(column);

                return column;
            }

            /// <summary>
            /// Returns the MailItem property name the grid reads per row to select its font, so
            /// unread and read mails can be drawn differently.
            /// </summary>
            public override string GetFontSelectionBindingProperty()
            {
                return nameof(MailItem.IsUnread);
            }

            /// <summary>
            /// Supplies cell images for the Flag, Icon and Account columns at 16 by 16 scaled to
            /// the parent control; any other column, or a non-flagged mail on a row that is not
            /// hovered, yields null.
            /// </summary>
            public override Image GetCellImage(int rowIndex, DataGridColumn column, MailItem mail)
            {
                if (column.Name == "Flag" && mail != null)
                {
                    if (mail.Flagged)
                    {
                        // A flagged mail always shows the full flag, hovered or not.
                        return MultiResImageResources.Flag.GetSuitableImageForSize(ScaleUtils.Scale(parentControl, new Size(16, 16)));
                    }
                    else if(rowIndex == parentControl.DataGrid.HoveredRow)
                    {
                        // On the hovered row an unflagged mail gets a gray flag as a hint that the
                        // cell can be clicked.
                        Size s = ScaleUtils.Scale(parentControl, new Size(16, 16));

                        Color from = Color.FromArgb(199, 199, 199); // in original images we use this gray
                        // The gray image is recolored only when the theme's hover color differs
                        // from the stored gray; when they match, the unmodified image is returned
                        // and no recoloring is done.
                        if (!ThemeManager.Instance.GetActiveTheme(this).MessagesHoverFlagUnreadColor.ARGBEquals(from))
                        {
                            return MultiResImageResources.FlagGray.GetSuitableImageForSizeRecolored(null,
                                s, from, ThemeManager.Instance.GetActiveTheme(this).MessagesHoverFlagUnreadColor);
                        }
                        return MultiResImageResources.FlagGray.GetSuitableImageForSize(s);
                    }
                }
                else if (column.Name == "Icon")
                {
                    // icon for hover only when the mail is not unread
                    if (rowIndex == parentControl.DataGrid.HoveredRow && !mail.IsUnread)
                    {
                        // Read mails on the hovered row show the gray mark image, recolored to the
                        // theme's hover color in the same way as the flag.
                        Size s = ScaleUtils.Scale(parentControl, new Size(16, 16));

                        Color from = Color.FromArgb(199, 199, 199); // in original images we use this gray
                        if (!ThemeManager.Instance.GetActiveTheme(this).MessagesHoverFlagUnreadColor.ARGBEquals(from))
                        {
                            return MultiResImageResources.MarkGray.GetSuitableImageForSizeRecolored(null,
                                s, from, ThemeManager.Instance.GetActiveTheme(this).MessagesHoverFlagUnreadColor);
                        }
                        return MultiResImageResources.MarkGray.GetSuitableImageForSize(s);
                    }

                    // Used for every non-hovered row and for unread mails on the hovered row.
                    return RenriVel.UI.Mail.CommonOperations.GetMailIcon(this, mail, ScaleUtils.Scale(parentControl, new Size(16, 16)));
                }
                else if (column.Name == "Account")
                {
                    // Avatar is requested at the same scaled 16 by 16 size as the other images.
                    return mail.GetAccountAvatar(ScaleUtils.Scale(parentControl, new Size(16, 16)));
                }
                return null;
            }

            /// <summary>
            /// Returns the text value of a cell for names whose columns need computed text; any
            /// other name returns an empty string.
            /// </summary>
            public override string GetCellText(int rowIndex, DataGridColumn column, MailItem mail)
            {
                switch (column.Name)
                {
                    case "Icon":
                        // When no action flag is set the text falls back to the Unread caption;
                        // otherwise it is the enum's string form, such as the combined flag names.
                        if (mail.ActionFlags != MailFlags.None)
                        {
                            return mail.ActionFlags.ToString();
                        }
                        return Controls_base.Unread;
                    case "From":
                        return mail.Envelope.From.ToShortString();
                    case "To":
                        return mail.Envelope.To.ToShortString();
                    case "AccountName":
                        return mail.GetAccountName();
                    case "Size":
                        // For example a Size value is turned into a readable size string by
                        // TextHelpers.SizeToString.
                        return TextHelpers.SizeToString(mail.Size);
                    case "Category":
                        // Display names are resolved against the currently shown folder here,
                        // whereas NeedGroupTitle passes null.
                        return mail.GetCategoryDisplayNames(parentControl.Folder);
                    case "Sent":
                        // The origination date is first formatted with the column's DateTimeFormat
                        // by the grid.
                        string result = parentControl.DataGrid.GetDateTimeCellText(column, mail.Envelope.OriginationDate);

                        // A date at or after the current UTC time is treated as a pending delayed
                        // send: for a mail dated one hour ahead the formatted date is wrapped in
                        // the UI_base.SendingDelayedTo template.
                        if (mail.Envelope.OriginationDate.ToUniversalTime() >= DateTime.UtcNow)
                        {
                            result = string.Format(UI_base.SendingDelayedTo, result);
                        }
                        return result;
                    default:
                        return String.Empty;
                }
            }

            /// <summary>
            /// Maps a column name to the MailSort field used for sorting; "Received" and any
            /// unknown name both sort by ShowAfterDate.
            /// </summary>
            public override SortField GetSortField(string columnName)
            {
                switch (columnName)
                {
                    case "Icon":
                        return MailSort.HasBeenRead;
                    case "Flag":
                        return MailSort.Flagged;
                    case "Priority":
                        return MailSort.Importance;
                    case "Attachment":
                        return MailSort.HasAttachments;
                    case "Subject":
                        return MailSort.Subject;
                    case "Received":
                        return MailSort.ShowAfterDate;
                    case "Sent":
                        return MailSort.OriginationDate;
                    case "Delivered":
                        return MailSort.ReceivedDate;
                    case "Size":
                        return MailSort.Size;
                    case "Folder":
                        return MailSort.Folder;
                    case "From":
                        return MailSort.From;
                    case "To":
                        return MailSort.To;
                    case "Account":
                    case "AccountName":
                        // Account sorting orders by the configured account name; when the account
                        // is not found the raw id is used, and a null id sorts as an empty string.
                        return MailSort.GetAccountSort(accountId =>
                        {
                            string name = Program.AccountManager.GetAccountById(accountId)?.Configuration.AccountName;
                            return name ?? accountId ?? String.Empty;
                        });
                    case "Category":
                        // Categories sort by their localized names, so the order matches what the
                        // user sees.
                        return MailSort.GetCategorySort(RenriVel.UI.Categories.CommonOperations.LocalizeCategoryName);
                    case "Encrypted":
                        return MailSort.IsEncrypted;
                    case "Signed":
                        return MailSort.IsSigned;

                    case "Snoozed":
                        return MailSort.EverSnoozed;
                    default:
                        return MailSort.ShowAfterDate;
                }
            }


            /// <summary>
            /// Sets group header text for Category, Folder and account columns from the first item
            /// in the group; other columns keep the text already in e. The group's DataSource must
            /// hold at least one MailItem.
            /// </summary>
            public override void NeedGroupTitle(object sender, DataGridNeedGroupTitleEventArgs e)
            {
                string columnName = e.Column.Name;

                switch (columnName)
                {
                    case "Category":
                        e.Text = ((MailItem)e.Group.DataSource[0]).GetCategoryDisplayNames(null);
                        break;
                    case "Folder":
                        // Folder groups use the full DisplayPath, which tells apart folders that
                        // share a display name.
                        e.Text = ((MailItem)e.Group.DataSource[0]).Folder.DisplayPath;
                        break;
                    case "Account":
                    case "AccountName":
                        e.Text = ((MailItem)e.Group.DataSource[0]).GetAccountName();
                        break;
                }
            }

            /// <summary>
            /// Decides whether the first row should be selected for a given sort: a date sort, in
            /// first or second position, selects first only when descending, so the newest mail is
            /// on top. For [Subject ascending, ShowAfterDate descending] the second field decides
            /// and the result is true; for [ShowAfterDate ascending] it is false. Otherwise the
            /// first field selects first only when ascending. At least one sort field is required,
            /// as sortFields[0] is read unconditionally.
            /// </summary>
            public override bool ShouldSelectFirst(SortField[] sortFields)
            {
                if (sortFields[0].Expression.Equals(MailSort.ShowAfterDate.Expression) ||
                    sortFields[0].Expression.Equals(MailSort.OriginationDate.Expression))
                {
                    return sortFields[0].Sort == SortField.SortOrder.Descending;
                }
                else
                {
                    if (sortFields.Length > 1)
                    {
                        if (sortFields[1].Expression.Equals(MailSort.ShowAfterDate.Expression) ||
                            sortFields[1].Expression.Equals(MailSort.OriginationDate.Expression))
                        {
                            return sortFields[1].Sort == SortField.SortOrder.Descending;
                        }
                    }
                }

                return sortFields[0].Sort == SortField.SortOrder.Ascending;
            }

            public override void OnOpen(object sender, EventArgs e)
            {
                // Opening a mail runs the parent's open action with showIfNotShown set to false.
                parentControl.PerformOpenAction(showIfNotShown: false);
            }

            /// <summary>
            /// Each new selection re-enables auto mark-as-read on the bound detail before the
            /// refresh happens.
            /// </summary>
            public override void OnSelect(object sender, EventArgs e)
            {
                if (parentControl.BoundMessageDetail != null)
                {
                    parentControl.BoundMessageDetail.AllowAutoMarkAsRead = true;
                }

                if (parentControl.Folder != null)
                {
                    // do not sync when selection quickly changes

                    selectTimer.Stop();
                    // Stopping then starting restarts the timer's interval, so during rapid
                    // selection changes the detail is refreshed once, after the last change.
                    selectTimer.Start();
                }
                else
                {
                    // Without a folder there is no delay and the detail is updated right away.
                    UpdateSelectedMessage();
                }
            }

            private void selectTimer_Tick(object sender, EventArgs e)
            {
                // Stopped first so a single tick leads to a single UpdateSelectedMessage until
                // OnSelect starts the timer again.
                selectTimer.Stop();

                UpdateSelectedMessage();
            }

            private void UpdateSelectedMessage()
            {
                // Order matters: SelectedMessageChanging handlers run while the detail still shows
                // the previous mail, and SelectedMessageChanged handlers run after the detail
                // holds CurrentMessage.
                parentControl.SelectedMessageChanging?.Invoke(this, EventArgs.Empty);

                parentControl.messageDetail.Refresh(parentControl.CurrentMessage);
                
                parentControl.SelectedMessageChanged?.Invoke(this, EventArgs.Empty);
            }

            public override void OnUseGroupsChanged(bool useGroups)
            {
                // Persists the grouping choice so the mail view opens with the same setting next
                // time.
                Program.Settings.SetValue("UseGroupsInMailView", useGroups);
            }

            public override void OnRefreshItems(object sender, NotifyCollectionChangedEventArgs<MailItem> e)
            {
                // helps updating folder in the reading pane path, do not use e.RefreshedItems.IndexOf(messageDetail.CurrentMail) != -1 due to RealEquals comparison
                foreach (MailItem item in e.NewItems)
                {
                    // Only the first matching item triggers RefreshEnvelope, so the envelope is
                    // refreshed at most once per notification.
                    if (ReferenceEquals(parentControl.messageDetail.CurrentMail, item))
                    {
                        parentControl.messageDetail.RefreshEnvelope();
                        break;
                    }
                }
            }

            /// <summary>
            /// Chooses the compact custom layout for the message grid.
            /// </summary>
            public override bool UseCustomLayout
            {
                get
                {
                    // The threshold width is read from MailViewCompactLayoutWidth, 600 by default,
                    // and scaled for the parent control so it compares with the grid's scaled
                    // width.
                    int compactViewWidth = ScaleUtils.Scale(parentControl, Program.Settings.GetValue("MailViewCompactLayoutWidth", 600));

                    // user setting directs the swtich layout decision
                    if (useCompactLayoutForSmallWidth)
                    {
                        // For example with a scaled threshold of 600, a grid 500 wide uses the
                        // compact layout and one 700 wide does not; this flag is checked before
                        // alwaysUseCompactLayout, so it takes precedence.
                        return parentControl.DataGrid.Width < compactViewWidth;
                    }
                    // user setting says always the compact layout
                    else if (alwaysUseCompactLayout)
                    {
                        return true;
                    }

                    // With neither flag set the standard layout is always used.
                    return false;
                }
            }
        }
    }
}
