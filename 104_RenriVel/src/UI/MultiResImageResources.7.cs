/*
 * Exposes shared multi-size icons as static read-only properties, each backed by a field that
 * starts out null. On the first read, a getter creates an ImageList, registers seven resource
 * accessors (one per size from 16 to 128 pixels) and keeps the list in its field. Later reads skip
 * that work and hand back the same object. Each accessor is a lambda, so the resource property it
 * names is evaluated only when the ImageList invokes it, not when it is added. No getter reads
 * another, so the properties can be used in any order.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.UI
{
    public static partial class MultiResImageResources
    {
        /// <summary>
        /// Getter-only, so callers cannot swap the cached list. Every caller receives the same
        /// instance, so a change made to it through one caller is seen by all the others.
        /// </summary>
        public static ImageList Pin
        {
            // Worked trace: the first read finds pin null, builds a list with seven entries and
            // returns it. A second read finds pin set and returns that same object without
            // touching the resources again.
            get
            {
                // This null test is the only thing that prevents a rebuild. As long as nothing
                // assigns null back to pin, the block below runs once and its result is reused
                // from then on.
                if (pin == null)
                {
                    // The new list is stored in the field before any image is added, so the field
                    // already refers to this object while the AddImage calls below run.
                    pin = new ImageList();
                    // Each call pairs a delegate with a size value. The number at the end of the
                    // resource name must match that size, here 16 with Size16x16, or an image
                    // would be filed under the wrong size.
                    pin.AddImage(() => Resources_MultiResImages.Pin_16, ImageListSize.Size16x16);
                    pin.AddImage(() => Resources_MultiResImages.Pin_20, ImageListSize.Size20x20);
                    pin.AddImage(() => Resources_MultiResImages.Pin_24, ImageListSize.Size24x24);
                    pin.AddImage(() => Resources_MultiResImages.Pin_32, ImageListSize.Size32x32);
                    pin.AddImage(() => Resources_MultiResImages.Pin_48, ImageListSize.Size48x48);
                    pin.AddImage(() => Resources_MultiResImages.Pin_64, ImageListSize.Size64x64);
                    // The seven sizes run 16, 20, 24, 32, 48, 64 and 128, in ascending order, and
                    // every property in this class registers exactly this set.
                    pin.AddImage(() => Resources_MultiResImages.Pin_128, ImageListSize.Size128x128);
                }
                // Returns the field rather than a local, so every read, first or later, yields the
                // one cached instance.
                return pin;
            }
        }
        /// <summary>
        /// Built the same way as Pin but from its own field and its own resources, so the two lists
        /// are independent objects and changing one icon set leaves the other untouched.
        /// </summary>
        public static ImageList Unpin
        {
            get
            {
                // Only the first read takes this branch. After that, unpin holds the list built
                // below.
                if (unpin == null)
                {
                    unpin = new ImageList();
                    // The lambda captures no local state and only reads a static resource
                    // property, so it stays valid for as long as the list keeps it.
                    unpin.AddImage(() => Resources_MultiResImages.Unpin_16, ImageListSize.Size16x16);
                    unpin.AddImage(() => Resources_MultiResImages.Unpin_20, ImageListSize.Size20x20);
                    unpin.AddImage(() => Resources_MultiResImages.Unpin_24, ImageListSize.Size24x24);
                    unpin.AddImage(() => Resources_MultiResImages.Unpin_32, ImageListSize.Size32x32);
                    unpin.AddImage(() => Resources_MultiResImages.Unpin_48, ImageListSize.Size48x48);
                    unpin.AddImage(() => Resources_MultiResImages.Unpin_64, ImageListSize.Size64x64);
                    unpin.AddImage(() => Resources_MultiResImages.Unpin_128, ImageListSize.Size128x128);
                }
                // The same unpin instance is returned on every call after the first.
                return unpin;
            }
        }
        /// <summary>
        /// The property name drops the underscore found in its resources, Form_touch_*. Only the
        /// resource names inside the lambdas decide which images are loaded, so renaming the
        /// property changes nothing about them.
        /// </summary>
        public static ImageList FormTouch
        {
            get
            {
                // Same lazy pattern: formTouch stays null until the first read, so no image list
                // exists for this icon until something asks for it.
                if (formTouch == null)
                {
                    formTouch = new ImageList();
                    // Each resource is reached through a lambda rather than read here, so creating
                    // the list does not itself evaluate any of the seven FormTouch resources.
                    formTouch.AddImage(() => Resources_MultiResImages.Form_touch_16, ImageListSize.Size16x16);
                    formTouch.AddImage(() => Resources_MultiResImages.Form_touch_20, ImageListSize.Size20x20);
                    formTouch.AddImage(() => Resources_MultiResImages.Form_touch_24, ImageListSize.Size24x24);
                    formTouch.AddImage(() => Resources_MultiResImages.Form_touch_32, ImageListSize.Size32x32);
                    formTouch.AddImage(() => Resources_MultiResImages.Form_touch_48, ImageListSize.Size48x48);
                    formTouch.AddImage(() => Resources_MultiResImages.Form_touch_64, ImageListSize.Size64x64);
                    formTouch.AddImage(() => Resources_MultiResImages.Form_touch_128, ImageListSize.Size128x128);
                }
                // Returns the cached formTouch list, which is the same object on every read after
                // the first.
                return formTouch;
            }
        }
        /// <summary>
        /// Up-arrow icon in its normal form. The gray form further down is a separate property with
        /// its own field and resources.
        /// </summary>
        public static ImageList DoubleArrowUp
        {
            get
            {
                // Null means this list has not been built yet. Once it is set, this check fails
                // and construction is skipped.
                if (doubleArrowUp == null)
                {
                    doubleArrowUp = new ImageList();
                    // The order of these calls follows the ascending size order used throughout
                    // the class, which keeps each resource suffix next to its matching size value.
                    doubleArrowUp.AddImage(() => Resources_MultiResImages.Doublearrow_up_16, ImageListSize.Size16x16);
                    doubleArrowUp.AddImage(() => Resources_MultiResImages.Doublearrow_up_20, ImageListSize.Size20x20);
                    doubleArrowUp.AddImage(() => Resources_MultiResImages.Doublearrow_up_24, ImageListSize.Size24x24);
                    doubleArrowUp.AddImage(() => Resources_MultiResImages.Doublearrow_up_32, ImageListSize.Size32x32);
                    doubleArrowUp.AddImage(() => Resources_MultiResImages.Doublearrow_up_48, ImageListSize.Size48x48);
                    doubleArrowUp.AddImage(() => Resources_MultiResImages.Doublearrow_up_64, ImageListSize.Size64x64);
                    doubleArrowUp.AddImage(() => Resources_MultiResImages.Doublearrow_up_128, ImageListSize.Size128x128);
                }
                return doubleArrowUp;
            }
        }
        /// <summary>
        /// Down-arrow counterpart of DoubleArrowUp, built from Doublearrow_down_* resources into
        /// its own cached list.
        /// </summary>
        public static ImageList DoubleArrowDown
        {
            get
            {
                // The check and the build concern only doubleArrowDown, so reading this property
                // never builds the up-arrow lists or any other list.
                if (doubleArrowDown == null)
                {
                    doubleArrowDown = new ImageList();
                    doubleArrowDown.AddImage(() => Resources_MultiResImages.Doublearrow_down_16, ImageListSize.Size16x16);
                    doubleArrowDown.AddImage(() => Resources_MultiResImages.Doublearrow_down_20, ImageListSize.Size20x20);
                    doubleArrowDown.AddImage(() => Resources_MultiResImages.Doublearrow_down_24, ImageListSize.Size24x24);
                    doubleArrowDown.AddImage(() => Resources_MultiResImages.Doublearrow_down_32, ImageListSize.Size32x32);
                    doubleArrowDown.AddImage(() => Resources_MultiResImages.Doublearrow_down_48, ImageListSize.Size48x48);
                    doubleArrowDown.AddImage(() => Resources_MultiResImages.Doublearrow_down_64, ImageListSize.Size64x64);
                    doubleArrowDown.AddImage(() => Resources_MultiResImages.Doublearrow_down_128, ImageListSize.Size128x128);
                }
                // Every read after the first returns the doubleArrowDown instance created in the
                // block above.
                return doubleArrowDown;
            }
        }
        /// <summary>
        /// Gray variant of the up arrow. Callers choose between this list and DoubleArrowUp; the
        /// two share no entries or state.
        /// </summary>
        public static ImageList DoubleArrowUpGray
        {
            get
            {
                if (doubleArrowUpGray == null)
                {
                    // A fresh list is created just for the gray up arrow and then cached in
                    // doubleArrowUpGray.
                    doubleArrowUpGray = new ImageList();
                    doubleArrowUpGray.AddImage(() => Resources_MultiResImages.Doublearrow_up_gray_16, ImageListSize.Size16x16);
                    doubleArrowUpGray.AddImage(() => Resources_MultiResImages.Doublearrow_up_gray_20, ImageListSize.Size20x20);
                    doubleArrowUpGray.AddImage(() => Resources_MultiResImages.Doublearrow_up_gray_24, ImageListSize.Size24x24);
                    doubleArrowUpGray.AddImage(() => Resources_MultiResImages.Doublearrow_up_gray_32, ImageListSize.Size32x32);
                    doubleArrowUpGray.AddImage(() => Resources_MultiResImages.Doublearrow_up_gray_48, ImageListSize.Size48x48);
                    doubleArrowUpGray.AddImage(() => Resources_MultiResImages.Doublearrow_up_gray_64, ImageListSize.Size64x64);
                    // The 128-pixel gray image is registered last, completing the same seven-size
                    // set as the colored up arrow.
                    doubleArrowUpGray.AddImage(() => Resources_MultiResImages.Doublearrow_up_gray_128, ImageListSize.Size128x128);
                }
                return doubleArrowUpGray;
            }
        }
        /// <summary>
        /// Gray variant of the down arrow, paired with DoubleArrowDown in the same way that
        /// DoubleArrowUpGray pairs with DoubleArrowUp.
        /// </summary>
        public static ImageList DoubleArrowDownGray
        {
            get
            {
                // On the first read the field is null and the list is built. Every later read goes
                // straight to the return.
                if (doubleArrowDownGray == null)
                {
                    doubleArrowDownGray = new ImageList();
                    doubleArrowDownGray.AddImage(() => Resources_MultiResImages.Doublearrow_down_gray_16, ImageListSize.Size16x16);
                    doubleArrowDownGray.AddImage(() => Resources_MultiResImages.Doublearrow_down_gray_20, ImageListSize.Size20x20);
                    doubleArrowDownGray.AddImage(() => Resources_MultiResImages.Doublearrow_down_gray_24, ImageListSize.Size24x24);
                    doubleArrowDownGray.AddImage(() => Resources_MultiResImages.Doublearrow_down_gray_32, ImageListSize.Size32x32);
                    doubleArrowDownGray.AddImage(() => Resources_MultiResImages.Doublearrow_down_gray_48, ImageListSize.Size48x48);
                    doubleArrowDownGray.AddImage(() => Resources_MultiResImages.Doublearrow_down_gray_64, ImageListSize.Size64x64);
                    doubleArrowDownGray.AddImage(() => Resources_MultiResImages.Doublearrow_down_gray_128, ImageListSize.Size128x128);
                }
                // Returns the cached gray down-arrow list.
                return doubleArrowDownGray;
            }
        }
        /// <summary>
        /// Dots icon, lazily built from Dots_* resources at the seven standard sizes.
        /// </summary>
        public static ImageList Dots
        {
            get
            {
                // This guard keeps the list from being rebuilt, so the dots resources are
                // registered into a single ImageList no matter how often the property is read.
                if (dots == null)
                {
                    dots = new ImageList();
                    dots.AddImage(() => Resources_MultiResImages.Dots_16, ImageListSize.Size16x16);
                    dots.AddImage(() => Resources_MultiResImages.Dots_20, ImageListSize.Size20x20);
                    dots.AddImage(() => Resources_MultiResImages.Dots_24, ImageListSize.Size24x24);
                    dots.AddImage(() => Resources_MultiResImages.Dots_32, ImageListSize.Size32x32);
                    dots.AddImage(() => Resources_MultiResImages.Dots_48, ImageListSize.Size48x48);
                    dots.AddImage(() => Resources_MultiResImages.Dots_64, ImageListSize.Size64x64);
                    dots.AddImage(() => Resources_MultiResImages.Dots_128, ImageListSize.Size128x128);
                }
                return dots;
            }
        }
        /// <summary>
        /// Gray counterpart of Dots, kept in its own field so that reading one never builds the
        /// other.
        /// </summary>
        public static ImageList DotsGray
        {
            get
            {
                if (dotsGray == null)
                {
                    dotsGray = new ImageList();
                    // The gray resources follow the same suffix rule: Dots_gray_16 goes with
                    // Size16x16, and so on up to 128.
                    dotsGray.AddImage(() => Resources_MultiResImages.Dots_gray_16, ImageListSize.Size16x16);
                    dotsGray.AddImage(() => Resources_MultiResImages.Dots_gray_20, ImageListSize.Size20x20);
                    dotsGray.AddImage(() => Resources_MultiResImages.Dots_gray_24, ImageListSize.Size24x24);
                    dotsGray.AddImage(() => Resources_MultiResImages.Dots_gray_32, ImageListSize.Size32x32);
                    dotsGray.AddImage(() => Resources_MultiResImages.Dots_gray_48, ImageListSize.Size48x48);
                    dotsGray.AddImage(() => Resources_MultiResImages.Dots_gray_64, ImageListSize.Size64x64);
                    dotsGray.AddImage(() => Resources_MultiResImages.Dots_gray_128, ImageListSize.Size128x128);
                }
                // Every read after the first yields the same dotsGray object.
                return dotsGray;
            }
        }
        /// <summary>
        /// Holds the images from the Password_* resources, built exactly like the other properties.
        /// Nothing beyond those images is stored here.
        /// </summary>
        public static ImageList Password
        {
            get
            {
                // The list is created only on first use and then cached in password.
                if (password == null)
                {
                    password = new ImageList();
                    password.AddImage(() => Resources_MultiResImages.Password_16, ImageListSize.Size16x16);
                    password.AddImage(() => Resources_MultiResImages.Password_20, ImageListSize.Size20x20);
                    password.AddImage(() => Resources_MultiResImages.Password_24, ImageListSize.Size24x24);
                    password.AddImage(() => Resources_MultiResImages.Password_32, ImageListSize.Size32x32);
                    password.AddImage(() => Resources_MultiResImages.Password_48, ImageListSize.Size48x48);
                    password.AddImage(() => Resources_MultiResImages.Password_64, ImageListSize.Size64x64);
                    password.AddImage(() => Resources_MultiResImages.Password_128, ImageListSize.Size128x128);
                }
                // Returns the cached password icon list.
                return password;
            }
        }
        /// <summary>
        /// The resource names carry a prefix that the property name leaves out. Which images load
        /// depends only on the names inside the lambdas below.
        /// </summary>
        public static ImageList OxIconBlack
        {
            get
            {
                // Same single-build guard as the other properties, applied to oxIconBlack.
                if (oxIconBlack == null)
                {
                    oxIconBlack = new ImageList();
                    oxIconBlack.AddImage(() => Resources_MultiResImages.zaltavik_ox_icon_black_16, ImageListSize.Size16x16);
                    oxIconBlack.AddImage(() => Resources_MultiResImages.zaltavik_ox_icon_black_20, ImageListSize.Size20x20);
                    oxIconBlack.AddImage(() => Resources_MultiResImages.zaltavik_ox_icon_black_24, ImageListSize.Size24x24);
                    oxIconBlack.AddImage(() => Resources_MultiResImages.zaltavik_ox_icon_black_32, ImageListSize.Size32x32);
                    oxIconBlack.AddImage(() => Resources_MultiResImages.zaltavik_ox_icon_black_48, ImageListSize.Size48x48);
                    oxIconBlack.AddImage(() => Resources_MultiResImages.zaltavik_ox_icon_black_64, ImageListSize.Size64x64);
                    // Registers the largest size last, so this list ends up with the same seven
                    // sizes as every other list in the class.
                    oxIconBlack.AddImage(() => Resources_MultiResImages.zaltavik_ox_icon_black_128, ImageListSize.Size128x128);
                }
                return oxIconBlack;
            }
        }
        /// <summary>
        /// Plain folder icon. The variants that follow (draft, flagged, inbox, junk and outbox)
        /// each get their own list and field rather than sharing this one.
        /// </summary>
        public static ImageList Folder
        {
            get
            {
                // The folder field is set only inside this branch, so it moves from null to a
                // finished list on the first read.
                if (folder == null)
                {
                    folder = new ImageList();
                    folder.AddImage(() => Resources_MultiResImages.folder_16, ImageListSize.Size16x16);
                    folder.AddImage(() => Resources_MultiResImages.folder_20, ImageListSize.Size20x20);
                    folder.AddImage(() => Resources_MultiResImages.folder_24, ImageListSize.Size24x24);
                    folder.AddImage(() => Resources_MultiResImages.folder_32, ImageListSize.Size32x32);
                    folder.AddImage(() => Resources_MultiResImages.folder_48, ImageListSize.Size48x48);
                    folder.AddImage(() => Resources_MultiResImages.folder_64, ImageListSize.Size64x64);
                    folder.AddImage(() => Resources_MultiResImages.folder_128, ImageListSize.Size128x128);
                }
                // Returns the cached folder list. Its variants are reached only through their own
                // properties.
                return folder;
            }
        }
        /// <summary>
        /// Draft-folder variant, lazily built from folder_draft_* resources at the seven standard
        /// sizes.
        /// </summary>
        public static ImageList FolderDraft
        {
            get
            {
                // Building this list does not trigger construction of the plain Folder list or any
                // other variant.
                if (folderDraft == null)
                {
                    folderDraft = new ImageList();
                    folderDraft.AddImage(() => Resources_MultiResImages.folder_draft_16, ImageListSize.Size16x16);
                    folderDraft.AddImage(() => Resources_MultiResImages.folder_draft_20, ImageListSize.Size20x20);
                    folderDraft.AddImage(() => Resources_MultiResImages.folder_draft_24, ImageListSize.Size24x24);
                    folderDraft.AddImage(() => Resources_MultiResImages.folder_draft_32, ImageListSize.Size32x32);
                    folderDraft.AddImage(() => Resources_MultiResImages.folder_draft_48, ImageListSize.Size48x48);
                    folderDraft.AddImage(() => Resources_MultiResImages.folder_draft_64, ImageListSize.Size64x64);
                    folderDraft.AddImage(() => Resources_MultiResImages.folder_draft_128, ImageListSize.Size128x128);
                }
                return folderDraft;
            }
        }
        /// <summary>
        /// Flagged-folder variant, with its own cached field and resources.
        /// </summary>
        public static ImageList FolderFlagged
        {
            get
            {
                // First read builds the list; any later read returns it unchanged.
                if (folderFlagged == null)
                {
                    folderFlagged = new ImageList();
                    folderFlagged.AddImage(() => Resources_MultiResImages.folder_flagged_16, ImageListSize.Size16x16);
                    folderFlagged.AddImage(() => Resources_MultiResImages.folder_flagged_20, ImageListSize.Size20x20);
                    folderFlagged.AddImage(() => Resources_MultiResImages.folder_flagged_24, ImageListSize.Size24x24);
                    folderFlagged.AddImage(() => Resources_MultiResImages.folder_flagged_32, ImageListSize.Size32x32);
                    folderFlagged.AddImage(() => Resources_MultiResImages.folder_flagged_48, ImageListSize.Size48x48);
                    folderFlagged.AddImage(() => Resources_MultiResImages.folder_flagged_64, ImageListSize.Size64x64);
                    folderFlagged.AddImage(() => Resources_MultiResImages.folder_flagged_128, ImageListSize.Size128x128);
                }
                return folderFlagged;
            }
        }
        /// <summary>
        /// Inbox-folder variant, built the same way from folder_inbox_* resources.
        /// </summary>
        public static ImageList FolderInbox
        {
            get
            {
                // The guard applies to folderInbox alone, so each folder list is created
                // independently.
                if (folderInbox == null)
                {
                    folderInbox = new ImageList();
                    folderInbox.AddImage(() => Resources_MultiResImages.folder_inbox_16, ImageListSize.Size16x16);
                    folderInbox.AddImage(() => Resources_MultiResImages.folder_inbox_20, ImageListSize.Size20x20);
                    folderInbox.AddImage(() => Resources_MultiResImages.folder_inbox_24, ImageListSize.Size24x24);
                    folderInbox.AddImage(() => Resources_MultiResImages.folder_inbox_32, ImageListSize.Size32x32);
                    folderInbox.AddImage(() => Resources_MultiResImages.folder_inbox_48, ImageListSize.Size48x48);
                    folderInbox.AddImage(() => Resources_MultiResImages.folder_inbox_64, ImageListSize.Size64x64);
                    folderInbox.AddImage(() => Resources_MultiResImages.folder_inbox_128, ImageListSize.Size128x128);
                }
                return folderInbox;
            }
        }
        /// <summary>
        /// Junk-folder variant, with its own field and its own seven resources.
        /// </summary>
        public static ImageList FolderJunk
        {
            get
            {
                // The list is created once, when the field is still null, and reused afterwards.
                if (folderJunk == null)
                {
                    folderJunk = new ImageList();
                    folderJunk.AddImage(() => Resources_MultiResImages.folder_junk_16, ImageListSize.Size16x16);
                    folderJunk.AddImage(() => Resources_MultiResImages.folder_junk_20, ImageListSize.Size20x20);
                    folderJunk.AddImage(() => Resources_MultiResImages.folder_junk_24, ImageListSize.Size24x24);
                    folderJunk.AddImage(() => Resources_MultiResImages.folder_junk_32, ImageListSize.Size32x32);
                    folderJunk.AddImage(() => Resources_MultiResImages.folder_junk_48, ImageListSize.Size48x48);
                    folderJunk.AddImage(() => Resources_MultiResImages.folder_junk_64, ImageListSize.Size64x64);
                    folderJunk.AddImage(() => Resources_MultiResImages.folder_junk_128, ImageListSize.Size128x128);
                }
                return folderJunk;
            }
        }
        /// <summary>
        /// Outbox-folder variant and the last property here, built by the same pattern as all the
        /// others.
        /// </summary>
        public static ImageList FolderOutbox
        {
            get
            {
                // Only the first read takes this branch. After that, folderOutbox holds the
                // finished list.
                if (folderOutbox == null)
                {
                    folderOutbox = new ImageList();
                    folderOutbox.AddImage(() => Resources_MultiResImages.folder_outbox_16, ImageListSize.Size16x16);
                    folderOutbox.AddImage(() => Resources_MultiResImages.folder_outbox_20, ImageListSize.Size20x20);
                    folderOutbox.AddImage(() => Resources_MultiResImages.folder_outbox_24, ImageListSize.Size24x24);
                    folderOutbox.AddImage(() => Resources_MultiResImages.folder_outbox_32, ImageListSize.Size32x32);
                    folderOutbox.AddImage(() => Resources_MultiResImages.folder_outbox_48, ImageListSize.Size48x48);
                    folderOutbox.AddImage(() => Resources_MultiResImages.folder_outbox_64, ImageListSize.Size64x64);
                    folderOutbox.AddImage(() => Resources_MultiResImages.folder_outbox_128, ImageListSize.Size128x128);
                }
                // Returns the cached outbox list, the same object on every read after the first.
                return folderOutbox;
            }
        }
    }
}
