/*
 * Exposes named icons, each as an ImageList built on first use that holds the same picture in
 * seven square sizes: 16, 20, 24, 32, 48, 64 and 128 pixels. All eighteen static getters here
 * follow the same path. If the getter's static backing field is null, it creates an empty list,
 * stores it in the field, then registers one resource delegate per size; otherwise it returns the
 * stored list. The only shared state is these backing fields of the partial class, so every caller
 * gets the same list instance for a given icon. No call order is needed, because the first get of
 * any property does its own build.
 */
using RenriVel.Common.UI.ImageList;
namespace RenriVel
{
    public static partial class MultiResImageResources
    {
        /// <summary>
        /// Returns the stored list for this icon. On a first call, _snoozeAll is null, so a new
        /// list is created, assigned and given seven entries. A second call finds the field
        /// non-null, skips the block and returns that same object, so any change a caller makes to
        /// it is seen by all later callers.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList SnoozeAll
        {
            get
            {
                // Only this null test triggers the build. Nothing in this file sets the field back
                // to null, so once the field holds a list the block below is skipped on every
                // later get.
                if (_snoozeAll == null)
                {
                    // The field is assigned before any image is added. If an AddImage call throws,
                    // the field keeps a list with only the sizes registered before the failure,
                    // and later gets return that list instead of rebuilding it.
                    _snoozeAll = new RenriVel.Common.UI.ImageList.ImageList();
                    // A lambda is passed, not the image itself, so the resource property is not
                    // read here; it is read only when the list invokes the delegate. The 128 size
                    // is registered first, ahead of the ascending 16 to 64 run, and every property
                    // in this file keeps that same order.
                    _snoozeAll.AddImage(() => Resources_MultiResImages.SnoozeAll_128, ImageListSize.Size128x128);
                    _snoozeAll.AddImage(() => Resources_MultiResImages.SnoozeAll_16, ImageListSize.Size16x16);
                    _snoozeAll.AddImage(() => Resources_MultiResImages.SnoozeAll_20, ImageListSize.Size20x20);
                    _snoozeAll.AddImage(() => Resources_MultiResImages.SnoozeAll_24, ImageListSize.Size24x24);
                    _snoozeAll.AddImage(() => Resources_MultiResImages.SnoozeAll_32, ImageListSize.Size32x32);
                    _snoozeAll.AddImage(() => Resources_MultiResImages.SnoozeAll_48, ImageListSize.Size48x48);
                    _snoozeAll.AddImage(() => Resources_MultiResImages.SnoozeAll_64, ImageListSize.Size64x64);
                }
                return _snoozeAll;
            }
        }

        /// <summary>
        /// Same pattern as SnoozeAll, backed by _dismissAll. Each AddImage pairs a resource whose
        /// name ends in a pixel count with the matching square ImageListSize, for example
        /// DismissAll_20 with Size20x20. Keep the suffix and the enum value in step when adding or
        /// renaming a size.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList DismissAll
        {
            get
            {
                if (_dismissAll == null)
                {
                    _dismissAll = new RenriVel.Common.UI.ImageList.ImageList();
                    _dismissAll.AddImage(() => Resources_MultiResImages.DismissAll_128, ImageListSize.Size128x128);
                    _dismissAll.AddImage(() => Resources_MultiResImages.DismissAll_16, ImageListSize.Size16x16);
                    _dismissAll.AddImage(() => Resources_MultiResImages.DismissAll_20, ImageListSize.Size20x20);
                    _dismissAll.AddImage(() => Resources_MultiResImages.DismissAll_24, ImageListSize.Size24x24);
                    _dismissAll.AddImage(() => Resources_MultiResImages.DismissAll_32, ImageListSize.Size32x32);
                    _dismissAll.AddImage(() => Resources_MultiResImages.DismissAll_48, ImageListSize.Size48x48);
                    _dismissAll.AddImage(() => Resources_MultiResImages.DismissAll_64, ImageListSize.Size64x64);
                }
                // The same reference comes back whether the list was built just now or on an
                // earlier call.
                return _dismissAll;
            }
        }

        /// <summary>
        /// Built on first get into _selectAll with the sizes 16, 20, 24, 32, 48, 64 and 128; this
        /// getter registers no other size.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList SelectAll
        {
            get
            {
                if (_selectAll == null)
                {
                    _selectAll = new RenriVel.Common.UI.ImageList.ImageList();
                    _selectAll.AddImage(() => Resources_MultiResImages.SelectAll_128, ImageListSize.Size128x128);
                    _selectAll.AddImage(() => Resources_MultiResImages.SelectAll_16, ImageListSize.Size16x16);
                    _selectAll.AddImage(() => Resources_MultiResImages.SelectAll_20, ImageListSize.Size20x20);
                    _selectAll.AddImage(() => Resources_MultiResImages.SelectAll_24, ImageListSize.Size24x24);
                    _selectAll.AddImage(() => Resources_MultiResImages.SelectAll_32, ImageListSize.Size32x32);
                    _selectAll.AddImage(() => Resources_MultiResImages.SelectAll_48, ImageListSize.Size48x48);
                    _selectAll.AddImage(() => Resources_MultiResImages.SelectAll_64, ImageListSize.Size64x64);
                }
                return _selectAll;
            }
        }

        /// <summary>
        /// Backed by _unselectAll. Its entries mirror those of SelectAll one for one and differ
        /// only in resource names, so a size added to one of these two properties does not appear
        /// in the other unless it is added there too.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList UnselectAll
        {
            get
            {
                if (_unselectAll == null)
                {
                    _unselectAll = new RenriVel.Common.UI.ImageList.ImageList();
                    _unselectAll.AddImage(() => Resources_MultiResImages.UnselectAll_128, ImageListSize.Size128x128);
                    _unselectAll.AddImage(() => Resources_MultiResImages.UnselectAll_16, ImageListSize.Size16x16);
                    _unselectAll.AddImage(() => Resources_MultiResImages.UnselectAll_20, ImageListSize.Size20x20);
                    _unselectAll.AddImage(() => Resources_MultiResImages.UnselectAll_24, ImageListSize.Size24x24);
                    _unselectAll.AddImage(() => Resources_MultiResImages.UnselectAll_32, ImageListSize.Size32x32);
                    _unselectAll.AddImage(() => Resources_MultiResImages.UnselectAll_48, ImageListSize.Size48x48);
                    _unselectAll.AddImage(() => Resources_MultiResImages.UnselectAll_64, ImageListSize.Size64x64);
                }
                return _unselectAll;
            }
        }

        /// <summary>
        /// Returns the list held in _tagOutline, creating it on the first get. The seven AddImage
        /// calls run in sequence inside the null branch, so on a normal first get the list has all
        /// seven entries before the getter returns.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList TagOutline
        {
            get
            {
                if (_tagOutline == null)
                {
                    _tagOutline = new RenriVel.Common.UI.ImageList.ImageList();
                    _tagOutline.AddImage(() => Resources_MultiResImages.TagOutline_128, ImageListSize.Size128x128);
                    _tagOutline.AddImage(() => Resources_MultiResImages.TagOutline_16, ImageListSize.Size16x16);
                    _tagOutline.AddImage(() => Resources_MultiResImages.TagOutline_20, ImageListSize.Size20x20);
                    _tagOutline.AddImage(() => Resources_MultiResImages.TagOutline_24, ImageListSize.Size24x24);
                    _tagOutline.AddImage(() => Resources_MultiResImages.TagOutline_32, ImageListSize.Size32x32);
                    _tagOutline.AddImage(() => Resources_MultiResImages.TagOutline_48, ImageListSize.Size48x48);
                    _tagOutline.AddImage(() => Resources_MultiResImages.TagOutline_64, ImageListSize.Size64x64);
                }
                return _tagOutline;
            }
        }

        /// <summary>
        /// Backed by _accountPolicies. Building the list only captures seven delegates, so the cost
        /// of the first get does not depend on the size of any image; no resource is read until a
        /// delegate runs.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList AccountPolicies
        {
            get
            {
                if (_accountPolicies == null)
                {
                    _accountPolicies = new RenriVel.Common.UI.ImageList.ImageList();
                    _accountPolicies.AddImage(() => Resources_MultiResImages.AccountPolicies_128, ImageListSize.Size128x128);
                    _accountPolicies.AddImage(() => Resources_MultiResImages.AccountPolicies_16, ImageListSize.Size16x16);
                    _accountPolicies.AddImage(() => Resources_MultiResImages.AccountPolicies_20, ImageListSize.Size20x20);
                    _accountPolicies.AddImage(() => Resources_MultiResImages.AccountPolicies_24, ImageListSize.Size24x24);
                    _accountPolicies.AddImage(() => Resources_MultiResImages.AccountPolicies_32, ImageListSize.Size32x32);
                    _accountPolicies.AddImage(() => Resources_MultiResImages.AccountPolicies_48, ImageListSize.Size48x48);
                    _accountPolicies.AddImage(() => Resources_MultiResImages.AccountPolicies_64, ImageListSize.Size64x64);
                }
                return _accountPolicies;
            }
        }

        /// <summary>
        /// On a first get, _backup is null, so the getter creates the list and adds Backup_128,
        /// then Backup_16 through Backup_64, seven calls in all, and returns it. A second get finds
        /// _backup set and returns the same reference without touching Resources_MultiResImages.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Backup
        {
            get
            {
                if (_backup == null)
                {
                    _backup = new RenriVel.Common.UI.ImageList.ImageList();
                    _backup.AddImage(() => Resources_MultiResImages.Backup_128, ImageListSize.Size128x128);
                    _backup.AddImage(() => Resources_MultiResImages.Backup_16, ImageListSize.Size16x16);
                    _backup.AddImage(() => Resources_MultiResImages.Backup_20, ImageListSize.Size20x20);
                    _backup.AddImage(() => Resources_MultiResImages.Backup_24, ImageListSize.Size24x24);
                    _backup.AddImage(() => Resources_MultiResImages.Backup_32, ImageListSize.Size32x32);
                    _backup.AddImage(() => Resources_MultiResImages.Backup_48, ImageListSize.Size48x48);
                    _backup.AddImage(() => Resources_MultiResImages.Backup_64, ImageListSize.Size64x64);
                }
                return _backup;
            }
        }

        /// <summary>
        /// Fills _confirmation on first use. The field is static, so one list serves every caller
        /// in the program, and changing the returned list affects every later caller of this
        /// property.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Confirmation
        {
            get
            {
                if (_confirmation == null)
                {
                    _confirmation = new RenriVel.Common.UI.ImageList.ImageList();
                    _confirmation.AddImage(() => Resources_MultiResImages.Confirmation_128, ImageListSize.Size128x128);
                    _confirmation.AddImage(() => Resources_MultiResImages.Confirmation_16, ImageListSize.Size16x16);
                    _confirmation.AddImage(() => Resources_MultiResImages.Confirmation_20, ImageListSize.Size20x20);
                    _confirmation.AddImage(() => Resources_MultiResImages.Confirmation_24, ImageListSize.Size24x24);
                    _confirmation.AddImage(() => Resources_MultiResImages.Confirmation_32, ImageListSize.Size32x32);
                    _confirmation.AddImage(() => Resources_MultiResImages.Confirmation_48, ImageListSize.Size48x48);
                    _confirmation.AddImage(() => Resources_MultiResImages.Confirmation_64, ImageListSize.Size64x64);
                }
                return _confirmation;
            }
        }

        /// <summary>
        /// The getter returns the field itself, not a copy, so callers can compare results by
        /// reference: two gets of General yield the same object.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList General
        {
            get
            {
                if (_general == null)
                {
                    _general = new RenriVel.Common.UI.ImageList.ImageList();
                    _general.AddImage(() => Resources_MultiResImages.General_128, ImageListSize.Size128x128);
                    _general.AddImage(() => Resources_MultiResImages.General_16, ImageListSize.Size16x16);
                    _general.AddImage(() => Resources_MultiResImages.General_20, ImageListSize.Size20x20);
                    _general.AddImage(() => Resources_MultiResImages.General_24, ImageListSize.Size24x24);
                    _general.AddImage(() => Resources_MultiResImages.General_32, ImageListSize.Size32x32);
                    _general.AddImage(() => Resources_MultiResImages.General_48, ImageListSize.Size48x48);
                    _general.AddImage(() => Resources_MultiResImages.General_64, ImageListSize.Size64x64);
                }
                return _general;
            }
        }

        /// <summary>
        /// Backed by _layout. To add an eighth size, append another AddImage call inside the null
        /// branch. A call placed outside the branch but before the return would run on every get
        /// and add a further entry each time.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Layout
        {
            get
            {
                if (_layout == null)
                {
                    _layout = new RenriVel.Common.UI.ImageList.ImageList();
                    _layout.AddImage(() => Resources_MultiResImages.Layout_128, ImageListSize.Size128x128);
                    _layout.AddImage(() => Resources_MultiResImages.Layout_16, ImageListSize.Size16x16);
                    _layout.AddImage(() => Resources_MultiResImages.Layout_20, ImageListSize.Size20x20);
                    _layout.AddImage(() => Resources_MultiResImages.Layout_24, ImageListSize.Size24x24);
                    _layout.AddImage(() => Resources_MultiResImages.Layout_32, ImageListSize.Size32x32);
                    _layout.AddImage(() => Resources_MultiResImages.Layout_48, ImageListSize.Size48x48);
                    _layout.AddImage(() => Resources_MultiResImages.Layout_64, ImageListSize.Size64x64);
                }
                return _layout;
            }
        }

        /// <summary>
        /// Same pattern, backed by _logging. The lambdas capture no local state; each one only
        /// reads a static resource property, so the delegates can be invoked at any later time.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Logging
        {
            get
            {
                if (_logging == null)
                {
                    _logging = new RenriVel.Common.UI.ImageList.ImageList();
                    _logging.AddImage(() => Resources_MultiResImages.Logging_128, ImageListSize.Size128x128);
                    _logging.AddImage(() => Resources_MultiResImages.Logging_16, ImageListSize.Size16x16);
                    _logging.AddImage(() => Resources_MultiResImages.Logging_20, ImageListSize.Size20x20);
                    _logging.AddImage(() => Resources_MultiResImages.Logging_24, ImageListSize.Size24x24);
                    _logging.AddImage(() => Resources_MultiResImages.Logging_32, ImageListSize.Size32x32);
                    _logging.AddImage(() => Resources_MultiResImages.Logging_48, ImageListSize.Size48x48);
                    _logging.AddImage(() => Resources_MultiResImages.Logging_64, ImageListSize.Size64x64);
                }
                // Every get after the first reaches this line directly from the null test without
                // entering the branch.
                return _logging;
            }
        }

        /// <summary>
        /// Backed by _storage, filled with Storage_128 first and then the 16 to 64 sizes in
        /// ascending order.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Storage
        {
            get
            {
                if (_storage == null)
                {
                    _storage = new RenriVel.Common.UI.ImageList.ImageList();
                    _storage.AddImage(() => Resources_MultiResImages.Storage_128, ImageListSize.Size128x128);
                    _storage.AddImage(() => Resources_MultiResImages.Storage_16, ImageListSize.Size16x16);
                    _storage.AddImage(() => Resources_MultiResImages.Storage_20, ImageListSize.Size20x20);
                    _storage.AddImage(() => Resources_MultiResImages.Storage_24, ImageListSize.Size24x24);
                    _storage.AddImage(() => Resources_MultiResImages.Storage_32, ImageListSize.Size32x32);
                    _storage.AddImage(() => Resources_MultiResImages.Storage_48, ImageListSize.Size48x48);
                    _storage.AddImage(() => Resources_MultiResImages.Storage_64, ImageListSize.Size64x64);
                }
                return _storage;
            }
        }

        /// <summary>
        /// Backed by _themes. The check tests the field, not the list's contents, so a list that
        /// exists but holds fewer than seven images is returned unchanged.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Themes
        {
            get
            {
                if (_themes == null)
                {
                    _themes = new RenriVel.Common.UI.ImageList.ImageList();
                    _themes.AddImage(() => Resources_MultiResImages.Themes_128, ImageListSize.Size128x128);
                    _themes.AddImage(() => Resources_MultiResImages.Themes_16, ImageListSize.Size16x16);
                    _themes.AddImage(() => Resources_MultiResImages.Themes_20, ImageListSize.Size20x20);
                    _themes.AddImage(() => Resources_MultiResImages.Themes_24, ImageListSize.Size24x24);
                    _themes.AddImage(() => Resources_MultiResImages.Themes_32, ImageListSize.Size32x32);
                    _themes.AddImage(() => Resources_MultiResImages.Themes_48, ImageListSize.Size48x48);
                    _themes.AddImage(() => Resources_MultiResImages.Themes_64, ImageListSize.Size64x64);
                }
                return _themes;
            }
        }

        /// <summary>
        /// Backed by _toolbar. Each call passes a different ImageListSize, so no two entries
        /// registered here share a size.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Toolbar
        {
            get
            {
                if (_toolbar == null)
                {
                    _toolbar = new RenriVel.Common.UI.ImageList.ImageList();
                    _toolbar.AddImage(() => Resources_MultiResImages.Toolbar_128, ImageListSize.Size128x128);
                    _toolbar.AddImage(() => Resources_MultiResImages.Toolbar_16, ImageListSize.Size16x16);
                    _toolbar.AddImage(() => Resources_MultiResImages.Toolbar_20, ImageListSize.Size20x20);
                    _toolbar.AddImage(() => Resources_MultiResImages.Toolbar_24, ImageListSize.Size24x24);
                    _toolbar.AddImage(() => Resources_MultiResImages.Toolbar_32, ImageListSize.Size32x32);
                    _toolbar.AddImage(() => Resources_MultiResImages.Toolbar_48, ImageListSize.Size48x48);
                    _toolbar.AddImage(() => Resources_MultiResImages.Toolbar_64, ImageListSize.Size64x64);
                }
                return _toolbar;
            }
        }

        /// <summary>
        /// Backed by _privacyPolicy; registers PrivacyPolicy_128 first and then the six smaller
        /// sizes from 16 to 64.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList PrivacyPolicy
        {
            get
            {
                if (_privacyPolicy == null)
                {
                    _privacyPolicy = new RenriVel.Common.UI.ImageList.ImageList();
                    _privacyPolicy.AddImage(() => Resources_MultiResImages.PrivacyPolicy_128, ImageListSize.Size128x128);
                    _privacyPolicy.AddImage(() => Resources_MultiResImages.PrivacyPolicy_16, ImageListSize.Size16x16);
                    _privacyPolicy.AddImage(() => Resources_MultiResImages.PrivacyPolicy_20, ImageListSize.Size20x20);
                    _privacyPolicy.AddImage(() => Resources_MultiResImages.PrivacyPolicy_24, ImageListSize.Size24x24);
                    _privacyPolicy.AddImage(() => Resources_MultiResImages.PrivacyPolicy_32, ImageListSize.Size32x32);
                    _privacyPolicy.AddImage(() => Resources_MultiResImages.PrivacyPolicy_48, ImageListSize.Size48x48);
                    _privacyPolicy.AddImage(() => Resources_MultiResImages.PrivacyPolicy_64, ImageListSize.Size64x64);
                }
                return _privacyPolicy;
            }
        }

        /// <summary>
        /// Backed by _watchOutline. The resource delegates are registered only while the field is
        /// still null, and a later get returns the list built by the first one.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList WatchOutline
        {
            get
            {
                if (_watchOutline == null)
                {
                    _watchOutline = new RenriVel.Common.UI.ImageList.ImageList();
                    _watchOutline.AddImage(() => Resources_MultiResImages.WatchOutline_128, ImageListSize.Size128x128);
                    _watchOutline.AddImage(() => Resources_MultiResImages.WatchOutline_16, ImageListSize.Size16x16);
                    _watchOutline.AddImage(() => Resources_MultiResImages.WatchOutline_20, ImageListSize.Size20x20);
                    _watchOutline.AddImage(() => Resources_MultiResImages.WatchOutline_24, ImageListSize.Size24x24);
                    _watchOutline.AddImage(() => Resources_MultiResImages.WatchOutline_32, ImageListSize.Size32x32);
                    _watchOutline.AddImage(() => Resources_MultiResImages.WatchOutline_48, ImageListSize.Size48x48);
                    _watchOutline.AddImage(() => Resources_MultiResImages.WatchOutline_64, ImageListSize.Size64x64);
                }
                return _watchOutline;
            }
        }

        /// <summary>
        /// Backed by _appearance, with the same seven-size registration as the other getters.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Appearance
        {
            get
            {
                if (_appearance == null)
                {
                    _appearance = new RenriVel.Common.UI.ImageList.ImageList();
                    _appearance.AddImage(() => Resources_MultiResImages.Appearance_128, ImageListSize.Size128x128);
                    _appearance.AddImage(() => Resources_MultiResImages.Appearance_16, ImageListSize.Size16x16);
                    _appearance.AddImage(() => Resources_MultiResImages.Appearance_20, ImageListSize.Size20x20);
                    _appearance.AddImage(() => Resources_MultiResImages.Appearance_24, ImageListSize.Size24x24);
                    _appearance.AddImage(() => Resources_MultiResImages.Appearance_32, ImageListSize.Size32x32);
                    _appearance.AddImage(() => Resources_MultiResImages.Appearance_48, ImageListSize.Size48x48);
                    _appearance.AddImage(() => Resources_MultiResImages.Appearance_64, ImageListSize.Size64x64);
                }
                return _appearance;
            }
        }

        /// <summary>
        /// Backed by _smarterMail. This is the last getter in this file and follows the same null
        /// check, build and return steps as the others.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList SmarterMail
        {
            get
            {
                if (_smarterMail == null)
                {
                    _smarterMail = new RenriVel.Common.UI.ImageList.ImageList();
                    _smarterMail.AddImage(() => Resources_MultiResImages.SmarterMail_128, ImageListSize.Size128x128);
                    _smarterMail.AddImage(() => Resources_MultiResImages.SmarterMail_16, ImageListSize.Size16x16);
                    _smarterMail.AddImage(() => Resources_MultiResImages.SmarterMail_20, ImageListSize.Size20x20);
                    _smarterMail.AddImage(() => Resources_MultiResImages.SmarterMail_24, ImageListSize.Size24x24);
                    _smarterMail.AddImage(() => Resources_MultiResImages.SmarterMail_32, ImageListSize.Size32x32);
                    _smarterMail.AddImage(() => Resources_MultiResImages.SmarterMail_48, ImageListSize.Size48x48);
                    _smarterMail.AddImage(() => Resources_MultiResImages.SmarterMail_64, ImageListSize.Size64x64);
                }
                // Returns the list stored in the backing field, shared by all callers of this
                // property.
                return _smarterMail;
            }
        }

    }
}
