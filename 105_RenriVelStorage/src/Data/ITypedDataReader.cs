/*
 * Declares a disposable reader that hands out typed rows one at a time.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Storage.Data;

public interface ITypedDataReader<TRow> : IDisposable
{
    /// <summary>
    /// When this returns true, row is guaranteed non-null.
    /// </summary>
    bool TryRead([NotNullWhen(true)] out TRow? row);
    bool NextResult();
}
