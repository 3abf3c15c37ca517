using RenriVel.Storage.Application;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Filter {

    /// <summary>
    /// The <see cref="IViewProvider"/> used for filtering must support it to enable filtering by <see cref="RenriVel.Collections.PropertyFilterMode.Provider"/>.
    /// </summary>
    public interface IFilterableViewProvider : IViewProvider {
        /// <summary>
        /// Returns a new provider limited to items matching query.
        /// </summary>
        IViewProvider CreateFilteredViewProvider(
            QueryCondition query);
    }

}
