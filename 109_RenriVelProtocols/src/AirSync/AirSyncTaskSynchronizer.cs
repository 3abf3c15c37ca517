using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Threading;
using RenriVel.Schedule;
using RenriVel.Schedule.Task;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Attachments;
using RenriVel.Protocols.AirSync.ApplicationData;
using Task = RenriVel.Protocols.AirSync.ApplicationData.Task;

namespace RenriVel.Protocols.AirSync
{
    /// <summary>
    /// Client-side task synchronizer implementing the AirSync protocol.
    /// </summary>
    internal class AirSyncTaskSynchronizer : AirSyncItemSynchronizer<TaskItem, IScheduleRepositoryItem>
    {
        /// <summary>
        /// Creates a new AirSync task synchronizer.
        /// </summary>
        /// 
        /// <param name="account">The AirSync account.</param>
        public AirSyncTaskSynchronizer(AirSyncAccount account)
            : base(account)
        {
        }

        /// <summary>
        /// Gets the type of application data this synchronizer synchronizes.
        /// </summary>
        protected override string ApplicationDataClass
        {
            get
            {
                return "Tasks";
            }
        }

        /// <summary>
        /// Creates a new AirSync request.
        /// </summary>
        /// 
        /// <param name="command">The name of the command the request will execute.</param>
        /// 
        /// <returns>An AirSync request.</returns>
        protected override Protocol.IXmlCommandRequest CreateASRequest(string command)
        {
            return base.CreateASRequest(command);
        }

        /// <summary>
        /// An empty task application data object that a downloaded element is read into.
        /// </summary>
        /// 
        /// <returns>The task application data.</returns>
        protected override IXmlSerializable CreateApplicationData()
        {
            return new Task();
        }

        /// <summary>
        /// Returns the input string or null if it is empty.
        /// </summary>
        /// 
        /// <param name="a">The string.</param>
        /// 
        /// <returns>The input string or null if it is empty.</returns>
        private static string NullIfEmpty(string a)
        {
            // Throws on null; callers pass Summary and Description, so those must never be null
            // here.
            if (a.Length == 0)
            {
                return null;
            }

            return a;
        }

        /// <summary>
        /// Converts an AirSync sensitivity value to a schedule class.
        /// </summary>
        /// 
        /// <param name="sensitivity">A sensitivity value.</param>
        /// 
        /// <returns>A schedule class.</returns>
        private ScheduleClass SensitivityToScheduleClass(byte sensitivity)
        {
            switch (sensitivity)
            {
                // Sensitivity values 1 and 2 both map to Confidential, so a task read as 1 is
                // written back as 2.
                case 0: return new ScheduleClass(StandardScheduleClass.Public);
                case 1: return new ScheduleClass(StandardScheduleClass.Confidential);
                case 2: return new ScheduleClass(StandardScheduleClass.Confidential);
                case 3: return new ScheduleClass(StandardScheduleClass.Private);
                // Any value above 3 maps to None, which ScheduleClassToSensitivity turns into 0,
                // so an unknown level round-trips as public.
                default: return new ScheduleClass(StandardScheduleClass.None);
            }
        }

        /// <summary>
        /// Converts a schedule class to an AirSync sensitivity value.
        /// </summary>
        /// 
        /// <param name="scheduleClass">A schedule class.</param>
        /// 
        /// <returns>An AirSync sensitivity value.</returns>
        private byte ScheduleClassToSensitivity(ScheduleClass scheduleClass)
        {
            switch (scheduleClass.Class)
            {
                // None and any unlisted class both go out as 0, the same as Public.
                case StandardScheduleClass.None:
                case StandardScheduleClass.Public: return 0;
                case StandardScheduleClass.Confidential: return 2;
                case StandardScheduleClass.Private: return 3;
                default: return 0;
            }
        }

        /// <summary>
        /// Converts an item to application data.
        /// </summary>
        /// 
        /// <param name="item">The item to convert.</param>
        /// <param name="getChildren">A function to get child items from an item.</param>
        /// <param name="version">The version of the application data to create.</param>
        /// 
        /// <returns>The converted application data.</returns>
        protected override IXmlSerializable ConvertApplicationData(TaskItem item, Func<TaskItem, IEnumerable<TaskItem>> getChildren, Version version)
        {
            Task message = new Task();

            // All-day tasks send local wall-clock times so the day does not shift across time
            // zones; timed tasks send UTC.
            message.StartDate = ScheduleUtils.IsAllDay(item) ? item.StartLocal : item.StartUtc;
            message.LocalStartDate = item.StartLocal;

            // DateTime.MaxValue marks "no due date"; leaving DueDate unset keeps that sentinel
            // from reaching the server.
            if (item.EndUtc != DateTime.MaxValue)
            {
                message.DueDate = ScheduleUtils.IsAllDay(item) ? item.EndLocal : item.EndUtc;
                message.LocalDueDate = item.EndLocal;
            }

            // DateTime.MaxValue likewise marks "not completed", so DateCompleted stays unset.
            if (item.Completed != DateTime.MaxValue)
            {
                message.DateCompleted = item.Completed;
            }

            message.Subject = NullIfEmpty(item.Summary);
            message.Sensitivity = ScheduleClassToSensitivity(item.Class);
            // An empty category list is sent as null rather than as an empty element.
            message.Categories = item.CategoryNames.Count <= 0 ? null : new TaskCategories() { Categories = item.CategoryNames.ToArray() };
            // Only Finished counts as complete; every other status goes out as 0.
            message.Complete = item.Status == ScheduleStatus.Completed ? (byte)1 : (byte)0;

            // SetBody fills either Body or BodyOld depending on the protocol version; the other is
            // left as it is.
            SetBody(NullIfEmpty(item.Description), version, ref message.Body, ref message.BodyOld);

            return message;
        }

        /// <summary>
        /// Converts application data to item.
        /// </summary>
        /// 
        /// <param name="serverId">The server ID; or null to create a new item.</param>
        /// <param name="applicationData">The application data to convert.</param>
        /// <param name="cancellationToken">A token used to cancel the operation.</param>
        /// 
        /// <returns>An enumerable collection of converted items.</returns>
        protected override IEnumerable<TaskItem> ConvertApplicationData(string serverId, object applicationData, CancellationToken cancellationToken)
        {
            Task message = (Task)applicationData;
            List<string> categories = new List<string>();

            // Both the wrapper and its inner array may be absent from the server data, so each is
            // checked before copying.
            if (message.Categories != null && message.Categories.Categories != null)
            {
                categories.AddRange(message.Categories.Categories);
            }

            // Incoming dates are treated as UTC in both start and due slots; LocalStartDate and
            // LocalDueDate are not read back, so all-day tasks arrive with local dates taken as
            // UTC.
            TaskComposer composer = new TaskComposer(
                null,
                null,
                DateTime.MinValue,
                message.StartDate,
                message.StartDate,
                TimeZoneInfo.Utc,
                message.DueDate,
                message.DueDate,
                TimeZoneInfo.Utc,
                message.DateCompleted,
                message.Complete == 1 ? 100 : 0,
                message.Complete == 1 ? ScheduleStatus.Completed : ScheduleStatus.NoStatus,
                message.Subject ?? string.Empty,
                GetBody(message.Body, message.BodyOld) ?? string.Empty,
                string.Empty,
                null,
                categories,
                null,
                string.Empty,
                null,
                SensitivityToScheduleClass(message.Sensitivity ?? 0),
                ScheduleTransparency.None,
                TimeSpan.Zero - new TimeSpan(1), //Avoid weirdness around TimeSpan.Zero equality
                DateTime.MaxValue,
                DateTime.MinValue,
                DateTime.MinValue,
                TimeZoneInfo.Utc,
                null);

            // Each application data element yields exactly one task item.
            yield return new TaskItem(composer, serverId, string.Empty);
        }
    }
}
