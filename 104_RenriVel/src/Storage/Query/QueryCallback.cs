/*
 * Declares a callback that maps one comparable sort value to another.
 */
using System;

namespace RenriVel.Storage.Query
{
    public delegate IComparable SortFieldCallback(IComparable item);
}
