/*
 * Pairs a ulong oid with the array of comparable sort values parsed for it. The array is stored
 * and returned by reference, not copied.
 */
using System;
using RenriVel.Mail;

namespace RenriVel.Storage {
    /// <summary>
    /// One parsed sort key.
    /// </summary>
    public struct SortKey
    {
        private ulong oid;

        private IComparable[] keys;
        
        public SortKey(ulong oid, IComparable[] keys) {
            this.oid = oid;
            this.keys = keys;
        }

        public ulong Oid {
            get { return oid; }
        }

        public IComparable[] Keys {
            get { return keys; }
        }        
    }
}
