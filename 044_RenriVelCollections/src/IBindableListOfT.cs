using System.Collections.Generic;

namespace RenriVel.Collections
{
    /// <summary>
    /// A list of items that data binding can consume (through <see cref="IBindableList.AsNonGeneric"/>)
    /// and whose changes can be followed through CollectionChanged.
    /// </summary>
    public interface IBindableList<T> : IList<T>, IBindableList, INotifyCollectionChanged<T>
    {
    }
}
