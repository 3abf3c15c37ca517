/*
 * Wraps one stored category record as an ICategory. Every property reads straight from dataObject,
 * and each setter writes only when the value actually changes, then reports the changed field
 * names to the repository if one is attached. The boolean options live in the low 16 bits of a
 * single flags value and the parent item types in the bits above 16, so they all go through the
 * private Flags property. Equality and hashing use only ID, so two instances over the same stored
 * record are treated as the same category.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Category;
using RenriVel.Storage.Category.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;

namespace RenriVel.Categories
{
    public class Category : ICategory
    {
        /// <summary>
        /// Represents empty category.
        /// </summary>
        public static readonly Category Null = new Category("Unspecified", Color.Empty, -1, Keys.None, CategoryObjectFlags.Localize);

        /// <summary>
        /// Rename changes both the name and the Localize flag, so both field names are reported in
        /// one ModifyItem call.
        /// </summary>
        private static string[] RENAME_PROPERITES = new[]
                                                        {
                                                            "name",
                                                            "flags"
                                                        };

        /// <summary>
        /// Null for instances made by the public constructors; then every change stays in
        /// dataObject only.
        /// </summary>
        protected internal IRepository<ICategoryRepositoryItem> repository;

        /// <summary>
        /// Holds all state of the category; every property getter and setter works on this object.
        /// </summary>
        protected internal ICategoryRepositoryItem dataObject;

        /// <summary>
        /// Localization key built from Name on first use of DisplayName and reused afterwards.
        /// </summary>
        private string localizationKeyCache;

        internal Category(IRepository<ICategoryRepositoryItem> repository, ICategoryRepositoryItem dataObject)
        {
            this.repository = repository;
            this.dataObject = dataObject;
        }

        /// <summary>
        /// A name starting with a backslash marks a system category, and one starting with a
        /// backslash or "$" is localizable. Color is picked from a preset chosen by the name,
        /// priority is 0, there is no shortcut, and the category is marked as never used.
        /// </summary>
        public Category(string name, ItemType parentType)
            : this(name, ColorPreset.GetPseudoRandomDefault(name).BaseColor, 0, Keys.None, (name.StartsWith("\\")), (name.StartsWith("\\") || name.StartsWith("$")), true, parentType)
        {
        }

        public Category(string name, Color color, int priority, Keys shortcut, bool isSystemCategory, bool isLocalizable, bool isUsedFirstTime, ItemType parentTypes)
            : this(name, color, priority, shortcut, CreateFlags(isSystemCategory, isLocalizable, isUsedFirstTime, parentTypes))
        {
        }

        /// <summary>
        /// Only the 24 RGB bits of the color are stored; the alpha byte is dropped here and
        /// restored as opaque by the Color getter.
        /// </summary>
        protected Category(string name, Color color, int priority, Keys shortcut, CategoryObjectFlags flags)
            : this(null, new CategoryRepositoryItem(flags, name, color.ToArgb() & 0xffffff, priority, (int)shortcut))
        {
        }

        public int ID
        {
            get
            {
                return (int)dataObject.Oid;
            }
        }

        public string Name
        {
            get
            {
                return dataObject.Name;
            }
        }

        internal void Rename(string newName)
        {
            if (Name != newName)
            {
                // Clearing Localize makes DisplayName show the new name as typed instead of a
                // translated resource.
                dataObject.Flags &= ~CategoryObjectFlags.Localize;
                dataObject.Name = newName;

                // Reads the field once so the null check and the call use the same repository
                // reference.
                var repositoryCopy = repository;
                repositoryCopy?.ModifyItem(dataObject, RENAME_PROPERITES);
            }
        }

        public static string GetLocalizedName(string name)
        {
            // The resource key replaces space, '/', '\' and '$' with '_', so "$Follow up" becomes
            // "_Follow_up". When no resource exists, the name is returned with leading NUL
            // characters trimmed.
            string resource = Resources.Storage.Application.Categories_localization.GetLocalizedName(name.Replace(' ', '_').Replace('/', '_').Replace('\\', '_').Replace('$', '_'));

            if (resource == null)
            {
                resource = name?.TrimStart('\0');
            }

            return resource;
        }

        public string DisplayName
        {
            get
            {
                if (IsLocalizable)
                {
                    if (localizationKeyCache == null)
                    {
                        localizationKeyCache = Name.Replace(' ', '_').Replace('/', '_').Replace('\\', '_').Replace('$', '_');
                    }

                    string resource = Resources.Storage.Application.Categories_localization.GetLocalizedName(localizationKeyCache);

                    if (resource == null)
                    {
                        resource = Name?.TrimStart('\0');
                    }

                    return resource;
                }

                return Name?.TrimStart('\0');
            }
        }

        public Color Color
        {
            get
            {
                // Forces alpha to 0xFF, so a stored 0x00FF00 reads back as opaque green
                // 0xFF00FF00.
                return Color.FromArgb(dataObject.Color | unchecked((int)0xff000000));
            }

            set
            {
                if (Color != value)
                {
                    dataObject.Color = value.ToArgb() & 0xffffff;
                    var repositoryCopy = repository;
                    repositoryCopy?.ModifyItem(dataObject, "color");
                }
            }
        }

        public int Priority
        {
            get
            {
                return dataObject.Priority;
            }

            set
            {
                if (Priority != value)
                {
                    dataObject.Priority = value;
                    var repositoryCopy = repository;
                    repositoryCopy?.ModifyItem(dataObject, "priority");
                }
            }
        }

        public Keys Shortcut
        {
            get
            {
                return (Keys)dataObject.Shortcut;
            }

            set
            {
                if (Shortcut != value)
                {
                    dataObject.Shortcut = (int)value;
                    var repositoryCopy = repository;
                    repositoryCopy?.ModifyItem(dataObject, "shortcut");
                }
            }
        }

        public bool IsSystemCategory
        {
            get
            {
                return (Flags & CategoryObjectFlags.System) > 0;
            }

            set
            {
                if (value)
                {
                    Flags |= CategoryObjectFlags.System;
                }
                else
                {
                    Flags &= ~CategoryObjectFlags.System;
                }
            }
        }

        public bool IsLocalizable
        {
            get
            {
                return (Flags & CategoryObjectFlags.Localize) > 0;
            }

            set
            {
                if (value)
                {
                    Flags |= CategoryObjectFlags.Localize;
                }
                else
                {
                    Flags &= ~CategoryObjectFlags.Localize;
                }
            }
        }

        public bool IsUsedFirstTime
        {
            get
            {
                return (Flags & CategoryObjectFlags.NeverUsed) != 0;
            }

            set
            {
                if (value)
                {
                    Flags |= CategoryObjectFlags.NeverUsed;
                }
                else
                {
                    Flags &= ~CategoryObjectFlags.NeverUsed;
                }
            }
        }

        public ItemType ParentTypes
        {
            get
            {
                // Shifts the parent types down from bit 16 and keeps only bits 1 to 6 (mask 0x7e).
                // For example, flags with bit 17 set give ParentTypes 0x02.
                return (ItemType)(((int)Flags >> 16) & 0x7e);
            }

            set
            {
                // Keeps the 16 boolean flag bits and replaces everything above them with the new
                // parent types shifted to bit 16.
                Flags = (CategoryObjectFlags)((((long)Flags & 0xffff) | ((long)value << 16)));
            }
        }

        private CategoryObjectFlags Flags
        {
            get
            {
                return dataObject.Flags;
            }

            set
            {
                // The change check means setting a boolean option that already has the requested
                // value causes no repository write.
                if (value != Flags)
                {
                    dataObject.Flags = value;
                    var repositoryCopy = repository;
                    repositoryCopy?.ModifyItem(dataObject, "flags");
                }
            }
        }

        /// <summary>
        /// Uses the same layout as the Flags property: the booleans go in the low bits and the
        /// parent types are shifted left by 16.
        /// </summary>
        private static CategoryObjectFlags CreateFlags(bool isSystemCategory, bool isLocalizable, bool isUsedFirstTime, ItemType parentTypes)
        {
            var flags = (CategoryObjectFlags)0;

            if (isSystemCategory)
            {
                flags |= CategoryObjectFlags.System;
            }

            if (isLocalizable)
            {
                flags |= CategoryObjectFlags.Localize;
            }

            if (isUsedFirstTime)
            {
                flags |= CategoryObjectFlags.NeverUsed;
            }

            flags |= (CategoryObjectFlags)((long)parentTypes << 16);
            return flags;
        }

        public override bool Equals(object obj)
        {
            return obj is Category && ((Category)obj).ID == ID;
        }

        public override int GetHashCode()
        {
            return ID;
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
