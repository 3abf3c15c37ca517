/*
 * Shows the groups found by a deduplication run and lets the user set, item by item, what happens
 * to each copy before the run's move worker is started. The constructor fills the caption and
 * description from the deduplicator's option and count. OnLoad wraps each returned group in a UI
 * wrapper, fills the two action lists and then builds the columns for both grids. The upper grid
 * lists one row per group; selecting a row fills the lower grid, which starts collapsed, with that
 * group's items and an editable Action column. Which of the four group lists is non-null decides
 * the columns, the data source and the action choices, tested in the order mail, events, tasks,
 * contacts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.Deduplicator;
using RenriVel.Resources;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Task;
using RenriVel.UI.Contacts;
using RenriVel.UI.Controls;
using RenriVel.UI.Schedule;
using RenriVel.UI.Tasks;
using RenriVel.Utils;

namespace RenriVel.UI.Forms {

	/// <summary>
	/// Dialog over a Deduplicator whose results are already computed; the process button hands the
	/// deduplicator's move worker to a progress dialog and then closes this form.
	/// </summary>
	public class FormDeduplicatorResults : BorderlessBaseForm {

		/// <summary>
		/// Non-generic base of the group wrappers, so the grid handlers can read the count and icon
		/// of a row without knowing its item type.
		/// </summary>
		private class DuplicatedItemGroupUI {
			public int ItemsCount { get; internal init; }

			/// <summary>
			/// Null here; only the generic subclass picks an icon, and callers use ?. so a null
			/// list leaves the image cell empty.
			/// </summary>
			public virtual Common.UI.ImageList.ImageList? ImageList => default;
		}

		/// <summary>
		/// Row object of the upper grid, typed so the column bindings can reach fields such as
		/// Envelope.Subject or Name.DisplayName on the main item.
		/// </summary>
		private class DuplicatedItemGroupUI<T> : DuplicatedItemGroupUI {
			private readonly Control parentControl;
			private readonly DuplicatedItemGroup<T> group;

			public override Common.UI.ImageList.ImageList? ImageList {
				get {
					// Picks the icon from the runtime type of the group's main item, which is read
					// through MainItemGeneric for mail and MainItem for the other kinds; any other
					// type gives null.
					if (group.MainItemGeneric is MailItem) {
						return MultiResImageResources.Mail;
					} else if (group.MainItem is EventItem) {
						return MultiResImageResources.Day;
					} else if (group.MainItem is TaskItem) {
						return MultiResImageResources.Task;
					} else if (group.MainItem is ContactItem) {
						return MultiResImageResources.UserOutline;
					} else {
						return default;
					}
				}
			}

			public DuplicatedItemGroup<T> DuplicatedItemGroup => group;
			public T MainItem => group.MainItemGeneric;

			public DuplicatedItemGroupUI(Control parentControl, DuplicatedItemGroup<T> group) {
				this.parentControl = parentControl;
				this.group = group;
				// Counted once here and never refreshed; DrawCell shows this count minus one, so a
				// group of 3 items reads as 2 duplicates.
				this.ItemsCount = group.DuplicatedItems.Count();
			}
		}

		/// <summary>
		/// Row object of the lower grid; Action reads and writes the wrapped DuplicatedItem
		/// directly, so a choice made in the grid is stored on that item and not kept in this
		/// wrapper.
		/// </summary>
		private class DuplicatedItemUI {
			private readonly DuplicatedItem item;
			private readonly Control parentControl;

			public object Item => item.Item;

			public DuplicatedItemAction Action {
				get => item.Action;
				set => item.Action = value;
			}

			/// <summary>
			/// Same type-to-icon mapping as the group wrapper, but tested against the wrapped item
			/// itself.
			/// </summary>
			public Common.UI.ImageList.ImageList? ImageList {
				get {
					if (item.Item is MailItem) {
						return MultiResImageResources.Mail;
					} else if (item.Item is EventItem) {
						return MultiResImageResources.Day;
					} else if (item.Item is TaskItem) {
						return MultiResImageResources.Task;
					} else if (item.Item is ContactItem) {
						return MultiResImageResources.UserOutline;
					} else {
						return default;
					}
				}
			}

			public DuplicatedItemUI(Control parentControl, DuplicatedItem item) {
				this.parentControl = parentControl;
				this.item = item;
			}
		}

		/// <summary>
		/// Typed view used by the mail and contact column bindings of the lower grid, which need
		/// ItemGeneric instead of the untyped Item.
		/// </summary>
		private class DuplicatedItemUI<T> : DuplicatedItemUI {
			private readonly DuplicatedItem<T> duplicatedItem;
			public T ItemGeneric => duplicatedItem.ItemGeneric;

			public DuplicatedItemUI(Control parentControl, DuplicatedItem<T> item) : base(parentControl, item) {
				this.duplicatedItem = item;
			}
		}

		/// <summary>
		/// One entry of the Action drop-down; Caption turns the action into its localized label,
		/// and any action not handled by the switch gets an empty string.
		/// </summary>
		private class UIKeep {
			private DuplicatedItemAction action;

			public DuplicatedItemAction Action { get => action; set => action = value; }

			public string Caption => action switch {
				DuplicatedItemAction.Delete => Resources.UI.Forms.Remove2,
				DuplicatedItemAction.Keep => Resources.UI.Forms.Keep,
				DuplicatedItemAction.Merge => Resources.UI.Forms.Merge,
				_ => string.Empty,
			};

			public UIKeep(DuplicatedItemAction action) {
				this.action = action;
			}
		}

		/// <summary>
		/// Only builds the controls; the public constructor chains here first so the labels exist
		/// before it sets their text.
		/// </summary>
		private FormDeduplicatorResults() {
			InitializeComponent();
		}

		/// <summary>
		/// Sets only the header texts; the grids are filled later in OnLoad. An option outside the
		/// four cases leaves the description empty.
		/// </summary>
		public FormDeduplicatorResults(Deduplicator.Deduplicator deduplicator) : this() {
			this.deduplicator = deduplicator;
			string operation = string.Empty;

			switch (deduplicator.DuplicatedOption) {
				case DuplicatedItemOptions.MoveToTrash:
					operation = Resources.UI.Forms.DuplicatedItemsWillBeMovedIntoTrash;
					break;

				case DuplicatedItemOptions.MoveToCustomFolder:
					// DisplayName may be null when no custom folder is set; string.Format renders
					// a null argument as an empty string.
					operation = string.Format(Resources.UI.Forms.DuplicatedItemsWillBeMovedIntoFolder, deduplicator.DuplicateItemsCustomFolder?.DisplayName);
					break;

				case DuplicatedItemOptions.DeletePermanently:
					operation = Resources.UI.Forms.DuplicatedItemsWillBeDeleted;
					break;

				case DuplicatedItemOptions.Merge:
					operation = Resources.UI.Forms.DuplicatedItemsWillBeMerged;
					break;

				default:
					break;
			}

			this.labelCaption.Text = string.Format(Resources.UI.Forms.DuplicatesFound, deduplicator.DuplicatedItemsCount);
			// Caption is 1.2 times the form font, for example 9 pt becomes 10.8 pt.
			this.labelCaption.Font = Common.UI.FontCache.CreateFont(this.Font.FontFamily, this.Font.SizeInPoints * 1.2f);

			this.labelDescription.Text = operation;
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);

			// Used only by DrawCell for the link-style count text.
			this.fontUnderline = Common.UI.FontCache.CreateFont(this.controlDataGridResults.Font, FontStyle.Underline);

			// Each list is created on the first group only, so a list stays null when its getter
			// yields no groups; the rest of the form uses that null to tell which kinds of item
			// are present.
			foreach (DuplicatedItemGroup<MailItem> group in deduplicator.GetDuplicatedMailItems()) {
				this.groupListMails ??= new BindableList<DuplicatedItemGroupUI<MailItem>>();
				this.groupListMails.Add(new DuplicatedItemGroupUI<MailItem>(this, group));
			}

			foreach (DuplicatedItemGroup<EventItem> group in deduplicator.GetDuplicatedEventItems()) {
				this.groupListEvents ??= new BindableList<DuplicatedItemGroupUI<EventItem>>();
				this.groupListEvents.Add(new DuplicatedItemGroupUI<EventItem>(this, group));
			}

			foreach (DuplicatedItemGroup<TaskItem> group in deduplicator.GetDuplicatedTaskItems()) {
				this.groupListTasks ??= new BindableList<DuplicatedItemGroupUI<TaskItem>>();
				this.groupListTasks.Add(new DuplicatedItemGroupUI<TaskItem>(this, group));
			}

			foreach (DuplicatedItemGroup<ContactItem> group in deduplicator.GetDuplicatedContactItems()) {
				this.groupListContacts ??= new BindableList<DuplicatedItemGroupUI<ContactItem>>();
				this.groupListContacts.Add(new DuplicatedItemGroupUI<ContactItem>(this, group));
			}

			// Keep and Delete for mail, events and tasks; contacts get the second list, which also
			// offers Merge.
			this.listActionsWithoutMerge.Add(new UIKeep(DuplicatedItemAction.Keep));
			this.listActionsWithoutMerge.Add(new UIKeep(DuplicatedItemAction.Delete));

			this.listActions.Add(new UIKeep(DuplicatedItemAction.Keep));
			this.listActions.Add(new UIKeep(DuplicatedItemAction.Delete));
			this.listActions.Add(new UIKeep(DuplicatedItemAction.Merge));

			// Must run after the lists are filled, because both builders branch on which group
			// list is non-null.
			this.setGroupsDatagridColumns();
			this.setDetailsDatagridColumns();
		}

		private void buttonProcess_Click(object sender, EventArgs e) {
			// Shown modally; the worker is passed with the caption, and the form closes once the
			// progress dialog returns, whatever it returned.
			using (formProgress form = new formProgress(RenriVel.Resources.UI.Forms.Deduplicating, deduplicator.DuplicatesMoveWorker, true)) {
				form.ShowDialog(this);
			}
			this.Close();
		}

		private void controlDataGridResults_CellClicked(object? sender, DataGridCellClickedEventArgs e) {
			// A single click opens the details pane only on the count cell, which is drawn as a
			// link; a double click anywhere in the row does the same.
			if (e.Column?.Name == "duplicitiesCount") {
				this.showDetails();
			}
		}

		private void controlDataGridResults_CellDoubleClicked(object? sender, DataGridCellClickedEventArgs e) {
			this.showDetails();
		}

		private void controlDataGridResults_MouseMove(object? sender, MouseEventArgs e) {
			var column = this.controlDataGridResults.GetColumn(e.Location);

			if (column != null) {
				// Hand cursor only over the count column and only when a row lies under the
				// pointer (GetRow not negative); other columns reset it to the default cursor.
				this.controlDataGridResults.Cursor = column.Name == "duplicitiesCount" && this.controlDataGridResults.GetRow(e.Location) >= 0 ? CommonUIUtils.HandCursor : Cursors.Default;
			}
		}

		/// <summary>
		/// Paints the count cell by hand: background first, then right-aligned, vertically centered
		/// underlined text in the theme's link color. Handled stops the grid's default drawing.
		/// </summary>
		private void controlDataGridResults_DrawCell(object? sender, DrawDataGridCellEventArgs e) {
			if (e.Column.Name == "duplicitiesCount") {
				e.Graphics.FillRectangle(e.BackBrush, e.ClientBounds);
				DuplicatedItemGroupUI dup = (DuplicatedItemGroupUI)e.BoundObject.EnsureNotNull();

				string text;
				// With contacts and the Merge option the label uses the merge wording; for a
				// contact group of 4 items it shows 3.
				if (this.groupListContacts != null && this.deduplicator.DuplicatedOption == DuplicatedItemOptions.Merge) {
					text = string.Format(Resources.UI.Forms.ContactsMerged, dup.ItemsCount - 1);
				} else {
					text = string.Format(Resources.UI.Forms.DuplicatesCount, dup.ItemsCount - 1);
				}

				TextRenderer.DrawText(e.Graphics, text, this.fontUnderline, e.Bounds, ThemeManager.Instance.GetActiveTheme(this).Link, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Rebuilds the lower grid only when exactly one group row is selected; with several or
		/// none selected, the previous details stay. The branch is picked by the first non-null
		/// list in the same order as setGroupsDatagridColumns, so it matches the type of rows that
		/// grid was bound to.
		/// </summary>
		private void controlDataGridResults_FocusedIndexChanged(object? sender, DataGridFocusedIndexChangedEventArgs e) {
			if (this.controlDataGridResults.SelectedItemsCount == 1) {
				if (this.groupListMails != null) {
					if (this.controlDataGridResults.SelectedItems.First() is DuplicatedItemGroupUI<MailItem> group) {
						// A new list of wrappers is built on every selection change; the Action
						// values live on the underlying DuplicatedItems, so earlier edits reappear
						// when a group is selected again.
						BindableList<DuplicatedItemUI<MailItem>> itemList = new BindableList<DuplicatedItemUI<MailItem>>();

						foreach (DuplicatedItem<MailItem> item in group.DuplicatedItemGroup.DuplicatedItemsGeneric) {
							itemList.Add(new DuplicatedItemUI<MailItem>(this, item));
						}

						this.controlDataGridDetails.SetDataSource(itemList);
					}
				} else if (this.groupListEvents != null) {
					if (this.controlDataGridResults.SelectedItems.First() is DuplicatedItemGroupUI<EventItem> group) {
						BindableList<DuplicatedItemUI<EventItem>> itemList = new BindableList<DuplicatedItemUI<EventItem>>();

						foreach (DuplicatedItem<EventItem> item in group.DuplicatedItemGroup.DuplicatedItemsGeneric) {
							itemList.Add(new DuplicatedItemUI<EventItem>(this, item));
						}

						this.controlDataGridDetails.SetDataSource(itemList);
					}
				} else if (this.groupListTasks != null) {
					if (this.controlDataGridResults.SelectedItems.First() is DuplicatedItemGroupUI<TaskItem> group) {
						BindableList<DuplicatedItemUI<TaskItem>> itemList = new BindableList<DuplicatedItemUI<TaskItem>>();

						foreach (DuplicatedItem<TaskItem> item in group.DuplicatedItemGroup.DuplicatedItemsGeneric) {
							itemList.Add(new DuplicatedItemUI<TaskItem>(this, item));
						}

						this.controlDataGridDetails.SetDataSource(itemList);
					}
				} else if (this.groupListContacts != null) {
					if (this.controlDataGridResults.SelectedItems.First() is DuplicatedItemGroupUI<ContactItem> group) {
						BindableList<DuplicatedItemUI<ContactItem>> itemList = new BindableList<DuplicatedItemUI<ContactItem>>();

						foreach (DuplicatedItem<ContactItem> item in group.DuplicatedItemGroup.DuplicatedItemsGeneric) {
							itemList.Add(new DuplicatedItemUI<ContactItem>(this, item));
						}

						this.controlDataGridDetails.SetDataSource(itemList);
					}
				}
			}
		}

		/// <summary>
		/// Opens the matching editor for the double-clicked item by its runtime type; any other
		/// type does nothing.
		/// </summary>
		private void controlDataGridDetails_CellDoubleClicked(object? sender, DataGridCellClickedEventArgs e) {
			if (e.BoundObject is DuplicatedItemUI item) {
				if (item.Item is MailItem mailItem) {
					formMail.ShowMailForm(mailItem);
				} else if (item.Item is EventItem eventItem) {
					formEvent.ShowEventForm(eventItem);
				} else if (item.Item is TaskItem taskItem) {
					formTask.ShowTaskForm(taskItem);
				} else if (item.Item is ContactItem contactItem) {
					RenriVel.UI.Contacts.CommonOperations.OpenContactDetails(contactItem);
				}
			}
		}

		/// <summary>
		/// Supplies the drop-down rows for the Action editor; Merge is offered only when contact
		/// groups are present.
		/// </summary>
		private void controlDataGridDetails_NeedMasterDetailDataSource(object? sender, DataGridNeedMasterDetailDataSourceEventArgs e) {
			if (e.Column.Name == "Action") {
				if (this.groupListContacts != null) {
					e.MasterDetailDataGrid.SetDataSource(this.listActions);
				} else {
					e.MasterDetailDataGrid.SetDataSource(this.listActionsWithoutMerge);
				}
			}
		}

		/// <summary>
		/// Text for the Action cell; an action not listed leaves Value unset.
		/// </summary>
		private void controlDataGridDetails_CellNeedText(object? sender, DataGridCellNeedValueEventArgs e) {
			if (e.Column?.Name == "Action") {
				var action = ((DuplicatedItemUI)e.BoundObject!).Action;

				switch (action) {
					case DuplicatedItemAction.Keep: e.Value = Resources.UI.Forms.Keep; break;
					case DuplicatedItemAction.Delete: e.Value = Resources.UI.Forms.Remove2; break;
					case DuplicatedItemAction.Merge: e.Value = Resources.UI.Forms.Merge; break;
				}
			}
		}

		/// <summary>
		/// Asks the icon list for an image fitting 16 by 16 scaled to the form's DPI, passing
		/// whether the grid background is dark.
		/// </summary>
		private void ControlDataGridResults_CellNeedImage(object? sender, DataGridCellNeedValueEventArgs e) {
			if (e.BoundObject is DuplicatedItemGroupUI item) {
				if (e.Column?.Name == "Image") {
					e.Value = item.ImageList?.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16)), this.controlDataGridResults.BackColor.IsDarkColor());
				}
			}
		}

		private void ControlDataGridDetails_CellNeedImage(object? sender, DataGridCellNeedValueEventArgs e) {
			if (e.BoundObject is DuplicatedItemUI item) {
				if (e.Column?.Name == "Image") {
					e.Value = item.ImageList?.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16)), this.controlDataGridDetails.BackColor.IsDarkColor());
				}
			}
		}

		/// <summary>
		/// Expands the details pane only on its first opening and then leaves 120 pixels below the
		/// splitter (a 500 pixel container puts it at 380); later calls keep any splitter position
		/// the user has set.
		/// </summary>
		private void showDetails() {
			if (this.splitContainer.Panel2Collapsed) {
				this.splitContainer.Panel2Collapsed = false;
				this.splitContainer.SplitterDistance = this.splitContainer.Height - 120;
			}
		}

		/// <summary>
		/// Rebuilds the upper grid's columns between BeginUpdate and EndUpdate. The count column is
		/// created up front and added last in whichever branch runs, 120 wide for contacts and 80
		/// otherwise.
		/// </summary>
		private void setGroupsDatagridColumns() {
			this.controlDataGridResults.BeginUpdate();
			this.controlDataGridResults.Columns.Clear();

			DataGridColumn column;

			DataGridColumn duplicitiesColumn = new DataGridColumn("duplicitiesCount", "", this.groupListContacts != null ? 120 : 80);

			// Custom binding: the value comes from the CellNeedImage handler, not from a property
			// of the row.
			column = new DataGridColumn("Image", "", 24);
			column.UseCustomBinding = true;
			column.ContentVerticalAlign = VerticalAlignment.Center;
			column.UseFixedWidth = true;
			column.UseBindingImages = true;
			this.controlDataGridResults.Columns.Add(column);

			column = new DataGridColumn("folder", Resources.UI_base.Folder, 150);
			// Shared by all kinds; pattern matching reads the folder path from the main item
			// whatever its type.
			column.SetBinding<DuplicatedItemGroupUI>(item => {
				return item switch {
					DuplicatedItemGroupUI<MailItem> withMail => withMail.MainItem.Folder.DisplayPath,
					DuplicatedItemGroupUI<EventItem> withEvent => withEvent.MainItem.Folder.DisplayPath,
					DuplicatedItemGroupUI<TaskItem> withTask => withTask.MainItem.Folder.DisplayPath,
					DuplicatedItemGroupUI<ContactItem> withContact => withContact.MainItem.Folder.DisplayPath,
					_ => null,
				};
			});
			this.controlDataGridResults.Columns.Add(column);

			// Mail takes precedence; if mail groups exist, the grid shows only them even when
			// other lists are non-null.
			if (this.groupListMails != null) {
				column = new DataGridColumn("from", Resources.UI_base.From, 100);
				column.SetBinding<DuplicatedItemGroupUI<MailItem>>(item => item.MainItem.Envelope.From);
				this.controlDataGridResults.Columns.Add(column);

				column = new DataGridColumn("subject", Resources.UI_base.Subject, 200);
				column.SetBinding<DuplicatedItemGroupUI<MailItem>>(item => item.MainItem.Envelope.Subject);
				this.controlDataGridResults.Columns.Add(column);

				this.controlDataGridResults.Columns.Add(duplicitiesColumn);

				this.controlDataGridResults.SetDataSource(this.groupListMails);
			} else if (this.groupListEvents != null || this.groupListTasks != null) {
				// Events and tasks share the start, end and summary columns; "g" is the standard
				// short date and short time format.
				column = new DataGridColumn("start", Resources.UI_base.Start, 90);
				column.SetBinding<DuplicatedItemGroupUI>(item => {
					return item switch {
						DuplicatedItemGroupUI<EventItem> withEvent => withEvent.MainItem.Start,
						DuplicatedItemGroupUI<TaskItem> withTask => withTask.MainItem.Start,
						_ => null,
					};
				});
				column.DateTimeFormat = "g";
				this.controlDataGridResults.Columns.Add(column);

				column = new DataGridColumn("end", Resources.UI_base.End, 90);
				column.SetBinding<DuplicatedItemGroupUI>(item => {
					return item switch {
						DuplicatedItemGroupUI<EventItem> withEvent => withEvent.MainItem.End,
						DuplicatedItemGroupUI<TaskItem> withTask => withTask.MainItem.End,
						_ => null,
					};
				});
				column.DateTimeFormat = "g";
				this.controlDataGridResults.Columns.Add(column);

				column = new DataGridColumn("summary", Resources.UI_base.Summary, 120);
				column.SetBinding<DuplicatedItemGroupUI>(item => {
					return item switch {
						DuplicatedItemGroupUI<EventItem> withEvent => withEvent.MainItem.Summary,
						DuplicatedItemGroupUI<TaskItem> withTask => withTask.MainItem.Summary,
						_ => null,
					};
				});
				this.controlDataGridResults.Columns.Add(column);

				this.controlDataGridResults.Columns.Add(duplicitiesColumn);

				// Events are bound when both event and task groups exist.
				if (this.groupListEvents != null) {
					this.controlDataGridResults.SetDataSource(this.groupListEvents);
				} else {
					this.controlDataGridResults.SetDataSource(this.groupListTasks);
				}
			} else if (this.groupListContacts != null) {
				column = new DataGridColumn("fullName", Resources.UI_base.FullName, 150);
				column.SetBinding<DuplicatedItemGroupUI<ContactItem>>(item => {
					return item.MainItem.Name.DisplayName;
				});
				this.controlDataGridResults.Columns.Add(column);

				column = new DataGridColumn("email", Resources.UI_base.Email, 150);
				column.SetBinding<DuplicatedItemGroupUI<ContactItem>>(item => {
					return item.MainItem.PrimaryEmail?.Email;
				});
				this.controlDataGridResults.Columns.Add(column);

				this.controlDataGridResults.Columns.Add(duplicitiesColumn);

				this.controlDataGridResults.SetDataSource(this.groupListContacts);
			}

			this.controlDataGridResults.EndUpdate();
		}

		/// <summary>
		/// Builds the lower grid's columns once in OnLoad; the same branch order as the upper grid
		/// keeps the column bindings matching the wrapper type that FocusedIndexChanged puts into
		/// this grid.
		/// </summary>
		private void setDetailsDatagridColumns() {
			this.controlDataGridDetails.BeginUpdate();
			this.controlDataGridDetails.Columns.Clear();

			DataGridColumn column;

			column = new DataGridColumn("Image", "", 24);
			// Unlike the upper grid, this image column binds the icon list directly, and
			// CellNeedImage turns it into a sized image.
			column.SetBinding<DuplicatedItemUI>(item => item.ImageList);
			column.ContentVerticalAlign = VerticalAlignment.Center;
			column.UseFixedWidth = true;
			column.UseBindingImages = true;
			this.controlDataGridDetails.Columns.Add(column);

			column = new DataGridColumn(Resources.UI_base.Folder, 150);
			column.SetBinding<DuplicatedItemUI>(item => {
				return item.Item switch {
					MailItem withMail => withMail.Folder.DisplayPath,
					EventItem withEvent => withEvent.Folder.DisplayPath,
					TaskItem withTask => withTask.Folder.DisplayPath,
					ContactItem withContact => withContact.Folder.DisplayPath,
					_ => null,
				};
			});
			this.controlDataGridDetails.Columns.Add(column);

			if (this.groupListMails != null) {
				column = new DataGridColumn(Resources.UI_base.From, 100);
				column.SetBinding<DuplicatedItemUI<MailItem>>(item => item.ItemGeneric.Envelope.From);
				this.controlDataGridDetails.Columns.Add(column);

				column = new DataGridColumn(Resources.UI_base.Subject, 200);
				column.SetBinding<DuplicatedItemUI<MailItem>>(item => item.ItemGeneric.Envelope.Subject);
				this.controlDataGridDetails.Columns.Add(column);

				column = new DataGridColumn(Resources.UI_base.Received, 100);
				column.SetBinding<DuplicatedItemUI<MailItem>>(item => item.ItemGeneric.ReceivedDate);
				column.DateTimeFormat = "[smart2]";
				this.controlDataGridDetails.Columns.Add(column);
			} else if (this.groupListEvents != null || this.groupListTasks != null) {
				column = new DataGridColumn(Resources.UI_base.Start, 100);
				column.SetBinding<DuplicatedItemUI>(item => {
					// The details show StartLocal and EndLocal, while the group rows bind Start
					// and End.
					return item.Item switch {
						EventItem withEvent => withEvent.StartLocal,
						TaskItem withTask => withTask.StartLocal,
						_ => null,
					};
				});
				column.DateTimeFormat = "g";
				this.controlDataGridDetails.Columns.Add(column);

				column = new DataGridColumn(Resources.UI_base.End, 100);
				column.SetBinding<DuplicatedItemUI>(item => {
					return item.Item switch {
						EventItem withEvent => withEvent.EndLocal,
						TaskItem withTask => withTask.EndLocal,
						_ => null,
					};
				});
				column.DateTimeFormat = "g";
				this.controlDataGridDetails.Columns.Add(column);

				column = new DataGridColumn(Resources.UI_base.Summary, 200);
				column.SetBinding<DuplicatedItemUI>(item => {
					return item.Item switch {
						EventItem withEvent => withEvent.Summary,
						TaskItem withTask => withTask.Summary,
						_ => null,
					};
				});
				this.controlDataGridDetails.Columns.Add(column);
			} else if (this.groupListContacts != null) {
				column = new DataGridColumn(Resources.UI_base.FullName, 200);
				column.SetBinding<DuplicatedItemUI<ContactItem>>(item => item.ItemGeneric.Name.DisplayName);
				this.controlDataGridDetails.Columns.Add(column);

				column = new DataGridColumn(Resources.UI_base.Email, 200);
				column.SetBinding<DuplicatedItemUI<ContactItem>>(item => item.ItemGeneric.PrimaryEmail?.Email);
				this.controlDataGridDetails.Columns.Add(column);
			}

			// Columns of the drop-down shown while editing Action; its single column shows the
			// UIKeep caption.
			List<DataGridColumn> columns = new List<DataGridColumn>();

			DataGridColumn masterColumn = new DataGridColumn("Action", 120);
			masterColumn.SetBinding<UIKeep>(item => item.Caption);
			columns.Add(masterColumn);

			column = new DataGridColumn("Action", Resources.UI.Forms.Action, 80);
			// The setter casts the chosen value back to DuplicatedItemAction and throws through
			// EnsureNotNull if nothing was chosen.
			column.SetBinding<DuplicatedItemUI>(item => item.Action, (item, value) => item.Action = (DuplicatedItemAction)value.EnsureNotNull());
			column.EditMode = EditModeType.Editable;
			column.UseCustomBinding = true;
			// Links drop-down rows to the cell by comparing UIKeep.Action with the item's Action;
			// the rows themselves come from NeedMasterDetailDataSource.
			column.SetMasterDetailMode<UIKeep, DuplicatedItemUI>(columns, keep => keep.Action, item => item.Action);

			this.controlDataGridDetails.Columns.Add(column);
			this.controlDataGridDetails.EndUpdate();
		}

		private void stripButton_Cancel_Click(object sender, EventArgs e) {
			// Also wired as the form's CancelButton; setting DialogResult closes a modal form
			// without running the worker.
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Releases the designer components container along with the form.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: header labels, the split grids and the button row stacked in a table;
		/// the details pane starts collapsed, Enter triggers Process and Escape cancels.
		/// </summary>
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormDeduplicatorResults));
			flowLayoutPanel1 = new Common.UI.Controls.OkSaveCancelFlowLayoutPanel();
			button_Cancel = new Common.UI.Controls.ControlButton();
			buttonProcess = new Common.UI.Controls.ControlButton();
			tableLayoutPanel1 = new Common.UI.Controls.TableLayoutPanelEx();
			labelCaption = new Common.UI.Controls.LabelEx();
			labelDescription = new Common.UI.Controls.LabelEx();
			splitContainer = new Controls.SplitContainerEx(components);
			controlDataGridResults = new Common.UI.Controls.ControlDataGrid.ControlDataGrid();
			controlDataGridDetails = new Common.UI.Controls.ControlDataGrid.ControlDataGrid();
			flowLayoutPanel1.SuspendLayout();
			tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)splitContainer).BeginInit();
			splitContainer.Panel1.SuspendLayout();
			splitContainer.Panel2.SuspendLayout();
			splitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this).BeginInit();
			SuspendLayout();
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
			flowLayoutPanel1.Controls.Add(button_Cancel);
			flowLayoutPanel1.Controls.Add(buttonProcess);
			flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// button_Cancel
			// 
			button_Cancel.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(button_Cancel, "button_Cancel");
			button_Cancel.Name = "button_Cancel";
			button_Cancel.Click += stripButton_Cancel_Click;
			// 
			// buttonProcess
			// 
			resources.ApplyResources(buttonProcess, "buttonProcess");
			buttonProcess.Name = "buttonProcess";
			buttonProcess.Click += buttonProcess_Click;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
			tableLayoutPanel1.Controls.Add(labelCaption, 0, 0);
			tableLayoutPanel1.Controls.Add(labelDescription, 0, 1);
			tableLayoutPanel1.Controls.Add(splitContainer, 0, 2);
			tableLayoutPanel1.Controls.Add(flowLayoutPanel1, 0, 3);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// labelCaption
			// 
			resources.ApplyResources(labelCaption, "labelCaption");
			labelCaption.Name = "labelCaption";
			// 
			// labelDescription
			// 
			resources.ApplyResources(labelDescription, "labelDescription");
			labelDescription.Name = "labelDescription";
			// 
			// splitContainer
			// 
			resources.ApplyResources(splitContainer, "splitContainer");
			splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			splitContainer.Panel1.Controls.Add(controlDataGridResults);
			// 
			// splitContainer.Panel2
			// 
			splitContainer.Panel2.Controls.Add(controlDataGridDetails);
			splitContainer.Panel2Collapsed = true;
			// 
			// controlDataGridResults
			// 
			controlDataGridResults.AutomaticallyResizeColumnsToFit = true;
			controlDataGridResults.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(controlDataGridResults, "controlDataGridResults");
			controlDataGridResults.Name = "controlDataGridResults";
			controlDataGridResults.DrawCell += controlDataGridResults_DrawCell;
			controlDataGridResults.FocusedIndexChanged += controlDataGridResults_FocusedIndexChanged;
			controlDataGridResults.CellClicked += controlDataGridResults_CellClicked;
			controlDataGridResults.CellDoubleClicked += controlDataGridResults_CellDoubleClicked;
			controlDataGridResults.MouseMove += controlDataGridResults_MouseMove;
			controlDataGridResults.CellNeedImage += ControlDataGridResults_CellNeedImage;
			// 
			// controlDataGridDetails
			// 
			controlDataGridDetails.AutomaticallyResizeColumnsToFit = true;
			controlDataGridDetails.BorderStyle = BorderStyle.FixedSingle;
			resources.ApplyResources(controlDataGridDetails, "controlDataGridDetails");
			controlDataGridDetails.EditableMode = ControlDataGrid.EditableModeType.All;
			controlDataGridDetails.Name = "controlDataGridDetails";
			controlDataGridDetails.CellDoubleClicked += controlDataGridDetails_CellDoubleClicked;
			controlDataGridDetails.CellNeedText += controlDataGridDetails_CellNeedText;
			controlDataGridDetails.NeedMasterDetailDataSource += controlDataGridDetails_NeedMasterDetailDataSource;
			controlDataGridDetails.CellNeedImage += ControlDataGridDetails_CellNeedImage;
			// 
			// FormDeduplicatorResults
			// 
			resources.ApplyResources(this, "$this");
			base.AcceptButton = buttonProcess;
			base.CancelButton = button_Cancel;
			Controls.Add(tableLayoutPanel1);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormDeduplicatorResults";
			ShowIcon = false;
			ShowInTaskbar = false;
			flowLayoutPanel1.ResumeLayout(false);
			flowLayoutPanel1.PerformLayout();
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			splitContainer.Panel1.ResumeLayout(false);
			splitContainer.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)splitContainer).EndInit();
			splitContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this).EndInit();
			ResumeLayout(false);
		}

		private IContainer? components;

		/// <summary>
		/// Source of the groups, the option, the counts and the worker; set only in the public
		/// constructor.
		/// </summary>
		private readonly Deduplicator.Deduplicator deduplicator;
		private Font fontUnderline;

		/// <summary>
		/// Null means the deduplicator returned no groups of that kind; these nulls drive every
		/// branch in the form.
		/// </summary>
		private BindableList<DuplicatedItemGroupUI<MailItem>>? groupListMails;
		private BindableList<DuplicatedItemGroupUI<EventItem>>? groupListEvents;
		private BindableList<DuplicatedItemGroupUI<TaskItem>>? groupListTasks;
		private BindableList<DuplicatedItemGroupUI<ContactItem>>? groupListContacts;

		/// <summary>
		/// Action choices with Merge, used when contact groups are present; the list without Merge
		/// covers the other kinds.
		/// </summary>
		private readonly BindableList<UIKeep> listActions = new BindableList<UIKeep>();
		private readonly BindableList<UIKeep> listActionsWithoutMerge = new BindableList<UIKeep>();
		private Common.UI.Controls.OkSaveCancelFlowLayoutPanel flowLayoutPanel1;
		private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
		private Common.UI.Controls.LabelEx labelCaption;
		private Controls.SplitContainerEx splitContainer;
		private Common.UI.Controls.ControlDataGrid.ControlDataGrid controlDataGridResults;
		private Common.UI.Controls.ControlDataGrid.ControlDataGrid controlDataGridDetails;
		private Common.UI.Controls.LabelEx labelDescription;
		private Common.UI.Controls.ControlButton button_Cancel;
		private Common.UI.Controls.ControlButton buttonProcess;
	}
}
