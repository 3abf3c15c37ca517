/*
 * Packages schedule items (events and tasks) as a Windows Forms data object for the clipboard and
 * drag-and-drop, and pastes such data into a folder. Each item is offered as a virtual .ics file,
 * and the same data object also carries the in-process item list, an ItemType mask of the kinds
 * present and plain-text summaries. The static helpers unwrap any incoming data object before
 * reading it. For in-process items, the paste runs a long operation that groups items into single
 * and recurring sets, asks about recurrences and time shifting, builds copy or move lists, shifts
 * dates and saves to the folder; whole-item moves then run as a separate command. Dropped,
 * promised or ics-typed files are instead routed to the ICS importer.
 */
using RenriVel.Common.UI;
using MessageBox = RenriVel.Common.UI.MessageBox;
using RenriVel.Import;
using RenriVel.Import.Ics;
using RenriVel.Resources;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Schedule;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Streams;
using RenriVel.UI.Commands;
using RenriVel.UI.Forms;
using RenriVel.UI.Importers;
using RenriVel.UI.Schedule;
using RenriVel.VObject;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace RenriVel.UI.DataObjects
{
	/// <summary>
	/// Data object whose formats are all set once, in the private constructor. Instances come from
	/// Create, while the static members work on any IDataObject.
	/// </summary>
	public class ScheduleDataObject : BaseDataObject
	{
		/// <summary>
		/// Enumerates items three times (descriptor loop, list copy, text loop), so callers pass a
		/// materialized list, as Create does. Each item's kind is ORed into the mask, and a Created
		/// or LastModified equal to DateTime.MinValue is treated as unknown and left null in the
		/// descriptor.
		/// </summary>
		private ScheduleDataObject(IEnumerable<IScheduleObject> items)
		{
			var descriptors = new List<FileDescriptor>();
			var types = ItemType.None;

			foreach (var item in items)
			{
				switch (item)
				{
					case RenriVel.Schedule.Event.IEvent _:
						types |= ItemType.Event;
						break;

					case RenriVel.Schedule.Task.ITask task:
						types |= ItemType.Task;
						break;
				}

				// The lambda below captures this local, so each descriptor composes the calendar
				// of its own item.
				var itemCopy = item;

				var descriptor = new FileDescriptor
				{
					Name = item.Summary + ".ics",
					CreateTimeUtc = item.Created == DateTime.MinValue ? null : item.Created.ToUniversalTime(),
					ChangeTimeUtc = item.LastModified == DateTime.MinValue ? null : item.LastModified.ToUniversalTime(),
					GetStream = () =>
					{
						// The .ics text is composed only when a consumer asks for the stream,
						// encoded as UTF-8.
						var calendar = itemCopy.GetCalendar(CalendarScope.Graph);
						return new ScatteredMemoryStream(Encoding.UTF8.GetBytes(calendar.Compose()));
					}
				};

				descriptors.Add(descriptor);
			}

			var array = descriptors.ToArray();

			// Three formats are published: file descriptors for shell targets, the in-process list
			// under "ScheduleItems" that the paste and query methods look for, and the ItemType
			// mask under "ItemTypes".
			SetData(array);
			SetData("ScheduleItems", new List<IScheduleObject>(items));
			SetData("ItemTypes", types);

			var text = new StringBuilder();

			foreach (var item in items)
			{
				text.AppendLine(item.Summary);
			}

			SetText(text.ToString());

			// The event icon is used when any event is present. For example, Event|Task gives
			// Day_32, while a tasks-only or empty mask gives Task_32.
			SetDragAndDropImage(ItemType.Event == (types & ItemType.Event) ? Resources_MultiResImages.Day_32 : Resources_MultiResImages.Task_32);
		}

		/// <summary>
		/// Copies a typed sequence into a List&lt;IScheduleObject&gt;, so the caller's sequence is
		/// enumerated once and the constructor gets a reusable list.
		/// </summary>
		public static ScheduleDataObject Create<TItem>(IEnumerable<TItem> items) where TItem : IScheduleObject
		{
			var converted = new List<IScheduleObject>();

			foreach (var item in items)
			{
				converted.Add(item);
			}

			return new ScheduleDataObject(converted);
		}

		/// <summary>
		/// Same check as the two-argument overload, with file-based data counted.
		/// </summary>
		public static bool IsScheduleDataObject(System.Windows.Forms.IDataObject dataObject)
		{
			return IsScheduleDataObject(dataObject, true);
		}

		/// <summary>
		/// In-process items always match. With includeFile, any file drop matches whatever its
		/// extensions are, as do file promises and content holding an ics file.
		/// </summary>
		public static bool IsScheduleDataObject(System.Windows.Forms.IDataObject dataObject, bool includeFile)
		{
			dataObject = UnwrapDataObject(dataObject);

			if (dataObject.GetDataPresent("ScheduleItems"))
			{
				return true;
			}

			if (includeFile && (
				dataObject.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop) ||
				FileDataObject.IsFilePromise(dataObject) ||
				FileDataObject.ContainsFileOfType(dataObject, UIUtils.FileItemType.Ics)))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Goes through the one-argument check, so file data counts as compatible. When no mask was
		/// stored, as for files whose contents are unknown until import, both Event and Task are
		/// reported.
		/// </summary>
		public static ItemType GetCompatibleItemTypes(System.Windows.Forms.IDataObject dataObject)
		{
			dataObject = UnwrapDataObject(dataObject);

			if (IsScheduleDataObject(dataObject))
			{
				if (dataObject.GetDataPresent("ItemTypes"))
				{
					return (ItemType)dataObject.GetData("ItemTypes")!;
				}

				return ItemType.Event | ItemType.Task;
			}

			return ItemType.None;
		}

		/// <summary>
		/// Lazy iterator that yields nothing when the "ScheduleItems" list is absent. TaskItem and
		/// EventItem entries flagged OriginalIsDeleted are skipped; other IScheduleObject
		/// implementations are passed through unfiltered.
		/// </summary>
		public static IEnumerable<IScheduleObject> GetScheduleObjects(System.Windows.Forms.IDataObject dataObject)
		{
			dataObject = UnwrapDataObject(dataObject);

			if (dataObject.GetData("ScheduleItems") is List<IScheduleObject> eventItems)
			{
				foreach (var eventItem in eventItems)
				{
					if (eventItem is TaskItem taskItem)
					{
						if ((taskItem.Flags & ScheduleObjectFlags.OriginalIsDeleted) == 0)
						{
							yield return taskItem;
						}
					}
					else if (eventItem is EventItem evt)
					{
						if ((evt.Flags & ScheduleObjectFlags.OriginalIsDeleted) == 0)
						{
							yield return evt;
						}
					}
					else
					{
						yield return eventItem;
					}
				}
			}
		}

		/// <summary>
		/// Overloads without an owner pass null as the owner of the dialogs and message box. A base
		/// date of DateTime.MinValue means no time shift.
		/// </summary>
		public static System.Windows.Forms.DragDropEffects PasteFromDataObject(System.Windows.Forms.IDataObject dataObject, Storage.Application.Folder folder, System.Windows.Forms.DragDropEffects effect)
		{
			return PasteFromDataObject(null!, dataObject, folder, effect, DateTime.MinValue, false);
		}

		public static System.Windows.Forms.DragDropEffects PasteFromDataObject(System.Windows.Forms.IDataObject dataObject, Storage.Application.Folder folder, System.Windows.Forms.DragDropEffects effect, DateTime baseDate, bool dateOnly)
		{
			return PasteFromDataObject(null!, dataObject, folder, effect, baseDate, dateOnly);
		}

		/// <summary>
		/// Overloads without an effect take the data object's preferred drop effect.
		/// </summary>
		public static System.Windows.Forms.DragDropEffects PasteFromDataObject(System.Windows.Forms.IWin32Window owner, System.Windows.Forms.IDataObject dataObject, Storage.Application.Folder folder)
		{
			return PasteFromDataObject(owner, dataObject, folder, GetPreferredDropEffect(dataObject), DateTime.MinValue, false);
		}

		public static System.Windows.Forms.DragDropEffects PasteFromDataObject(System.Windows.Forms.IWin32Window owner, System.Windows.Forms.IDataObject dataObject, Storage.Application.Folder folder, System.Windows.Forms.DragDropEffects effect)
		{
			return PasteFromDataObject(owner, dataObject, folder, effect, DateTime.MinValue, false);
		}

		public static System.Windows.Forms.DragDropEffects PasteFromDataObject(System.Windows.Forms.IWin32Window owner, System.Windows.Forms.IDataObject dataObject, Storage.Application.Folder folder, DateTime baseDate, bool dateOnly)
		{
			return PasteFromDataObject(owner, dataObject, folder, GetPreferredDropEffect(dataObject), baseDate, dateOnly);
		}

		/// <summary>
		/// Returns None unless the folder can hold events or tasks and is physical. Formats are
		/// tried in order: in-process items, file drop, file promise, then ics content.
		/// </summary>
		public static System.Windows.Forms.DragDropEffects PasteFromDataObject(System.Windows.Forms.IWin32Window owner, System.Windows.Forms.IDataObject dataObject, Storage.Application.Folder folder, System.Windows.Forms.DragDropEffects effect, DateTime baseDate, bool dateOnly)
		{
			if ((folder.Type & (FolderType.Event | FolderType.Task)) == 0 || !folder.IsPhysical)
			{
				return System.Windows.Forms.DragDropEffects.None;
			}

			dataObject = UnwrapDataObject(dataObject);

			if (dataObject.GetData("ScheduleItems") is List<IScheduleObject> scheduleObjects)
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				// The effect must equal Copy or Move exactly, so a combined value such as
				// Copy|Move is refused.
				if (!(System.Windows.Forms.DragDropEffects.Copy == effect || System.Windows.Forms.DragDropEffects.Move == effect))
				{
					return System.Windows.Forms.DragDropEffects.None;
				}

				try
				{
					// These two lists are filled inside the operation callback and read after
					// InitOperation returns, to run the move command.
					var moveEvents = new List<EventItem>();
					var moveTasks = new List<TaskItem>();
					var action = effect == System.Windows.Forms.DragDropEffects.Move ? RenriVel.Resources.UI.Schedule_base.MovingClipboard : RenriVel.Resources.UI.Schedule_base.CopyingClipboard;

					Program.LongOperationService.InitOperation(action, (cancellationToken) =>
					{
						// singleItems holds non-recurring items. recurringItems maps each series
						// master to the occurrences or overrides selected from it, or to an empty
						// list when only the master was copied. events and tasks hold new objects
						// to add, the *Moves lists hold existing objects to copy or move, and the
						// *MovesAsCopies lists hold originals to remove after their standalone
						// copies are added.
						var singleItems = new List<IScheduleObject>();
						var recurringItems = new Dictionary<IScheduleObject, List<IScheduleObject>>();
						var events = new List<EventItem>();
						var eventMovesAsCopies = new List<EventItem>();
						var eventMoves = new List<EventItem>();
						var tasks = new List<TaskItem>();
						var tasksMovesAsCopies = new List<TaskItem>();
						var taskMoves = new List<TaskItem>();
						var pasteRecurrencesAsNew = System.Windows.Forms.DialogResult.None;
						var pasteTimeShift = System.Windows.Forms.DialogResult.None;
						var hasTasks = false;
						var hasEvents = false;
						var hasRecurringItems = false;

						foreach (var item in scheduleObjects)
						{
							// A TaskItem passes only if it is not flagged OriginalIsDeleted and
							// the folder accepts tasks, and EventItem is checked the same way at
							// the next test. Any other type passes both tests, so a TaskItem
							// dropped on an events-only folder is skipped here.
							if (item is not TaskItem || ((item as TaskItem)!.Flags & ScheduleObjectFlags.OriginalIsDeleted) == 0 && (folder.Type & FolderType.Task) != 0)
							{
								if (item is not EventItem || ((item as EventItem)!.Flags & ScheduleObjectFlags.OriginalIsDeleted) == 0 && (folder.Type & FolderType.Event) != 0)
								{
									if (item is RenriVel.Schedule.Task.ITask)
									{
										hasTasks = true;
									}
									else if (item is RenriVel.Schedule.Event.IEvent)
									{
										hasEvents = true;
									}

									// Every item that passed is cast to IRecurringItem; one that
									// does not implement it throws here.
									switch ((item as IRecurringItem)!.Type)
									{
										// Occurrences and overrides are grouped under their
										// parent, which becomes a key even when the master itself
										// was not selected.
										case RecurringItemType.Overridden:
										case RecurringItemType.Occurrence:
											hasRecurringItems = true;
											var parent = (IScheduleObject)(item as IRecurringItem)!.ParentItem!;

											if (recurringItems.ContainsKey(parent))
											{
												recurringItems[parent].Add(item);
											}
											else
											{
												recurringItems.Add(parent, new List<IScheduleObject>(new[] { item }));
											}
											break;
										// A master is added with an empty list but never replaces
										// a list its occurrences already built. A master plus two
										// occurrences, in any order, ends as one key with two
										// entries.
										case RecurringItemType.Recurring:
											if (!recurringItems.ContainsKey(item))
											{
												recurringItems.Add(item, new List<IScheduleObject>());
											}
											break;
										case RecurringItemType.Single:
											singleItems.Add(item);
											break;
										default:
											throw new NotImplementedException("Unexpected schedule object type in clipboard.");
									}
								}
							}
						}

						// Prompt user about recurrence behavior
						if (hasRecurringItems)
						{
							// The dialog runs through Marshalling.SafeInvoke with the task variant
							// when no events are present. Cancel leaves the callback before
							// anything is saved. Masters alone do not set hasRecurringItems, so
							// they skip the prompt and take the No path.
							Marshalling.SafeInvoke(Marshalling.InvokeForm, () =>
							{
								if (!hasEvents)
								{
									pasteRecurrencesAsNew = CommonOperations.ShowPasteRecurringObjectDialog<TaskItem>(owner);
								}
								else
								{
									pasteRecurrencesAsNew = CommonOperations.ShowPasteRecurringObjectDialog<EventItem>(owner);
								}
							});

							if (pasteRecurrencesAsNew == System.Windows.Forms.DialogResult.Cancel)
							{
								return;
							}
						}
						else
						{
							pasteRecurrencesAsNew = System.Windows.Forms.DialogResult.No;
						}
						// end Prompt user about recurrence behavior

						// Prompt user about time shift behavior
						if (pasteRecurrencesAsNew == System.Windows.Forms.DialogResult.No && baseDate != DateTime.MinValue && recurringItems.Count > 0)
						{
							Marshalling.SafeInvoke(Marshalling.InvokeForm, () =>
							{
								if (!hasEvents)
								{
									pasteTimeShift = CommonOperations.ShowTimeShiftRecurringObjectDialog<TaskItem>(owner);
								}
								else
								{
									pasteTimeShift = CommonOperations.ShowTimeShiftRecurringObjectDialog<EventItem>(owner);
								}
							});

							switch (pasteTimeShift)
							{
								case System.Windows.Forms.DialogResult.Cancel:
									return;
								case System.Windows.Forms.DialogResult.No:
									baseDate = DateTime.MinValue;
									break;
							}
						}
						// end Prompt user about time shift behavior

						// Build collections of items to paste - because they may not respect the user's choices regarding
						// recurrences versus regular items, we need to prepare for a recurring item to be treated like a
						// normal one (and therefore all recurring exceptions will be treated like normal ones).

						if (baseDate != DateTime.MinValue && effect != System.Windows.Forms.DragDropEffects.Move)
						{
							foreach (var item in singleItems)
							{
								if (item is EventItem)
								{
									events.Add(Abstractions.UI.Schedule.CommonOperations.CreateCopy((item as EventItem)!, folder));
								}
								else if (item is TaskItem)
								{
									tasks.Add(Abstractions.UI.Schedule.CommonOperations.CreateCopy((item as TaskItem)!, folder));
								}
								else if (item is RenriVel.Schedule.Event.IEvent)
								{
									events.Add(Abstractions.UI.Schedule.CommonOperations.CreateCopy(new EventItem((RenriVel.Schedule.Event.IEvent)item, false), folder));
								}
								else if (item is RenriVel.Schedule.Task.ITask)
								{
									tasks.Add(Abstractions.UI.Schedule.CommonOperations.CreateCopy(new TaskItem((RenriVel.Schedule.Task.ITask)item), folder));
								}
							}

							switch (pasteRecurrencesAsNew)
							{
								// Yes: each selected occurrence becomes a standalone non-recurring
								// item, and a master with no selected occurrences is flattened
								// itself.
								case System.Windows.Forms.DialogResult.Yes:
									foreach (var item in recurringItems)
									{
										if (item.Value.Count > 0)
										{
											foreach (var recurrence in item.Value)
											{
												if (recurrence is EventItem)
												{
													events.Add(Abstractions.UI.Schedule.CommonOperations.CreateNonrecurring((recurrence as EventItem)!, folder));
												}
												else if (recurrence is TaskItem)
												{
													tasks.Add(Abstractions.UI.Schedule.CommonOperations.CreateNonrecurring((recurrence as TaskItem)!, folder));
												}
											}
										}
										else
										{
											if (item.Key is EventItem)
											{
												events.Add(Abstractions.UI.Schedule.CommonOperations.CreateNonrecurring((item.Key as EventItem)!, folder));
											}
											else if (item.Key is TaskItem)
											{
												tasks.Add(Abstractions.UI.Schedule.CommonOperations.CreateNonrecurring((item.Key as TaskItem)!, folder));
											}
										}
									}
									break;
								case System.Windows.Forms.DialogResult.No:
									// No: the whole master is copied, which brings the full
									// series, and any selected occurrences in its list are not
									// added separately.
									foreach (var item in recurringItems.Keys)
									{
										if (item is EventItem)
										{
											events.Add(Abstractions.UI.Schedule.CommonOperations.CreateCopy((item as EventItem)!, folder));
										}
										else if (item is TaskItem)
										{
											tasks.Add(Abstractions.UI.Schedule.CommonOperations.CreateCopy((item as TaskItem)!, folder));
										}
										else if (item is RenriVel.Schedule.Event.IEvent)
										{
											events.Add(Abstractions.UI.Schedule.CommonOperations.CreateCopy(new EventItem((RenriVel.Schedule.Event.IEvent)item, false), folder));
										}
										else if (item is RenriVel.Schedule.Task.ITask)
										{
											tasks.Add(Abstractions.UI.Schedule.CommonOperations.CreateCopy(new TaskItem((RenriVel.Schedule.Task.ITask)item), folder));
										}
									}
									break;
							}
						}
						else
						{
							// Same logic as above, but just shuffle the objects to different sets.
							foreach (var item in singleItems)
							{
								if (item is EventItem evt)
								{
									eventMoves.Add(evt);
								}
								else if (item is TaskItem tsk)
								{
									taskMoves.Add(tsk);
								}
								else if (item is RenriVel.Schedule.Event.IEvent)
								{
									eventMoves.Add(new EventItem((RenriVel.Schedule.Event.IEvent)item, false));
								}
								else if (item is RenriVel.Schedule.Task.ITask)
								{
									taskMoves.Add(new TaskItem((RenriVel.Schedule.Task.ITask)item));
								}
							}

							switch (pasteRecurrencesAsNew)
							{
								case System.Windows.Forms.DialogResult.Yes:
									foreach (var item in recurringItems)
									{
										if (item.Value.Count > 0)
										{
											foreach (var recurrence in item.Value)
											{
												// On a move, the original occurrences are also
												// queued for removal, since their standalone copies
												// replace them.
												if (effect == System.Windows.Forms.DragDropEffects.Move)
												{
													if (recurrence is EventItem evt)
													{
														eventMovesAsCopies.Add(evt);
													}
													else if (recurrence is TaskItem tsk)
													{
														tasksMovesAsCopies.Add(tsk);
													}
												}

												if (recurrence is EventItem)
												{
													events.Add(Abstractions.UI.Schedule.CommonOperations.CreateNonrecurring((recurrence as EventItem)!, folder));
												}
												else if (recurrence is TaskItem)
												{
													tasks.Add(Abstractions.UI.Schedule.CommonOperations.CreateNonrecurring((recurrence as TaskItem)!, folder));
												}
											}
										}
										else
										{
											if (item.Key is EventItem evt)
											{
												eventMoves.Add(evt);
											}
											else if (item.Key is TaskItem tsk)
											{
												taskMoves.Add(tsk);
											}
											else if (item.Key is RenriVel.Schedule.Event.IEvent)
											{
												eventMoves.Add(new EventItem((RenriVel.Schedule.Event.IEvent)item.Key, false));
											}
											else if (item.Key is RenriVel.Schedule.Task.ITask)
											{
												taskMoves.Add(new TaskItem((RenriVel.Schedule.Task.ITask)item.Key));
											}
										}
									}
									break;
								case System.Windows.Forms.DialogResult.No:
									foreach (var item in recurringItems.Keys)
									{
										if (item is EventItem evt)
										{
											eventMoves.Add(evt);
										}
										else if (item is TaskItem tsk)
										{
											taskMoves.Add(tsk);
										}
										else if (item is RenriVel.Schedule.Event.IEvent)
										{
											eventMoves.Add(new EventItem((RenriVel.Schedule.Event.IEvent)item, false));
										}
										else if (item is RenriVel.Schedule.Task.ITask)
										{
											taskMoves.Add(new TaskItem((RenriVel.Schedule.Task.ITask)item));
										}
									}
									break;
							}
						}

						// The shift anchors the earliest start among singles and occurrences, or
						// RecurrenceStart for masters with no selected occurrences, to baseDate.
						// For example, earliest start on day 3 at 14:00 and base on day 10 at
						// 09:00 gives 7 days with dateOnly, and 6 days 19 hours without.
						if (baseDate != DateTime.MinValue)
						{
							var firstDate = DateTime.MaxValue;
							TimeSpan shift;

							foreach (var item in singleItems)
							{
								if (firstDate > (item as IRecurringItem)!.StartLocal)
								{
									firstDate = (item as IRecurringItem)!.StartLocal;
								}
							}

							foreach (var item in recurringItems)
							{
								if (item.Value.Count > 0)
								{
									foreach (var recurrence in item.Value)
									{
										if (firstDate > (recurrence as IRecurringItem)!.StartLocal)
										{
											firstDate = (recurrence as IRecurringItem)!.StartLocal;
										}
									}
								}
								else
								{
									if (firstDate > (item.Key as IRecurringItem)!.Recurrence.RecurrenceStart)
									{
										firstDate = (item.Key as IRecurringItem)!.Recurrence.RecurrenceStart;
									}
								}
							}

							if (dateOnly)
							{
								shift = baseDate.Date - firstDate.Date;
							}
							else
							{
								shift = baseDate - firstDate;
							}

							// The move lists hold the original objects, so they are shifted in
							// place.
							foreach (var item in eventMoves)
							{
								Abstractions.UI.Schedule.CommonOperations.TimeShiftScheduleObject(item, shift);
							}

							foreach (var item in events)
							{
								Abstractions.UI.Schedule.CommonOperations.TimeShiftScheduleObject(item, shift);
								// Pasted event copies are marked DragAndDropPasted, and both
								// events and tasks have the Deleted flag cleared.
								item.Flags |= ScheduleObjectFlags.DragAndDropPasted;
								item.Flags &= ~ScheduleObjectFlags.Deleted;
							}

							foreach (var item in taskMoves)
							{
								Abstractions.UI.Schedule.CommonOperations.TimeShiftScheduleObject(item, shift);
							}

							foreach (var item in tasks)
							{
								Abstractions.UI.Schedule.CommonOperations.TimeShiftScheduleObject(item, shift);
								item.Flags &= ~ScheduleObjectFlags.Deleted;
							}
						}

						// Save to folder repositories

						if ((folder.Type & FolderType.Event) != 0 & hasEvents)
						{
							if (eventMoves.Count > 0)
							{
								if (effect == System.Windows.Forms.DragDropEffects.Move)
								{
									moveEvents = eventMoves;
								}
								else if (effect == System.Windows.Forms.DragDropEffects.Copy)
								{
									eventMoves.ForEachFolder((f, i) => { f.EventItems.CopyRange(i, folder, cancellationToken); });
								}
							}

							if (events.Count > 0)
							{
								folder.EventItems.AddRange(events, cancellationToken);
							}

							// Removal of the original occurrences comes after AddRange has stored
							// their standalone copies.
							if (eventMovesAsCopies.Count > 0)
							{
								eventMovesAsCopies.ForEachFolder((f, i) => { f.EventItems.RemoveRange(i, cancellationToken); });
							}
						}

						// Same save sequence as for events, applied to tasks.
						if ((folder.Type & FolderType.Task) != 0 & hasTasks)
						{
							if (taskMoves.Count > 0)
							{
								if (effect == System.Windows.Forms.DragDropEffects.Move)
								{
									moveTasks = taskMoves;
								}
								else if (effect == System.Windows.Forms.DragDropEffects.Copy)
								{
									taskMoves.ForEachFolder((f, i) => { f.TaskItems.CopyRange(i, folder, cancellationToken); });
								}
							}

							if (tasks.Count > 0)
							{
								folder.TaskItems.AddRange(tasks, cancellationToken);
							}

							if (tasksMovesAsCopies.Count > 0)
							{
								tasksMovesAsCopies.ForEachFolder((f, i) => { f.TaskItems.RemoveRange(i, cancellationToken); });
							}
						}
					});

					// Moves run as a command outside the long operation, with undo set where the
					// command allows it.
					if (effect == System.Windows.Forms.DragDropEffects.Move)
					{
						if (moveEvents.Count > 0)
						{
							BaseMoveToFolderCommandFactory.Create(moveEvents, folder, null, Program.AccountManager,
								Program.Settings, Program.LongOperationService).SetUndoIfPossibleAndExecute();
						}

						if (moveTasks.Count > 0)
						{
							BaseMoveToFolderCommandFactory.Create(moveTasks, folder, null, Program.AccountManager,
								Program.Settings, Program.LongOperationService).SetUndoIfPossibleAndExecute();
						}
					}
				}
				catch (TargetInvocationException exc)
				{
					// An OperationException wrapped in TargetInvocationException is shown as a
					// warning; any other inner exception is rethrown, and then the cursor is not
					// reset.
					if (exc.InnerException is OperationException ex)
					{
						MessageBox.Show(owner, ex.Message, RenriVel.Resources.UI.Forms.ErrorTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
					}
					else
					{
						throw;
					}
				}

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

				// The requested effect is returned whether or not a dialog cancelled the paste.
				return effect;
			}
			else if (dataObject.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
			{
				// A missing or non-array path list falls through to the final None.
				var paths = dataObject.GetData(System.Windows.Forms.DataFormats.FileDrop) as string[];

				if (paths != null)
				{
					Import(folder, paths);

					return System.Windows.Forms.DragDropEffects.Copy;
				}
			}
			else if (FileDataObject.IsFilePromise(dataObject))
			{
				// Each promised file is imported on its own as it arrives, so each one gets its
				// own progress dialog.
				FileDataObject.ReceivePromisedFiles(dataObject, (file) =>
				{
					Import(folder, new[] { file });
				});

				return System.Windows.Forms.DragDropEffects.Copy;
			}
			else if (FileDataObject.ContainsFileOfType(dataObject, UIUtils.FileItemType.Ics))
			{
				// Virtual ics content is written to temporary files first, because Import works on
				// file paths.
				Import(folder, FileDataObject.SaveFilesToTemp(owner, dataObject));

				return System.Windows.Forms.DragDropEffects.Copy;
			}

			return System.Windows.Forms.DragDropEffects.None;
		}

		/// <summary>
		/// Only names that GetItemType classifies as ics are kept; others are silently dropped.
		/// When none remain, no dialog is shown.
		/// </summary>
		public static void Import(Storage.Application.Folder folder, string[] fileNames)
		{
			var icsFiles = new List<string>();

			foreach (var fileName in fileNames)
			{
				switch (UIUtils.GetItemType(fileName))
				{
					case UIUtils.FileItemType.Ics:
						icsFiles.Add(fileName);
						break;
				}
			}

			if (icsFiles.Any())
			{
				var icsImporter = new IcsImport(icsFiles);
				// The job imports into the folder through a desktop UI target and runs in a modal
				// progress form.
				var importItem = new ImporterJob(UI_base.Import, icsImporter, new DesktopUIImportTarget(new ImportTargetFolder(folder)));

				using (var form = new formProgress(importItem.Name, importItem.ImportDataWorker, true))
				{
					form.ShowDialog();
				}
			}
		}

		public static void PasteFromClipboard(System.Windows.Forms.IWin32Window owner, Storage.Application.Folder folder)
		{
			PasteFromClipboard(owner, folder, DateTime.MinValue, false);
		}

		/// <summary>
		/// The clipboard supplies both the data and the effect chosen when the data was placed
		/// there. After a move the clipboard is cleared so the moved items cannot be pasted again.
		/// </summary>
		public static void PasteFromClipboard(System.Windows.Forms.IWin32Window owner, Storage.Application.Folder folder, DateTime baseDate, bool dateOnly)
		{
			var data = GetClipboardDataObject(out var actionalEffect);

			if (data != null)
			{
				var effect = PasteFromDataObject(owner, data, folder, actionalEffect, baseDate, dateOnly);

				if (System.Windows.Forms.DragDropEffects.Move == effect)
				{
					try
					{
						System.Windows.Forms.Clipboard.Clear();
					}
					catch (ExternalException)
					{
						// just swallow this if we can't clear the clipboard
					}
				}
			}
		}
	}
}
