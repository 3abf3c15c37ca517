/*
 * Applies a stored order and visibility to the items of a custom tool strip, and saves them back
 * under a settings key. Items are first narrowed by group: when AllowedGroups is non-empty only
 * those groups count, otherwise every group not in IgnoredGroups. On first use the loader records
 * the current layout as the default, which GettingDefaultConfig handlers may change. Load reads
 * the stored text, or that default, as "show name" and "hide name" lines after an optional "style
 * iconsonly" line, then rearranges the items and raises Loaded. Save writes the same format from
 * the current positions or from given lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using ToolStripItem = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItem;

namespace RenriVel.UI
{
    public class ToolStripItemsLoader : Component
    {
        /// <summary>
        /// Carries the default layout to GettingDefaultConfig handlers. initDefaults then copies
        /// whatever the two lists hold and serializes it as the new default.
        /// </summary>
        public class DefaultConfigEventArgs : EventArgs
        {
            private IEnumerable<ToolStripItem> allItems;
            private IList<ToolStripItem> defaultItemsToShow;
            private IList<ToolStripItem> defaultItemsToHide;

            public IEnumerable<ToolStripItem> AllItems
            {
                get { return allItems; }
            }

            public IList<ToolStripItem> DefaultItemsToShow
            {
                get { return defaultItemsToShow; }
            }

            public IList<ToolStripItem> DefaultItemsToHide
            {
                get { return defaultItemsToHide; }
            }

            public DefaultConfigEventArgs(IEnumerable<ToolStripItem> allItems,
                IList<ToolStripItem> defaultItemsToShow, IList<ToolStripItem> defaultItemsToHide)
            {
                this.allItems = allItems;
                this.defaultItemsToShow = defaultItemsToShow;
                this.defaultItemsToHide = defaultItemsToHide;
            }
        }

        private ControlToolStrip toolStrip;
        /// <summary>
        /// Key under which the layout text is read and written; Load does nothing while it is null.
        /// </summary>
        private string settingsKey;
        /// <summary>
        /// Null until initDefaults runs. After that it holds the serialized default layout, which
        /// is used when nothing is stored.
        /// </summary>
        private string defaultConfig;
        private string ignoredGroups;
        private string allowedGroups;

        /// <summary>
        /// Default layout recorded by initDefaults: the items shown in the strip, and all others.
        /// initDefaults replaces these lists rather than clearing them.
        /// </summary>
        private List<ToolStripItem> defaultToShow = new List<ToolStripItem>();
        private List<ToolStripItem> defaultToHide = new List<ToolStripItem>();

        /// <summary>
        /// Parsed forms of IgnoredGroups and AllowedGroups, kept in step by the setters. They are
        /// empty arrays rather than null, so Contains runs without checks.
        /// </summary>
        private string[] ignoredGroupsArray = new string[0];
        private string[] allowedGroupsArray = new string[0];

        /// <summary>
        /// Position given to items read as "hide". It is also the only non-shown position the
        /// one-list serializer writes as "hide", so items in any other position are left out of a
        /// saved layout.
        /// </summary>
        private ToolStripItemPosition hiddenItemPosition = ToolStripItemPosition.ShowNowhere;

        public event EventHandler<DefaultConfigEventArgs> GettingDefaultConfig;
        public event EventHandler Loaded;

        [DefaultValue(null)]
        public ControlToolStrip ToolStrip
        {
            get { return toolStrip; }
            set { toolStrip = value; }
        }

        /// <summary>
        /// The strip's items after group filtering, as a deferred query. It is enumerated anew on
        /// each use, so it reflects the positions and group settings of that moment.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<ToolStripItem> Items
        {
            get
            {
                if (toolStrip == null)
                    return new ToolStripItem[0];

                return filterItems(toolStrip.Items);
            }
        }

        [DefaultValue(null)]
        public string SettingsKey
        {
            get { return settingsKey; }
            set { settingsKey = value; }
        }

        [DefaultValue(null)]
        public string IgnoredGroups
        {
            get { return ignoredGroups; }
            // Splits on ';' and drops empty entries, so "a;;b;" gives a and b, and null gives no
            // groups.
            set
            {
                ignoredGroups = value;

                if (ignoredGroups != null)
                {
                    ignoredGroupsArray = ignoredGroups.Split(new[] { ';' },
                        StringSplitOptions.RemoveEmptyEntries);
                }
                else
                {
                    ignoredGroupsArray = new string[0];
                }
            }
        }

        [DefaultValue(null)]
        public string AllowedGroups
        {
            get { return allowedGroups; }
            // Any non-empty text here makes filtering use the allow list and disregard
            // IgnoredGroups. The test is on the text, not the array, so ";" allows no group at
            // all.
            set
            {
                allowedGroups = value;

                if (allowedGroups != null)
                {
                    allowedGroupsArray = allowedGroups.Split(new[] { ';' },
                        StringSplitOptions.RemoveEmptyEntries);
                }
                else
                {
                    allowedGroupsArray = new string[0];
                }
            }
        }

        [DefaultValue(ToolStripItemPosition.ShowNowhere)]
        public ToolStripItemPosition HiddenItemPosition
        {
            get { return hiddenItemPosition; }
            set { hiddenItemPosition = value; }
        }

        /// <summary>
        /// Null until a layout says otherwise. Load resets it and sets it from a leading style
        /// line, and both serializers write "style iconsonly" only when it is true.
        /// </summary>
        [DefaultValue(null)]
        public bool? ShowIconsOnly { get; set; }

        public ToolStripItemsLoader()
        {
        }

        /// <summary>
        /// Adding the loader to the container lets the container dispose it together with its other
        /// components.
        /// </summary>
        public ToolStripItemsLoader(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>
        /// Records the default layout without changing the strip; once the default is recorded,
        /// further calls do nothing.
        /// </summary>
        public void Init()
        {
            initDefaults();
        }

        public void Load()
        {
            // Without a strip or a key there is nothing to read, and the defaults are not recorded
            // either.
            if (toolStrip == null || settingsKey == null)
                return;

            // Must run before the strip is rearranged below, because the defaults are taken from
            // the items' current positions.
            initDefaults();

            string config = defaultConfig ?? string.Empty;
            // In design mode the default layout is always shown instead of the stored one.
            string stripConfig = UIUtils.DesignMode ? config :
                Program.Settings.GetDynamicKeyStringValue(settingsKey, config);

            // Items found by name after the same group filter as Items; with duplicate names, the
            // last item wins.
            Dictionary<string, ToolStripItem> items = new Dictionary<string, ToolStripItem>();

            foreach (ToolStripItem item in toolStrip.Items)
            {
                if (!string.IsNullOrEmpty(allowedGroups))
                {
                    if (allowedGroupsArray.Contains(item.GroupKey))
                        items[item.Name] = item;
                }
                else
                {
                    if (!ignoredGroupsArray.Contains(item.GroupKey))
                        items[item.Name] = item;
                }
            }

            toolStrip.SuspendLayout();

            // Cleared so that a stored layout without a style line turns icons-only off instead of
            // keeping an earlier value.
            ShowIconsOnly = null;

            int position = 0;
            // The lines were written with AppendLine, so splitting on Environment.NewLine matches
            // them. The final empty entry matches no item and is skipped.
            string[] configEntries = stripConfig.Split(
                new[] { Environment.NewLine }, StringSplitOptions.None);
            for (int i = 0; i < configEntries.Length; i++)
            {
                string configEntry = configEntries[i];

                // Check style key in the first row
                if (i == 0 && configEntry.StartsWith("style "))
                {
                    // Only the first line may carry a style, and any value other than "iconsonly"
                    // gives false, not null.
                    string styleConfig = configEntry.Substring(6);
                    ShowIconsOnly = styleConfig == "iconsonly";
                    continue;
                }

                // A line without a show or hide prefix is taken whole as the name. Since isVisible
                // is then false, the item gets hiddenItemPosition.
                string itemName = configEntry;

                bool isVisible = configEntry.StartsWith("show ");
                if (isVisible || configEntry.StartsWith("hide "))
                    itemName = configEntry.Substring(5);

                // Names outside the filtered set, such as removed items or items of excluded
                // groups, are skipped without using up a position.
                if (!items.TryGetValue(itemName, out ToolStripItem item))
                    continue;

                item.Position = isVisible ? ToolStripItemPosition.ShowInToolStrip : hiddenItemPosition;
                // Each matched item is moved to the next index in stored order: lines "show B" and
                // "hide A" move B to 0, then A to 1.
                toolStrip.Items.MoveItem(item, position);
                position++;
            }

            // Refresh TabIndexes for all toolstrip items
            for (int i = 0; i < toolStrip.Items.Count; i++)
                toolStrip.Items[i].TabIndex = i;

            // Null, meaning there was no style line, counts as not icons-only.
            ToolStrip.ForcedIconsOnly = ShowIconsOnly ?? false;
            ToolStrip.RefreshGroups();

            toolStrip.ResumeLayout();

            // Raised after the strip is rearranged and its layout resumed; it is not raised when
            // Load returns early.
            Loaded?.Invoke(this, EventArgs.Empty);
        }

        public void Save()
        {
            if (toolStrip == null)
                return;

            // Stores the current layout of the filtered items, in strip order.
            Program.Settings.SetDynamicKeyStringValue(settingsKey, serializeItems(Items));
        }

        public void Save(IEnumerable<ToolStripItem> toShow, IEnumerable<ToolStripItem> toHide)
        {
            if (toolStrip == null)
                return;

            // Both lists are group-filtered, then written as all show lines followed by all hide
            // lines, whatever the items' positions.
            Program.Settings.SetDynamicKeyStringValue(settingsKey, serializeItems(filterItems(toShow), filterItems(toHide)));
        }

        /// <summary>
        /// Hands out the lists the loader holds, not copies.
        /// </summary>
        public void GetDefaults(out IEnumerable<ToolStripItem> toShow, out IEnumerable<ToolStripItem> toHide)
        {
            initDefaults();

            toShow = defaultToShow;
            toHide = defaultToHide;
        }

        private void initDefaults()
        {
            // The default is recorded once. Any non-null config, even an empty one, marks it as
            // done.
            if (defaultConfig != null)
                return;

            // Init properties by value
            _ = Items;

            // Taken from the items as they stand now. If ShowIconsOnly is true at this point, the
            // default also starts with the style line.
            defaultConfig = serializeItems(Items);
            defaultToShow = new List<ToolStripItem>(Items.Where(
                item => item.Position == ToolStripItemPosition.ShowInToolStrip));
            defaultToHide = new List<ToolStripItem>(Items.Where(
                item => item.Position != ToolStripItemPosition.ShowInToolStrip));

            if (GettingDefaultConfig != null)
            {
                // The event properties have no setters, so handlers can only edit these lists in
                // place; their contents are copied afterwards.
                DefaultConfigEventArgs e = new DefaultConfigEventArgs(Items,
                    defaultToShow, defaultToHide);
                GettingDefaultConfig(this, e);

                defaultToShow = new List<ToolStripItem>(e.DefaultItemsToShow);
                defaultToHide = new List<ToolStripItem>(e.DefaultItemsToHide);

                // Create defaultConfig using returned values
                defaultConfig = serializeItems(e.DefaultItemsToShow, e.DefaultItemsToHide);
            }
        }

        /// <summary>
        /// Writes one line per item, in the given order. Items whose position is neither shown nor
        /// hiddenItemPosition are omitted, so Load leaves such an item's position unchanged.
        /// </summary>
        private string serializeItems(IEnumerable<ToolStripItem> items)
        {
            StringBuilder builder = new StringBuilder();

            if (ShowIconsOnly == true)
                builder.AppendLine("style iconsonly");

            foreach (ToolStripItem item in items)
            {
                if (item.Position == ToolStripItemPosition.ShowInToolStrip)
                    builder.AppendLine("show " + item.Name);
                else if (item.Position == hiddenItemPosition)
                    builder.AppendLine("hide " + item.Name);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Unlike the one-list form, this writes every item given, without checking positions.
        /// </summary>
        private string serializeItems(IEnumerable<ToolStripItem> itemsShow,
            IEnumerable<ToolStripItem> itemsHide)
        {
            StringBuilder builder = new StringBuilder();

            if (ShowIconsOnly == true)
                builder.AppendLine("style iconsonly");

            foreach (ToolStripItem item in itemsShow)
                builder.AppendLine("show " + item.Name);
            foreach (ToolStripItem item in itemsHide)
                builder.AppendLine("hide " + item.Name);

            return builder.ToString();
        }

        /// <summary>
        /// Uses the same rule as Load: a non-empty AllowedGroups selects by the allow list,
        /// otherwise IgnoredGroups excludes. The predicate reads the fields when the query is
        /// enumerated, not when it is built.
        /// </summary>
        private IEnumerable<ToolStripItem> filterItems(IEnumerable<ToolStripItem> items)
        {
            return items.Where(item =>
            {
                if (!string.IsNullOrEmpty(allowedGroups))
                    return allowedGroupsArray.Contains(item.GroupKey);
                else
                    return !ignoredGroupsArray.Contains(item.GroupKey);
            });
        }
    }
}
