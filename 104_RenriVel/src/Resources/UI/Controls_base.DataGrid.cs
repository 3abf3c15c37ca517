/*
 * Holds the data grid's fixed English captions as expression-bodied literals on a partial class.
 * None of them goes through a ResourceManager, so they ignore any culture and each access returns
 * the same string.
 */
namespace RenriVel.Resources.UI
{
    // The data grid's texts (group titles, sort captions, messages), in their plain English form:
    // the first commit has no .resx for them.
    internal partial class Controls_base
    {
        /// <summary>
        /// Captions for the two directions of an alphabetic sort.
        /// </summary>
        internal static string AtoZ => "A to Z";
        internal static string ZtoA => "Z to A";
        internal static string BlankItemsGroupText => "(none)";
        internal static string TableDataExport => "Table data export";
        /// <summary>
        /// Takes one format argument: string.Format with 3 gives "Invalid argument: index 3 is not
        /// valid."
        /// </summary>
        internal static string InvalidArgumentIndex0IsNotValid => "Invalid argument: index {0} is not valid.";
        /// <summary>
        /// Relative date group labels, from the nearest days out to Older and Later.
        /// </summary>
        internal static string Future => "Future";
        internal static string Today => "Today";
        internal static string Yesterday => "Yesterday";
        internal static string Tomorrow => "Tomorrow";
        internal static string InThePast => "In the past";
        internal static string LastWeek => "Last week";
        internal static string TwoWeeksAgo => "Two weeks ago";
        internal static string Older => "Older";
        internal static string NextWeek => "Next week";
        internal static string InTwoWeeks => "In two weeks";
        internal static string Later => "Later";
        /// <summary>
        /// Weekday names are fixed English here, not taken from CultureInfo.DateTimeFormat.
        /// </summary>
        internal static string Monday => "Monday";
        internal static string Tuesday => "Tuesday";
        internal static string Wednesday => "Wednesday";
        internal static string Thursday => "Thursday";
        internal static string Friday => "Friday";
        internal static string Saturday => "Saturday";
        internal static string Sunday => "Sunday";
        /// <summary>
        /// Six size labels in ascending order, from Tiny as the smallest to Huge as the largest.
        /// </summary>
        internal static string Tiny => "Tiny";
        internal static string Small => "Small";
        internal static string Medium => "Medium";
        internal static string Large => "Large";
        internal static string VeryLarge => "Very large";
        internal static string Huge => "Huge";
    }
}
