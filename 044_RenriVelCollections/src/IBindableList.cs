/*
 * Exposes a list through the non-generic IList interface for binding.
 */
using System.Collections;

namespace RenriVel.Collections
{
    public interface IBindableList
    {
        IList AsNonGeneric();
    }
}
