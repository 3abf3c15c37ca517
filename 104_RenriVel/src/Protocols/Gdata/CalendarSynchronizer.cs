/*
 * Synchronizes a GdataAccount's calendars and events with the Google Calendar v3 API, treating
 * each server calendar as a local event Folder. Every server call runs inside a lambda that
 * RunRequest wraps in a GenericGapiCommand and puts on the shared synchronization queue. All of
 * those lambdas use the CalendarService that GoOnlinePrehook creates, so that hook has to run
 * before any other request. SynchronizeInt pages events down and hands them to StoreEvents, which
 * writes masters before their instances. Upload and Delete push local changes back, and Revert
 * reloads an item from the server when a write is refused.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using Google;
using Google.Apis;
using Google.Apis.Authentication;
using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Json;
using Google.Apis.Requests;
using Google.Apis.Util;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Logging;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Freebusy;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.TimeZone;
using RenriVel.Utils;
using Event=Google.Apis.Calendar.v3.Data.Event;
using Attendee=RenriVel.Schedule.Attendee.AttendeeComposer;
using ScheduleAgent=RenriVel.Schedule.Attendee.ScheduleAgent;
using RenriVel.Protocols.Common;
using RenriVel.Resources.Protocols;

namespace RenriVel.Protocols.Gdata
{
	class CalendarSynchronizer : ItemAndFolderSynchronizer<GdataAccount, EventItem, IScheduleRepositoryItem>
	{
		/// <summary>
		/// Null until GoOnlinePrehook runs. It is shared by every queued request lambda in this
		/// class.
		/// </summary>
		private CalendarService service;

		public CalendarSynchronizer(GdataAccount account)
			: base(account, FolderType.Event)
		{
		}

		/// <summary>
		/// Builds the service first, because the queued lambda and every later request read the
		/// field. The base hook is called right after queuing, not after the default-calendar
		/// lookup finishes.
		/// </summary>
		internal override void GoOnlinePrehook()
		{
			service = CreateService();

			RunRequest(
				status =>
					{
						// Only when no default calendar is stored, the "primary" calendar is
						// fetched once and its id is saved as the account's default calendar path.
						if (account.GdataConfiguration.DefaultCalendarId == null)
						{
							var calendar = service.Calendars.Get("primary").Fetch();
							account.UpdateDefaultPath(SpecialFolderType.DefaultCalendar, calendar.Id);
						}
					},
				null,
				Gdata_base.DefaultCalendarError);

			base.GoOnlinePrehook();
		}

		private static string DeveloperKey = "YOUR_API_KEY";

		/// <summary>
		/// Passes CancellationToken.None, so no abort is registered for the command.
		/// </summary>
		private void RunRequest(Action<WorkerStatus> action,
			Action<CompletionEventArgs> completed,
			string errorFormat,
			params object[] errorParams)
		{
			RunRequest(action, CancellationToken.None, completed, errorFormat, errorParams);
		}

		/// <summary>
		/// Wraps the action in a GenericGapiCommand. When the queue is null, the action never runs
		/// and completed, if given, receives Aborted instead. The lambdas reach this class's state
		/// only through fields, so they must not assume they run on the caller's thread.
		/// </summary>
		private void RunRequest(Action<WorkerStatus> action,
			CancellationToken cancellationToken,
			Action<CompletionEventArgs> completed,
			string errorFormat, 
			params object[] errorParams)
		{
			var command = new GenericGapiCommand(account, account.Credentials, action, errorFormat, errorParams);
			// A real token aborts the command on cancellation; CancellationToken.None skips
			// registration.
			if (cancellationToken != CancellationToken.None)
			{
				cancellationToken.Register(command.Abort);
			}
			// Completion is forwarded only when a callback was passed.
			if (completed != null)
			{
				command.Completed +=
					(sender, e) => completed(e);
			}
			// When called from inside the queue's own work, the command is added without taking
			// onlineLock.
			if (SynchronizationQueue.Current == queue && SynchronizationQueue.Current != null)
			{
				queue.AddCommand(command);
			}
			else lock (onlineLock)
			{
				// Under onlineLock a null queue stands for the offline state. The command is
				// dropped and the caller is told it was aborted.
				if (queue != null)
				{
					queue.AddCommand(command);
				}
				else if (completed != null)
				{
					completed(new CompletionEventArgs(CompletionStatus.Aborted));
				}
			}
		}

		private CalendarService CreateService()
		{
			// Authenticates with the account credentials through ClientLogin and attaches the
			// class-wide developer key.
			var service = new CalendarService(new ClientLoginAuthenticator(account.Credentials));
			
			service.Key = DeveloperKey;
			return service;
		}

		/// <summary>
		/// Replaces a local item with the server's copy. If the item has no server id, or the fetch
		/// returns null, the item is dropped from the folder and its parent is reverted the same
		/// way. Otherwise the local item and its children are removed, and a freshly converted item
		/// is stored.
		/// </summary>
		private void Revert(Folder folder, EventItem item)
		{
			var cal = item.DataObject.UniqueId == null ? null : service.Events.Get((string)folder.dataObject.UniqueId,
				(string)item.DataObject.UniqueId).Fetch();

			if (cal == null)
			{
				var parent = item.ParentItem;
				folder.EventItems.Remove(item);

				if(parent != null)
				{
					Revert(folder, (EventItem)parent);
				}
			}
			else
			{
				try
				{
					// Instances are fetched only for a master, because ConvertEvent needs them to
					// rebuild the overridden and cancelled occurrence lists. For an occurrence an
					// empty array is passed instead.
					var events = (cal.RecurringEventId != null ? null : service.Events.Instances((string)folder.dataObject.UniqueId,
						(string)item.DataObject.UniqueId).Fetch());
					var instances = events == null || events.Items == null ? new Event[0] : events.Items.ToArray();

					var actual = new EventItem(ConvertEvent(cal, (EventItem)item.ParentItem, instances), account, cal.Id, cal.Updated);
					// The server id is cleared on the stale local object before it is removed. The
					// new item built from the server carries the id from here on.
					item.DataObject.UniqueId = null;
					RemoveEvents(folder, new[]
						{
							item.DataObject.Oid,
						});
					StoreItems(folder, new[]
						{
							actual
						},
						e => e);
				}
				catch (GoogleApiRequestException f) {
					// NotFound or Gone means the event vanished meanwhile, so only the local copy
					// and its children are removed. Any other status propagates.
					if (f.HttpStatusCode != HttpStatusCode.NotFound && f.HttpStatusCode != HttpStatusCode.Gone) {
						throw;
					}
					RemoveEvents(folder, new[]
						{
							item.DataObject.Oid,
						});
				}
			}
		}

		/// <summary>
		/// Deletes events on the server, then updates the repository in one batch per outcome.
		/// Items without a server id are neither sent nor collected here.
		/// </summary>
		protected override void Delete(Folder folder, IEnumerable<IScheduleRepositoryItem> items)
		{
			RunRequest(
				status =>
					{
						// A folder that was never uploaded has no server calendar, so there is
						// nothing to delete.
						if (folder.dataObject.UniqueId == null)
						{
							return;
						}
						var deletable = new List<IScheduleRepositoryItem>();
						var revertable = new List<IScheduleRepositoryItem>();
						foreach (var item in items)
						{
							if (item.UniqueId != null)
							{
								try
								{
									var request = service.Events.Delete((string)folder.dataObject.UniqueId, (string)item.UniqueId);
									// Bit 2 of the item's synchronization flags decides whether
									// the server notifies attendees.
									request.SendNotifications = (item.SynchronizationFlags & 2UL) != 0;
									request.Fetch();
									deletable.Add(item);
								}
								catch (GoogleApiRequestException f)
								{
									// Event has been deleted
									if (f.HttpStatusCode == HttpStatusCode.NotFound || f.HttpStatusCode == HttpStatusCode.Gone)
									{
										// NotFound or Gone counts as already deleted, so the local
										// item is removed as well.
										deletable.Add(item);
									}
									else if (f.HttpStatusCode == HttpStatusCode.Forbidden)
									{
										// On Forbidden the Deleted flag is cleared and only the
										// flags field is saved, so the item stays in the
										// repository.
										item.Flags &= ~Storage.ScheduleObjectFlags.Deleted;
										revertable.Add(item);
									}
									else throw;
								}
							}
						}
						if (deletable.Count > 0)
						{
							RepositoryFactory.EventRepository.Remove(deletable);
						}
						if (revertable.Count > 0)
						{
							RepositoryFactory.EventRepository.Modify(revertable, "flags");
						}
					},
				null,
				Gdata_base.DeleteEventsError,
				folder.DisplayPath);
		}

		/// <summary>
		/// Creates or updates each pending event on the server and writes the returned id, updated
		/// stamp and sequence back to the repository.
		/// </summary>
		protected override void Upload(Folder folder, IEnumerable<IScheduleRepositoryItem> items)
		{
			RunRequest(
				status =>
					{
						if (folder.dataObject.UniqueId == null)
						{
							return;
						}

						foreach (var item in items)
						{
							// Only new items (no server id) or items with bit 1 set are sent; all
							// others are skipped.
							if(!(item.UniqueId == null || (item.SynchronizationFlags & 1UL) != 0))
							{
								continue;
							}

							var evnt = new EventItem(folder, item);


							// Items typed Overridden that have no parent item are skipped.
							if (evnt.ParentItem != null || evnt.Type != RecurringItemType.Overridden) {

								// Bit 1 is cleared before sending. Every failure path below sets
								// it again, so the item is picked up on the next upload.
								item.SynchronizationFlags &= ~1UL;
								// The loop repeats only through the continue in the Conflict
								// handler. Every other path leaves through a break or a throw.
								while (true) {
									if (item.OrganizerAddress != null)
									{
										ScheduleUserRole role;
										IAttendee attendee;
										role = ScheduleUtils.GetRoleForAccount(evnt, account, out attendee);
										// When this account is the organizer, the organizer
										// address becomes "mailto:" plus the calendar id.
										// Attendees that matched the old organizer address are
										// rewritten the same way, and each change is saved.
										if (role == ScheduleUserRole.Organizer) {
											var org = item.OrganizerAddress;
											Uri self;
											Uri.TryCreate("mailto:" + folder.dataObject.UniqueId, UriKind.Absolute, out self);
											item.OrganizerAddress = self;
											if (self != null) {
												foreach (var a in item.Attendees) {
													if (UriCompare.Equals(a.AttendeeAddress, org)) {
														a.AttendeeAddress = self;
														RepositoryFactory.EventRepository.ModifyAttendee(item, new[] {a}, "attendeeAddress");
													}
												}
											}
											RepositoryFactory.EventRepository.ModifyItem(item, "organizerAddress");
										}
										else if (role == ScheduleUserRole.None)
										{
											Uri self;
											Uri.TryCreate("mailto:" + folder.dataObject.UniqueId, UriKind.Absolute, out self);
											evnt.SuspendScheduling();
											evnt.Attendees.Add(new Attendee(null, "", self, new AttendeeType(StandardAttendeeType.Individual),
												new AttendeeRole(StandardAttendeeRole.None),
												new AttendeePartStatus(StandardAttendeePartStatus.None), false, new Uri[]
													{
													},
												new Uri[]
													{
													}, "", Int32.MinValue, DateTime.MinValue, "",
												ScheduleAgent.None));
											evnt.ResumeScheduling();
										}
									}

									try {
										var entry = ConvertEvent(evnt);
										var sendNotifications = (evnt.DataObject.SynchronizationFlags & 2UL) != 0;
										
										ServiceRequest<Event> req;
										// For an occurrence, the server instance is looked up by
										// its original start in UTC. The sequence sent is the
										// higher of the local and server values, so the server
										// gets a sequence no lower than its own.
										if (evnt.ParentItem != null)
										{
											var get = service.Events.Instances((string)folder.dataObject.UniqueId, entry.RecurringEventId);
											get.OriginalStart = evnt.RecurrenceIdUtc.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'");
											var instances = get.Fetch().Items;
											// If there is no matching instance, the occurrence is
											// reverted from the server and the item is finished.
											if (instances == null) {
												Revert(folder, evnt);
												break;
											}
											var first = instances.First();
											entry.Id = first.Id;
											entry.Sequence = Math.Max(evnt.ComponentSequence, first.Sequence.Value);
											var upd = service.Events.Update(entry, (string)folder.dataObject.UniqueId, first.Id);
											upd.SendNotifications = sendNotifications;

											req = upd;
										}
										else if(item.UniqueId != null){
											var upd = service.Events.Update(entry, (string)folder.dataObject.UniqueId, (string)item.UniqueId);
											upd.SendNotifications = sendNotifications;

											req = upd;
										}
										else if (entry.Organizer != null &&
												 !UriCompare.Equals(evnt.OrganizerAddress,
													new Uri("mailto:" + folder.dataObject.UniqueId)))
										{
											// We are not organizer, so use the import function to create the invitation, instead of inserting
											req = service.Events.Import(entry, (string)folder.dataObject.UniqueId);
										}
										else
										{
											var insert = service.Events.Insert(entry, (string)folder.dataObject.UniqueId);
											insert.SendNotifications = sendNotifications;

											req = insert;
										}

										if(account.Configuration.EnableLog)
										{
											Trace.WriteLine("Event: " + service.SerializeObject(entry));
										}

										// The response is limited to the four fields read back
										// below.
										req.FieldsMask = "id,updated,etag,sequence";

										var e = req.Fetch();
										item.UniqueId = e.Id;
										item.VersionId = e.Updated;

										if (e.Sequence != null)
										{
											item.ComponentSequence = (int)e.Sequence.Value;
										}

										// syncFlags is saved together with the server values, so
										// the cleared or re-set bit 1 persists.
										RepositoryFactory.EventRepository.ModifyItem(item, "uniqueId", "versionId", "componentSequence", "syncFlags");
										break;
									}
									catch (GoogleApiRequestException f) {
										// Forbidden reverts the event to the server state; the
										// break at the end then ends this item.
										if (f.HttpStatusCode == HttpStatusCode.Forbidden)
										{
											Revert(folder, evnt);
										}
										else if (f.HttpStatusCode == HttpStatusCode.Conflict)
										{
											// Conflict means an event with the same iCal UID
											// already exists. Deleted events are listed too. If
											// exactly one match is found, its id and sequence are
											// adopted and the loop retries, now taking the update
											// path. Otherwise bit 1 stays set for a later retry.
											item.SynchronizationFlags |= 1UL;
											var cal = service.Events.List((string)folder.dataObject.UniqueId);
											cal.ICalUID = evnt.ComponentUid;
											cal.ShowDeleted = true;
											var dup = cal.Fetch();
											if (dup.Items != null && dup.Items.Count == 1)
											{
												item.UniqueId = dup.Items[0].Id;
												item.ComponentSequence = Math.Max(item.ComponentSequence, (int)dup.Items[0].Sequence.Value);
												continue;
											}
										}
										else if (f.HttpStatusCode == HttpStatusCode.PreconditionFailed)
										{
											// PreconditionFailed is reported through the status
											// and not thrown, so the loop moves on to the next
											// item.
											item.SynchronizationFlags |= 1UL; // Revert modified flags for upload error
											status.ReportException(new MailExceptions.OperationException(
												string.Format(Gdata_base.UploadEventError,
															  item.Summary, item.StartLocal,
															  folder.DisplayPath, f.RequestError.Message)));
										}
										else {
											item.SynchronizationFlags |= 1UL; // Revert modified flags for upload error
											throw;
										}
									}
									catch {
										// Any other exception re-sets bit 1 before it propagates
										// and ends the whole upload batch.
										item.SynchronizationFlags |= 1UL; // Revert modified flags for upload error
										throw;
									}
									break;
								}
							}
						}
					},
				null,
				Gdata_base.UploadEventsError,
				folder.DisplayPath);
		}


		private Event ConvertEvent(IEvent evnt)
		{
			return EventConvert.ConvertEvent(evnt);
		}

		/// <summary>
		/// For a recurring master, the instances in feedItems that belong to it are found by
		/// RecurringEventId or by an id prefix of the master id plus "_". Cancelled instances are
		/// appended to the exception ids, and all others to the overridden ids. Ids already
		/// produced by the conversion are kept.
		/// </summary>
		private IEvent ConvertEvent(Event evnt, EventItem parent, Event[] feedItems)
		{
			var result = EventConvert.ConvertEvent(evnt, parent);

			if (evnt.Recurrence != null)
			{
				var recurrenceIds = new List<DateTime>(result.Recurrence.OverriddenRecurrenceIds);
				var exceptionIds = new List<DateTime>(result.Recurrence.ExceptionRecurrenceIds);

				foreach (var e in feedItems.Where(i => i.RecurringEventId == evnt.Id || i.Id.StartsWith(evnt.Id + "_", StringComparison.Ordinal)))
				{
					DateTime start;
					if (e.OriginalStartTime != null)
					{
						TimeZone.TimeZoneInfo timeZone;
						start = EventConvert.ConvertDateTime(e.OriginalStartTime, out timeZone);
						
						// The original start is shifted into the master's start zone, so the ids
						// compare against the master's own times.
						if(!Equals(timeZone, result.StartTimeZone))
						{
							start = timeZone.ConvertTimeToTimeZone(start, result.StartTimeZone);
						}
					}
					else
					{
						// Without OriginalStartTime, the start is parsed from the id suffix after
						// the last underscore. That suffix is either a 16-character UTC stamp or
						// an 8-character date, and it is then converted from UTC to the master's
						// zone.
						var index = e.Id.LastIndexOf("_");
						start = DateTime.ParseExact(e.Id.Substring(index + 1), new[]
							{
								"yyyyMMdd'T'HHmmss'Z'",
								"yyyyMMdd"
							}, null, System.Globalization.DateTimeStyles.AdjustToUniversal);
						start = result.StartTimeZone.ConvertTimeFromUtc(start);
					}

					if(e.Status == "cancelled")
					{
						exceptionIds.Add(start);
					}
					else
					{
						recurrenceIds.Add(start);
					}
				}
				result.Recurrence.ExceptionRecurrenceIds = exceptionIds.ToArray();
				result.Recurrence.OverriddenRecurrenceIds = recurrenceIds.ToArray();
			}


			return result;
		}

		/// <summary>
		/// Stores a page in two passes so that masters exist before their instances. Incremental
		/// runs then apply cancellations. masters caches master items by server id so that later
		/// passes can find their parent.
		/// </summary>
		private void StoreEvents(Folder folder, Event[] entries, SynchronizationType type, WorkerStatus status)
		{
			var masters = new Dictionary<string, EventItem>();
			StoreItems(
				folder,
				entries.Where(e => e.RecurringEventId == null && e.Status != "cancelled").ToArray(),

				entries2 =>
					{
						var list = new List<EventItem>();
						foreach (var e in entries2)
						{
							// The whole page is passed, so a master can pick up occurrence ids
							// from instances in the same page.
							var item = new EventItem(ConvertEvent(e, null, entries), account, e.Id, e.Updated);
							list.Add(item);
							if (e.Recurrence != null)
								masters[e.Id] = item;
						}
						status.Progress += entries2.Length;
						return list.ToArray();
					});

			StoreItems(
				folder,
				entries.Where(e => e.RecurringEventId != null && e.Status != "cancelled").ToArray(),
				entries2 =>
					{
						var list = new List<EventItem>();
						foreach (var e in entries2)
						{
							EventItem parent;
							// If the master is not in this page, the folder is searched by
							// uniqueId and the first hit is cached.
							if(!masters.TryGetValue(e.RecurringEventId, out parent))
							{
								foreach(var d in folder.CreateFilteredFolder(new QueryDefinition(new FieldQuery("uniqueId", e.RecurringEventId))).EventItems)
								{
									masters[e.RecurringEventId] = parent = d;
									break;
								}
							}
							var item = new EventItem(ConvertEvent(e, parent, entries), account, e.Id, e.Updated);
							if(parent != null)
							{
								// The instance's recurrence id is added to the parent's overridden
								// list in the parent's zone, and only if it is not already there.
								var recurrenceId = parent.StartTimeZone.ConvertTimeFromUtc(item.RecurrenceIdUtc);
								if(!parent.Recurrence.OverriddenRecurrenceIds.Contains(recurrenceId))
								{
									var list2 = new List<DateTime>(parent.Recurrence.OverriddenRecurrenceIds);
									list2.Add(recurrenceId);
									parent.Recurrence.OverriddenRecurrenceIds = list2.ToArray();
								}
							}
							list.Add(item);
						}
						status.Progress += entries2.Length;
						return list.ToArray();
					});

			// Only incremental runs request deleted entries. Each cancelled entry's id is split at
			// the last underscore into the master id and an occurrence time.
			if (type == SynchronizationType.Incremental)
			{
				foreach (var e in entries.Where(e => e.Status == "cancelled"))
				{
					var index = e.Id.LastIndexOf("_");
					var id = e.Id.Substring(0, index);
					var date = DateTime.ParseExact(e.Id.Substring(index + 1), new[]
						{
							"yyyyMMdd'T'HHmmss'Z'",
							"yyyyMMdd"
						}, null, System.Globalization.DateTimeStyles.AdjustToUniversal);
					EventItem parent;

					if (!masters.TryGetValue(id, out parent))
					{
						foreach (var d in folder.CreateFilteredFolder(new QueryDefinition(new FieldQuery("uniqueId", id))).EventItems)
						{
							masters[id] = parent = d;
							break;
						}
					}

					if(parent != null)
					{
						date = parent.StartTimeZone.ConvertTimeFromUtc(date);
						// The date is added to the parent's exception list in the parent's zone,
						// unless it is already there.
						if(!parent.Recurrence.ExceptionRecurrenceIds.Contains(date))
						{
							var list = new List<DateTime>(parent.Recurrence.ExceptionRecurrenceIds);
							list.Add(date);
							parent.Recurrence.ExceptionRecurrenceIds = list.ToArray();
						}
					}
				}
			}
		}

		/// <summary>
		/// Looks up the repository items whose id or parent is among the given ids, so a removed
		/// master's occurrences go with it, and removes them.
		/// </summary>
		protected void RemoveEvents(Folder folder, ulong[] obsoleteItems)
		{
			RepositoryFactory.EventRepository.Remove(new List<IScheduleRepositoryItem>(RepositoryFactory.EventRepository.Find(
				new QueryDefinition(new BooleanQuery(false, 
						new IntegerListQuery("id", obsoleteItems),
						new IntegerListQuery("parent", obsoleteItems))))));
		}

		/// <summary>
		/// Matches ids whose last underscore is followed by exactly 16 characters (a
		/// yyyyMMdd'T'HHmmss'Z' stamp) or exactly 8 characters (yyyyMMdd).
		/// </summary>
		private static bool IsOccurrenceId(string id)
		{
			var index = id.LastIndexOf('_');
			if (index == id.Length - 17) return true;
			if (index == id.Length - 9) return true;
			return false;
		}

		/// <summary>
		/// Fetches the calendar's events and passes them to the base Synchronize, which removes and
		/// stores items through RemoveEvents and StoreEvents.
		/// </summary>
		protected override void SynchronizeInt(Folder folder, SynchronizationPriority priority, Action<CompletionEventArgs> completed)
		{

			RunRequest(
				status =>
					{
						var request = service.Events.List((string)folder.dataObject.UniqueId);

						SynchronizationType type;
						DateTime start;

						// VersionId holds the UTC ticks of the last feed's Updated value. If it is
						// at most 29 days old, only changes since then are requested, deleted
						// entries included. Otherwise a slow full sync runs.
						if (folder.dataObject.VersionId is long && new DateTime((long)folder.dataObject.VersionId, DateTimeKind.Utc).AddDays(29) >= DateTime.UtcNow)
						{
							type = SynchronizationType.Incremental;
							start = new DateTime((long)folder.dataObject.VersionId, DateTimeKind.Utc);
							request.UpdatedMin = start.ToUniversalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffK");
							request.ShowDeleted = true;
						}
						else type = SynchronizationType.Slow;

						// Times come back in UTC, which the ParseExact and AdjustToUniversal calls
						// elsewhere in this class rely on.
						request.TimeZone = "Etc/UTC";

						status.UpdateStatus(string.Format(Gdata_base.SynchronizeCalendar, folder.DisplayPath), string.Empty);
						status.ProgressMaximum = status.Progress = 0;


						var feed = request.Fetch();
						// If the first page has no items and no next page, nothing is synchronized
						// and the stored version is left unchanged.
						if (feed.Items != null || feed.NextPageToken != null)
						{
							// Pages are fetched by reusing the request with each next-page token.
							// The feed's Updated ticks become the new version. An item counts as
							// changed when its Updated string differs from the stored version.
							// Cancelled entries whose id is not an occurrence id are treated as
							// deletions.
							Synchronize(type, folder, FetchFeed(status, feed, f => f.Items, f => f.NextPageToken, t =>
								{
									request.PageToken = t;
									return request.Fetch();
								}), ((DateTime.Parse(feed.Updated, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal).Ticks)),
								e => e.Id, (e, v) => e.Updated != (string)v, e => (e.Status == "cancelled" && !IsOccurrenceId(e.Id)),
								RemoveEvents, (f, e) => StoreEvents(f, e, type, status), null);
						}
					},
					completed,
					Gdata_base.SynchronizeCalendarError,
					folder.DisplayPath);
		}

		private Folder CalendarToFolder(CalendarListEntry calendar)
		{
			var folder = new Folder(FolderType.Event, calendar.Id);
			folder.dataObject.Properties["displayName"] = calendar.Summary;
			folder.dataObject.UniqueId = calendar.Id;
			// A null VersionId makes the first synchronization of a new folder a slow one.
			folder.dataObject.VersionId = null;
			return folder;
		}

		/// <summary>
		/// Pages through the calendar list and turns each entry into a folder. completed receives
		/// the folders only on success, and otherwise receives the failure.
		/// </summary>
		protected override void GetFolderList(Action<FolderListCompletionEventArgs> completed)
		{
			var folders = new List<Folder>();
			RunRequest(
				status => {
					status.UpdateStatus(Gdata_base.SynchronizeCalendarList, string.Empty);
					status.ProgressMaximum = status.Progress = 0;

					var request = service.CalendarList.List();
					CalendarList ExecPart(String token)
					{
						request.PageToken = token;
						return request.Fetch();
					}

					var list = FetchFeed(status, request.Fetch(), f => f.Items, f => f.NextPageToken, ExecPart);

					foreach(var calendar in list)
					{
						folders.Add(CalendarToFolder(calendar));
					}
				},
				completionEventArgs =>
					{
						if (completed != null)
						{
							if (completionEventArgs.CompletionStatus != CompletionStatus.Success)
							{
								completed(new FolderListCompletionEventArgs(completionEventArgs));
							}
							else if (folders != null)
							{
								completed(new FolderListCompletionEventArgs(folders.ToArray()));
							}
							else completed(new FolderListCompletionEventArgs(new CompletionEventArgs(CompletionStatus.Aborted)));
						}
					},
				Gdata_base.SynchronizeCalendarListError);
		}

		protected override void GetFolder(Folder folder, Action<FolderGetCompletionEventArgs> completed)
		{
			Folder serverFolder = null;
			// Reads the calendar-list entry for the folder's id. On success the result goes to
			// completed, otherwise the failure does.
			RunRequest(
				status => serverFolder = CalendarToFolder(service.CalendarList.Get((string)folder.dataObject.UniqueId).Fetch()),
				completionEventArgs =>
				{
					if (completed != null)
					{
						if (completionEventArgs.CompletionStatus != CompletionStatus.Success)
						{
							completed(new FolderGetCompletionEventArgs(completionEventArgs));
						}
						else if (serverFolder != null)
						{
							completed(new FolderGetCompletionEventArgs(serverFolder));
						}
						else completed(new FolderGetCompletionEventArgs(new CompletionEventArgs(CompletionStatus.Aborted)));
					}
				},
				Gdata_base.GetCalendarError,
				folder.DisplayPath);
		}

		/// <summary>
		/// Creates the calendar when the folder has no server id, and otherwise patches its title.
		/// prepare runs inside the queued request, just before the server call.
		/// </summary>
		protected override void Upload(Folder folder, Action prepare, Action<FolderUploadCompletionEventArgs> completed)
		{
			Calendar calendar = null;
			RunRequest(
				status => {
					if(prepare != null)
					{
						prepare();
					}
					if (folder.dataObject.UniqueId == null)
					{
						calendar = service.Calendars.Insert(new Calendar()
							{
								Summary = folder.DisplayName
							}).Fetch();
					}
					else
					{
						calendar = service.Calendars.Patch(new Calendar() { 
							Summary = folder.DisplayName
						}, (string)folder.dataObject.UniqueId).Fetch();
					}
				},
				completionEventArgs =>
				{
					if (completed != null)
					{
						if (completionEventArgs.CompletionStatus == CompletionStatus.Faulted)
						{
							// On failure, completed is told whether the error is permanent,
							// meaning a Forbidden status somewhere in the exception chain.
							completed(new FolderUploadCompletionEventArgs(completionEventArgs.Exception, IsPermanentError(completionEventArgs.Exception)));
						}
						else if (calendar != null)
						{
							completed(new FolderUploadCompletionEventArgs(calendar.Id, null));
						}
						else completed(new FolderUploadCompletionEventArgs(CompletionStatus.Aborted));
					}
				},
				Gdata_base.UploadCalendarError,
				folder.DisplayPath);
		}

		/// <summary>
		/// Removes the calendar from the user's list first and then deletes it. prepare runs inside
		/// the queued request first.
		/// </summary>
		protected override void Delete(Folder folder, Action prepare, Action<FolderDeleteCompletionEventArgs> completed)
		{
			RunRequest(
				status => {
					if(prepare != null)
					{
						prepare();
					}
					bool hide = false;
					try
					{
						service.CalendarList.Delete((string)folder.dataObject.UniqueId).Fetch();
						hide = true;
						service.Calendars.Delete((string)folder.dataObject.UniqueId).Fetch();
					}
					catch (GoogleApiRequestException f) {
						// NotFound and Gone are always ignored. Forbidden is ignored only after
						// the list removal has succeeded, so a calendar that cannot be deleted is
						// still hidden from the list.
						if (f.HttpStatusCode != HttpStatusCode.Forbidden || !hide) {
							if (f.HttpStatusCode != HttpStatusCode.NotFound && f.HttpStatusCode != HttpStatusCode.Gone) {
								throw;
							}
						}
					}						
				},
				completionEventArgs =>
				{
					if (completed != null)
					{
						if (completionEventArgs.CompletionStatus == CompletionStatus.Faulted)
						{
							completed(new FolderDeleteCompletionEventArgs(completionEventArgs.Exception, IsPermanentError(completionEventArgs.Exception)));
						}
						else
						{
							completed(new FolderDeleteCompletionEventArgs(completionEventArgs));
						}
					}

				},
				Gdata_base.DeleteCalendarError,
				folder.DisplayPath);
		}

		/// <summary>
		/// Walks the InnerException chain to the first GoogleApiException. Only a Forbidden status
		/// there counts as permanent; any other status, or no such exception, does not.
		/// </summary>
		private bool IsPermanentError(Exception e)
		{
			while (e != null)
			{
				var httpError = e as GoogleApiException;
				if (httpError != null)
				{
					if (httpError.HttpStatusCode == HttpStatusCode.Forbidden)
						return true;
					
					return false;
				}

				e = e.InnerException;
			}
			return false;
		}

		/// <summary>
		/// Queries busy periods for the mailto attendees only, with the "mailto:" prefix stripped.
		/// Results are grouped by the response's group keys, and each group yields one Freebusy
		/// entry for "mailto:" plus that key.
		/// </summary>
		public void GetFreeBusy(DateTime startUtc, DateTime endUtc, Uri[] attendees, string maskUid, CancellationToken cancellationToken, Action<FreeBusyCompletionEventArgs> completed)
		{
			var freebusyInfo = new List<IFreebusy>();
			RunRequest(
				status => {
					var fbrequest = new FreeBusyRequest {
						TimeMin = startUtc.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'"),
						TimeMax = endUtc.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'"),
						Items = attendees.Where(a => a.Scheme == "mailto").Select(a => new FreeBusyRequestItem {Id = a.OriginalString.Substring(7)}).ToList()
					};
					var response = service.Freebusy.Query(fbrequest).Fetch();

					var calendarToGroup = new Dictionary<string, string>();
			
					if(response.Groups != null) {
						foreach(var g in response.Groups)
						{
							foreach(var c in g.Value.Calendars)
							{
								calendarToGroup.Add(c, g.Key);
							}
						}
					}
			
					foreach(var c in response.Calendars)
					{
						// Calendars that are not in any group become a group of their own.
						if(!calendarToGroup.ContainsKey(c.Key))
						{
							calendarToGroup.Add(c.Key, c.Key);
						}
					}

					string GroupSelector(KeyValuePair<string, FreeBusyCalendar> c)
					{
						return calendarToGroup[c.Key];
					}

					foreach(var g in response.Calendars.GroupBy(GroupSelector))
					{
						var periods = new List<IFreebusyPeriod>();
						// The status starts as success. The first calendar with errors in a group
						// sets "5.3;" plus the first error's domain and stops collecting periods
						// for that group; periods already collected are kept.
						var status2 = "2.0;Success";
						foreach (var c in g) {
							if (c.Value.Errors != null && c.Value.Errors.Count > 0) {
								status2 = "5.3;" + c.Value.Errors[0].Domain;
								break;
							}
							// Busy start and end times are parsed as UTC stamps in the form
							// yyyy-MM-ddTHH:mm:ssZ.
							periods.AddRange(c.Value.Busy.Select(p => new FreebusyPeriod(DateTime.ParseExact(p.Start, "yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", null, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal), DateTime.ParseExact(p.End, "yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'", null, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal), new FreebusyType(StandardFreebusyType.Busy))));
						}
						freebusyInfo.Add(new Freebusy(new Uri("mailto:" + g.Key), startUtc, endUtc, periods, status2));
					}
				},
				cancellationToken,
				completionEventArgs => {
					if (completed != null)
					{
						if (completionEventArgs.CompletionStatus != CompletionStatus.Success)
						{
							completed(new FreeBusyCompletionEventArgs(completionEventArgs));
						}
						else
						{
							completed(new FreeBusyCompletionEventArgs(freebusyInfo.ToArray()));
						}
					}
				},
				Gdata_base.FreeBusyError);
		}
	}
}
