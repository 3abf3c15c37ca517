/*
 * Updatable object whose UpdateField takes any number of field names.
 */
using RenriVel.Objects;

namespace RenriVel.Storage.Application {
    public interface IInternalUpdatableItem : IUpdatableObject {
        void UpdateField(params string[] fieldNames);
    }
}
