-- Schema of the task repository (RenriVel.Storage.Task.Data.DbTaskRepository), at its current version.
-- Items, attendees, reminders, category names and the full-text index live in task_index, item properties in task_data.
CREATE TABLE task_index.TaskItems ("id" INTEGER PRIMARY KEY, "flags" INTEGER NOT NULL DEFAULT 0, "type" INTEGER NOT NULL DEFAULT 0, "created" INTEGER, "start" INTEGER, "startUtc" INTEGER, "startTzId" INTEGER, "end" INTEGER, "endUtc" INTEGER, "endTzId" INTEGER, "completed" INTEGER, "summary" TEXT, "description" TEXT, "location" TEXT, "category" TEXT, "scheduleClass" TEXT, "transparency" INTEGER, "nextReminder" INTEGER, "percentComplete" INTEGER, "status" INTEGER, "folder" INTEGER NOT NULL DEFAULT 0, "parent" INTEGER NOT NULL DEFAULT 0, "recurrenceStart" INTEGER, "recurrenceDuration" INTEGER, "frequency" INTEGER, "until" INTEGER, "count" INTEGER, "interval" INTEGER, "bySecond" TEXT, "byMinute" TEXT, "byHour" TEXT, "byDay" TEXT, "byMonthDay" TEXT, "byYearDay" TEXT, "byWeekNo" TEXT, "byMonth" TEXT, "bySetPos" TEXT, "weekStart" INTEGER, "recurrenceId" INTEGER, "recurrenceIdUtc" INTEGER, "recurrenceIdTzId" INTEGER, "exceptionRecurrenceIds" TEXT, "overriddenRecurrenceIds" TEXT, "uniqueId", "versionId", "syncFlags" INTEGER NOT NULL DEFAULT 0, "syncFolder" INTEGER NOT NULL DEFAULT 0, "componentUid" TEXT, "componentSequence" INTEGER NOT NULL DEFAULT 0, "componentDtStamp" INTEGER, "organizerDisplayName" TEXT, "organizerAddress" TEXT, "organizerSentBy" TEXT, "method" TEXT, "lastModified" INTEGER, "onlineMeetingConfigurationUid" TEXT, "onlineMeetingId", "onlineMeetingUri" TEXT, "comment" TEXT);
CREATE INDEX task_index.idx_TaskItemsFolder ON TaskItems ("folder");
CREATE INDEX task_index.idx_TaskItemsParent ON TaskItems ("parent");
CREATE INDEX task_index.idx_TaskItemsComponentUid ON TaskItems ("componentUid");
CREATE TABLE task_data.TaskItemContents ("id" INTEGER NOT NULL, "propertyName" TEXT NOT NULL, "properties" BLOB, PRIMARY KEY ("id", "propertyName"));
CREATE TABLE task_index.TaskAttendees ("id" INTEGER PRIMARY KEY, "parentId" INTEGER NOT NULL, "flags" INTEGER NOT NULL DEFAULT 0, "attendeeAddress" TEXT, "displayName" TEXT, "type" TEXT, "role" TEXT, "partStatus" TEXT, "delegatedTo" TEXT, "delegatedFrom" TEXT, "sentBy" TEXT, "lastSequence" INTEGER, "lastDtStamp" INTEGER, "scheduleStatus" TEXT, "scheduleAgent" INTEGER NOT NULL DEFAULT 0);
CREATE INDEX task_index.idx_TaskAttendeesParentId ON TaskAttendees ("parentId");
CREATE TABLE task_index.TaskReminders ("id" INTEGER PRIMARY KEY, "parentId" INTEGER NOT NULL, "type" TEXT, "reminderAdvance" INTEGER, "nextReminder" INTEGER, "action" TEXT, "description" TEXT, "acknowledged" INTEGER, "nextRemindedOccurrence" INTEGER);
CREATE INDEX task_index.idx_TaskRemindersParentId ON TaskReminders ("parentId");
CREATE TABLE task_index.TaskCategoryNames ("id" INTEGER NOT NULL, "categoryName" TEXT NOT NULL);
CREATE INDEX task_index.idx_TaskCategoryNamesId ON TaskCategoryNames ("id");
CREATE VIRTUAL TABLE task_index.TaskIndex USING fts5(summary, plainTextDescription);
-- Items never uploaded (no unique id) and marked as deleted (ItemFlags.Deleted, 0x10000).
CREATE VIEW task_index.NonUploadedAndMarkedForDeleteTaskItems AS SELECT "id" FROM TaskItems WHERE "uniqueId" IS NULL AND ("flags" & 65536) <> 0;
-- Tasks that have been completed (a completion date is set): the "done" flag query reads this view.
CREATE VIEW task_index.CompletedTaskItems AS SELECT "id" FROM TaskItems WHERE "completed" IS NOT NULL;
PRAGMA task_index.user_version=14;
