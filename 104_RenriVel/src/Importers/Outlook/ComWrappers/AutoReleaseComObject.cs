/*
 * Holds an Outlook interop COM reference and releases it with Marshal.ReleaseComObject when
 * disposed or finalized. The enumerable subclass adds lazy iteration that turns each raw COM item
 * into a wrapper through a supplied delegate.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace RenriVel.Importers.Outlook.ComWrappers {
    
    internal class AutoReleaseComObject<T> : IDisposable where T : class {
        T comObject;
        string stackTrace;
        public AutoReleaseComObject(T comObject) {
            this.comObject = comObject;
            this.stackTrace = Environment.StackTrace;
        }
        ~AutoReleaseComObject() {
            Dispose();
        }
        public T ComObject {
            get {
                return comObject;
            }
        }
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releases at most once, because the field is nulled after release, so later calls from
        /// Dispose or the finalizer do nothing. The disposing flag is not consulted.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (comObject != null) {
                Marshal.ReleaseComObject(comObject);
                this.comObject = null;
            }
        }
    }

    /// <summary>
    /// Wraps an enumerable COM object and releases the enumerable. 
    /// Each item (e.g. a folder or email) must be individually wrapped in AutoReleaseComObject.
    /// </summary>
    internal class AutoReleaseComEnumerable<T, I> : AutoReleaseComObject<T>, IEnumerable<I>
        where T : class, System.Collections.IEnumerable {
        CreateEnumeratedItem createEnumeratedItem;
        public AutoReleaseComEnumerable(T comObject, CreateEnumeratedItem createEnumeratedItem) : base(comObject) {
            this.createEnumeratedItem = createEnumeratedItem;
        }
        /// <summary>
        /// Lazy: the COM enumerator is obtained only when iteration starts, and each item is
        /// converted as MoveNext reaches it.
        /// </summary>
        public IEnumerator<I> GetEnumerator() {
            var comEnumerator = ComObject.GetEnumerator();
            while (comEnumerator.MoveNext()) {
                yield return createEnumeratedItem(comEnumerator.Current);
            }
        } 
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return this.GetEnumerator();
        }
        /// <summary>
        /// Receives the raw object from the COM enumerator and returns the wrapper that is yielded
        /// in its place.
        /// </summary>
        public delegate I CreateEnumeratedItem(object input);
    }
}
