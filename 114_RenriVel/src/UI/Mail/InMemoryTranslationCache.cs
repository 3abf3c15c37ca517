/*
 * Keeps at most ten translated mail bodies in memory, keyed by mail id. Each entry holds its last
 * access time, a plain-text flag and a show-original flag. Set stores a translation after dropping
 * stale entries and, when the cache is full, the least recently used one. TryGet returns a
 * translation only when the view's current best display part has the same plain-ness.
 * MarkInMemoryTranslationAsShowOriginal hides an entry from TryGet and GetIsInMemoryTranslated
 * without removing it, and every member locks the dictionary itself.
 */
using RenriVel.Mail;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace RenriVel.UI.Mail
{
    public class InMemoryTranslationCache
    {
        /// <summary>
        /// Only an entry that is not yet marked is changed, so its access time is refreshed just on
        /// the first mark; unknown ids are ignored.
        /// </summary>
        public void MarkInMemoryTranslationAsShowOriginal(string mailId)
        {
            lock (this.inMemoryTranslationCache)
            {
                if (this.inMemoryTranslationCache.TryGetValue(
                    mailId, out (StringBuilder, DateTime, bool, bool) value) &&
                    !value.Item4)
                {
                    this.inMemoryTranslationCache[mailId] = (
                        value.Item1, DateTime.Now, value.Item3, true);
                }
            }
        }

        public bool GetIsInMemoryTranslated(string mailId)
        {
            // Blank ids return early, before the lock is taken.
            if (string.IsNullOrWhiteSpace(mailId))
            {
                return false;
            }

            lock (this.inMemoryTranslationCache)
            {
                if (this.inMemoryTranslationCache.TryGetValue(mailId,
                    out (StringBuilder, DateTime, bool, bool) value) &&
                    !value.Item4)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// When showOriginal is true, the entry is hidden from lookups. The unnamed third item
        /// records whether the stored text came from a plain-text part.
        /// </summary>
        private Dictionary<string,
            (StringBuilder translatedHtml, DateTime accessTime, bool, bool showOriginal)
            > inMemoryTranslationCache = new();

        public void Clear()
        {
            lock (this.inMemoryTranslationCache)
            {
                this.inMemoryTranslationCache.Clear();
            }
        }

        public bool TryGet(string mailId, MailView view, bool inPlaintext,
            [NotNullWhen(true)] out StringBuilder? translatedHtml)
        {
            lock (this.inMemoryTranslationCache)
            {
                if (this.inMemoryTranslationCache.TryGetValue(mailId,
                    out (StringBuilder, DateTime, bool, bool) value) &&
                    !value.Item4)
                {
                    // The stored text is reused only if it was made from the same kind of part now
                    // chosen for display. For example, an entry stored with plain=true misses when
                    // the best part is HTML.
                    var info = BaseCommonOperations.
                        GetBestDisplayInformationWithoutStyles(
                        view, inPlaintext, true);

                    if (value.Item3 == info.IsPlain)
                    {
                        // A hit refreshes the access time, so the entry counts as recently used
                        // when Set evicts.
                        this.inMemoryTranslationCache[mailId] = (
                            value.Item1, DateTime.Now, value.Item3, false);
                        translatedHtml = value.Item1;
                        return true;
                    }
                }
            }

            translatedHtml = null;
            return false;
        }

        public void Set(string mailId, StringBuilder translatedInnerHtml, bool plain)
        {
            lock (this.inMemoryTranslationCache)
            {
                var now = DateTime.Now;

                string? oldestKey = null;
                DateTime oldestDateTime = DateTime.MaxValue;

                List<string>? deleteList = null;

                // One pass finds both the least recently accessed key and every entry untouched
                // for more than 8 hours.
                foreach ((string key, (_, DateTime attemptTime, _, _)) in
                    this.inMemoryTranslationCache)
                {
                    if (attemptTime < oldestDateTime)
                    {
                        oldestDateTime = attemptTime;
                        oldestKey = key;
                    }

                    if ((now - attemptTime).TotalHours > 8)
                    {
                        deleteList ??= [];
                        deleteList.Add(key);
                    }
                }

                if (deleteList != null)
                {
                    foreach (var key in deleteList)
                    {
                        this.inMemoryTranslationCache.Remove(key);
                    }
                }

                // With 10 fresh entries, the oldest is dropped, leaving 9, and the new entry
                // brings the count back to 10. If stale entries were removed above, the count may
                // already be under 10 and nothing more is evicted.
                if (this.inMemoryTranslationCache.Count >= 10 && oldestKey != null)
                {
                    this.inMemoryTranslationCache.Remove(oldestKey);
                }

                // Storing clears showOriginal, so a new translation is visible again.
                this.inMemoryTranslationCache[mailId] = (
                    translatedInnerHtml, now, plain, false);
            }
        }
    }
}
