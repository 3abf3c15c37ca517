using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Attachments;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Data;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Streams;
using Microsoft.Graph.Models;
using Microsoft.Graph.Models.ODataErrors;
using Microsoft.Graph.Users.Item.Todo.Lists.Item.Tasks;
using Microsoft.Graph.Users.Item.Todo.Lists.Item.Tasks.Delta;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using Folder = RenriVel.Storage.Application.Folder;
using AttachmentType = RenriVel.Attachments.AttachmentType;

namespace RenriVel.Protocols.MSGraph
{
    internal class MSGraphTaskItemSynchronizer : MSGraphItemSynchronizer<TaskItem, IScheduleRepositoryItem, TodoTask>
    {
        /// <summary>
        /// Describes the integer extended property that carries sensitivity; it is used to expand
        /// the property on fetch, to read it on conversion and as the Id when writing it back.
        /// </summary>
        readonly ExtendedProperty sensitivityProperty = new ExtendedProperty(PropertyType.Integer, 54);

        public MSGraphTaskItemSynchronizer(MSGraphAccount account) : base(account)
        {
        }

        protected override void Synchronize(IItemSynchronizeContext<TaskItem> synchronizeContext, Folder folder, CancellationToken cancellationToken)
        {
            // The delta token comes from the context's content version; an empty token means no
            // earlier delta state, so the whole list is enumerated.
            var deltaToken = GetDeltaTokenInfo(synchronizeContext.ContentVersionId);

            // The delta query selects only ids, so each page yields ids and removal markers; full
            // task data is fetched separately in the per-page Synchronize.
            var deltaRequest = UserItemRequestBuilder.Todo.Lists[((ISynchronizableRepositoryItem)folder.dataObject).UniqueId.ToString()].Tasks.Delta.ToGetRequestInformation(config =>
            {
                config.QueryParameters.Select = ["id"];
            });

            // Only a run without a delta token asks the server for a total, which gives the
            // progress bar an item count estimate before paging starts.
            if (string.IsNullOrEmpty(deltaToken.DeltaToken))
            {
                synchronizeContext.FlushProgress();

                var response = UserItemRequestBuilder.Todo.Lists[((ISynchronizableRepositoryItem)folder.dataObject).UniqueId.ToString()].Tasks.GetAsync(rc =>
                {
                    // Setting Count asks Graph to return the collection's total in OdataCount; a
                    // missing count leaves the estimate unchanged.
                    rc.QueryParameters.Count = true;
                }).ConfigureAwait(false).GetAwaiter().GetResult();

                if (response is not null)
                {
                    if (response.OdataCount.HasValue)
                    {
                        synchronizeContext.ItemCountEstimate = (int)response.OdataCount.Value;
                    }
                }
            }

            // IterateDeltaPages deserializes each page with this factory, takes the task list from
            // page.Value and passes every page to the private Synchronize below.
            ParsableFactory<DeltaGetResponse> createFromDiscriminatorValue = DeltaGetResponse.CreateFromDiscriminatorValue;

            IterateDeltaPages(synchronizeContext, folder, deltaRequest, deltaToken, createFromDiscriminatorValue,
                (DeltaGetResponse page) =>
                {
                    return page.Value;
                },
                Synchronize,
                cancellationToken);
        }

        /// <summary>
        /// Handles one delta page: removal markers are kept as they are, and every other id is
        /// fetched again as a full task before the whole set is reconciled with local storage.
        /// </summary>
        void Synchronize(IItemSynchronizeContext<TaskItem> synchronizeContext, Folder folder,
            SynchronizationType synchronizationType, List<TodoTask> tasks, CancellationToken cancellationToken)
        {
            // An empty page does nothing, so no batch request or context call is made for it.
            if (!tasks.Any()) return;
            // Despite its name, this list ends up holding both the removed entries and the
            // downloaded full tasks, and it is what gets reconciled.
            List<TodoTask> deletedItems = new();
            List<RequestInformation> changedItems = new List<RequestInformation>();

            foreach (TodoTask task in tasks)
            {
                // Graph marks deleted tasks in a delta page with an "@removed" key in the
                // additional data; such entries have no full body to fetch.
                if ((task.AdditionalData as IDictionary<string, object>)?.ContainsKey("@removed") == true)
                {
                    deletedItems.Add(task);
                }
                else
                {
                    // Each request expands the sensitivity extended property, so the downloaded
                    // task carries what ConvertFromGraphItem reads.
                    changedItems.Add(GetSingleItemRequest(folder, task.Id));
                }
            }

            if (changedItems.Any())
            {
                // All changed tasks are downloaded in one batch call, and the calling thread
                // blocks until it completes.
                var downloadedItems = RunAsBatch<TodoTask>(changedItems, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();

                deletedItems.AddRange(downloadedItems);

                // Progress grows only while it stays within the estimate; with an estimate of 50,
                // progress 45 and 10 items, 55 exceeds 50, so progress stays at 45.
                if (synchronizeContext.ItemCountEstimate >= synchronizeContext.Progress + deletedItems.Count)
                {
                    synchronizeContext.Progress += deletedItems.Count;
                }
            }

            // Fills in file attachment bytes for the downloaded tasks; removed entries and tasks
            // without attachments are skipped inside DownloadAttachmentsAsync.
            PrepareDownloadedItemsAsync(folder, deletedItems, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();

            // Each entry is keyed by its Graph id and versioned by its ETag, removed entries are
            // picked out by the same "@removed" marker, and the others are converted through
            // ConvertFromGraphItem.
            synchronizeContext.Synchronize(synchronizationType, deletedItems,
                e => (UniqueId)e.Id,
                e => (VersionId)e.GetETag(),
                null,
                p => (p.AdditionalData as IDictionary<string, object>)?.ContainsKey("@removed") == true,
                m => m.SelectMany(t => ConvertFromGraphItem(folder, t)),
                null);
        }

        protected override IEnumerable<TaskItem> ConvertFromGraphItem(Folder folder, TodoTask t)
        {
            (DateTime dueDate, TimeZoneInfo dueZone) = FromMSGraphCommonConversion.ParseDateTimeTimeZone(t.DueDateTime, DateTime.MinValue);
            // DateTime.MaxValue stands for "not completed"; it drives the 0 or 100
            // percent-complete value below and mirrors the check in ConvertToGraphItem.
            DateTime completed = FromMSGraphCommonConversion.ParseDateTimeTimeZone(t.CompletedDateTime, DateTime.MaxValue).Item1;
            DateTime reminder = FromMSGraphCommonConversion.ParseDateTimeTimeZone(t.ReminderDateTime, DateTime.MinValue).Item1;
            (DateTime startDate, TimeZoneInfo startZone) = FromMSGraphCommonConversion.ParseDateTimeTimeZone(t.StartDateTime, DateTime.MinValue);

            // A start at or before the FILETIME epoch is treated as no start at all and is reset
            // to MinValue in UTC.
            if (startDate != DateTime.MinValue && startDate <= DateTime.FromFileTimeUtc(0))
            {
                startDate = DateTime.MinValue;
                startZone = TimeZoneInfo.Utc;
            }

            // A task without a body gets an empty description.
            string description = t.Body?.Content ?? string.Empty;

            // Plain-text bodies are HTML-escaped so the description is always HTML, which matches
            // the Html body type sent on upload.
            if (t.Body is not null && t.Body.ContentType == BodyType.Text)
            {
                description = HtmlConversion.HtmlConversion.HtmlEscape(description);
            }

            // The due date is moved one day later here, and ConvertToGraphItem subtracts one day
            // again, so a due date survives a round trip unchanged; MinValue is left as is.
            if (dueDate != DateTime.MinValue)
            {
                dueDate = dueDate.AddDays(1);
            }

            var attachments = ConvertAttachments(folder, t.Attachments);
            // The sensitivity value defaults to 0 when the task has no such property, and 0
            // converts to the public class.
            int sensitivity = ExtendedProperty.GetExtendedPropertyValue(GetSingleValueExtendedProperties(t)?.Select(p => new SingleValueLegacyExtendedProperty() { Id = p.Id, Value = p.Value }), sensitivityProperty, (int)0);

            // Start and due are passed both as local wall-clock times in their Graph zones with
            // Unspecified kind and in their parsed form, all under the floating zone; percent
            // complete is 100 only when a completion time exists.
            var taskItem = new TaskItem(
                new Schedule.Task.TaskComposer(
                    null,
                    FromMSGraphCommonConversion.ConvertRecurrence(t.Recurrence, null, null, DateTime.MinValue, DateTime.MinValue.AddSeconds(1), TimeZoneConvert.Floating),
                    t.CreatedDateTime.GetValueOrDefault().UtcDateTime,
                    DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(startZone, startDate), DateTimeKind.Unspecified),
                    startDate,
                    TimeZoneConvert.Floating,
                    DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeFromUtc(dueZone, dueDate), DateTimeKind.Unspecified),
                    dueDate,
                    TimeZoneConvert.Floating,
                    completed,
                    completed == DateTime.MaxValue ? 0 : 100,
                    FromMSGraphTaskConversion.ConvertStatus(t.Status),
                    t.Title ?? string.Empty,
                    description,
                    string.Empty,
                    null,
                    t.Categories,
                    Array.Empty<Schedule.Attendee.Attendee>(),
                    null,
                    null,
                    ConvertSensitivity(sensitivity),
                    ScheduleTransparency.Transparent,
                    new TimeSpan(-1),
                    reminder,
                    DateTime.MinValue,
                    DateTime.MinValue,
                    TimeZoneInfo.Local,
                    attachments.Count > 0 ? attachments : null,
                    t.LastModifiedDateTime.GetValueOrDefault().DateTime),
                t.Id, t.GetETag());

            // The recurrence built from the Graph pattern gets its rule boundaries calculated
            // before the item is yielded.
            if (taskItem.Recurrence != null)
            {
                taskItem.Recurrence.CalculateRuleBoundaries();
            }

            yield return taskItem;
        }

        /// <summary>
        /// Wraps downloaded TaskFileAttachment entries as local attachments; other attachment kinds
        /// are dropped, and a null or empty input gives an empty list.
        /// </summary>
        List<IAttachment> ConvertAttachments(Folder folder, IEnumerable<AttachmentBase> attachments)
        {
            if (attachments == null || !attachments.Any())
            {
                return [];
            }

            List<IAttachment> Attachments = [];

            foreach (var attachment in attachments)
            {
                if (attachment is TaskFileAttachment taskFileAttachment)
                {
                    // An attachment whose bytes were never filled in gets Stream.Null as its
                    // content instead of a memory stream.
                    using (Stream contentStream = taskFileAttachment.ContentBytes == null ? Stream.Null : new MemoryStream(taskFileAttachment.ContentBytes))
                    {
                        string name = taskFileAttachment.Name ?? string.Empty;

                        Attachments.Add(new AttachmentComposer(
                            AttachmentType.Local,
                            name,
                            taskFileAttachment.Id,
                            contentStream,
                            null,
                            taskFileAttachment.ContentType));
                    }
                }
            }

            return Attachments;
        }

        /// <summary>
        /// Deletes each item on the server and commits or reverts it in the delete context; if the
        /// folder has no UniqueId, nothing is deleted and nothing is committed.
        /// </summary>
        protected override void Delete(IItemDeleteContext<TaskItem> deleteContext, Folder folder, IEnumerable<TaskItem> items, CancellationToken cancellationToken)
        {
            if (((ISynchronizableRepositoryItem)folder.dataObject).UniqueId == null)
                return;

            foreach (var item in items)
            {
                // Items that never reached the server have no UniqueId, so they skip the request
                // and are committed directly.
                if (((ISynchronizableRepositoryItem)item.DataObject).UniqueId != (UniqueId)null)
                {
                    try
                    {
                        UserItemRequestBuilder.Todo.Lists[((ISynchronizableRepositoryItem)folder.dataObject).UniqueId.ToString()].Tasks[((ISynchronizableRepositoryItem)item.DataObject).UniqueId.ToString()].DeleteAsync(rc =>
                        {
                            // With a stored version the delete is conditional on the ETag, so a
                            // task changed on the server since the last sync is not removed.
                            if (((ISynchronizableRepositoryItem)item.DataObject).VersionId != (VersionId)null)
                            {
                                rc.Headers.Add("If-Match", ((ISynchronizableRepositoryItem)item.DataObject).VersionId.ToString());
                            }
                        }).ConfigureAwait(false).GetAwaiter().GetResult();
                    }
                    catch (ODataError ex) when (ex.Error?.Code == "ErrorItemNotFound")
                    {
                        // Item already removed => fine
                    }
                    catch (ODataError ex) when (IsChangeKeyConflict(ex))
                    {
                        // On an ETag conflict the item is reverted and, because of the continue,
                        // not committed; errors other than these two propagate out of the loop.
                        deleteContext.Revert(item);
                        continue;
                    }
                }

                deleteContext.Commit(item);
            }
        }

        protected override TodoTask ConvertToGraphItem(TaskItem item)
        {
            var todoTask = new TodoTask()
            {
                // The todoTask model has no typed extended properties; they are sent from the additional data.
                AdditionalData = new Dictionary<string, object> { [singleValueExtendedPropertiesKey] = new List<SingleValueLegacyExtendedProperty> { CreateSensitivityExtendedProperty(item) } },
                Status = ToMSGraphTaskConversion.ConvertStatus(item.Status),
                Title = item.Summary,
                Body = new ItemBody()
                {
                    ContentType = BodyType.Html,
                    Content = item.Description
                },
                Categories = item.CategoryNames.ToList()
            };

            // A Graph recurrence is produced only for items of the Recurring type that also have a
            // Recurrence object.
            var recurrence = item.Type == RecurringItemType.Recurring && item.Recurrence != null ?
                 ToMSGraphCommonConversion.ConvertRecurrence(item.Recurrence, item.StartTimeZone) : null;

            if (recurrence != null)
            {
                // The recurrence start can be moved below when exceptions or overrides exist.
                DateTime startDateLocal = item.Recurrence.RecurrenceStart;

                // For Recurring events, "count" is the number of occurrences, including exceptions. 
                int numOccur = item.Recurrence.Count;

                // Overrides and exceptions are placed before a new start date, so the pattern sent
                // to Graph resumes at the first regular occurrence after the latest of them.
                if ((item.Recurrence.ExceptionRecurrenceIds.Length > 0) || (item.Recurrence.OverriddenRecurrenceIds.Length > 0))
                {
                    // The latest id among overrides and exceptions marks where the plain series
                    // resumes.
                    DateTime lastId = item.Recurrence.OverriddenRecurrenceIds.Concat(item.Recurrence.ExceptionRecurrenceIds).Max();
                    // Asks for at most one occurrence strictly after that id; if there is none,
                    // the original RecurrenceStart is kept.
                    startDateLocal = item.Recurrence.GenerateOccurrences(new[] { new TimeInterval(lastId.AddSeconds(1), DateTime.MaxValue) }, null, 1, false, true).FirstOrDefault(startDateLocal);

                    // Adjust the count to account for exceptions and overrides.
                    if (numOccur != 0)
                    {
                        // For example, a count of 10 with 2 exceptions and 1 override leaves 7; a
                        // count of 0 is left at 0.
                        numOccur -= item.Recurrence.ExceptionRecurrenceIds.Length + item.Recurrence.OverriddenRecurrenceIds.Length;
                    }

                    // A count that falls below zero is clamped to zero.
                    if (numOccur < 0) numOccur = 0;
                }

                // Only with no end date and a count of zero is NumberOfOccurrences set to zero;
                // otherwise the range from ToMSGraphCommonConversion is kept.
                if (!recurrence.Range.EndDate.HasValue && numOccur == 0)
                {
                    recurrence.Range.NumberOfOccurrences = 0;
                }

                recurrence.Range.StartDate = new Microsoft.Kiota.Abstractions.Date(startDateLocal);

                // The due date is the last day of one occurrence: a start on day 10 with a two-day
                // duration gives day 11, and durations under a day give the start itself.
                DateTime endDateLocal = item.Recurrence.RecurrenceDuration >= TimeSpan.FromDays(1) ? (startDateLocal + item.Recurrence.RecurrenceDuration).AddDays(-1) : startDateLocal;
                todoTask.Recurrence = recurrence;
                todoTask.DueDateTime = ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(endDateLocal, item.StartTimeZone);

                if (item.Start != DateTime.MinValue)
                {
                    // The recurrence start is sent as a UTC time, while the due date above uses
                    // the item's start time zone.
                    todoTask.StartDateTime = ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(startDateLocal, TimeZoneInfo.Utc);
                }
            }
            else
            {
                // Open-ended ends at MinValue or MaxValue leave the due date unset; otherwise one
                // day is subtracted to undo the day added in ConvertFromGraphItem.
                if (item.End != DateTime.MinValue && item.End != DateTime.MaxValue)
                {
                    todoTask.DueDateTime = ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(item.EndUtc.AddDays(-1), TimeZoneInfo.Utc);
                }

                if (item.Start != DateTime.MinValue)
                {
                    todoTask.StartDateTime = ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(item.StartUtc, TimeZoneInfo.Utc);
                }
            }

            // MaxValue means "not completed", so CompletedDateTime is sent only for finished
            // tasks.
            if (item.Completed != DateTime.MaxValue)
            {
                todoTask.CompletedDateTime = ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(item.Completed, TimeZoneInfo.Utc);
            }

            var reminder = item.ScheduleReminders.GetPrimaryDisplayReminder();

            // A reminder time is sent only when the primary display reminder exists and has a
            // valid next firing.
            if (reminder?.HasValidNextReminder() == true)
            {
                todoTask.ReminderDateTime = ToMSGraphCommonConversion.DateTimeWithTimeZoneToDateTimeTimeZone(item.NextReminderLocal.ToUniversalTime(), TimeZoneInfo.Utc);
            }

            return todoTask;
        }

        private const string singleValueExtendedPropertiesKey = "singleValueExtendedProperties";

        /// <summary>
        /// The expanded single-value extended properties of a task. Graph's todoTask model has no typed property
        /// for them, so they arrive untyped in the additional data; null when the task has none.
        /// </summary>
        private static IEnumerable<SingleValueLegacyExtendedProperty>? GetSingleValueExtendedProperties(TodoTask t)
        {
            // Returns null when the key is absent, which makes the sensitivity lookup fall back to
            // its default.
            if (t.AdditionalData == null || !t.AdditionalData.TryGetValue(singleValueExtendedPropertiesKey, out var value))
                return null;
            // A typed list is what this class itself places in the additional data before upload.
            if (value is IEnumerable<SingleValueLegacyExtendedProperty> properties)
                return properties;
            // Data deserialized from Graph arrives as an UntypedArray of objects; an id or value
            // that is missing or not a string becomes null.
            return (value as UntypedArray)?.GetValue().OfType<UntypedObject>().Select(o =>
            {
                var fields = o.GetValue();
                return new SingleValueLegacyExtendedProperty
                {
                    Id = fields.TryGetValue("id", out var id) ? (id as UntypedString)?.GetValue() : null,
                    Value = fields.TryGetValue("value", out var v) ? (v as UntypedString)?.GetValue() : null
                };
            });
        }

        /// <summary>
        /// Builds the extended property that writes the item's class back as a Graph sensitivity
        /// integer.
        /// </summary>
        private SingleValueLegacyExtendedProperty CreateSensitivityExtendedProperty(TaskItem item)
        {
            return new SingleValueLegacyExtendedProperty
            {
                Id = sensitivityProperty.ToString(),
                Value = ConvertSensitivity(item.Class).ToString()
            };
        }

        /// <summary>
        /// Maps Graph sensitivity integers to schedule classes; any value other than 1, 2 or 3
        /// becomes public.
        /// </summary>
        static ScheduleClass ConvertSensitivity(int sensitivity)
        {
            return sensitivity switch
            {
                1 => new ScheduleClass("X-PERSONAL"),
                2 => new ScheduleClass(StandardScheduleClass.Confidential),
                3 => new ScheduleClass(StandardScheduleClass.Private),
                _ => new ScheduleClass(StandardScheduleClass.Public)
            };
        }

        /// <summary>
        /// Inverse of the mapping above, so the four classes round-trip; any other class becomes 0.
        /// </summary>
        static int ConvertSensitivity(ScheduleClass scheduleClass)
        {
            return scheduleClass.Class switch
            {
                StandardScheduleClass.Confidential => 2,
                StandardScheduleClass.Private => 3,
                _ => scheduleClass.CustomClass == "X-PERSONAL" ? 1 : 0,
            };
        }

        /// <summary>
        /// Patches an existing task or posts a new one, returning the server's version of it; the
        /// second tuple element is always null here.
        /// </summary>
        protected override async Task<(TodoTask, string[]?)> UploadItemAsync(Folder folder, TaskItem item, CancellationToken cancellationToken)
        {
            var todoTask = ConvertToGraphItem(item);
            TodoTask updated;

            // A stored UniqueId means the task already exists on the server, so it is patched in
            // place.
            if (((ISynchronizableRepositoryItem)item.DataObject).UniqueId != (UniqueId)null)
            {
                if (todoTask.Recurrence != null)
                {
                    // We can't modify a recurrence
                    todoTask.Recurrence = null;
                }

                updated = await UserItemRequestBuilder.Todo.Lists[((ISynchronizableRepositoryItem)folder.dataObject).UniqueId.ToString()].Tasks[((ISynchronizableRepositoryItem)item.DataObject).UniqueId.ToString()].PatchAsync(todoTask, rc =>
                {
                    // The stored ETag makes the patch conditional, so an older local copy does not
                    // overwrite a newer server task.
                    if (((ISynchronizableRepositoryItem)item.DataObject).VersionId != (VersionId)null)
                    {
                        rc.Headers.Add("If-Match", ((ISynchronizableRepositoryItem)item.DataObject).VersionId.ToString());
                    }
                }, cancellationToken);
            }
            else
            {
                // New tasks are posted without If-Match and get their id and ETag from the
                // response.
                updated = await UserItemRequestBuilder.Todo.Lists[((ISynchronizableRepositoryItem)folder.dataObject).UniqueId.ToString()].Tasks.PostAsync(todoTask, null, cancellationToken);

                // Due to a bug in MSGraph, we have to update sensitivity manually for new tasks
                if (ConvertSensitivity(item.Class) != 0)
                {
                    // The task returned by this patch replaces the posted one, so the returned
                    // ETag reflects both requests.
                    updated = await UpdateSensitivityAsync(folder, item, updated, cancellationToken);
                }
            }

            return (updated, null);
        }

        /// <summary>
        /// Sends a patch whose body holds only the sensitivity extended property; if the patch
        /// returns nothing, the posted task is returned instead.
        /// </summary>
        private async Task<TodoTask> UpdateSensitivityAsync(Folder folder, TaskItem item, TodoTask createdTask, CancellationToken cancellationToken)
        {
            var task = UserItemRequestBuilder.Todo.Lists[((ISynchronizableRepositoryItem)folder.dataObject).UniqueId.ToString()].Tasks[createdTask.Id!];
            var body = new TodoTask
            {
                AdditionalData = new Dictionary<string, object> { [singleValueExtendedPropertiesKey] = new List<SingleValueLegacyExtendedProperty> { CreateSensitivityExtendedProperty(item) } }
            };
            return await task.PatchAsync(body, null, cancellationToken) ?? createdTask;
        }

        /// <summary>
        /// Makes the server's attachments match the local item by deleting every existing
        /// attachment and uploading the local ones again.
        /// </summary>
        protected override async Task UploadAdditionalDataAsync(TodoTask updatedGraphItem, TaskItem item, CancellationToken cancellationToken)
        {
            string? folderId = ((ISynchronizableRepositoryItem)item.Folder.dataObject).UniqueId?.ToString();
            // Without a list id or a task id no attachment request can be addressed, so nothing
            // happens.
            if (string.IsNullOrEmpty(folderId) || string.IsNullOrEmpty(updatedGraphItem.Id))
            {
                return;
            }

            bool changeMade = false;
            var attachmentsRequest = UserItemRequestBuilder.Todo.Lists[folderId].Tasks[updatedGraphItem.Id].Attachments;

            var attachments = await attachmentsRequest.GetAsync(cancellationToken: cancellationToken).ConfigureAwait(false);

            if (attachments?.Value != null)
            {
                foreach (var attachment in attachments.Value)
                {
                    // Attachments without an id cannot be addressed for deletion and are left in
                    // place.
                    if (string.IsNullOrEmpty(attachment.Id))
                    {
                        continue;
                    }

                    await attachmentsRequest[attachment.Id].DeleteAsync(cancellationToken: cancellationToken).ConfigureAwait(false);
                    changeMade = true;
                }
            }

            foreach (var attachmentBase in item.Attachments!)
            {
                // Invite and event-update attachments are never uploaded to a task.
                switch (attachmentBase.AttachmentType)
                {
                    case AttachmentType.Invite:
                    case AttachmentType.EventUpdate:
                        continue;
                }

                using (var contentStream = attachmentBase.ContentStream)
                {
                    // Stream.Null marks content that was never loaded, so that attachment is not
                    // recreated.
                    if (contentStream == Stream.Null)
                    {
                        // Data not loaded => No need to create
                        continue;
                    }

                    using (MemoryStream ms = new MemoryStream())
                    {
                        // The content is copied fully into memory because TaskFileAttachment sends
                        // its bytes inline.
                        StreamHelper.CopyStream(contentStream, ms, cancellationToken, null);

                        TaskFileAttachment attachment = new TaskFileAttachment
                        {
                            Name = attachmentBase.Filename,
                            ContentType = attachmentBase.ContentType,
                            ContentBytes = ms.ToArray()
                        };

                        await attachmentsRequest.PostAsync(attachment, cancellationToken: cancellationToken).ConfigureAwait(false);
                        changeMade = true;
                    }
                }
            }

            // After any attachment change the task is read again, selecting only its id, so the
            // stored VersionId takes the ETag from after these requests.
            if (changeMade)
            {
                var req = UserItemRequestBuilder.Todo.Lists[folderId].Tasks[updatedGraphItem.Id].GetAsync(rc =>
                {
                    rc.QueryParameters.Select = ["id"];
                }, cancellationToken);

                ((ISynchronizableRepositoryItem)item.DataObject).VersionId = (VersionId)(await req).GetETag();
            }
        }

        /// <summary>
        /// Builds the GET for one task with the sensitivity extended property expanded; the batch
        /// download and GetSingleItemAsync share it.
        /// </summary>
        protected override RequestInformation GetSingleItemRequest(Folder folder, string uniqueId)
        {
            return UserItemRequestBuilder.Todo.Lists[((ISynchronizableRepositoryItem)folder.dataObject).UniqueId.ToString()].Tasks[uniqueId].ToGetRequestInformation(config =>
            {
                config.QueryParameters.Expand = [ExtendedProperty.ExtendedPropertiesExpandString(sensitivityProperty)];
            });
        }

        /// <summary>
        /// Fills attachment bytes task by task, one after another.
        /// </summary>
        protected override async Task PrepareDownloadedItemsAsync(Folder folder, IReadOnlyCollection<TodoTask> graphItems, CancellationToken cancellationToken)
        {
            foreach (var item in graphItems)
            {
                await DownloadAttachmentsAsync(item, folder, cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Sends the single-task request directly through the request adapter, then loads the
        /// task's attachment bytes the same way a batch download does.
        /// </summary>
        protected override async Task<TodoTask> GetSingleItemAsync(Folder folder, string uniqueId, CancellationToken cancellationToken)
        {
            var request = GetSingleItemRequest(folder, uniqueId);

            var todo = await GraphServiceClient.RequestAdapter.SendAsync(request, TodoTask.CreateFromDiscriminatorValue, null, cancellationToken);

            await DownloadAttachmentsAsync(todo, folder, cancellationToken).ConfigureAwait(false);

            return todo;
        }

        async Task DownloadAttachmentsAsync(TodoTask item, Folder folder, CancellationToken cancellationToken)
        {
            // Cannot continue if it has been removed or doesn't have attachments.
            if ((item.AdditionalData as IDictionary<string, object>)?.ContainsKey("@removed") == true)
            {
                return;
            }

            // Tasks whose HasAttachments is not true, or that lack an id, make no attachment
            // request.
            if (item.HasAttachments != true || item.Id is null)
            {
                return;
            }

            var attachments = UserItemRequestBuilder
                .Todo
                .Lists[((ISynchronizableRepositoryItem)folder.dataObject).UniqueId.ToString()!]
                .Tasks[item.Id]
                .Attachments
                .GetAsync(cancellationToken: cancellationToken)
                .ConfigureAwait(false).GetAwaiter().GetResult();

            // The listed attachments replace whatever the task held, so ConvertAttachments later
            // sees the server's list.
            item.Attachments = attachments?.Value;

            foreach (var attachment in item.Attachments ?? [])
            {
                // Only file attachments get their content downloaded; other kinds keep what the
                // list request returned.
                if (attachment is TaskFileAttachment fileAttachment)
                {
                    using (var stream = UserItemRequestBuilder
                        .Todo
                        .Lists[((ISynchronizableRepositoryItem)folder.dataObject).UniqueId.ToString()]
                        .Tasks[item.Id]
                        .Attachments[fileAttachment.Id]
                        .Content
                        .GetAsync(cancellationToken: cancellationToken)
                        .ConfigureAwait(false).GetAwaiter().GetResult())
                    {
                        // A missing content stream leaves that attachment's bytes unset, and
                        // ConvertAttachments then uses Stream.Null for it.
                        if (stream is null)
                        {
                            continue;
                        }

                        using (var ms = new MemoryStream())
                        {
                            // The whole content is buffered and stored in ContentBytes, which
                            // ConvertAttachments reads during conversion.
                            stream.CopyTo(ms);
                            fileAttachment.ContentBytes = ms.ToArray();
                        }
                    }
                }
            }
        }
    }
}
