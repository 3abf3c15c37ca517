/*
 * Looks up an item by Guid; because T is covariant, callers can use the result as a wider type.
 */
using System;

namespace RenriVel.Storage {
    public interface IUniquelyIdentified<out T> {
        T GetByUniqueId(Guid uniqueId);
    }
}
