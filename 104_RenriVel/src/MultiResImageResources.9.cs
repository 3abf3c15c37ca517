/*
 * Supplies named icon sets, each an ImageList that holds one picture at seven square sizes from 16
 * to 128 pixels, built on first request and then kept. Every public property is paired with one
 * private static field: its getter tests that field for null, creates the list, registers seven
 * resource accessors from Resources_MultiResImages with a matching ImageListSize, stores it and
 * returns it. The properties share no state, so they can be read in any order, and a set that is
 * never read is never built. After the first read, every caller gets the same list object.
 */
using RenriVel.Common.UI.ImageList;

namespace RenriVel {
    /// <summary>
    /// Being static, the class holds one cache per property for the whole program run. There is no
    /// instance to create and no reset method.
    /// </summary>
    public static class MultiResImageResources {
        /// <summary>
        /// Cache behind Folder. Static reference fields start as null, and that null is what tells
        /// the getter to build the list. No shown code sets it back to null.
        /// </summary>
        private static ImageList _folder;
        
        /// <summary>
        /// Cache behind FolderDraft. It works like _folder: null until the first read, then the
        /// stored list.
        /// </summary>
        private static ImageList _folderDraft;
        
        /// <summary>
        /// Cache behind FolderInbox. It is filled only by that property's getter.
        /// </summary>
        private static ImageList _folderInbox;
        
        /// <summary>
        /// Cache behind FolderJunk. It is filled only by that property's getter.
        /// </summary>
        private static ImageList _folderJunk;
        
        /// <summary>
        /// Cache behind FolderOutbox. It is filled only by that property's getter.
        /// </summary>
        private static ImageList _folderOutbox;
        
        /// <summary>
        /// Cache behind FolderUnread. It is filled only by that property's getter.
        /// </summary>
        private static ImageList _folderUnread;
        
        /// <summary>
        /// Cache behind AttachmentSmall. The field keeps the underscore of the resource names
        /// (Attachment_small_16 and so on), while the property drops it. Search for both spellings
        /// when renaming.
        /// </summary>
        private static ImageList _attachment_small;
        
        /// <summary>
        /// Cache behind EncryptSmall. Its resources use the same underscore form, Encrypt_small_N.
        /// </summary>
        private static ImageList _encrypt_small;
        
        /// <summary>
        /// Cache behind Location. It is kept apart from _location_small, and each set loads its own
        /// resources.
        /// </summary>
        private static ImageList _location;
        
        /// <summary>
        /// Cache behind LocationSmall. The Location_small_N resources are separate from Location_N,
        /// even at equal pixel sizes.
        /// </summary>
        private static ImageList _location_small;
        
        /// <summary>
        /// Cache behind Clock. It is filled only by that property's getter.
        /// </summary>
        private static ImageList _clock;
        
        /// <summary>
        /// Cache behind Reminder. It is filled only by that property's getter.
        /// </summary>
        private static ImageList _reminder;
        
        /// <summary>
        /// Cache behind RepeatOverriddenSmall. It is separate from _repeat_small, so the two sets
        /// are built and cached on their own.
        /// </summary>
        private static ImageList _repeatOverridden_small;
        
        /// <summary>
        /// Cache behind RepeatSmall. It is filled only by that property's getter.
        /// </summary>
        private static ImageList _repeat_small;
        
        /// <summary>
        /// Cache behind Flag2Cross. The digit in the name also appears in the resource names
        /// Flag2Cross_N.
        /// </summary>
        private static ImageList _flag2Cross;
        
        /// <summary>
        /// Cache behind Cards. It is filled only by that property's getter.
        /// </summary>
        private static ImageList _cards;
        
        /// <summary>
        /// Cache behind List2. Its resources are named List2_N.
        /// </summary>
        private static ImageList _list2;
        
        /// <summary>
        /// Cache behind ErrorRed. The field and resource names use the underscore form Error_red.
        /// </summary>
        private static ImageList _error_red;
        
        /// <summary>
        /// Returns the Folder icon set. The first read builds it and every later read returns that
        /// same object, so a change a caller makes to the returned list is seen by all other
        /// callers.
        /// </summary>
        public static ImageList Folder {
            get {
                // The null test is the only gate on building. Trace: on the first read _folder is
                // null, so the block runs, makes a list with seven entries and stores it. On the
                // second read _folder is set, the block is skipped and the stored list is
                // returned.
                if ((_folder == null)) {
                    // The new list is stored in the field before any image is added. The AddImage
                    // calls below therefore fill the very object that later reads return.
                    _folder = new ImageList();
                    // Each resource is wrapped in a lambda, so Resources_MultiResImages is not
                    // read at this call. When the picture is actually fetched is up to ImageList.
                    // The sizes are registered in the order 128, 16, 20, 24, 32, 48, 64, and each
                    // entry states its size through ImageListSize rather than its position.
                    _folder.AddImage(()=>Resources_MultiResImages.Folder_128, ImageListSize.Size128x128);
                    _folder.AddImage(()=>Resources_MultiResImages.Folder_16, ImageListSize.Size16x16);
                    _folder.AddImage(()=>Resources_MultiResImages.Folder_20, ImageListSize.Size20x20);
                    _folder.AddImage(()=>Resources_MultiResImages.Folder_24, ImageListSize.Size24x24);
                    _folder.AddImage(()=>Resources_MultiResImages.Folder_32, ImageListSize.Size32x32);
                    _folder.AddImage(()=>Resources_MultiResImages.Folder_48, ImageListSize.Size48x48);
                    // This is the seventh and last size. Adding another size means adding one more
                    // AddImage line and a matching resource, and to keep the sets alike that has
                    // to be repeated in every getter of the class.
                    _folder.AddImage(()=>Resources_MultiResImages.Folder_64, ImageListSize.Size64x64);
                }
                // This line is reached on both paths: right after building, and on every read
                // after that.
                return _folder;
            }
        }
        
        /// <summary>
        /// Returns the FolderDraft set. It follows the same lazy pattern as Folder, with its own
        /// cache, so reading it does not build Folder or any other set.
        /// </summary>
        public static ImageList FolderDraft {
            get {
                // Only the first read finds _folderDraft null. Later reads skip straight to the
                // return.
                if ((_folderDraft == null)) {
                    _folderDraft = new ImageList();
                    // The resource name and ImageListSize must agree on every line. Pairing
                    // FolderDraft_128 with another size would store the picture under the wrong
                    // size.
                    _folderDraft.AddImage(()=>Resources_MultiResImages.FolderDraft_128, ImageListSize.Size128x128);
                    _folderDraft.AddImage(()=>Resources_MultiResImages.FolderDraft_16, ImageListSize.Size16x16);
                    _folderDraft.AddImage(()=>Resources_MultiResImages.FolderDraft_20, ImageListSize.Size20x20);
                    _folderDraft.AddImage(()=>Resources_MultiResImages.FolderDraft_24, ImageListSize.Size24x24);
                    _folderDraft.AddImage(()=>Resources_MultiResImages.FolderDraft_32, ImageListSize.Size32x32);
                    _folderDraft.AddImage(()=>Resources_MultiResImages.FolderDraft_48, ImageListSize.Size48x48);
                    _folderDraft.AddImage(()=>Resources_MultiResImages.FolderDraft_64, ImageListSize.Size64x64);
                }
                return _folderDraft;
            }
        }
        
        /// <summary>
        /// Returns the FolderInbox set, built lazily on first read from the seven FolderInbox_N
        /// resources.
        /// </summary>
        public static ImageList FolderInbox {
            get {
                // The null test means the seven AddImage calls run once per program run for this
                // set.
                if ((_folderInbox == null)) {
                    _folderInbox = new ImageList();
                    _folderInbox.AddImage(()=>Resources_MultiResImages.FolderInbox_128, ImageListSize.Size128x128);
                    _folderInbox.AddImage(()=>Resources_MultiResImages.FolderInbox_16, ImageListSize.Size16x16);
                    _folderInbox.AddImage(()=>Resources_MultiResImages.FolderInbox_20, ImageListSize.Size20x20);
                    _folderInbox.AddImage(()=>Resources_MultiResImages.FolderInbox_24, ImageListSize.Size24x24);
                    _folderInbox.AddImage(()=>Resources_MultiResImages.FolderInbox_32, ImageListSize.Size32x32);
                    _folderInbox.AddImage(()=>Resources_MultiResImages.FolderInbox_48, ImageListSize.Size48x48);
                    _folderInbox.AddImage(()=>Resources_MultiResImages.FolderInbox_64, ImageListSize.Size64x64);
                }
                return _folderInbox;
            }
        }
        
        /// <summary>
        /// Returns the FolderJunk set. The pattern, sizes and caching match the other folder sets.
        /// </summary>
        public static ImageList FolderJunk {
            get {
                // When _folderJunk is already set, no resource accessor is registered again, so
                // repeated reads do not grow the list.
                if ((_folderJunk == null)) {
                    _folderJunk = new ImageList();
                    _folderJunk.AddImage(()=>Resources_MultiResImages.FolderJunk_128, ImageListSize.Size128x128);
                    _folderJunk.AddImage(()=>Resources_MultiResImages.FolderJunk_16, ImageListSize.Size16x16);
                    _folderJunk.AddImage(()=>Resources_MultiResImages.FolderJunk_20, ImageListSize.Size20x20);
                    _folderJunk.AddImage(()=>Resources_MultiResImages.FolderJunk_24, ImageListSize.Size24x24);
                    _folderJunk.AddImage(()=>Resources_MultiResImages.FolderJunk_32, ImageListSize.Size32x32);
                    _folderJunk.AddImage(()=>Resources_MultiResImages.FolderJunk_48, ImageListSize.Size48x48);
                    _folderJunk.AddImage(()=>Resources_MultiResImages.FolderJunk_64, ImageListSize.Size64x64);
                }
                return _folderJunk;
            }
        }
        
        /// <summary>
        /// Returns the FolderOutbox set, built on first read and shared afterward.
        /// </summary>
        public static ImageList FolderOutbox {
            get {
                // The field is tested and assigned only inside this getter.
                if ((_folderOutbox == null)) {
                    _folderOutbox = new ImageList();
                    _folderOutbox.AddImage(()=>Resources_MultiResImages.FolderOutbox_128, ImageListSize.Size128x128);
                    _folderOutbox.AddImage(()=>Resources_MultiResImages.FolderOutbox_16, ImageListSize.Size16x16);
                    _folderOutbox.AddImage(()=>Resources_MultiResImages.FolderOutbox_20, ImageListSize.Size20x20);
                    _folderOutbox.AddImage(()=>Resources_MultiResImages.FolderOutbox_24, ImageListSize.Size24x24);
                    _folderOutbox.AddImage(()=>Resources_MultiResImages.FolderOutbox_32, ImageListSize.Size32x32);
                    _folderOutbox.AddImage(()=>Resources_MultiResImages.FolderOutbox_48, ImageListSize.Size48x48);
                    _folderOutbox.AddImage(()=>Resources_MultiResImages.FolderOutbox_64, ImageListSize.Size64x64);
                }
                return _folderOutbox;
            }
        }
        
        /// <summary>
        /// Returns the FolderUnread set. It is the last of the six folder sets and follows the same
        /// lazy pattern.
        /// </summary>
        public static ImageList FolderUnread {
            get {
                // A null field means the set has not been built yet.
                if ((_folderUnread == null)) {
                    _folderUnread = new ImageList();
                    _folderUnread.AddImage(()=>Resources_MultiResImages.FolderUnread_128, ImageListSize.Size128x128);
                    _folderUnread.AddImage(()=>Resources_MultiResImages.FolderUnread_16, ImageListSize.Size16x16);
                    _folderUnread.AddImage(()=>Resources_MultiResImages.FolderUnread_20, ImageListSize.Size20x20);
                    _folderUnread.AddImage(()=>Resources_MultiResImages.FolderUnread_24, ImageListSize.Size24x24);
                    _folderUnread.AddImage(()=>Resources_MultiResImages.FolderUnread_32, ImageListSize.Size32x32);
                    _folderUnread.AddImage(()=>Resources_MultiResImages.FolderUnread_48, ImageListSize.Size48x48);
                    _folderUnread.AddImage(()=>Resources_MultiResImages.FolderUnread_64, ImageListSize.Size64x64);
                }
                return _folderUnread;
            }
        }
        
        /// <summary>
        /// Returns the AttachmentSmall set. Despite the Small in its name, it registers the same
        /// seven sizes as every other set, up to 128x128.
        /// </summary>
        public static ImageList AttachmentSmall {
            get {
                // The field tested here is _attachment_small. A rename must change it in this
                // test, in the assignment and in the return together.
                if ((_attachment_small == null)) {
                    _attachment_small = new ImageList();
                    _attachment_small.AddImage(()=>Resources_MultiResImages.Attachment_small_128, ImageListSize.Size128x128);
                    _attachment_small.AddImage(()=>Resources_MultiResImages.Attachment_small_16, ImageListSize.Size16x16);
                    _attachment_small.AddImage(()=>Resources_MultiResImages.Attachment_small_20, ImageListSize.Size20x20);
                    _attachment_small.AddImage(()=>Resources_MultiResImages.Attachment_small_24, ImageListSize.Size24x24);
                    _attachment_small.AddImage(()=>Resources_MultiResImages.Attachment_small_32, ImageListSize.Size32x32);
                    _attachment_small.AddImage(()=>Resources_MultiResImages.Attachment_small_48, ImageListSize.Size48x48);
                    _attachment_small.AddImage(()=>Resources_MultiResImages.Attachment_small_64, ImageListSize.Size64x64);
                }
                return _attachment_small;
            }
        }
        
        /// <summary>
        /// Returns the EncryptSmall set. It also covers all seven sizes, read from the
        /// Encrypt_small_N resources.
        /// </summary>
        public static ImageList EncryptSmall {
            get {
                // The set is built once, on the first read.
                if ((_encrypt_small == null)) {
                    _encrypt_small = new ImageList();
                    _encrypt_small.AddImage(()=>Resources_MultiResImages.Encrypt_small_128, ImageListSize.Size128x128);
                    _encrypt_small.AddImage(()=>Resources_MultiResImages.Encrypt_small_16, ImageListSize.Size16x16);
                    _encrypt_small.AddImage(()=>Resources_MultiResImages.Encrypt_small_20, ImageListSize.Size20x20);
                    _encrypt_small.AddImage(()=>Resources_MultiResImages.Encrypt_small_24, ImageListSize.Size24x24);
                    _encrypt_small.AddImage(()=>Resources_MultiResImages.Encrypt_small_32, ImageListSize.Size32x32);
                    _encrypt_small.AddImage(()=>Resources_MultiResImages.Encrypt_small_48, ImageListSize.Size48x48);
                    _encrypt_small.AddImage(()=>Resources_MultiResImages.Encrypt_small_64, ImageListSize.Size64x64);
                }
                return _encrypt_small;
            }
        }
        
        /// <summary>
        /// Returns the Location set. It is separate from LocationSmall, and reading one does not
        /// build the other.
        /// </summary>
        public static ImageList Location {
            get {
                // Only the first read enters this block.
                if ((_location == null)) {
                    _location = new ImageList();
                    _location.AddImage(()=>Resources_MultiResImages.Location_128, ImageListSize.Size128x128);
                    _location.AddImage(()=>Resources_MultiResImages.Location_16, ImageListSize.Size16x16);
                    _location.AddImage(()=>Resources_MultiResImages.Location_20, ImageListSize.Size20x20);
                    _location.AddImage(()=>Resources_MultiResImages.Location_24, ImageListSize.Size24x24);
                    _location.AddImage(()=>Resources_MultiResImages.Location_32, ImageListSize.Size32x32);
                    _location.AddImage(()=>Resources_MultiResImages.Location_48, ImageListSize.Size48x48);
                    _location.AddImage(()=>Resources_MultiResImages.Location_64, ImageListSize.Size64x64);
                }
                return _location;
            }
        }
        
        /// <summary>
        /// Returns the LocationSmall set, built lazily from the Location_small_N resources.
        /// </summary>
        public static ImageList LocationSmall {
            get {
                // The set is built once. Later reads return the cached _location_small.
                if ((_location_small == null)) {
                    _location_small = new ImageList();
                    _location_small.AddImage(()=>Resources_MultiResImages.Location_small_128, ImageListSize.Size128x128);
                    _location_small.AddImage(()=>Resources_MultiResImages.Location_small_16, ImageListSize.Size16x16);
                    _location_small.AddImage(()=>Resources_MultiResImages.Location_small_20, ImageListSize.Size20x20);
                    _location_small.AddImage(()=>Resources_MultiResImages.Location_small_24, ImageListSize.Size24x24);
                    _location_small.AddImage(()=>Resources_MultiResImages.Location_small_32, ImageListSize.Size32x32);
                    _location_small.AddImage(()=>Resources_MultiResImages.Location_small_48, ImageListSize.Size48x48);
                    _location_small.AddImage(()=>Resources_MultiResImages.Location_small_64, ImageListSize.Size64x64);
                }
                return _location_small;
            }
        }
        
        /// <summary>
        /// Returns the Clock set, built on first read from the seven Clock_N resources.
        /// </summary>
        public static ImageList Clock {
            get {
                // The null test keeps the build to a single run.
                if ((_clock == null)) {
                    _clock = new ImageList();
                    _clock.AddImage(()=>Resources_MultiResImages.Clock_128, ImageListSize.Size128x128);
                    _clock.AddImage(()=>Resources_MultiResImages.Clock_16, ImageListSize.Size16x16);
                    _clock.AddImage(()=>Resources_MultiResImages.Clock_20, ImageListSize.Size20x20);
                    _clock.AddImage(()=>Resources_MultiResImages.Clock_24, ImageListSize.Size24x24);
                    _clock.AddImage(()=>Resources_MultiResImages.Clock_32, ImageListSize.Size32x32);
                    _clock.AddImage(()=>Resources_MultiResImages.Clock_48, ImageListSize.Size48x48);
                    _clock.AddImage(()=>Resources_MultiResImages.Clock_64, ImageListSize.Size64x64);
                }
                return _clock;
            }
        }
        
        /// <summary>
        /// Returns the Reminder set, built on first read from the seven Reminder_N resources.
        /// </summary>
        public static ImageList Reminder {
            get {
                // Only the first read finds the field null.
                if ((_reminder == null)) {
                    _reminder = new ImageList();
                    _reminder.AddImage(()=>Resources_MultiResImages.Reminder_128, ImageListSize.Size128x128);
                    _reminder.AddImage(()=>Resources_MultiResImages.Reminder_16, ImageListSize.Size16x16);
                    _reminder.AddImage(()=>Resources_MultiResImages.Reminder_20, ImageListSize.Size20x20);
                    _reminder.AddImage(()=>Resources_MultiResImages.Reminder_24, ImageListSize.Size24x24);
                    _reminder.AddImage(()=>Resources_MultiResImages.Reminder_32, ImageListSize.Size32x32);
                    _reminder.AddImage(()=>Resources_MultiResImages.Reminder_48, ImageListSize.Size48x48);
                    _reminder.AddImage(()=>Resources_MultiResImages.Reminder_64, ImageListSize.Size64x64);
                }
                return _reminder;
            }
        }
        
        /// <summary>
        /// Returns the RepeatOverriddenSmall set. It is cached apart from RepeatSmall, and each
        /// draws on its own resources.
        /// </summary>
        public static ImageList RepeatOverriddenSmall {
            get {
                // The field tested here is _repeatOverridden_small, in mixed case with an
                // underscore. Keep the test, the assignment and the return in step.
                if ((_repeatOverridden_small == null)) {
                    _repeatOverridden_small = new ImageList();
                    _repeatOverridden_small.AddImage(()=>Resources_MultiResImages.RepeatOverridden_small_128, ImageListSize.Size128x128);
                    _repeatOverridden_small.AddImage(()=>Resources_MultiResImages.RepeatOverridden_small_16, ImageListSize.Size16x16);
                    _repeatOverridden_small.AddImage(()=>Resources_MultiResImages.RepeatOverridden_small_20, ImageListSize.Size20x20);
                    _repeatOverridden_small.AddImage(()=>Resources_MultiResImages.RepeatOverridden_small_24, ImageListSize.Size24x24);
                    _repeatOverridden_small.AddImage(()=>Resources_MultiResImages.RepeatOverridden_small_32, ImageListSize.Size32x32);
                    _repeatOverridden_small.AddImage(()=>Resources_MultiResImages.RepeatOverridden_small_48, ImageListSize.Size48x48);
                    _repeatOverridden_small.AddImage(()=>Resources_MultiResImages.RepeatOverridden_small_64, ImageListSize.Size64x64);
                }
                return _repeatOverridden_small;
            }
        }
        
        /// <summary>
        /// Returns the RepeatSmall set, built on first read from the Repeat_small_N resources.
        /// </summary>
        public static ImageList RepeatSmall {
            get {
                // Later reads skip the block and return the stored list.
                if ((_repeat_small == null)) {
                    _repeat_small = new ImageList();
                    _repeat_small.AddImage(()=>Resources_MultiResImages.Repeat_small_128, ImageListSize.Size128x128);
                    _repeat_small.AddImage(()=>Resources_MultiResImages.Repeat_small_16, ImageListSize.Size16x16);
                    _repeat_small.AddImage(()=>Resources_MultiResImages.Repeat_small_20, ImageListSize.Size20x20);
                    _repeat_small.AddImage(()=>Resources_MultiResImages.Repeat_small_24, ImageListSize.Size24x24);
                    _repeat_small.AddImage(()=>Resources_MultiResImages.Repeat_small_32, ImageListSize.Size32x32);
                    _repeat_small.AddImage(()=>Resources_MultiResImages.Repeat_small_48, ImageListSize.Size48x48);
                    _repeat_small.AddImage(()=>Resources_MultiResImages.Repeat_small_64, ImageListSize.Size64x64);
                }
                return _repeat_small;
            }
        }
        
        /// <summary>
        /// Returns the Flag2Cross set, built lazily with the usual seven sizes.
        /// </summary>
        public static ImageList Flag2Cross {
            get {
                // The block runs only while _flag2Cross is null.
                if ((_flag2Cross == null)) {
                    _flag2Cross = new ImageList();
                    _flag2Cross.AddImage(()=>Resources_MultiResImages.Flag2Cross_128, ImageListSize.Size128x128);
                    _flag2Cross.AddImage(()=>Resources_MultiResImages.Flag2Cross_16, ImageListSize.Size16x16);
                    _flag2Cross.AddImage(()=>Resources_MultiResImages.Flag2Cross_20, ImageListSize.Size20x20);
                    _flag2Cross.AddImage(()=>Resources_MultiResImages.Flag2Cross_24, ImageListSize.Size24x24);
                    _flag2Cross.AddImage(()=>Resources_MultiResImages.Flag2Cross_32, ImageListSize.Size32x32);
                    _flag2Cross.AddImage(()=>Resources_MultiResImages.Flag2Cross_48, ImageListSize.Size48x48);
                    _flag2Cross.AddImage(()=>Resources_MultiResImages.Flag2Cross_64, ImageListSize.Size64x64);
                }
                return _flag2Cross;
            }
        }
        
        /// <summary>
        /// Returns the Cards set, built on first read from the Cards_N resources.
        /// </summary>
        public static ImageList Cards {
            get {
                // The null test keeps the build to one run per program.
                if ((_cards == null)) {
                    _cards = new ImageList();
                    _cards.AddImage(()=>Resources_MultiResImages.Cards_128, ImageListSize.Size128x128);
                    _cards.AddImage(()=>Resources_MultiResImages.Cards_16, ImageListSize.Size16x16);
                    _cards.AddImage(()=>Resources_MultiResImages.Cards_20, ImageListSize.Size20x20);
                    _cards.AddImage(()=>Resources_MultiResImages.Cards_24, ImageListSize.Size24x24);
                    _cards.AddImage(()=>Resources_MultiResImages.Cards_32, ImageListSize.Size32x32);
                    _cards.AddImage(()=>Resources_MultiResImages.Cards_48, ImageListSize.Size48x48);
                    _cards.AddImage(()=>Resources_MultiResImages.Cards_64, ImageListSize.Size64x64);
                }
                return _cards;
            }
        }
        
        /// <summary>
        /// Returns the List2 set, built on first read from the List2_N resources.
        /// </summary>
        public static ImageList List2 {
            get {
                // Only the first read builds the set.
                if ((_list2 == null)) {
                    _list2 = new ImageList();
                    _list2.AddImage(()=>Resources_MultiResImages.List2_128, ImageListSize.Size128x128);
                    _list2.AddImage(()=>Resources_MultiResImages.List2_16, ImageListSize.Size16x16);
                    _list2.AddImage(()=>Resources_MultiResImages.List2_20, ImageListSize.Size20x20);
                    _list2.AddImage(()=>Resources_MultiResImages.List2_24, ImageListSize.Size24x24);
                    _list2.AddImage(()=>Resources_MultiResImages.List2_32, ImageListSize.Size32x32);
                    _list2.AddImage(()=>Resources_MultiResImages.List2_48, ImageListSize.Size48x48);
                    _list2.AddImage(()=>Resources_MultiResImages.List2_64, ImageListSize.Size64x64);
                }
                return _list2;
            }
        }
        
        /// <summary>
        /// Returns the ErrorRed set. It is the last property in the class and follows the same
        /// pattern as Folder.
        /// </summary>
        public static ImageList ErrorRed {
            get {
                // When _error_red is null the list is built. Otherwise the cached one is returned.
                if ((_error_red == null)) {
                    _error_red = new ImageList();
                    // As in every getter here, 128x128 is registered first and the smaller sizes
                    // follow in ascending order.
                    _error_red.AddImage(()=>Resources_MultiResImages.Error_red_128, ImageListSize.Size128x128);
                    _error_red.AddImage(()=>Resources_MultiResImages.Error_red_16, ImageListSize.Size16x16);
                    _error_red.AddImage(()=>Resources_MultiResImages.Error_red_20, ImageListSize.Size20x20);
                    _error_red.AddImage(()=>Resources_MultiResImages.Error_red_24, ImageListSize.Size24x24);
                    _error_red.AddImage(()=>Resources_MultiResImages.Error_red_32, ImageListSize.Size32x32);
                    _error_red.AddImage(()=>Resources_MultiResImages.Error_red_48, ImageListSize.Size48x48);
                    _error_red.AddImage(()=>Resources_MultiResImages.Error_red_64, ImageListSize.Size64x64);
                }
                // This returns the same ErrorRed list on every read after the first.
                return _error_red;
            }
        }
    }
}
