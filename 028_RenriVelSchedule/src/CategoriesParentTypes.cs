using System;

namespace RenriVel.Schedule
{
    /// <summary>
    /// Categories parent type.
    /// </summary>
    [Serializable]
    [Flags]
    public enum CategoriesParentTypes
    {
        /// <summary>
        /// ALL.
        /// </summary>
        All = 0xF000,
        /// <summary>
        /// MAIL.
        /// </summary>
        Email = 0x1000,
        /// <summary>
        /// TASK.
        /// </summary>
        Task = 0x2000,
        /// <summary>
        /// CALENDAR.
        /// </summary>
        Calendar = 0x4000,
        /// <summary>
        /// CONTACT.
        /// </summary>
        Contact = 0x8000
    }
}
