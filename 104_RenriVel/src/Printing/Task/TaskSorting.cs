/*
 * Sorts task lists in place, ascending by one property per method; a null list is left untouched.
 */
using System.Collections.Generic;
using RenriVel.Storage.Application.Task;

namespace RenriVel.Printing.Task
{
    public static class TaskSorting
    {
        public static void SortByStart(List<TaskItem> list) {
            // List.Sort is unstable, so tasks with equal keys may swap their relative order.
            list?.Sort((t1, t2) => t1.Start.CompareTo(t2.Start));
        }

        public static void SortByDue(List<TaskItem> list) {
            // Sorts by the End value, so the earliest end comes first.
            list?.Sort((t1, t2) => t1.End.CompareTo(t2.End));
        }

        public static void SortByPercentage(List<TaskItem> list) {
            // The least complete task comes first.
            list?.Sort((t1, t2) => t1.PercentComplete.CompareTo(t2.PercentComplete));
        }

        public static void SortBySummary(List<TaskItem> list) {
            list?.Sort((t1, t2) => t1.Summary.CompareTo(t2.Summary));
        }

        public static void SortByLocation(List<TaskItem> list) {
            list?.Sort((t1, t2) => t1.Location.CompareTo(t2.Location));
        }
    }
}
