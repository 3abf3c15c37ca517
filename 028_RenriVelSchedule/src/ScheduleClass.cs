using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Schedule
{
    /// <summary>
    /// Represents a schedule class.
    /// </summary>
    public sealed class ScheduleClass
    {
        /// <summary>
        /// Shared instance handed out by None; callers should not assume a new object.
        /// </summary>
        static ScheduleClass noneClass = new ScheduleClass(StandardScheduleClass.None);

        readonly StandardScheduleClass scheduleClass;
        readonly string customClass = string.Empty;

        /// <summary>
        /// Initializes a new <see cref="ScheduleClass"/> object.
        /// </summary>
        /// <param name="scheduleClass">
        /// The standard value of this schedule class.
        /// </param>
        public ScheduleClass(StandardScheduleClass scheduleClass) =>
            this.scheduleClass = scheduleClass;
        /// <summary>
        /// Initializes a new <see cref="ScheduleClass"/> object.
        /// </summary>
        /// <param name="customClass">
        /// The fully qualified address of an object type defined by the
        /// party creating or updating the calendar object.
        /// </param>
        public ScheduleClass(string customClass)
        {
            scheduleClass = StandardScheduleClass.None;
            // Custom names are stored upper-cased so comparisons ignore case, e.g. "x-team" and
            // "X-TEAM" are equal.
            this.customClass = customClass.ToUpper();
        }
        /// <summary>
        /// Initializes a new <see cref="ScheduleClass"/>
        /// from another <see cref="ScheduleClass"/> object.
        /// </summary>
        /// <param name="scheduleClass">
        /// The <see cref="ScheduleClass"/> object to clone.
        /// </param>
        public ScheduleClass(ScheduleClass scheduleClass)
        {
            this.scheduleClass = scheduleClass.scheduleClass;
            customClass = scheduleClass.customClass;
        }

        /// <summary>
        /// Parses a schedule class string, returning a
        /// new <see cref="ScheduleClass"/> object.
        /// </summary>
        /// <param name="scheduleClassString">
        /// A string representing the
        /// value of this schedule class.
        /// </param>
        /// <returns>
        /// Returns <see langword="null"/> if the given 
        /// <paramref name="scheduleClassString"/> is
        /// <see langword="null"/>.
        /// </returns>
        [return: NotNullIfNotNull(nameof(scheduleClassString))]
        public static ScheduleClass? FromString(string scheduleClassString)
        {
            if (scheduleClassString == null)
                return null!;
            // Upper-casing first makes "public", "Public" and "PUBLIC" all map to the standard
            // value.
            scheduleClassString = scheduleClassString.ToUpper();
            switch(scheduleClassString)
            {
                // An empty string maps to None, giving the same result as None rather than a
                // custom class.
                case "":
                    return new ScheduleClass(StandardScheduleClass.None);
                case "PUBLIC":
                    return new ScheduleClass(StandardScheduleClass.Public);
                case "PRIVATE":
                    return new ScheduleClass(StandardScheduleClass.Private);
                case "CONFIDENTIAL":
                    return new ScheduleClass(StandardScheduleClass.Confidential);
                default:
                    // Unknown names become a custom class with None as the standard value;
                    // ToString returns them as given, upper-cased.
                    return new ScheduleClass(scheduleClassString);
            }
        }
        public override string ToString()
        {
            switch(scheduleClass)
            {
                case StandardScheduleClass.Public:
                    return "PUBLIC";
                case StandardScheduleClass.Private:
                    return "PRIVATE";
                case StandardScheduleClass.Confidential:
                    return "CONFIDENTIAL";
                case StandardScheduleClass.None:
                default:
                    // None and any unknown enum value print the custom name, which is empty for a
                    // standard None.
                    return customClass ?? string.Empty;
            }
        }

        /// <summary>
        /// Gets the <see cref="StandardScheduleClass"/>
        /// of this schedule class.
        /// </summary>
        public StandardScheduleClass Class =>
            scheduleClass;
        /// <summary>
        /// Gets the custom class of this schedule class.
        /// </summary>
        public string CustomClass =>
            customClass;

        /// <summary>
        /// Gets a <see cref="ScheduleClass"/> with
        /// the value <see cref="StandardScheduleClass.None"/>.
        /// </summary>
        public static ScheduleClass None =>
            noneClass;

        public override bool Equals(object obj)
        {
            if (!(obj is ScheduleClass other))
                return base.Equals(obj);
            // Both parts must match, because every custom class shares the None standard value.
            return Class == other.Class && CustomClass == other.CustomClass;
        }
        public override int GetHashCode() =>
            Class.GetHashCode() ^ CustomClass.GetHashCode();
    }
}
