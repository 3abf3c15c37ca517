/*
 * Wraps a BeginUpdate/EndUpdate pair in a using block; objects that are not IUpdatableObject are
 * ignored.
 */
using System;

namespace RenriVel.Objects
{
    public class UpdateScope : IDisposable
    {
        public UpdateScope(object item)
        {
            if((this.item = item as IUpdatableObject) != null)
                this.item.BeginUpdate();
        }
        public void Dispose() =>
            item?.EndUpdate();

        readonly IUpdatableObject item;
    }
}
