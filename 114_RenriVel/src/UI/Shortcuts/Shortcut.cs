/*
 * Holds a shortcut whose sequence is stored as an integer and turned into text by a function
 * passed to the constructor. That text is cached until Data changes. Shortcuts sort by the order
 * their group maps to, then by name. The event-args type carries the set of shortcuts that
 * changed.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.UI.Shortcuts
{
    public class Shortcut : IComparable<Shortcut>
    {
        private readonly Func<int, string> getSequenceString;
        private int data;
        /// <summary>
        /// Starts true so the first read of SequenceString computes the text. The Data setter sets
        /// it again, so the cache is rebuilt on the next read.
        /// </summary>
        private bool isDirty = true;
        private string cachedSequenceString = string.Empty;
        private readonly Func<string, int> getOrderFromGroup;

        public int DefaultData { get; }

        public int Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
                isDirty = true;
            }
        }

        public string Group { get; }

        public string Key { get; }

        public string SequenceString
        {
            get
            {
                if (isDirty)
                {
                    isDirty = false;
                    // A Data of -1 gives an empty string without calling the formatter. Any other
                    // value of zero or less falls back to DefaultData, so Data 0 with DefaultData
                    // 42 formats 42.
                    if (Data == -1)
                    {
                        cachedSequenceString = string.Empty;
                    }
                    else
                    {
                        cachedSequenceString = getSequenceString(Data > 0 ? Data : DefaultData);
                    }
                }

                return cachedSequenceString;
            }
        }

        public string SettingsKey { get; }

        #region Localization subsystem

        public string Name { get; set; } = string.Empty;
        public string GroupName { get; set; } = string.Empty;
        public string GroupNameInvariant { get; set; } = string.Empty;

        #endregion

        public Shortcut(string group, Func<string, int> getOrderFromGroup, string key, string settingsKey, int defaultData, Func<int, string> getSequenceString)
        {
            Group = group;
            this.getOrderFromGroup = getOrderFromGroup;
            Key = key;
            SettingsKey = settingsKey;
            DefaultData = defaultData;
            this.getSequenceString = getSequenceString;
        }
        /// <summary>
        /// Recomputed on every access by passing Group to the supplied function; nothing is cached.
        /// </summary>
        public int Order => getOrderFromGroup(Group);

        public override string ToString() => $"{Name} : [{SequenceString}]";

        /// <summary>
        /// A null other sorts before this one. Otherwise the lower Order comes first: orders 2 and
        /// 5 give -3. Equal orders fall back to a culture-sensitive comparison of Name.
        /// </summary>
        public int CompareTo(Shortcut other)
        {
            if (other == null) return 1;

            if (Order == other.Order)
            {
                return string.Compare(Name, other.Name);
            }
            return Order - other.Order;
        }

    }

    public class ShortcutsChangedEventArgs : EventArgs
    {
        private IEnumerable<Shortcut> shortcutsChanged;

        public IEnumerable<Shortcut> ShortcutsChanged => shortcutsChanged;

        public ShortcutsChangedEventArgs(IEnumerable<Shortcut> shortcutsChanged)
        {
            this.shortcutsChanged = shortcutsChanged;
        }
    }
}
