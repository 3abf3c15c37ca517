/*
 * Disposable handle through which a pending folder deletion is committed or reverted.
 */
using System;

namespace RenriVel.Protocols.Common;

public interface IFolderDeleteContext : IDisposable
{
    void Commit();

    void Revert();
}
