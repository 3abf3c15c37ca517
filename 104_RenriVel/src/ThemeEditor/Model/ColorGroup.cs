/*
 * Builds a tree of colour groups where each group knows its parent and derives a slash-joined path
 * from the types of its ancestors. Setting a parent, done by the constructor for each passed
 * subgroup, drops the cached path so it is rebuilt on next read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.ThemeEditor.Model
{
    public class ColorGroup
    {
        public static readonly ColorGroup Global = new ColorGroup("global");

        private ICollection<ColorGroup> subgroups;
        private string fullPath;
        private ColorGroup parentGroup;

        public ICollection<ColorGroup> SubGroups
        {
            get
            {
                // Created on first read, so SubGroups is not null even for a group built without
                // subgroups.
                return subgroups ?? (subgroups = new List<ColorGroup>());
            }
        }

        public bool HasSubGroups
        {
            get
            {
                return SubGroups != null && SubGroups.Any();
            }
        }

        public string FullPath
        {
            get
            {
                // The path is computed once and cached: "text" under "global" gives "global/text",
                // while a parent whose path is empty adds nothing and leaves "text".
                return fullPath ?? (fullPath = ParentGroup != null && !ParentGroup.FullPath.IsNullOrEmpty() ? ParentGroup.FullPath + "/" + Type : Type);
            }
        }

        public string Type { get; }

        public ColorGroup ParentGroup
        {
            get
            {
                return parentGroup;
            }
            internal set
            {
                parentGroup = value;
                // Dropping the cache makes the next FullPath read use the new parent.
                fullPath = null;
            }
        }

        public ColorGroup(string type)
            : this(type, null)
        {
        }

        /// <summary>
        /// The one-argument constructor passes null here, leaving the field unset until SubGroups
        /// creates an empty list.
        /// </summary>
        public ColorGroup(string type, params ColorGroup[] subgroups)
        {
            Type = type;
            this.subgroups = subgroups;

            if (subgroups != null)
            {
                foreach (var sub in subgroups)
                {
                    sub.ParentGroup = this;
                }
            }
        }
    }
}
