/*
 * Builds the task-specific repository on top of the shared schedule repository, and adds a
 * statistics report over the task tables. The constructor supplies the base class with the store,
 * location, time-zone repository, database context and a fixed set of index, data and table names.
 * GetStatistics puts three aggregate SQL queries, over TaskItems, TaskCategoryNames and
 * TaskAttendees, into a dictionary and hands it with the cancellation token to the base
 * GetStatisticsDictionary, whose result is returned as is. Each dictionary key is the
 * comma-separated list of the column aliases that its query returns, in the same order as in the
 * SELECT.
 */
namespace RenriVel.Storage.Task.Data
{
    using RenriVel.Storage.Data;
    using RenriVel.Storage.Schedule.Data;

	using RenriVel.Storage.TimeZone.Data;

	using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    /// Task storage is a schedule repository with its own table set; everything except the
    /// statistics report and the version number comes from DbScheduleRepository.
    /// </summary>
    public class DbTaskRepository : DbScheduleRepository
    {
        /// <summary>
        /// The constructor takes the database context before the time-zone repository, but the base
        /// call passes them in the opposite order, so both orders must stay as written. The table
        /// names given here (TaskItems, TaskAttendees, TaskCategoryNames) are the same ones the
        /// statistics queries below read from by name, so renaming a table means changing both
        /// places.
        /// </summary>
        public DbTaskRepository(DataStore dataStore, string dbLocation, SingleFileDatabaseContext singleFileDatabaseContext, ITimeZoneRepository timeZoneRepository)
            : base(dataStore, dbLocation, timeZoneRepository, singleFileDatabaseContext, "task_index", "task_data", "TaskItems", "TaskItemContents", "TaskAttendees", "TaskReminders", "TaskCategoryNames", "TaskIndex")
        {
        }

        /// <summary>
        /// The report is built from three single-row aggregate queries, one per table. Every
        /// counter that uses SUM is wrapped in COALESCE(...,0) because SUM over an empty table
        /// yields NULL rather than 0. With that, an empty TaskItems table still reports
        /// TaskItems_AllCnt = 0 and every other counter as 0 instead of NULL.
        /// </summary>
        public override IDictionary<string, string> GetStatistics(CancellationToken cancellationToken)
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so each query needs its
            // own distinct alias list as its key.
            Dictionary<string, string> queries = new Dictionary<string, string>();

            queries.Add("TaskItems_AllCnt,TaskItems_summaryCnt,TaskItems_descriptionCnt,TaskItems_locationCnt,TaskItems_startTzIdCntDist,TaskItems_Type_SingleCnt,TaskItems_Type_RecurringCnt,TaskItems_Type_OccurenceCnt,TaskItems_Type_OverriddenCnt,TaskItems_Flag_FlaggedCnt,TaskItems_Flag_InvitationCnt,TaskItems_Flag_IsCompletedCnt,TaskItems_Flag_PreviouslyScheduledCnt,TaskItems_Flag_PerformInitialSchedulingCnt,TaskItems_Flag_DeclinedCnt,TaskItems_Flag_CancelledCnt,TaskItems_Flag_DeletedCnt,TaskItems_Flag_HasAttachementsCnt,TaskItems_Status_NotStartedCnt,TaskItems_Status_WaitingOnOthersCnt,TaskItems_Status_CompletedCnt,TaskItems_Status_InProgressCnt,TaskItems_Status_DefferedCnt,TaskItems_recurrenceStartCnt,TaskItems_reccurenceDurationCntDist,TaskItems_ScheduleClass_PrivateCnt,TaskItems_ScheduleClass_PublicCnt,TaskItems_ScheduleClass_OtherCnt,TaskItems_Frequency_NoReccurrenceCnt,TaskItems_Frequency_SecondlyCnt,TaskItems_Frequency_MinutelyCnt,TaskItems_Frequency_HourlyCnt,TaskItems_Frequency_DailyCnt,TaskItems_Frequency_WeeklyCnt,TaskItems_Frequency_MonthlyCnt,TaskItems_Frequency_YearlyCnt,TaskItems_recurrenceDuration_StartTo5minCnt,TaskItems_recurrenceDuration_5minTo10minCnt,TaskItems_recurrenceDuration_10minTo15minCnt,TaskItems_recurrenceDuration_15minTo20minCnt,TaskItems_recurrenceDuration_20minTo30minCnt,TaskItems_recurrenceDuration_30minTo45minCnt,TaskItems_recurrenceDuration_45minTo60minCnt,TaskItems_recurrenceDuration_60minTo90minCnt,TaskItems_recurrenceDuration_90minTo2hourCnt,TaskItems_recurrenceDuration_2hourTo3hourCnt,TaskItems_recurrenceDuration_3hourTo4hourCnt,TaskItems_recurrenceDuration_4hourTo5hourCnt,TaskItems_recurrenceDuration_5hourTo6hourCnt,TaskItems_recurrenceDuration_6hourTo7hourCnt,TaskItems_recurrenceDuration_7hourTo8hourCnt,TaskItems_recurrenceDuration_8hourTo9hourCnt,TaskItems_recurrenceDuration_9hourTo10hourCnt,TaskItems_recurrenceDuration_10hourTo11hourCnt,TaskItems_recurrenceDuration_11hourTo12hourCnt,TaskItems_recurrenceDuration_12hourTo18hourCnt,TaskItems_recurrenceDuration_18hourTo1dayCnt,TaskItems_recurrenceDuration_1dayTo2dayCnt,TaskItems_recurrenceDuration_2dayTo3dayCnt,TaskItems_recurrenceDuration_3dayTo4dayCnt,TaskItems_recurrenceDuration_4dayTo1weekCnt,TaskItems_recurrenceDuration_1weekTo2weekCnt,TaskItems_recurrenceDuration_2weekTomoreCnt,TaskItems_bySecondCnt,TaskItems_byMinuteCnt,TaskItems_byHourCnt,TaskItems_byDayCnt,TaskItems_byMonthDayCnt,TaskItems_byYearDayCnt,TaskItems_byWeekNoCnt,TaskItems_byMonthCnt,TaskItems_bySetposCnt,TaskItems_exceptionRecurrenceIdsCnt,TaskItems_overriddenRecurrenceIdsCnt,TaskItems_IntervalCntDist,TaskItems_untilCnt,TaskItems_organizerDisplayNameCnt,TaskItems_organizerAddressCnt", @"
						SELECT
							COUNT(*) AS TaskItems_AllCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.summary) > 0 THEN 1 ELSE 0 END),0) AS TaskItems_summaryCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.description) > 0 THEN 1 ELSE 0 END),0) AS TaskItems_descriptionCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.location) > 0 THEN 1 ELSE 0 END),0) AS TaskItems_locationCnt,

							COALESCE(COUNT(DISTINCT X.startTzId),0) AS TaskItems_startTzIdCntDist,

							COALESCE(SUM(CASE WHEN X.type = 0  THEN 1 ELSE 0 END),0) AS TaskItems_Type_SingleCnt,
							COALESCE(SUM(CASE WHEN X.type = 1  THEN 1 ELSE 0 END),0) AS TaskItems_Type_RecurringCnt,
							COALESCE(SUM(CASE WHEN X.type = 2  THEN 1 ELSE 0 END),0) AS TaskItems_Type_OccurenceCnt,
							COALESCE(SUM(CASE WHEN X.type = 3  THEN 1 ELSE 0 END),0) AS TaskItems_Type_OverriddenCnt,

							COALESCE(SUM(CASE WHEN X.flags & 4 > 0 THEN 1 ELSE 0 END),0) AS TaskItems_Flag_FlaggedCnt,
							COALESCE(SUM(CASE WHEN X.flags & 8 > 0 THEN 1 ELSE 0 END),0) AS TaskItems_Flag_InvitationCnt,
							COALESCE(SUM(CASE WHEN X.flags & 16 > 0 THEN 1 ELSE 0 END),0) AS TaskItems_Flag_IsCompletedCnt,
							COALESCE(SUM(CASE WHEN X.flags & 32 > 0 THEN 1 ELSE 0 END),0) AS TaskItems_Flag_PreviouslyScheduledCnt,
							COALESCE(SUM(CASE WHEN X.flags & 64 > 0 THEN 1 ELSE 0 END),0) AS TaskItems_Flag_PerformInitialSchedulingCnt,
							COALESCE(SUM(CASE WHEN X.flags & 128 > 0 THEN 1 ELSE 0 END),0) AS TaskItems_Flag_DeclinedCnt,
							COALESCE(SUM(CASE WHEN X.flags & 256 > 0 THEN 1 ELSE 0 END),0) AS TaskItems_Flag_CancelledCnt,
							COALESCE(SUM(CASE WHEN X.flags & 65536 > 0 THEN 1 ELSE 0 END),0) AS TaskItems_Flag_DeletedCnt,
							COALESCE(SUM(CASE WHEN X.flags & 131072 > 0 THEN 1 ELSE 0 END),0) AS TaskItems_Flag_HasAttachementsCnt,

							COALESCE(SUM(CASE WHEN X.status = 1 THEN 1 ELSE 0 END),0) AS TaskItems_Status_NotStartedCnt,
							COALESCE(SUM(CASE WHEN X.status= 2 THEN 1 ELSE 0 END),0) AS TaskItems_Status_WaitingOnOthersCnt,
							COALESCE(SUM(CASE WHEN X.status = 3 THEN 1 ELSE 0 END),0) AS TaskItems_Status_CompletedCnt,
							COALESCE(SUM(CASE WHEN X.status = 4 THEN 1 ELSE 0 END),0) AS TaskItems_Status_InProgressCnt,
							COALESCE(SUM(CASE WHEN X.status = 5 THEN 1 ELSE 0 END),0) AS TaskItems_Status_DefferedCnt,

							COALESCE(SUM(CASE WHEN X.recurrenceStart > 0 THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceStartCnt,
							COALESCE(COUNT(DISTINCT CASE WHEN X.recurrenceDuration > 0 THEN recurrenceDuration ELSE NULL END),0) AS TaskItems_reccurenceDurationCntDist,

							COALESCE(SUM(CASE WHEN X.scheduleClass = 'PRIVATE' THEN 1 ELSE 0 END),0) AS TaskItems_ScheduleClass_PrivateCnt,
							COALESCE(SUM(CASE WHEN X.scheduleClass = 'PUBLIC' THEN 1 ELSE 0 END),0) AS TaskItems_ScheduleClass_PublicCnt,
							COALESCE(SUM(CASE WHEN X.scheduleClass NOT IN ('PRIVATE', 'PUBLIC') THEN 1 ELSE 0 END),0) AS TaskItems_ScheduleClass_OtherCnt,

							COALESCE(SUM(CASE WHEN X.frequency = 0 THEN 1 ELSE 0 END),0) AS TaskItems_Frequency_NoReccurrenceCnt,
							COALESCE(SUM(CASE WHEN X.frequency = 1 THEN 1 ELSE 0 END),0) AS TaskItems_Frequency_SecondlyCnt,
							COALESCE(SUM(CASE WHEN X.frequency = 2 THEN 1 ELSE 0 END),0) AS TaskItems_Frequency_MinutelyCnt,
							COALESCE(SUM(CASE WHEN X.frequency = 3 THEN 1 ELSE 0 END),0) AS TaskItems_Frequency_HourlyCnt,
							COALESCE(SUM(CASE WHEN X.frequency = 4 THEN 1 ELSE 0 END),0) AS TaskItems_Frequency_DailyCnt,
							COALESCE(SUM(CASE WHEN X.frequency = 5 THEN 1 ELSE 0 END),0) AS TaskItems_Frequency_WeeklyCnt,
							COALESCE(SUM(CASE WHEN X.frequency = 6 THEN 1 ELSE 0 END),0) AS TaskItems_Frequency_MonthlyCnt,
							COALESCE(SUM(CASE WHEN X.frequency = 7 THEN 1 ELSE 0 END),0) AS TaskItems_Frequency_YearlyCnt,

							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 0              AND ABS(X.recurrenceDuration) < 3000000000     THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_StartTo5minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 3000000000     AND ABS(X.recurrenceDuration) < 6000000000     THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_5minTo10minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 6000000000     AND ABS(X.recurrenceDuration) < 9000000000     THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_10minTo15minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 9000000000     AND ABS(X.recurrenceDuration) < 12000000000    THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_15minTo20minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 12000000000    AND ABS(X.recurrenceDuration) < 18000000000    THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_20minTo30minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 18000000000    AND ABS(X.recurrenceDuration) < 27000000000    THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_30minTo45minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 27000000000    AND ABS(X.recurrenceDuration) < 36000000000    THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_45minTo60minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 36000000000    AND ABS(X.recurrenceDuration) < 54000000000    THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_60minTo90minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 54000000000    AND ABS(X.recurrenceDuration) < 72000000000    THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_90minTo2hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 72000000000    AND ABS(X.recurrenceDuration) < 108000000000   THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_2hourTo3hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 108000000000   AND ABS(X.recurrenceDuration) < 144000000000   THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_3hourTo4hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 144000000000   AND ABS(X.recurrenceDuration) < 180000000000   THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_4hourTo5hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 180000000000   AND ABS(X.recurrenceDuration) < 216000000000   THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_5hourTo6hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 216000000000   AND ABS(X.recurrenceDuration) < 252000000000   THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_6hourTo7hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 252000000000   AND ABS(X.recurrenceDuration) < 288000000000   THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_7hourTo8hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 288000000000   AND ABS(X.recurrenceDuration) < 324000000000   THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_8hourTo9hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 324000000000   AND ABS(X.recurrenceDuration) < 360000000000   THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_9hourTo10hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 360000000000   AND ABS(X.recurrenceDuration) < 396000000000   THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_10hourTo11hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 396000000000   AND ABS(X.recurrenceDuration) < 432000000000   THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_11hourTo12hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 432000000000   AND ABS(X.recurrenceDuration) < 648000000000   THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_12hourTo18hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 648000000000   AND ABS(X.recurrenceDuration) < 864000000000   THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_18hourTo1dayCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 864000000000   AND ABS(X.recurrenceDuration) < 1728000000000  THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_1dayTo2dayCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 1728000000000  AND ABS(X.recurrenceDuration) < 2592000000000  THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_2dayTo3dayCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 2592000000000  AND ABS(X.recurrenceDuration) < 3456000000000  THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_3dayTo4dayCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 3456000000000  AND ABS(X.recurrenceDuration) < 6048000000000  THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_4dayTo1weekCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 6048000000000  AND ABS(X.recurrenceDuration) < 12096000000000 THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_1weekTo2weekCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 12096000000000 AND ABS(X.recurrenceDuration)                  THEN 1 ELSE 0 END),0) AS TaskItems_recurrenceDuration_2weekTomoreCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.bySecond) > 0 THEN 1 ELSE 0 END),0) AS TaskItems_bySecondCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.byMinute) > 0 THEN 1 ELSE 0 END),0) AS TaskItems_byMinuteCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.byHour) > 0 THEN 1 ELSE 0 END),0) AS TaskItems_byHourCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.byDay) > 0 THEN 1 ELSE 0 END),0) AS TaskItems_byDayCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.byMonthDay) > 0 THEN 1 ELSE 0 END),0) AS TaskItems_byMonthDayCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.byYearDay) > 0 THEN 1 ELSE 0 END),0) AS TaskItems_byYearDayCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.byWeekNo) > 0 THEN 1 ELSE 0 END),0) AS TaskItems_byWeekNoCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.byMonth) > 0 THEN 1 ELSE 0 END),0) AS TaskItems_byMonthCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.bySetpos) > 0 THEN 1 ELSE 0 END),0) AS TaskItems_bySetposCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.exceptionRecurrenceIds) > 0 THEN 1 ELSE 0 END),0) AS TaskItems_exceptionRecurrenceIdsCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.overriddenRecurrenceIds) > 0 THEN 1 ELSE 0 END),0) AS TaskItems_overriddenRecurrenceIdsCnt,

							COUNT(DISTINCT X.interval) AS TaskItems_IntervalCntDist,
							COALESCE(SUM(CASE WHEN X.until > 0 THEN 1 ELSE 0 END),0) AS TaskItems_untilCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.organizerDisplayName) > 0 THEN 1 ELSE 0 END),0) AS TaskItems_organizerDisplayNameCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.organizerAddress) > 0 THEN 1 ELSE 0 END),0) AS TaskItems_organizerAddressCnt
						FROM TaskItems X");

            // TaskCategoryNames has one row per category entry, so the three numbers differ. Take
            // rows (id 1, 'A'), (id 1, 'B'), (id 2, 'A'): categoryNameCnt is 3 because it counts
            // entries, and TaskWith_categoryNameCnt is 2 because it counts distinct ids with a
            // non-empty name. categoryNameCntDist is 2 ('A', 'B'). That distinct count skips NULL
            // names but does not filter empty strings the way the other two do.
            queries.Add("TaskCategoryNames_categoryNameCnt,TaskCategoryNames_TaskWith_categoryNameCnt,TaskCategoryNames_categoryNameCntDist", @"SELECT
							COALESCE(SUM(CASE WHEN LENGTH(X.categoryName) > 0 THEN 1 ELSE 0 END),0) AS TaskCategoryNames_categoryNameCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.categoryName) > 0 THEN X.id ELSE NULL END) AS TaskCategoryNames_TaskWith_categoryNameCnt,
							COUNT(DISTINCT X.categoryName) AS TaskCategoryNames_categoryNameCntDist
						FROM TaskCategoryNames X
						");

            // TaskWith_AttendeeCnt counts distinct parentId values, which is the number of tasks
            // that have at least one attendee row, while AllCnt counts every attendee row. Three
            // attendees on one task give AllCnt 3 and TaskWith_AttendeeCnt 1. Type, role and
            // scheduleAgent are matched against integer literals, whereas partStatus is matched
            // against the text literals '0' to '7', so these counters depend on the stored type of
            // each column matching the literal used. Rows whose code lies outside the listed
            // values fall into no bucket, so the buckets of one group need not add up to AllCnt.
            // lastSequenceCnt counts rows with any non-zero sequence, negative values included.
            queries.Add("TaskAttendees_AllCnt,TaskAttendees_TaskWith_AttendeeCnt,TaskAttendees_AttendeeAddressCntDist,TaskAttendees_Type_NoneCnt,TaskAttendees_Type_IndividualCnt,TaskAttendees_Type_GroupCnt,TaskAttendees_Type_ResourceCnt,TaskAttendees_Type_RoomCnt,TaskAttendees_Type_UnknownCnt,TaskAttendees_Role_NoneCnt,TaskAttendees_Role_ChairCnt,TaskAttendees_Role_RequiredParticipantCnt,TaskAttendees_Role_OptionalParticipantCnt,TaskAttendees_Role_NonParticipantCnt,TaskAttendees_PartStatus_NoneCnt,TaskAttendees_PartStatus_NeedsActionCnt,TaskAttendees_PartStatus_AcceptedCnt,TaskAttendees_PartStatus_DeclinedCnt,TaskAttendees_PartStatus_TentativeCnt,TaskAttendees_PartStatus_DelegatedCnt,TaskAttendees_PartStatus_CompletedCnt,TaskAttendees_PartStatus_InProcessCnt,TaskAttendees_delegatedToCnt,TaskAttendees_delegatedFromCnt,TaskAttendees_sentByCnt,TaskAttendees_lastSequenceCnt,TaskAttendees_scheduleAgent_serverCnt,TaskAttendees_scheduleAgent_ClientCnt,TaskAttendees_scheduleAgent_NoneCnt", @"SELECT
								COUNT(*) AS TaskAttendees_AllCnt,
								COUNT(DISTINCT parentId) AS TaskAttendees_TaskWith_AttendeeCnt,
								COUNT(DISTINCT attendeeAddress) AS TaskAttendees_AttendeeAddressCntDist,
								COALESCE(SUM(CASE WHEN X.type = 0 THEN 1 ELSE 0 END),0) AS TaskAttendees_Type_NoneCnt,
								COALESCE(SUM(CASE WHEN X.type = 1 THEN 1 ELSE 0 END),0) AS TaskAttendees_Type_IndividualCnt,
								COALESCE(SUM(CASE WHEN X.type = 2 THEN 1 ELSE 0 END),0) AS TaskAttendees_Type_GroupCnt,
								COALESCE(SUM(CASE WHEN X.type = 3 THEN 1 ELSE 0 END),0) AS TaskAttendees_Type_ResourceCnt,
								COALESCE(SUM(CASE WHEN X.type = 4 THEN 1 ELSE 0 END),0) AS TaskAttendees_Type_RoomCnt,
								COALESCE(SUM(CASE WHEN X.type = 5 THEN 1 ELSE 0 END),0) AS TaskAttendees_Type_UnknownCnt,

								COALESCE(SUM(CASE WHEN X.role = 0 THEN 1 ELSE 0 END),0) AS TaskAttendees_Role_NoneCnt,
								COALESCE(SUM(CASE WHEN X.role = 1 THEN 1 ELSE 0 END),0) AS TaskAttendees_Role_ChairCnt,
								COALESCE(SUM(CASE WHEN X.role = 2 THEN 1 ELSE 0 END),0) AS TaskAttendees_Role_RequiredParticipantCnt,
								COALESCE(SUM(CASE WHEN X.role = 3 THEN 1 ELSE 0 END),0) AS TaskAttendees_Role_OptionalParticipantCnt,
								COALESCE(SUM(CASE WHEN X.role = 4 THEN 1 ELSE 0 END),0) AS TaskAttendees_Role_NonParticipantCnt,

								COALESCE(SUM(CASE WHEN X.partStatus = '0' THEN 1 ELSE 0 END),0) AS TaskAttendees_PartStatus_NoneCnt,
								COALESCE(SUM(CASE WHEN X.partStatus = '1' THEN 1 ELSE 0 END),0) AS TaskAttendees_PartStatus_NeedsActionCnt,
								COALESCE(SUM(CASE WHEN X.partStatus = '2' THEN 1 ELSE 0 END),0) AS TaskAttendees_PartStatus_AcceptedCnt,
								COALESCE(SUM(CASE WHEN X.partStatus = '3' THEN 1 ELSE 0 END),0) AS TaskAttendees_PartStatus_DeclinedCnt,
								COALESCE(SUM(CASE WHEN X.partStatus = '4' THEN 1 ELSE 0 END),0) AS TaskAttendees_PartStatus_TentativeCnt,
								COALESCE(SUM(CASE WHEN X.partStatus = '5' THEN 1 ELSE 0 END),0) AS TaskAttendees_PartStatus_DelegatedCnt,
								COALESCE(SUM(CASE WHEN X.partStatus = '6' THEN 1 ELSE 0 END),0) AS TaskAttendees_PartStatus_CompletedCnt,
								COALESCE(SUM(CASE WHEN X.partStatus = '7' THEN 1 ELSE 0 END),0) AS TaskAttendees_PartStatus_InProcessCnt,

								COALESCE(SUM(CASE WHEN LENGTH(X.delegatedTo) > 0 THEN 1 ELSE 0 END),0) AS TaskAttendees_delegatedToCnt,
								COALESCE(SUM(CASE WHEN LENGTH(X.delegatedFrom) > 0 THEN 1 ELSE 0 END),0) AS TaskAttendees_delegatedFromCnt,
								COALESCE(SUM(CASE WHEN LENGTH(X.sentBy) > 0 THEN 1 ELSE 0 END),0) AS TaskAttendees_sentByCnt,

								COALESCE(SUM(CASE WHEN X.lastSequence <> 0 THEN 1 ELSE 0 END),0) AS TaskAttendees_lastSequenceCnt,

								COALESCE(SUM(CASE WHEN X.scheduleAgent = 0 THEN 1 ELSE 0 END),0) AS TaskAttendees_scheduleAgent_serverCnt,
								COALESCE(SUM(CASE WHEN X.scheduleAgent = 1 THEN 1 ELSE 0 END),0) AS TaskAttendees_scheduleAgent_ClientCnt,
								COALESCE(SUM(CASE WHEN X.scheduleAgent = 2 THEN 1 ELSE 0 END),0) AS TaskAttendees_scheduleAgent_NoneCnt
							FROM TaskAttendees X");

            // The cancellation token is not checked here; it is only passed on with the queries,
            // and the dictionary the base builds from them is returned unchanged.
            return base.GetStatisticsDictionary(queries, cancellationToken);
        }

        /// <summary>
        /// This repository reports a fixed highest supported version of 14, which overrides the
        /// base member; the value does not depend on the store or its contents.
        /// </summary>
        public override int HighestSupportedVersion => 14;
    }
}
