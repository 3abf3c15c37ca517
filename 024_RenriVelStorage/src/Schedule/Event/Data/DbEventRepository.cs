/*
 * Builds the statistics for the event store: three SQL aggregate queries that each return one row
 * of counts over the EventItems, EventCategoryNames and EventAttendees tables. The repository
 * class passes its database and table names to DbScheduleRepository and overrides GetStatistics.
 * That method gathers the queries into a dictionary and hands it to the inherited
 * GetStatisticsDictionary. Each dictionary key is a comma-separated list of the column aliases its
 * query returns, in the same order as they appear in the SELECT. No state is kept beyond what the
 * base constructor receives.
 */
using System;
using System.Collections.Generic;
using RenriVel.Storage.Data;
using RenriVel.Storage.Schedule;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Schedule.TimeZone.Data;

namespace RenriVel.Storage.Schedule.Event.Data
{
	/// <summary>
	/// Event-specific repository whose only added behaviour is its choice of names and its
	/// statistics queries; everything else comes from DbScheduleRepository.
	/// </summary>
	public class DbEventRepository:DbScheduleRepository
	{
		/// <summary>
		/// The seven literal names are forwarded unchanged to the base constructor. GetStatistics
		/// also hard-codes "event_index" as the qualifier and "EventItems", "EventAttendees" and
		/// "EventCategoryNames" as table names inside its SQL. If any of these strings changes
		/// here, the queries below must be changed with it.
		/// </summary>
		public DbEventRepository(DataStore dataStore, string dbLocation, ITimeZoneRepository timeZoneRepository):
			base(dataStore,dbLocation,timeZoneRepository,"event_index", "event_data", "EventItems", "EventItemContents", "EventAttendees", "EventCategoryNames", "EventIndex")
		{
		}
		
		/// <summary>
		/// Returns whatever GetStatisticsDictionary produces from the query map built here. Every
		/// query is a single-row aggregate with no GROUP BY. Most counters are SUM(CASE ... THEN 1
		/// ELSE 0) wrapped in COALESCE, because SUM over an empty table gives NULL and COALESCE
		/// turns that into 0. COUNT(*) and COUNT(DISTINCT) already give 0 on an empty table. A NULL
		/// column makes LENGTH, comparisons and NOT IN evaluate to NULL, so the CASE falls to ELSE
		/// 0 and the row is not counted.
		/// </summary>
		public override IDictionary<String, String> GetStatistics()
		{
			// Each bitwise flag test checks a single bit, so one row can count under several
			// flags; for example, flags = 12 (4 + 8) adds to both Flagged and Invitation. The
			// type, status, frequency and role counters each match one exact value, so rows
			// holding other values appear only in the AllCnt totals. The reminderAdvance and
			// recurrenceDuration buckets are half-open [low, high) ranges on ABS(value), so the
			// sign is ignored and each value lands in at most one bucket. The boundaries fit
			// 10,000,000 units per second: 3000000000 is 300 s, which matches the 5min alias. A
			// value of 4500000000 (7.5 min) therefore falls in 5minTo10min. The final bucket has
			// no upper limit.
			Dictionary<String, String> statisticsDictionary = new Dictionary<String, String>
			{
				{
					"EventItems_AllCnt,EventItems_summaryCnt,EventItems_descriptionCnt,EventItems_locationCnt,EventItems_startTzIdCntDist,EventItems_Type_SingleCnt,EventItems_Type_RecurringCnt,EventItems_Type_OccurenceCnt,EventItems_Type_OverriddenCnt,EventItems_Flag_FlaggedCnt,EventItems_Flag_InvitationCnt,EventItems_Flag_IsCompletedCnt,EventItems_Flag_PreviouslyScheduledCnt,EventItems_Flag_PerformInitialSchedulingCnt,EventItems_Flag_DeclinedCnt,EventItems_Flag_CancelledCnt,EventItems_Flag_DeletedCnt,EventItems_Flag_HasAttachementsCnt,EventItems_Status_NotStartedCnt,EventItems_Status_WaitingOnOthersCnt,EventItems_Status_CompletedCnt,EventItems_Status_InProgressCnt,EventItems_Status_DefferedCnt,EventItems_recurrenceStartCnt,EventItems_reccurenceDurationCntDist,EventItems_ScheduleClass_PrivateCnt,EventItems_ScheduleClass_PublicCnt,EventItems_ScheduleClass_OtherCnt,EventItems_Frequency_NoReccurrenceCnt,EventItems_Frequency_SecondlyCnt,EventItems_Frequency_MinutelyCnt,EventItems_Frequency_HourlyCnt,EventItems_Frequency_DailyCnt,EventItems_Frequency_WeeklyCnt,EventItems_Frequency_MonthlyCnt,EventItems_Frequency_YearlyCnt,EventItems_reminderAdvance_SetCnt,EventItems_reminderAdvance_NotSetCnt,EventItems_reminderAdvance_StartTo5minCnt,EventItems_reminderAdvance_5minTo10minCnt,EventItems_reminderAdvance_10minTo15minCnt,EventItems_reminderAdvance_15minTo20minCnt,EventItems_reminderAdvance_20minTo30minCnt,EventItems_reminderAdvance_30minTo45minCnt,EventItems_reminderAdvance_45minTo60minCnt,EventItems_reminderAdvance_60minTo90minCnt,EventItems_reminderAdvance_90minTo2hourCnt,EventItems_reminderAdvance_2hourTo3hourCnt,EventItems_reminderAdvance_3hourTo4hourCnt,EventItems_reminderAdvance_4hourTo5hourCnt,EventItems_reminderAdvance_5hourTo6hourCnt,EventItems_reminderAdvance_6hourTo7hourCnt,EventItems_reminderAdvance_7hourTo8hourCnt,EventItems_reminderAdvance_8hourTo9hourCnt,EventItems_reminderAdvance_9hourTo10hourCnt,EventItems_reminderAdvance_10hourTo11hourCnt,EventItems_reminderAdvance_11hourTo12hourCnt,EventItems_reminderAdvance_12hourTo18hourCnt,EventItems_reminderAdvance_18hourTo1dayCnt,EventItems_reminderAdvance_1dayTo2dayCnt,EventItems_reminderAdvance_2dayTo3dayCnt,EventItems_reminderAdvance_3dayTo4dayCnt,EventItems_reminderAdvance_4dayTo1weekCnt,EventItems_reminderAdvance_1weekTo2weekCnt,EventItems_reminderAdvance_2weekTomoreCnt,EventItems_recurrenceDuration_StartTo5minCnt,EventItems_recurrenceDuration_5minTo10minCnt,EventItems_recurrenceDuration_10minTo15minCnt,EventItems_recurrenceDuration_15minTo20minCnt,EventItems_recurrenceDuration_20minTo30minCnt,EventItems_recurrenceDuration_30minTo45minCnt,EventItems_recurrenceDuration_45minTo60minCnt,EventItems_recurrenceDuration_60minTo90minCnt,EventItems_recurrenceDuration_90minTo2hourCnt,EventItems_recurrenceDuration_2hourTo3hourCnt,EventItems_recurrenceDuration_3hourTo4hourCnt,EventItems_recurrenceDuration_4hourTo5hourCnt,EventItems_recurrenceDuration_5hourTo6hourCnt,EventItems_recurrenceDuration_6hourTo7hourCnt,EventItems_recurrenceDuration_7hourTo8hourCnt,EventItems_recurrenceDuration_8hourTo9hourCnt,EventItems_recurrenceDuration_9hourTo10hourCnt,EventItems_recurrenceDuration_10hourTo11hourCnt,EventItems_recurrenceDuration_11hourTo12hourCnt,EventItems_recurrenceDuration_12hourTo18hourCnt,EventItems_recurrenceDuration_18hourTo1dayCnt,EventItems_recurrenceDuration_1dayTo2dayCnt,EventItems_recurrenceDuration_2dayTo3dayCnt,EventItems_recurrenceDuration_3dayTo4dayCnt,EventItems_recurrenceDuration_4dayTo1weekCnt,EventItems_recurrenceDuration_1weekTo2weekCnt,EventItems_recurrenceDuration_2weekTomoreCnt,EventItems_bySecondCnt,EventItems_byMinuteCnt,EventItems_byHourCnt,EventItems_byDayCnt,EventItems_byMonthDayCnt,EventItems_byYearDayCnt,EventItems_byWeekNoCnt,EventItems_byMonthCnt,EventItems_bySetposCnt,EventItems_exceptionRecurrenceIdsCnt,EventItems_overriddenRecurrenceIdsCnt,EventItems_IntervalCntDist,EventItems_untilCnt,EventItems_organizerDisplayNameCnt,EventItems_organizerAddressCnt",
					@"
						SELECT
							COUNT(*) AS EventItems_AllCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.summary) > 0 THEN 1 ELSE 0 END),0) AS EventItems_summaryCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.description) > 0 THEN 1 ELSE 0 END),0) AS EventItems_descriptionCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.location) > 0 THEN 1 ELSE 0 END),0) AS EventItems_locationCnt,

							COALESCE(COUNT(DISTINCT X.startTzId),0) AS EventItems_startTzIdCntDist,

							COALESCE(SUM(CASE WHEN X.type = 0  THEN 1 ELSE 0 END),0) AS EventItems_Type_SingleCnt,
							COALESCE(SUM(CASE WHEN X.type = 1  THEN 1 ELSE 0 END),0) AS EventItems_Type_RecurringCnt,
							COALESCE(SUM(CASE WHEN X.type = 2  THEN 1 ELSE 0 END),0) AS EventItems_Type_OccurenceCnt,
							COALESCE(SUM(CASE WHEN X.type = 3  THEN 1 ELSE 0 END),0) AS EventItems_Type_OverriddenCnt,

							COALESCE(SUM(CASE WHEN X.flags & 4 > 0 THEN 1 ELSE 0 END),0) AS EventItems_Flag_FlaggedCnt,
							COALESCE(SUM(CASE WHEN X.flags & 8 > 0 THEN 1 ELSE 0 END),0) AS EventItems_Flag_InvitationCnt,
							COALESCE(SUM(CASE WHEN X.flags & 16 > 0 THEN 1 ELSE 0 END),0) AS EventItems_Flag_IsCompletedCnt,
							COALESCE(SUM(CASE WHEN X.flags & 32 > 0 THEN 1 ELSE 0 END),0) AS EventItems_Flag_PreviouslyScheduledCnt,
							COALESCE(SUM(CASE WHEN X.flags & 64 > 0 THEN 1 ELSE 0 END),0) AS EventItems_Flag_PerformInitialSchedulingCnt,
							COALESCE(SUM(CASE WHEN X.flags & 128 > 0 THEN 1 ELSE 0 END),0) AS EventItems_Flag_DeclinedCnt,
							COALESCE(SUM(CASE WHEN X.flags & 256 > 0 THEN 1 ELSE 0 END),0) AS EventItems_Flag_CancelledCnt,
							COALESCE(SUM(CASE WHEN X.flags & 65536 > 0 THEN 1 ELSE 0 END),0) AS EventItems_Flag_DeletedCnt,
							COALESCE(SUM(CASE WHEN X.flags & 131072 > 0 THEN 1 ELSE 0 END),0) AS EventItems_Flag_HasAttachementsCnt,

							COALESCE(SUM(CASE WHEN X.status = 1 THEN 1 ELSE 0 END),0) AS EventItems_Status_NotStartedCnt,
							COALESCE(SUM(CASE WHEN X.status= 2 THEN 1 ELSE 0 END),0) AS EventItems_Status_WaitingOnOthersCnt,
							COALESCE(SUM(CASE WHEN X.status = 3 THEN 1 ELSE 0 END),0) AS EventItems_Status_CompletedCnt,
							COALESCE(SUM(CASE WHEN X.status = 4 THEN 1 ELSE 0 END),0) AS EventItems_Status_InProgressCnt,
							COALESCE(SUM(CASE WHEN X.status = 5 THEN 1 ELSE 0 END),0) AS EventItems_Status_DefferedCnt,

							COALESCE(SUM(CASE WHEN X.recurrenceStart > 0 THEN 1 ELSE 0 END),0) AS EventItems_recurrenceStartCnt,
							COALESCE(COUNT(DISTINCT CASE WHEN X.recurrenceDuration > 0 THEN recurrenceDuration ELSE NULL END),0) AS EventItems_reccurenceDurationCntDist,

							COALESCE(SUM(CASE WHEN X.scheduleClass = 'PRIVATE' THEN 1 ELSE 0 END),0) AS EventItems_ScheduleClass_PrivateCnt,
							COALESCE(SUM(CASE WHEN X.scheduleClass = 'PUBLIC' THEN 1 ELSE 0 END),0) AS EventItems_ScheduleClass_PublicCnt,
							COALESCE(SUM(CASE WHEN X.scheduleClass NOT IN ('PRIVATE', 'PUBLIC') THEN 1 ELSE 0 END),0) AS EventItems_ScheduleClass_OtherCnt,

							COALESCE(SUM(CASE WHEN X.frequency = 0 THEN 1 ELSE 0 END),0) AS EventItems_Frequency_NoReccurrenceCnt,
							COALESCE(SUM(CASE WHEN X.frequency = 1 THEN 1 ELSE 0 END),0) AS EventItems_Frequency_SecondlyCnt,
							COALESCE(SUM(CASE WHEN X.frequency = 2 THEN 1 ELSE 0 END),0) AS EventItems_Frequency_MinutelyCnt,
							COALESCE(SUM(CASE WHEN X.frequency = 3 THEN 1 ELSE 0 END),0) AS EventItems_Frequency_HourlyCnt,
							COALESCE(SUM(CASE WHEN X.frequency = 4 THEN 1 ELSE 0 END),0) AS EventItems_Frequency_DailyCnt,
							COALESCE(SUM(CASE WHEN X.frequency = 5 THEN 1 ELSE 0 END),0) AS EventItems_Frequency_WeeklyCnt,
							COALESCE(SUM(CASE WHEN X.frequency = 6 THEN 1 ELSE 0 END),0) AS EventItems_Frequency_MonthlyCnt,
							COALESCE(SUM(CASE WHEN X.frequency = 7 THEN 1 ELSE 0 END),0) AS EventItems_Frequency_YearlyCnt,

							COALESCE(SUM(CASE WHEN X.reminderAdvance <> -1 THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_SetCnt,
							COALESCE(SUM(CASE WHEN X.reminderAdvance = -1 THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_NotSetCnt,

							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 0              AND ABS(X.reminderAdvance) < 3000000000     THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_StartTo5minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 3000000000     AND ABS(X.reminderAdvance) < 6000000000     THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_5minTo10minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 6000000000     AND ABS(X.reminderAdvance) < 9000000000     THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_10minTo15minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 9000000000     AND ABS(X.reminderAdvance) < 12000000000    THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_15minTo20minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 12000000000    AND ABS(X.reminderAdvance) < 18000000000    THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_20minTo30minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 18000000000    AND ABS(X.reminderAdvance) < 27000000000    THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_30minTo45minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 27000000000    AND ABS(X.reminderAdvance) < 36000000000    THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_45minTo60minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 36000000000    AND ABS(X.reminderAdvance) < 54000000000    THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_60minTo90minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 54000000000    AND ABS(X.reminderAdvance) < 72000000000    THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_90minTo2hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 72000000000    AND ABS(X.reminderAdvance) < 108000000000   THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_2hourTo3hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 108000000000   AND ABS(X.reminderAdvance) < 144000000000   THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_3hourTo4hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 144000000000   AND ABS(X.reminderAdvance) < 180000000000   THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_4hourTo5hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 180000000000   AND ABS(X.reminderAdvance) < 216000000000   THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_5hourTo6hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 216000000000   AND ABS(X.reminderAdvance) < 252000000000   THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_6hourTo7hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 252000000000   AND ABS(X.reminderAdvance) < 288000000000   THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_7hourTo8hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 288000000000   AND ABS(X.reminderAdvance) < 324000000000   THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_8hourTo9hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 324000000000   AND ABS(X.reminderAdvance) < 360000000000   THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_9hourTo10hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 360000000000   AND ABS(X.reminderAdvance) < 396000000000   THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_10hourTo11hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 396000000000   AND ABS(X.reminderAdvance) < 432000000000   THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_11hourTo12hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 432000000000   AND ABS(X.reminderAdvance) < 648000000000   THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_12hourTo18hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 648000000000   AND ABS(X.reminderAdvance) < 864000000000   THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_18hourTo1dayCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 864000000000   AND ABS(X.reminderAdvance) < 1728000000000  THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_1dayTo2dayCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 1728000000000  AND ABS(X.reminderAdvance) < 2592000000000  THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_2dayTo3dayCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 2592000000000  AND ABS(X.reminderAdvance) < 3456000000000  THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_3dayTo4dayCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 3456000000000  AND ABS(X.reminderAdvance) < 6048000000000  THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_4dayTo1weekCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 6048000000000  AND ABS(X.reminderAdvance) < 12096000000000 THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_1weekTo2weekCnt,
							COALESCE(SUM(CASE WHEN ABS(X.reminderAdvance) >= 12096000000000 AND ABS(X.reminderAdvance)                  THEN 1 ELSE 0 END),0) AS EventItems_reminderAdvance_2weekTomoreCnt,

							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 0              AND ABS(X.recurrenceDuration) < 3000000000     THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_StartTo5minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 3000000000     AND ABS(X.recurrenceDuration) < 6000000000     THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_5minTo10minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 6000000000     AND ABS(X.recurrenceDuration) < 9000000000     THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_10minTo15minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 9000000000     AND ABS(X.recurrenceDuration) < 12000000000    THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_15minTo20minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 12000000000    AND ABS(X.recurrenceDuration) < 18000000000    THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_20minTo30minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 18000000000    AND ABS(X.recurrenceDuration) < 27000000000    THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_30minTo45minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 27000000000    AND ABS(X.recurrenceDuration) < 36000000000    THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_45minTo60minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 36000000000    AND ABS(X.recurrenceDuration) < 54000000000    THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_60minTo90minCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 54000000000    AND ABS(X.recurrenceDuration) < 72000000000    THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_90minTo2hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 72000000000    AND ABS(X.recurrenceDuration) < 108000000000   THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_2hourTo3hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 108000000000   AND ABS(X.recurrenceDuration) < 144000000000   THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_3hourTo4hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 144000000000   AND ABS(X.recurrenceDuration) < 180000000000   THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_4hourTo5hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 180000000000   AND ABS(X.recurrenceDuration) < 216000000000   THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_5hourTo6hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 216000000000   AND ABS(X.recurrenceDuration) < 252000000000   THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_6hourTo7hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 252000000000   AND ABS(X.recurrenceDuration) < 288000000000   THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_7hourTo8hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 288000000000   AND ABS(X.recurrenceDuration) < 324000000000   THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_8hourTo9hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 324000000000   AND ABS(X.recurrenceDuration) < 360000000000   THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_9hourTo10hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 360000000000   AND ABS(X.recurrenceDuration) < 396000000000   THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_10hourTo11hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 396000000000   AND ABS(X.recurrenceDuration) < 432000000000   THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_11hourTo12hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 432000000000   AND ABS(X.recurrenceDuration) < 648000000000   THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_12hourTo18hourCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 648000000000   AND ABS(X.recurrenceDuration) < 864000000000   THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_18hourTo1dayCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 864000000000   AND ABS(X.recurrenceDuration) < 1728000000000  THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_1dayTo2dayCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 1728000000000  AND ABS(X.recurrenceDuration) < 2592000000000  THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_2dayTo3dayCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 2592000000000  AND ABS(X.recurrenceDuration) < 3456000000000  THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_3dayTo4dayCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 3456000000000  AND ABS(X.recurrenceDuration) < 6048000000000  THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_4dayTo1weekCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 6048000000000  AND ABS(X.recurrenceDuration) < 12096000000000 THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_1weekTo2weekCnt,
							COALESCE(SUM(CASE WHEN ABS(X.recurrenceDuration) >= 12096000000000 AND ABS(X.recurrenceDuration)                  THEN 1 ELSE 0 END),0) AS EventItems_recurrenceDuration_2weekTomoreCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.bySecond) > 0 THEN 1 ELSE 0 END),0) AS EventItems_bySecondCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.byMinute) > 0 THEN 1 ELSE 0 END),0) AS EventItems_byMinuteCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.byHour) > 0 THEN 1 ELSE 0 END),0) AS EventItems_byHourCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.byDay) > 0 THEN 1 ELSE 0 END),0) AS EventItems_byDayCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.byMonthDay) > 0 THEN 1 ELSE 0 END),0) AS EventItems_byMonthDayCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.byYearDay) > 0 THEN 1 ELSE 0 END),0) AS EventItems_byYearDayCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.byWeekNo) > 0 THEN 1 ELSE 0 END),0) AS EventItems_byWeekNoCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.byMonth) > 0 THEN 1 ELSE 0 END),0) AS EventItems_byMonthCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.bySetpos) > 0 THEN 1 ELSE 0 END),0) AS EventItems_bySetposCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.exceptionRecurrenceIds) > 0 THEN 1 ELSE 0 END),0) AS EventItems_exceptionRecurrenceIdsCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.overriddenRecurrenceIds) > 0 THEN 1 ELSE 0 END),0) AS EventItems_overriddenRecurrenceIdsCnt,

							COUNT(DISTINCT X.interval) AS EventItems_IntervalCntDist,
							COALESCE(SUM(CASE WHEN X.until > 0 THEN 1 ELSE 0 END),0) AS EventItems_untilCnt,

							COALESCE(SUM(CASE WHEN LENGTH(X.organizerDisplayName) > 0 THEN 1 ELSE 0 END),0) AS EventItems_organizerDisplayNameCnt,
							COALESCE(SUM(CASE WHEN LENGTH(X.organizerAddress) > 0 THEN 1 ELSE 0 END),0) AS EventItems_organizerAddressCnt
						FROM event_index.EventItems X"
				},
				{
					"EventCategoryNames_categoryNameCnt,EventCategoryNames_EventWith_categoryNameCnt,EventCategoryNames_categoryNameCntDist",
					@"SELECT
							COALESCE(SUM(CASE WHEN LENGTH(X.categoryName) > 0 THEN 1 ELSE 0 END),0) AS EventCategoryNames_categoryNameCnt,
							COUNT(DISTINCT CASE WHEN LENGTH(X.categoryName) > 0 THEN X.id ELSE NULL END) AS EventCategoryNames_EventWith_categoryNameCnt,
							COUNT(DISTINCT X.categoryName) AS EventCategoryNames_categoryNameCntDist
						FROM event_index.EventCategoryNames X
						"
				},
				{
					"EventAttendees_AllCnt,EventAttendees_EventWith_AttendeeCnt,EventAttendees_AttendeeAddressCntDist,EventAttendees_Type_NoneCnt,EventAttendees_Type_IndividualCnt,EventAttendees_Type_GroupCnt,EventAttendees_Type_ResourceCnt,EventAttendees_Type_RoomCnt,EventAttendees_Type_UnknownCnt,EventAttendees_Role_NoneCnt,EventAttendees_Role_ChairCnt,EventAttendees_Role_RequiredParticipantCnt,EventAttendees_Role_OptionalParticipantCnt,EventAttendees_Role_NonParticipantCnt,EventAttendees_PartStatus_NoneCnt,EventAttendees_PartStatus_NeedsActionCnt,EventAttendees_PartStatus_AcceptedCnt,EventAttendees_PartStatus_DeclinedCnt,EventAttendees_PartStatus_TentativeCnt,EventAttendees_PartStatus_DelegatedCnt,EventAttendees_PartStatus_CompletedCnt,EventAttendees_PartStatus_InProcessCnt,EventAttendees_delegatedToCnt,EventAttendees_delegatedFromCnt,EventAttendees_sentByCnt,EventAttendees_lastSequenceCnt,EventAttendees_scheduleAgent_serverCnt,EventAttendees_scheduleAgent_ClientCnt,EventAttendees_scheduleAgent_NoneCnt",
					@"SELECT
								COUNT(*) AS EventAttendees_AllCnt,
								COUNT(DISTINCT parentId) AS EventAttendees_EventWith_AttendeeCnt,
								COUNT(DISTINCT attendeeAddress) AS EventAttendees_AttendeeAddressCntDist,
								COALESCE(SUM(CASE WHEN X.type = 0 THEN 1 ELSE 0 END),0) AS EventAttendees_Type_NoneCnt,
								COALESCE(SUM(CASE WHEN X.type = 1 THEN 1 ELSE 0 END),0) AS EventAttendees_Type_IndividualCnt,
								COALESCE(SUM(CASE WHEN X.type = 2 THEN 1 ELSE 0 END),0) AS EventAttendees_Type_GroupCnt,
								COALESCE(SUM(CASE WHEN X.type = 3 THEN 1 ELSE 0 END),0) AS EventAttendees_Type_ResourceCnt,
								COALESCE(SUM(CASE WHEN X.type = 4 THEN 1 ELSE 0 END),0) AS EventAttendees_Type_RoomCnt,
								COALESCE(SUM(CASE WHEN X.type = 5 THEN 1 ELSE 0 END),0) AS EventAttendees_Type_UnknownCnt,

								COALESCE(SUM(CASE WHEN X.role = 0 THEN 1 ELSE 0 END),0) AS EventAttendees_Role_NoneCnt,
								COALESCE(SUM(CASE WHEN X.role = 1 THEN 1 ELSE 0 END),0) AS EventAttendees_Role_ChairCnt,
								COALESCE(SUM(CASE WHEN X.role = 2 THEN 1 ELSE 0 END),0) AS EventAttendees_Role_RequiredParticipantCnt,
								COALESCE(SUM(CASE WHEN X.role = 3 THEN 1 ELSE 0 END),0) AS EventAttendees_Role_OptionalParticipantCnt,
								COALESCE(SUM(CASE WHEN X.role = 4 THEN 1 ELSE 0 END),0) AS EventAttendees_Role_NonParticipantCnt,

								COALESCE(SUM(CASE WHEN X.partStatus = '0' THEN 1 ELSE 0 END),0) AS EventAttendees_PartStatus_NoneCnt,
								COALESCE(SUM(CASE WHEN X.partStatus = '1' THEN 1 ELSE 0 END),0) AS EventAttendees_PartStatus_NeedsActionCnt,
								COALESCE(SUM(CASE WHEN X.partStatus = '2' THEN 1 ELSE 0 END),0) AS EventAttendees_PartStatus_AcceptedCnt,
								COALESCE(SUM(CASE WHEN X.partStatus = '3' THEN 1 ELSE 0 END),0) AS EventAttendees_PartStatus_DeclinedCnt,
								COALESCE(SUM(CASE WHEN X.partStatus = '4' THEN 1 ELSE 0 END),0) AS EventAttendees_PartStatus_TentativeCnt,
								COALESCE(SUM(CASE WHEN X.partStatus = '5' THEN 1 ELSE 0 END),0) AS EventAttendees_PartStatus_DelegatedCnt,
								COALESCE(SUM(CASE WHEN X.partStatus = '6' THEN 1 ELSE 0 END),0) AS EventAttendees_PartStatus_CompletedCnt,
								COALESCE(SUM(CASE WHEN X.partStatus = '7' THEN 1 ELSE 0 END),0) AS EventAttendees_PartStatus_InProcessCnt,

								COALESCE(SUM(CASE WHEN LENGTH(X.delegatedTo) > 0 THEN 1 ELSE 0 END),0) AS EventAttendees_delegatedToCnt,
								COALESCE(SUM(CASE WHEN LENGTH(X.delegatedFrom) > 0 THEN 1 ELSE 0 END),0) AS EventAttendees_delegatedFromCnt,
								COALESCE(SUM(CASE WHEN LENGTH(X.sentBy) > 0 THEN 1 ELSE 0 END),0) AS EventAttendees_sentByCnt,

								COALESCE(SUM(CASE WHEN X.lastSequence <> 0 THEN 1 ELSE 0 END),0) AS EventAttendees_lastSequenceCnt,

								COALESCE(SUM(CASE WHEN X.scheduleAgent = 0 THEN 1 ELSE 0 END),0) AS EventAttendees_scheduleAgent_serverCnt,
								COALESCE(SUM(CASE WHEN X.scheduleAgent = 1 THEN 1 ELSE 0 END),0) AS EventAttendees_scheduleAgent_ClientCnt,
								COALESCE(SUM(CASE WHEN X.scheduleAgent = 2 THEN 1 ELSE 0 END),0) AS EventAttendees_scheduleAgent_NoneCnt
							FROM event_index.EventAttendees X"
				}
			};

			// The map is passed whole to the inherited method, and that method's result is
			// returned without change. When adding a statistic, add its alias to the matching key
			// string at the same position as its column in the SELECT. This keeps the key's list
			// and the query's columns in step, as every existing entry does. COUNT(DISTINCT)
			// ignores NULLs, so reccurenceDurationCntDist turns durations of zero or below into
			// NULL to leave them out of that count.
			return this.GetStatisticsDictionary(statisticsDictionary);
		}
	}
}
