/*
 * Reports summary counts over the task tables of a schedule store by handing a set of SQL
 * aggregate queries to the shared statistics routine of DbScheduleRepository. The constructor
 * fixes the database and table names that the base class works with. GetStatistics builds a
 * dictionary in which each key is a comma-joined list of InfoStat member names and each value is a
 * SELECT whose column aliases spell out those same names. There are three queries, over TaskItems,
 * TaskCategoryNames and TaskAttendees, and each returns a single row of counts. Because no query
 * has a GROUP BY, an empty table still yields one row.
 */
using RenriVel.Storage.Data;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Schedule.TimeZone.Data;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading.Tasks;

namespace RenriVel.Storage.Schedule.Task.Data
{
	/// <summary>
	/// Task-specific schedule repository that keeps no state of its own. Apart from the names
	/// passed to the base constructor and the statistics queries, all of its behaviour comes from
	/// DbScheduleRepository. The SQL text is fixed, so the column names it uses (summary, flags,
	/// status, reminderAdvance, recurrenceDuration, partStatus and the others) must exist in the
	/// tables it reads, or the query fails when it runs.
	/// </summary>
	public class DbTaskRepository : DbScheduleRepository
	{
		/// <summary>
		/// Passes the caller's data store, location and time zone repository straight through,
		/// together with seven fixed strings. These are "task_index" and "task_data", then
		/// TaskItems, TaskItemContents, TaskAttendees, TaskCategoryNames and TaskIndex.
		/// GetStatistics qualifies its tables as Task_index, which differs from the first string
		/// only in letter case, and reads three of these tables by name. Renaming any of these
		/// strings therefore also means editing the SQL text below.
		/// </summary>
		public DbTaskRepository(DataStore dataStore, string dbLocation, ITimeZoneRepository timeZoneRepository) : base(dataStore, dbLocation, timeZoneRepository, "task_index", "task_data", "TaskItems", "TaskItemContents", "TaskAttendees", "TaskCategoryNames", "TaskIndex")
		{
		}

		/// <summary>
		/// Returns whatever base.GetStatisticsDictionary produces from the key/query pairs built
		/// here. Each key lists InfoStat names in the same order as the aliases of its query, and
		/// each alias equals the matching name. Add or remove a column and its nameof entry
		/// together, at the same position, and keep the comma separators between them. Most columns
		/// wrap SUM in COALESCE(…,0) because SUM over zero rows gives NULL, and this turns an empty
		/// table into 0. COUNT needs no wrapper, since it already returns 0 on an empty table.
		/// </summary>
		public override IDictionary<string, string> GetStatistics()
		{
			// The CASE tests count only rows whose condition is true. A NULL column makes
			// LENGTH(x) > 0, x = n and NOT IN all evaluate to NULL, so such rows fall into the
			// ELSE 0 branch. For example, a NULL scheduleClass is counted in neither Public,
			// Private nor Other. Flag counts test single bits: flags = 20 (16 + 4) counts toward
			// both FlaggedCnt and IsCompletedCnt. Duration buckets step in units where 5 minutes
			// is 3,000,000,000 (5 × 60 × 10,000,000), and one day is 864,000,000,000. An advance
			// of 4,500,000,000 therefore lands in the 5-to-10-minute bucket. COUNT(DISTINCT CASE …
			// ELSE NULL) ignores the NULLs, so it counts only distinct positive durations.
			return base.GetStatisticsDictionary(new Dictionary<string, string>()
			{
				{
					nameof
					(
						InfoStat.TaskItems_AllCnt)  + ',' +
						nameof(InfoStat.TaskItems_summaryCnt)  + ',' +
						nameof(InfoStat.TaskItems_descriptionCnt)  + ',' +
						nameof(InfoStat.TaskItems_locationCnt) + ',' +
						nameof(InfoStat.TaskItems_startTzIdCntDist) + ',' +

						nameof(InfoStat.TaskItems_Type_SingleCnt) + ',' +
						nameof(InfoStat.TaskItems_Type_RecurringCnt) + ',' +
						nameof(InfoStat.TaskItems_Type_OccurenceCnt) + ',' +
						nameof(InfoStat.TaskItems_Type_OverriddenCnt) + ',' +

						nameof(InfoStat.TaskItems_Flag_FlaggedCnt) + ',' +
						nameof(InfoStat.TaskItems_Flag_InvitationCnt) + ',' +
						nameof(InfoStat.TaskItems_Flag_IsCompletedCnt) + ',' +
						nameof(InfoStat.TaskItems_Flag_PreviouslyScheduledCnt) + ',' +
						nameof(InfoStat.TaskItems_Flag_PerformInitialSchedulingCnt) + ',' +
						nameof(InfoStat.TaskItems_Flag_DeclinedCnt) + ',' +
						nameof(InfoStat.TaskItems_Flag_CancelledCnt) + ',' +
						nameof(InfoStat.TaskItems_Flag_DeletedCnt) + ',' +
						nameof(InfoStat.TaskItems_Flag_HasAttachementsCnt) + ',' +

						nameof(InfoStat.TaskItems_Status_NotStartedCnt) + ',' +
						nameof(InfoStat.TaskItems_Status_WaitingOnOthersCnt) + ',' +
						nameof(InfoStat.TaskItems_Status_CompletedCnt) + ',' +
						nameof(InfoStat.TaskItems_Status_InProgressCnt) + ',' +
						nameof(InfoStat.TaskItems_Status_DefferedCnt) + ',' +

						nameof(InfoStat.TaskItems_recurrenceStartCnt) + ',' +
						nameof(InfoStat.TaskItems_reccurenceDurationCntDist) + ',' +

						nameof(InfoStat.TaskItems_ScheduleClass_PrivateCnt) + ',' +
						nameof(InfoStat.TaskItems_ScheduleClass_PublicCnt) + ',' +
						nameof(InfoStat.TaskItems_ScheduleClass_OtherCnt) + ',' +

						nameof(InfoStat.TaskItems_Frequency_NoReccurrenceCnt) + ',' +
						nameof(InfoStat.TaskItems_Frequency_SecondlyCnt) + ',' +
						nameof(InfoStat.TaskItems_Frequency_MinutelyCnt) + ',' +
						nameof(InfoStat.TaskItems_Frequency_HourlyCnt) + ',' +
						nameof(InfoStat.TaskItems_Frequency_DailyCnt) + ',' +
						nameof(InfoStat.TaskItems_Frequency_WeeklyCnt) + ',' +
						nameof(InfoStat.TaskItems_Frequency_MonthlyCnt) + ',' +
						nameof(InfoStat.TaskItems_Frequency_YearlyCnt) + ',' +

						nameof(InfoStat.TaskItems_reminderAdvance_SetCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_NotSetCnt) + ',' +

						nameof(InfoStat.TaskItems_reminderAdvance_StartTo5minCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_5minTo10minCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_10minTo15minCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_15minTo20minCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_20minTo30minCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_30minTo45minCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_45minTo60minCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_60minTo90minCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_90minTo2hourCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_2hourTo3hourCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_3hourTo4hourCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_4hourTo5hourCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_5hourTo6hourCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_6hourTo7hourCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_7hourTo8hourCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_8hourTo9hourCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_9hourTo10hourCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_10hourTo11hourCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_11hourTo12hourCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_12hourTo18hourCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_18hourTo1dayCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_1dayTo2dayCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_2dayTo3dayCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_3dayTo4dayCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_4dayTo1weekCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_1weekTo2weekCnt) + ',' +
						nameof(InfoStat.TaskItems_reminderAdvance_2weekTomoreCnt) + ',' +

						nameof(InfoStat.TaskItems_recurrenceDuration_StartTo5minCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_5minTo10minCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_10minTo15minCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_15minTo20minCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_20minTo30minCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_30minTo45minCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_45minTo60minCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_60minTo90minCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_90minTo2hourCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_2hourTo3hourCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_3hourTo4hourCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_4hourTo5hourCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_5hourTo6hourCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_6hourTo7hourCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_7hourTo8hourCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_8hourTo9hourCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_9hourTo10hourCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_10hourTo11hourCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_11hourTo12hourCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_12hourTo18hourCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_18hourTo1dayCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_1dayTo2dayCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_2dayTo3dayCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_3dayTo4dayCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_4dayTo1weekCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_1weekTo2weekCnt) + ',' +
						nameof(InfoStat.TaskItems_recurrenceDuration_2weekTomoreCnt) + ',' +

						nameof(InfoStat.TaskItems_bySecondCnt) + ',' +
						nameof(InfoStat.TaskItems_byMinuteCnt) + ',' +
						nameof(InfoStat.TaskItems_byHourCnt) + ',' +
						nameof(InfoStat.TaskItems_byDayCnt) + ',' +
						nameof(InfoStat.TaskItems_byMonthDayCnt) + ',' +
						nameof(InfoStat.TaskItems_byYearDayCnt) + ',' +
						nameof(InfoStat.TaskItems_byWeekNoCnt) + ',' +
						nameof(InfoStat.TaskItems_byMonthCnt) + ',' +
						nameof(InfoStat.TaskItems_bySetposCnt) + ',' +

						nameof(InfoStat.TaskItems_exceptionRecurrenceIdsCnt) + ',' +
						nameof(InfoStat.TaskItems_overriddenRecurrenceIdsCnt) + ',' +

						nameof(InfoStat.TaskItems_IntervalCntDist) + ',' +
						nameof(InfoStat.TaskItems_untilCnt) + ',' +

						nameof(InfoStat.TaskItems_organizerDisplayNameCnt) + ',' +
						nameof(InfoStat.TaskItems_organizerAddressCnt),
					@"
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

							COALESCE(SUM(CASE WHEN X.reminderAdvance <> -1 THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_SetCnt,
							COALESCE(SUM(CASE WHEN X.reminderAdvance = -1 THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_NotSetCnt,

							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 0              AND ABS(X.reminderAdvance) < 3000000000     THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_StartTo5minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 3000000000     AND ABS(X.reminderAdvance) < 6000000000     THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_5minTo10minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 6000000000     AND ABS(X.reminderAdvance) < 9000000000     THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_10minTo15minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 9000000000     AND ABS(X.reminderAdvance) < 12000000000    THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_15minTo20minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 12000000000    AND ABS(X.reminderAdvance) < 18000000000    THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_20minTo30minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 18000000000    AND ABS(X.reminderAdvance) < 27000000000    THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_30minTo45minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 27000000000    AND ABS(X.reminderAdvance) < 36000000000    THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_45minTo60minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 36000000000    AND ABS(X.reminderAdvance) < 54000000000    THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_60minTo90minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 54000000000    AND ABS(X.reminderAdvance) < 72000000000    THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_90minTo2hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 72000000000    AND ABS(X.reminderAdvance) < 108000000000   THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_2hourTo3hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 108000000000   AND ABS(X.reminderAdvance) < 144000000000   THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_3hourTo4hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 144000000000   AND ABS(X.reminderAdvance) < 180000000000   THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_4hourTo5hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 180000000000   AND ABS(X.reminderAdvance) < 216000000000   THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_5hourTo6hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 216000000000   AND ABS(X.reminderAdvance) < 252000000000   THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_6hourTo7hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 252000000000   AND ABS(X.reminderAdvance) < 288000000000   THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_7hourTo8hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 288000000000   AND ABS(X.reminderAdvance) < 324000000000   THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_8hourTo9hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 324000000000   AND ABS(X.reminderAdvance) < 360000000000   THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_9hourTo10hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 360000000000   AND ABS(X.reminderAdvance) < 396000000000   THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_10hourTo11hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 396000000000   AND ABS(X.reminderAdvance) < 432000000000   THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_11hourTo12hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 432000000000   AND ABS(X.reminderAdvance) < 648000000000   THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_12hourTo18hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 648000000000   AND ABS(X.reminderAdvance) < 864000000000   THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_18hourTo1dayCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 864000000000   AND ABS(X.reminderAdvance) < 1728000000000  THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_1dayTo2dayCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 1728000000000  AND ABS(X.reminderAdvance) < 2592000000000  THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_2dayTo3dayCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 2592000000000  AND ABS(X.reminderAdvance) < 3456000000000  THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_3dayTo4dayCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 3456000000000  AND ABS(X.reminderAdvance) < 6048000000000  THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_4dayTo1weekCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 6048000000000  AND ABS(X.reminderAdvance) < 12096000000000 THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_1weekTo2weekCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 12096000000000 AND ABS(X.reminderAdvance)                  THEN 1 ELSE 0 END),0) AS TaskItems_reminderAdvance_2weekTomoreCnt,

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
						FROM Task_index.TaskItems X"
				},

				{
					nameof(InfoStat.TaskCategoryNames_categoryNameCnt) + ',' +
						nameof(InfoStat.TaskCategoryNames_TaskWith_categoryNameCnt) + ',' +
						nameof(InfoStat.TaskCategoryNames_categoryNameCntDist),
					@"SELECT
							COALESCE(SUM(CASE WHEN LENGTH(X.categoryName) > 0 THEN 1 ELSE 0 END),0) AS TaskCategoryNames_categoryNameCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.categoryName) > 0 THEN X.id ELSE NULL END) AS TaskCategoryNames_TaskWith_categoryNameCnt,
							COUNT(DISTINCT X.categoryName) AS TaskCategoryNames_categoryNameCntDist
						FROM Task_index.TaskCategoryNames X
						"
				},

				{
					nameof(InfoStat.TaskAttendees_AllCnt) + ',' +
						nameof(InfoStat.TaskAttendees_TaskWith_AttendeeCnt) + ',' +
						nameof(InfoStat.TaskAttendees_AttendeeAddressCntDist) + ',' +

						nameof(InfoStat.TaskAttendees_Type_NoneCnt) + ',' +
						nameof(InfoStat.TaskAttendees_Type_IndividualCnt) + ',' +
						nameof(InfoStat.TaskAttendees_Type_GroupCnt) + ',' +
						nameof(InfoStat.TaskAttendees_Type_ResourceCnt) + ',' +
						nameof(InfoStat.TaskAttendees_Type_RoomCnt) + ',' +
						nameof(InfoStat.TaskAttendees_Type_UnknownCnt) + ',' +

						nameof(InfoStat.TaskAttendees_Role_NoneCnt) + ',' +
						nameof(InfoStat.TaskAttendees_Role_ChairCnt) + ',' +
						nameof(InfoStat.TaskAttendees_Role_RequiredParticipantCnt) + ',' +
						nameof(InfoStat.TaskAttendees_Role_OptionalParticipantCnt) + ',' +
						nameof(InfoStat.TaskAttendees_Role_NonParticipantCnt) + ',' +

						nameof(InfoStat.TaskAttendees_PartStatus_NoneCnt) + ',' +
						nameof(InfoStat.TaskAttendees_PartStatus_NeedsActionCnt) + ',' +
						nameof(InfoStat.TaskAttendees_PartStatus_AcceptedCnt) + ',' +
						nameof(InfoStat.TaskAttendees_PartStatus_DeclinedCnt) + ',' +
						nameof(InfoStat.TaskAttendees_PartStatus_TentativeCnt) + ',' +
						nameof(InfoStat.TaskAttendees_PartStatus_DelegatedCnt) + ',' +
						nameof(InfoStat.TaskAttendees_PartStatus_CompletedCnt) + ',' +
						nameof(InfoStat.TaskAttendees_PartStatus_InProcessCnt) + ',' +

						nameof(InfoStat.TaskAttendees_delegatedToCnt) + ',' +
						nameof(InfoStat.TaskAttendees_delegatedFromCnt) + ',' +
						nameof(InfoStat.TaskAttendees_sentByCnt) + ',' +

						nameof(InfoStat.TaskAttendees_lastSequenceCnt) + ',' +

						nameof(InfoStat.TaskAttendees_scheduleAgent_serverCnt) + ',' +
						nameof(InfoStat.TaskAttendees_scheduleAgent_ClientCnt) + ',' +
						nameof(InfoStat.TaskAttendees_scheduleAgent_NoneCnt),
					@"SELECT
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
							FROM Task_index.TaskAttendees X"
				}
			});
		}
	}
}
