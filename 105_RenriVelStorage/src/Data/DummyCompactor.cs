/*
 * Implements the compactor contract with empty methods, so registering, unregistering or waking a
 * repository and reporting activity all do nothing.
 */
using System;

namespace RenriVel.Storage.Data
{
    internal class DummyCompactor : ICompactor, IDisposable
    {
        public void Dispose()
        {
        }

        public void Register(ICompactable repository)
        {
        }

        public void Unregister(ICompactable repository)
        {
        }

        public void Wake(ICompactable repository)
        {
        }

        public void NotifyActivity()
        {
        }
    }
}
