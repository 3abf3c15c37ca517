using System;
namespace RenriVel.iCalendar
{
    /// <summary>
    /// Interface that represents a value.
    /// </summary>
    public interface IValue : ICloneable
    {
        /// <summary>
        /// Gets or sets the data that is contained into this value.
        /// </summary>
        string Data { get; set; }

        /// <summary>
        /// Gets the composed data that is contained into this value.
        /// </summary>
        /// <returns></returns>
        string Compose();
    }
}
