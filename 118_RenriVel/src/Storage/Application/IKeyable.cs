using System;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Application {
    /// <summary>
    /// Provides comparable sort keys per field.
    /// </summary>
    public interface IKeyable {
        /// <summary>
        /// Returns the corresponding key
        /// </summary>
        IComparable GetKeyFromObject(SortField field);
    }
}
