/*
 * Holds one stored prompt and reports changes through an optional callback. Each property setter
 * and UpdateFrom wrap their changes in BeginUpdate and EndUpdate, which keep a nesting count under
 * a lock. Only the outermost EndUpdate checks the pending-change flag and fires the callback, so a
 * batch of edits gives at most one notification. Identity is the UniqueId alone.
 */
using System;
using RenriVel.Objects;

namespace RenriVel.Storage.Application.Prompt
{
    public class StoredPrompt
        : IUpdatableObject
    {
        /// <summary>
        /// Called after the outermost EndUpdate if something changed; the public constructors pass
        /// null, so only the internal constructor sets a listener.
        /// </summary>
        private readonly System.Action? changed;

        public Guid UniqueId { get; }

        /// <summary>
        /// Nesting depth of open BeginUpdate calls; zero means no update is in progress.
        /// </summary>
        private int updateCount;
        /// <summary>
        /// Set by any setter that changed a value, and cleared when the outermost EndUpdate
        /// consumes it.
        /// </summary>
        private bool isModified;

        private int priority;
        public int Priority
        {
            get
            {
                return priority;
            }
            set
            {
                // Assigning an equal value opens no update, so it never triggers the callback; the
                // same holds for the other setters.
                if (priority != value)
                {
                    BeginUpdate();
                    priority = value;
                    isModified = true;
                    EndUpdate();
                }
            }
        }

        private string name;
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (name != value)
                {
                    BeginUpdate();
                    name = value;
                    isModified = true;
                    EndUpdate();
                }
            }
        }

        private string body;
        public string Body
        {
            get
            {
                return body;
            }
            set
            {
                if (body != value)
                {
                    BeginUpdate();
                    body = value;
                    isModified = true;
                    EndUpdate();
                }
            }
        }

        public DateTime Created { get; }

        private DateTime modified;
        public DateTime Modified
        {
            get
            {
                return modified;
            }
            set
            {
                if (modified != value)
                {
                    BeginUpdate();
                    modified = value;
                    isModified = true;
                    EndUpdate();
                }
            }
        }

        /// <summary>
        /// Makes a new identity and stamps Created and Modified from two separate UtcNow reads.
        /// </summary>
        public StoredPrompt(int priority, string name, string body)
            : this(Guid.NewGuid(), priority, name, body, DateTime.UtcNow, DateTime.UtcNow)
        {
        }

        public StoredPrompt(Guid uniqueId, int priority, string name,
            string body, DateTime created, DateTime modified)
            : this(uniqueId, priority, name, body, created, modified, null)
        {
        }

        private readonly System.Threading.Lock instanceLock = new System.Threading.Lock();

        internal StoredPrompt(System.Guid uniqueId, int priority, string name,
            string body, DateTime created, DateTime modified, System.Action? changed)
        {
            UniqueId = uniqueId;
            this.priority = priority;
            this.name = name;
            this.body = body;
            Created = created;
            this.modified = modified;
            this.changed = changed;
        }

        /// <summary>
        /// The outer Begin/End pair batches the setters, so copying a changed Name and Body fires
        /// the callback once rather than twice; Priority, UniqueId and Created are not copied.
        /// </summary>
        public void UpdateFrom(StoredPrompt source)
        {
            BeginUpdate();
            Name = source.Name; Body = source.Body;
            Modified = source.Modified;
            EndUpdate();
        }

        /// <inheritdoc/>
        public override bool Equals(object? obj)
        {
            // Two instances with the same id but different names or bodies compare equal.
            return (obj is StoredPrompt other && other.UniqueId == UniqueId);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return UniqueId.GetHashCode();
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            return Name;
        }

        public void BeginUpdate()
        {
            lock (instanceLock)
            {
                ++updateCount;
            }
        }

        /// <summary>
        /// Trace: UpdateFrom raises the count to 1, each setter goes 1 to 2 and back to 1 and
        /// returns false, and the final call goes 1 to 0, sees the flag and returns true.
        /// </summary>
        public bool EndUpdate()
        {
            // Local flag shadowing the field; it records whether the callback must run once the
            // lock is released.
            bool modified = false;

            lock (instanceLock)
            {
                if (updateCount < 1)
                {
                    // An EndUpdate with no matching BeginUpdate is rejected.
                    throw new System.InvalidOperationException();
                }

                --updateCount;

                if (updateCount > 0)
                {
                    return false;
                }
                else
                {
                    if (isModified)
                    {
                        isModified = false;
                        modified = true;
                    }
                }
            }

            // Runs outside the lock, so the handler does not execute while the lock is held.
            if (modified)
            {
                changed?.Invoke();
            }

            return true;
        }
    }
}
