/*
 * Delegate type that maps one IComparable item to another IComparable.
 */
using System;

namespace RenriVel.Importers.Version6.SearchFolder
{
    public delegate IComparable SortFieldCallback(IComparable item);
}
