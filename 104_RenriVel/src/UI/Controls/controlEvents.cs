using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Printing.Event;
using RenriVel.Resources;
using RenriVel.Resources.UI;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.UI.Controls.Calendar;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Schedule.Query;
using RenriVel.Schedule;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// The agenda: the events of the folder shown as a list, ordered by their start. Opening,
	/// deleting, moving, copying, saving and printing act on the selected events (from the context
	/// menu on the focused one when it is not selected).
	/// </summary>
	public class controlEvents : controlEventsNonGenericParent
	{
		private const string SummaryColumnName = "Summary";
		private const string LocationColumnName = "Location";
		private const string StartColumnName = "Start";
		private const string EndColumnName = "End";
		private const string FolderColumnName = "Folder";

		public controlEvents()
		{
			columnDefaultConfigPair = ColumnDefaultConfigPair.Events;
			BehaviourHandler = new EventItemBehaviour(this);
		}

		public override ItemType ItemType => ItemType.Event;

		/// <summary>
		/// The calendar the events are printed with; its events context menu is the list's, acting
		/// on the selected events or the focused one.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public controlCalendar Calendar
		{
			get => calendar;
			set
			{
				calendar = value;
				ContextMenuStrip = value?.GetContextMenuForList(this, () => GetActionableEvents(true));
			}
		}

		private controlCalendar calendar;

		public bool CanPrintAll => DataGrid.DataSource != null && DataGrid.DataSource.Count > 0;

		/// <summary>
		/// The events acted on: the selection, or from the context menu the focused event when it is
		/// not selected; an occurrence stands for its series.
		/// </summary>
		private List<EventItem> GetActionableEvents(bool fromContextMenu)
		{
			var events = new List<EventItem>();
			if (IsFocusedItemSelected || !fromContextMenu)
			{
				if (DataGrid.SelectRowsOfSelectedGroupHeaders() && !UIUtils.AllowSelectionChangesBySelectedGroupHeaders(ParentForm))
				{
					return events;
				}

				events.AddRange(SelectedItems);
			}
			else if (CurrentItem != null)
			{
				events.Add(CurrentItem);
			}

			return events;
		}

		public void Open(bool fromContextMenu)
		{
			foreach (var item in GetActionableEvents(fromContextMenu))
			{
				CommonOperations.ShowEditScheduleObjectDialog(ParentForm, item);
			}
		}

		public override void Delete(bool permanently, bool fromContextMenu, bool noConfirmation = false)
		{
			var events = GetActionableEvents(fromContextMenu);
			if (events.Count == 0)
			{
				return;
			}

			UIUtils.DeleteItemsWithUndo(ParentForm, events, permanently, noConfirmation);
		}

		public void MoveToFolder(Folder targetFolder, bool fromContextMenu)
		{
			MoveOrCopyToFolder(targetFolder, true, fromContextMenu);
		}

		public void CopyToFolder(Folder targetFolder, bool fromContextMenu)
		{
			MoveOrCopyToFolder(targetFolder, false, fromContextMenu);
		}

		private void MoveOrCopyToFolder(Folder targetFolder, bool move, bool fromContextMenu)
		{
			// Occurrences are moved or copied as their whole series, each series once.
			var events = GetActionableEvents(fromContextMenu)
				.Select(e => e.Type == RecurringItemType.Occurrence && e.ParentItem is EventItem master ? master : e)
				.Distinct()
				.ToList();
			if (events.Count == 0)
			{
				return;
			}

			CommonOperations.MoveOrCopyToFolder(this, events, targetFolder, move);
		}

		public void SaveAs(bool fromContextMenu)
		{
			var events = GetActionableEvents(fromContextMenu);
			if (events.Count == 0)
			{
				return;
			}

			CommonOperations.SaveAs(events.Select(item => item.ParentItem as IScheduleObject ?? item));
		}

		public void PrintAll(bool printPreview)
		{
			var items = new List<EventItem>(DataGrid.DataSource?.OfType<EventItem>() ?? Array.Empty<EventItem>());
			EventPrinter.PrintMultiple(this, Calendar, items, new EventTableView(), printPreview);
		}

		protected class EventItemBehaviour : controlItemListGeneric<EventItem>.ItemBehaviour
		{
			private readonly controlEvents parentControl;

			public EventItemBehaviour(controlEvents parentControl) : base(parentControl)
			{
				this.parentControl = parentControl;
			}

			public override ICollectionView<EventItem> CreateView(IViewProvider viewProvider, IUIDispatcher dispatcher, CancellationToken cancellationToken, params SortField[] sortFields)
			{
				// The agenda lists the events of the provider, past ones and those of the coming year: a
				// recurring event without an end would otherwise bring an occurrence for every day to the
				// end of time.
				return viewProvider.CreateEventView(dispatcher, cancellationToken, new TimeInterval[] { new TimeInterval(DateTime.MinValue, DateTime.Today.AddYears(1)) }, sortFields);
			}

			public override ColumnConfig GetColumnConfig(ColumnConfigKind kind, bool multiline, bool all)
			{
				var columnConfig = new List<ColumnItem>
				{
					new ColumnItem(SummaryColumnName, 220),
					new ColumnItem(LocationColumnName, 160),
					new ColumnItem(StartColumnName, 120),
					new ColumnItem(EndColumnName, 120),
					new ColumnItem(CATEGORY_COLUMN_NAME, 60),
				};

				// The folder column is for views that mix the events of several folders.
				if (kind == ColumnConfigKind.EventsWithFolder || all)
				{
					columnConfig.Add(new ColumnItem(FolderColumnName, 150));
				}

				return new ColumnConfig(kind, columnConfig.ToArray(), StartColumnName, System.Windows.Forms.SortOrder.Ascending, multiline);
			}

			public override DataGridColumn CreateDataGridColumn(string name)
			{
				DataGridColumn column;
				switch (name)
				{
					case SummaryColumnName:
						column = new DataGridColumn(name, UI_base.Title, 220)
						{
							EditMode = EditModeType.Editable,
							UseGroups = false,
							UseCustomBinding = true,
						};
						column.SetBinding<EventItem>(item => item.Summary, (item, value) => { item.Summary = (string)value ?? string.Empty; });
						break;

					case LocationColumnName:
						column = new DataGridColumn(name, UI_base.Location, 160)
						{
							EditMode = EditModeType.Editable,
						};
						column.SetBinding<EventItem>(item => item.Location, (item, value) => { item.Location = (string)value ?? string.Empty; });
						break;

					case StartColumnName:
						column = new DataGridColumn(name, UI_base.Start, 120)
						{
							DateTimeFormat = "g",
							EditMode = EditModeType.ReadOnly,
							UseLetterLookup = false,
							GroupIntervals = DataGridGroup.GetGroupIntervalsForLocalDate(),
							GroupTextType = DataGridGroupTextType.Intervals,
						};
						column.SetBinding<EventItem>(item => item.StartLocal, null);
						break;

					case EndColumnName:
						column = new DataGridColumn(name, UI_base.End, 120)
						{
							DateTimeFormat = "g",
							EditMode = EditModeType.ReadOnly,
							UseLetterLookup = false,
							GroupIntervals = DataGridGroup.GetGroupIntervalsForLocalDate(),
							GroupTextType = DataGridGroupTextType.Intervals,
						};
						column.SetBinding<EventItem>(item => item.EndLocal, null);
						break;

					case CATEGORY_COLUMN_NAME:
						column = new DataGridColumn(name, UI_base.Tag, 90)
						{
							EditMode = EditModeType.Editable,
							EditStyle = EditStyleType.Immediately,
							GroupTextType = DataGridGroupTextType.FromToString,
							SortFieldCallback = RenriVel.UI.Categories.CommonOperations.LocalizeCategories,
							UseGroups = true,
							UseCustomEditControl = true,
							CellSpacing = new Padding(2, 1, 2, 1),
						};
						break;

					case FolderColumnName:
						column = new DataGridColumn(name, UI_base.Folder, 150)
						{
							EditMode = EditModeType.ReadOnly,
							GroupTextType = DataGridGroupTextType.FromToString,
						};
						column.SetBinding<EventItem>(item => item.Folder?.DisplayName, null);
						break;

					default:
						throw new ArgumentOutOfRangeException(nameof(name), name, null);
				}

				return column;
			}

			public override SortField GetSortField(string columnName)
			{
				switch (columnName)
				{
					case SummaryColumnName:
						return ScheduleSort.Summary;
					case LocationColumnName:
						return ScheduleSort.Location;
					case EndColumnName:
						return ScheduleSort.End;
					case FolderColumnName:
						return ScheduleSort.Folder;
					default:
						return ScheduleSort.Start;
				}
			}

			public override void NeedGroupTitle(object sender, DataGridNeedGroupTitleEventArgs e)
			{
				var item = (EventItem)e.Group[0];
				switch (e.Column.Name)
				{
					case CATEGORY_COLUMN_NAME:
						e.Text = RenriVel.UI.Categories.CommonOperations.GetCategoryDisplayNames(item, null);
						break;
					case FolderColumnName:
						e.Text = item.Folder.DisplayPath;
						break;
				}
			}

			// The agenda has no image columns.
			public override Image GetCellImage(int rowIndex, DataGridColumn column, EventItem boundObject) => null;

			// Every row is drawn with the same font.
			public override string GetFontSelectionBindingProperty() => string.Empty;

			public override BaseDataObject GetDataObject(IEnumerable<EventItem> items) => ScheduleDataObject.Create(items);

			// Events are made in the event window, not by a new row of the list.
			public override object OnNeedItemToAdd() => null;

			public override object OnAddingNewItem(object itemToAdd) => null;

			public override void OnOpen(object sender, EventArgs e)
			{
				parentControl.Open(false);
			}
		}
	}
}
