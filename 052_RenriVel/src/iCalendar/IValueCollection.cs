using System.Collections.Generic;
namespace RenriVel.iCalendar
{
    /// <summary>
    /// Represents a ICAL value collection.
    /// </summary>
    public interface IValueCollection : ICollection<IValue>
    {
        /// <summary>
        /// Returns a string with the composed data.
        /// </summary>
        /// <returns></returns>
        string Compose();
    }
}
