using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Data
{
    /// <summary>
    /// Represents a folder in a mail account.
    /// </summary>
    public class FolderRepositoryItem: RepositoryItem, IFolder
    {
        /// <summary>
        /// The identity and sync fields are held as given and only passed back out or into a copy;
        /// nothing here reads their contents.
        /// </summary>
        private object uniqueId;
        private Object versionId;
        private ulong synchronizationFlags;
        private ulong oldFolderId;
        private object contentVersionId;

        private ulong parentFolderId;
        private string name;
        private char delimiter;
        private string path;
        private QueryDefinition itemQuery;
        private FolderFlags flags;
        private IDictionary<string, object> properties;

        /// <summary>
        /// Initializes a new instance of the <see cref="Folder"/> class.
        /// </summary>
        /// <param name="parentFolderId">The parent folder id.</param>
        /// <param name="name">The name.</param>
        /// <param name="path">The path.</param>
        /// <param name="flags">The flags.</param>
        /// <param name="uniqueId">The unique id.</param>
        /// <param name="versionId">The version id.</param>
        /// <param name="synchronizationFlags">The synchronization flags.</param>
        /// <param name="oldFolderId">The old folder id.</param>
        /// <param name="contentVersionId">The content version id.</param>
        public FolderRepositoryItem(ulong parentFolderId, string name, char delimiter, string path, FolderFlags flags, object uniqueId, Object versionId, ulong synchronizationFlags, ulong oldFolderId, object contentVersionId)
            : this(0, parentFolderId, name, delimiter, path, flags, uniqueId, versionId, synchronizationFlags, oldFolderId, contentVersionId)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Folder"/> class.
        /// </summary>
        /// <param name="oid">The Object id.</param>
        /// <param name="parentFolderId">The parent folder id.</param>
        /// <param name="name">The name.</param>
        /// <param name="path">The path.</param>
        /// <param name="flags">The flags.</param>
        /// <param name="uniqueId">The unique id.</param>
        /// <param name="versionId">The version id.</param>
        /// <param name="synchronizationFlags">The synchronization flags.</param>
        /// <param name="oldFolderId">The old folder id.</param>
        /// <param name="contentVersionId">The content version id.</param>
        public FolderRepositoryItem(ulong oid, ulong parentFolderId, string name, char delimiter, string path, FolderFlags flags, object uniqueId, Object versionId, ulong synchronizationFlags, ulong oldFolderId, object contentVersionId)
            : base(oid)
        {
            // The constructor stores every argument as is and does no null or range checks.
            this.name = name;
            this.delimiter = delimiter;
            this.path = path;
            this.parentFolderId = parentFolderId;
            this.flags = flags;
            // Every folder starts with its own empty property map, so the first write through
            // Properties copies an empty dictionary.
            this.properties = new Dictionary<string, object>();

            this.uniqueId = uniqueId;
            this.versionId = versionId;
            this.synchronizationFlags = synchronizationFlags;
            this.oldFolderId = oldFolderId;
            this.contentVersionId = contentVersionId;
        }

        /// <summary>
        /// Gets or sets the parent folder id.
        /// </summary>
        /// <value>The parent folder id.</value>
        public ulong ParentFolderId
        {
            get { return this.parentFolderId; }
            set { this.parentFolderId = value; }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Gets or sets the delimiter character, used to distinguish folders.
        /// </summary>
        public char Delimiter
        {
            get { return this.delimiter; }
            set { this.delimiter = value; }
        }

        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        /// <value>The path.</value>
        public string Path
        {
            get { return this.path; }
            set { this.path = value; }
        }

        /// <summary>
        /// Gets or sets the query that defines the items of this folder, or <c>null</c>.
        /// </summary>
        /// <value>The item query.</value>
        public QueryDefinition ItemQuery
        {
            get { return this.itemQuery; }
            set { this.itemQuery = value; }
        }

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        /// <value>The flags.</value>
        public FolderFlags Flags
        {
            get { return this.flags; }
            set { this.flags = value; }
        }

        /// <summary>
        /// The explicit interface view casts the same field both ways, so FolderFlags and ItemFlags
        /// must share their numeric values or sync code will read and write the wrong bits.
        /// </summary>
        ItemFlags ISynchronizableRepositoryItem.Flags
        {
            get { return (ItemFlags)this.flags; }
            set { this.flags = (FolderFlags)value; }
        }

        /// <summary>
        /// Gets a dictionary that provides for extensible properties.
        /// </summary>
        public IDictionary<string, object> Properties
        {
            get
            {
                // Each read returns a new wrapper whose modified flag is false, so the first write
                // through any wrapper copies the map once more before changing it.
                return new PropertiesDictionary(this);
            }
        }

        /// <summary>
        /// Gets or sets the synchronization flags.
        /// </summary>
        /// <value>The synchronization flags.</value>
        public ulong SynchronizationFlags
        {
            get { return this.synchronizationFlags; }
            set { this.synchronizationFlags = value; }
        }

        /// <summary>
        /// Gets or sets the old folder id.
        /// </summary>
        /// <value>The old folder id.</value>
        public ulong OldFolderId
        {
            get { return this.oldFolderId; }
            set { this.oldFolderId = value; }
        }

        /// <summary>
        /// Gets or sets the unique id.
        /// </summary>
        /// <value>The unique id.</value>
        public object UniqueId
        {
            get { return this.uniqueId; }
            set { this.uniqueId = value; }
        }

        /// <summary>
        /// Gets or sets the version id.
        /// </summary>
        /// <value>The version id.</value>
        public object VersionId
        {
            get { return this.versionId; }
            set { this.versionId = value; }
        }

        /// <summary>
        /// Gets or sets the content version id.
        /// </summary>
        /// <value>The content version id.</value>
        public object ContentVersionId
        {
            get { return this.contentVersionId; }
            set { this.contentVersionId = value; }
        }

        /// <summary>
        /// Creates a structural copy of this instance.
        /// </summary>
        /// <returns>
        /// The copy of this instance.
        /// </returns>
        public override IRepositoryItem Copy()
        {
            // The copy gets no ItemQuery and starts with an empty property map, so neither value
            // is carried over.
            return new FolderRepositoryItem(Oid, this.parentFolderId, this.name, delimiter, this.path, this.flags, this.uniqueId, this.versionId, this.synchronizationFlags, this.oldFolderId, this.contentVersionId);
        }

        /// <summary>
        /// Provides on-demand, transparent copying of by-reference dictionaries.
        /// </summary>
        [Serializable]
        protected class PropertiesDictionary : IDictionary<string, object>, ISerializable
        {
            /// <summary>
            /// The folder is null only after deserialization; such an instance can be read but
            /// throws on any write.
            /// </summary>
            private FolderRepositoryItem folder;
            private IDictionary<string, object> backingDictionary;
            private bool modified = false;

            /// <summary>
            /// Calls OnDeserialization in the constructor so the entries are filled in at once, not
            /// left to a later callback, because this wrapper reads from the dictionary right away.
            /// </summary>
            private class DeserializationDictionary : Dictionary<string, object>
            {
                public DeserializationDictionary(SerializationInfo info, StreamingContext context)
                    : base(info, context)
                {
                    this.OnDeserialization(null);
                }
            }

            /// <summary>
            /// Deserialization constructor used by ISerializable: it rebuilds the map on its own,
            /// with no folder to write back into.
            /// </summary>
            public PropertiesDictionary(SerializationInfo info, StreamingContext context)
            {
                this.modified = false;
                this.folder = null;
                this.backingDictionary = new DeserializationDictionary(info, context);
            }

            public PropertiesDictionary(FolderRepositoryItem folder)
            {
                this.folder = folder;
                // The wrapper starts by sharing the folder's current map, not copying it, so reads
                // cost nothing and dictionaries that hold the same map as another folder stay
                // shared until a write.
                this.backingDictionary = folder.properties;
                this.modified = false;
            }

            /// <summary>
            /// Copy-on-write: the first mutating call copies the shared map, points the folder at
            /// the copy and marks this wrapper modified, so later writes through the same wrapper
            /// change that copy directly.
            /// </summary>
            private void Modify()
            {
                if (!modified)
                {
                    // With no owning folder the copy could not be stored back, so a write is
                    // refused instead of being silently lost.
                    if (folder == null)
                    {
                        throw new InvalidOperationException();
                    }

                    // The copy is shallow; values that are reference types are still shared with
                    // the old map.
                    backingDictionary = new Dictionary<string, object>(backingDictionary);
                    folder.properties = backingDictionary;
                    modified = true;
                }
            }

            #region IDictionary<string,object> Members

            public void Add(string key, object value)
            {
                this.Modify();
                backingDictionary.Add(key, value);
            }

            public bool ContainsKey(string key)
            {
                return backingDictionary.ContainsKey(key);
            }

            /// <summary>
            /// Keys, Values and the enumerators come straight from the current map, so after a
            /// write through another wrapper they may show the old map.
            /// </summary>
            public ICollection<string> Keys
            {
                get { return backingDictionary.Keys; }
            }

            public bool Remove(string key)
            {
                this.Modify();
                return backingDictionary.Remove(key);
            }

            public bool TryGetValue(string key, out object value)
            {
                return backingDictionary.TryGetValue(key, out value);
            }

            public ICollection<object> Values
            {
                get { return backingDictionary.Values; }
            }

            public object this[string key]
            {
                get
                {
                    return backingDictionary[key];
                }
                set
                {
                    this.Modify();
                    backingDictionary[key] = value;
                }
            }
        
            #endregion

            #region ICollection<KeyValuePair<string,object>> Members

            public void Add(KeyValuePair<string, object> item)
            {
                this.Modify();
                backingDictionary.Add(item);
            }

            public void Clear()
            {
                this.Modify();
                backingDictionary.Clear();
            }

            public bool Contains(KeyValuePair<string, object> item)
            {
                return backingDictionary.Contains(item);
            }

            public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
            {
                backingDictionary.CopyTo(array, arrayIndex);
            }

            public int Count
            {
                get { return backingDictionary.Count; }
            }

            public bool IsReadOnly
            {
                get { return backingDictionary.IsReadOnly; }
            }

            public bool Remove(KeyValuePair<string, object> item)
            {
                this.Modify();
                return backingDictionary.Remove(item);
            }

            #endregion

            #region IEnumerable<KeyValuePair<string,object>> Members

            public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
            {
                return backingDictionary.GetEnumerator();
            }

            #endregion

            #region IEnumerable Members

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return backingDictionary.GetEnumerator();
            }

            #endregion

            #region ISerializable Members

            /// <summary>
            /// Serializes only the current map, never the folder; the as-cast requires the map to
            /// be a Dictionary, which the class itself always creates.
            /// </summary>
            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                (this.backingDictionary as Dictionary<string, object>).GetObjectData(info, context);
            }

            #endregion
        }
    }
}
