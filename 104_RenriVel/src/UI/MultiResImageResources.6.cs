/*
 * Supplies eighteen named icon sets as static ImageList properties, each holding one image for
 * every size from 16x16 to 128x128 pixels. A getter builds its list on first access: it creates an
 * empty ImageList, registers seven lambdas that read the matching Resources_MultiResImages
 * entries, each paired with an ImageListSize value, stores the list in its private nullable field
 * and returns it. Later calls find the field set and return that same instance, so all callers
 * share one list per icon. The getters share no state with one another and can be called in any
 * order.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.UI
{
    public static partial class MultiResImageResources
    {
        /// <summary>
        /// Backing caches for the properties below, one per icon. Null means the matching getter
        /// has not run yet; once it runs, the field holds the built list and nothing in this class
        /// sets it back to null. A new icon needs a field here plus a getter that follows the same
        /// pattern.
        /// </summary>
        private static ImageList? archive;
        private static ImageList? errorOutline;
        private static ImageList? errorRed;
        private static ImageList? junk;
        private static ImageList? messageCount;
        private static ImageList? moveToFolder;
        private static ImageList? copyToFolder;
        private static ImageList? print;
        private static ImageList? read;
        private static ImageList? unread;
        private static ImageList? moveToInbox;
        private static ImageList? failed;
        private static ImageList? ok;
        private static ImageList? unknown;
        private static ImageList? location;
        private static ImageList? locationSmall;
        private static ImageList? tick;
        private static ImageList? birthday;

        /// <summary>
        /// Worked trace: the first read of Archive finds archive null, creates the list, registers
        /// seven sizes, stores it and returns it. A second read skips the whole block and returns
        /// that stored object, so no second list is ever built while the field stays set.
        /// </summary>
        public static ImageList Archive
        {
            get
            {
                // Null is the only "not built yet" signal; the block both creates and fills the
                // list, so the field is assigned before the seven AddImage calls run on it.
                if (archive is null)
                {
                    archive = new ImageList();

                    // Each call passes a lambda, not an image, so creating the lambda does not
                    // read Archive_16; the resource is read only when the lambda is invoked.
                    // Entries go in ascending order 16, 20, 24, 32, 48, 64, 128, one per
                    // ImageListSize value.
                    archive.AddImage(() => Resources_MultiResImages.Archive_16, ImageListSize.Size16x16);
                    archive.AddImage(() => Resources_MultiResImages.Archive_20, ImageListSize.Size20x20);
                    archive.AddImage(() => Resources_MultiResImages.Archive_24, ImageListSize.Size24x24);
                    archive.AddImage(() => Resources_MultiResImages.Archive_32, ImageListSize.Size32x32);
                    archive.AddImage(() => Resources_MultiResImages.Archive_48, ImageListSize.Size48x48);
                    archive.AddImage(() => Resources_MultiResImages.Archive_64, ImageListSize.Size64x64);
                    archive.AddImage(() => Resources_MultiResImages.Archive_128, ImageListSize.Size128x128);

                }

                // Callers receive the shared cached instance, so any change a caller makes to this
                // list is seen by every later reader of Archive.
                return archive;
            }
        }

        /// <summary>
        /// Same lazy pattern as Archive; the resource names use the underscore form
        /// Error_outline_N, so renaming the resources means updating all seven lambdas here.
        /// </summary>
        public static ImageList ErrorOutline
        {
            get
            {
                if (errorOutline is null)
                {
                    errorOutline = new ImageList();

                    // The number suffix in each resource name matches the ImageListSize on the
                    // same line, 16 with Size16x16 through 128 with Size128x128; a mismatch would
                    // file an image under the wrong size.
                    errorOutline.AddImage(() => Resources_MultiResImages.Error_outline_16, ImageListSize.Size16x16);
                    errorOutline.AddImage(() => Resources_MultiResImages.Error_outline_20, ImageListSize.Size20x20);
                    errorOutline.AddImage(() => Resources_MultiResImages.Error_outline_24, ImageListSize.Size24x24);
                    errorOutline.AddImage(() => Resources_MultiResImages.Error_outline_32, ImageListSize.Size32x32);
                    errorOutline.AddImage(() => Resources_MultiResImages.Error_outline_48, ImageListSize.Size48x48);
                    errorOutline.AddImage(() => Resources_MultiResImages.Error_outline_64, ImageListSize.Size64x64);
                    errorOutline.AddImage(() => Resources_MultiResImages.Error_outline_128, ImageListSize.Size128x128);

                }

                return errorOutline;
            }
        }

        /// <summary>
        /// Builds the red error icon set on first access from the Error_red_N resources and caches
        /// it in errorRed.
        /// </summary>
        public static ImageList ErrorRed
        {
            get
            {
                if (errorRed is null)
                {
                    errorRed = new ImageList();

                    errorRed.AddImage(() => Resources_MultiResImages.Error_red_16, ImageListSize.Size16x16);
                    errorRed.AddImage(() => Resources_MultiResImages.Error_red_20, ImageListSize.Size20x20);
                    errorRed.AddImage(() => Resources_MultiResImages.Error_red_24, ImageListSize.Size24x24);
                    errorRed.AddImage(() => Resources_MultiResImages.Error_red_32, ImageListSize.Size32x32);
                    errorRed.AddImage(() => Resources_MultiResImages.Error_red_48, ImageListSize.Size48x48);
                    errorRed.AddImage(() => Resources_MultiResImages.Error_red_64, ImageListSize.Size64x64);
                    errorRed.AddImage(() => Resources_MultiResImages.Error_red_128, ImageListSize.Size128x128);

                }

                return errorRed;
            }
        }

        /// <summary>
        /// Junk icon set, built once on first read and cached in junk; later reads return the same
        /// list without touching the resources again.
        /// </summary>
        public static ImageList Junk
        {
            get
            {
                if (junk is null)
                {
                    junk = new ImageList();

                    junk.AddImage(() => Resources_MultiResImages.Junk_16, ImageListSize.Size16x16);
                    junk.AddImage(() => Resources_MultiResImages.Junk_20, ImageListSize.Size20x20);
                    junk.AddImage(() => Resources_MultiResImages.Junk_24, ImageListSize.Size24x24);
                    junk.AddImage(() => Resources_MultiResImages.Junk_32, ImageListSize.Size32x32);
                    junk.AddImage(() => Resources_MultiResImages.Junk_48, ImageListSize.Size48x48);
                    junk.AddImage(() => Resources_MultiResImages.Junk_64, ImageListSize.Size64x64);
                    junk.AddImage(() => Resources_MultiResImages.Junk_128, ImageListSize.Size128x128);

                }

                return junk;
            }
        }

        /// <summary>
        /// Message count icon set built from the seven MessageCount_N resources, one per size,
        /// cached in messageCount after the first read.
        /// </summary>
        public static ImageList MessageCount
        {
            get
            {
                if (messageCount is null)
                {
                    messageCount = new ImageList();

                    messageCount.AddImage(() => Resources_MultiResImages.MessageCount_16, ImageListSize.Size16x16);
                    messageCount.AddImage(() => Resources_MultiResImages.MessageCount_20, ImageListSize.Size20x20);
                    messageCount.AddImage(() => Resources_MultiResImages.MessageCount_24, ImageListSize.Size24x24);
                    messageCount.AddImage(() => Resources_MultiResImages.MessageCount_32, ImageListSize.Size32x32);
                    messageCount.AddImage(() => Resources_MultiResImages.MessageCount_48, ImageListSize.Size48x48);
                    messageCount.AddImage(() => Resources_MultiResImages.MessageCount_64, ImageListSize.Size64x64);
                    messageCount.AddImage(() => Resources_MultiResImages.MessageCount_128, ImageListSize.Size128x128);

                }

                return messageCount;
            }
        }

        /// <summary>
        /// Move-to-folder icon set; like the others it is filled only inside the null check, so its
        /// seven entries are added once per stored list.
        /// </summary>
        public static ImageList MoveToFolder
        {
            get
            {
                if (moveToFolder is null)
                {
                    moveToFolder = new ImageList();

                    moveToFolder.AddImage(() => Resources_MultiResImages.MoveToFolder_16, ImageListSize.Size16x16);
                    moveToFolder.AddImage(() => Resources_MultiResImages.MoveToFolder_20, ImageListSize.Size20x20);
                    moveToFolder.AddImage(() => Resources_MultiResImages.MoveToFolder_24, ImageListSize.Size24x24);
                    moveToFolder.AddImage(() => Resources_MultiResImages.MoveToFolder_32, ImageListSize.Size32x32);
                    moveToFolder.AddImage(() => Resources_MultiResImages.MoveToFolder_48, ImageListSize.Size48x48);
                    moveToFolder.AddImage(() => Resources_MultiResImages.MoveToFolder_64, ImageListSize.Size64x64);
                    moveToFolder.AddImage(() => Resources_MultiResImages.MoveToFolder_128, ImageListSize.Size128x128);

                }

                return moveToFolder;
            }
        }

        /// <summary>
        /// Copy-to-folder icon set, cached in copyToFolder on the first read and returned unchanged
        /// afterwards.
        /// </summary>
        public static ImageList CopyToFolder
        {
            get
            {
                if (copyToFolder is null)
                {
                    copyToFolder = new ImageList();

                    copyToFolder.AddImage(() => Resources_MultiResImages.CopyToFolder_16, ImageListSize.Size16x16);
                    copyToFolder.AddImage(() => Resources_MultiResImages.CopyToFolder_20, ImageListSize.Size20x20);
                    copyToFolder.AddImage(() => Resources_MultiResImages.CopyToFolder_24, ImageListSize.Size24x24);
                    copyToFolder.AddImage(() => Resources_MultiResImages.CopyToFolder_32, ImageListSize.Size32x32);
                    copyToFolder.AddImage(() => Resources_MultiResImages.CopyToFolder_48, ImageListSize.Size48x48);
                    copyToFolder.AddImage(() => Resources_MultiResImages.CopyToFolder_64, ImageListSize.Size64x64);
                    copyToFolder.AddImage(() => Resources_MultiResImages.CopyToFolder_128, ImageListSize.Size128x128);

                }

                return copyToFolder;
            }
        }

        /// <summary>
        /// Print icon set built lazily from Print_16 through Print_128 and stored in print.
        /// </summary>
        public static ImageList Print
        {
            get
            {
                if (print is null)
                {
                    print = new ImageList();

                    print.AddImage(() => Resources_MultiResImages.Print_16, ImageListSize.Size16x16);
                    print.AddImage(() => Resources_MultiResImages.Print_20, ImageListSize.Size20x20);
                    print.AddImage(() => Resources_MultiResImages.Print_24, ImageListSize.Size24x24);
                    print.AddImage(() => Resources_MultiResImages.Print_32, ImageListSize.Size32x32);
                    print.AddImage(() => Resources_MultiResImages.Print_48, ImageListSize.Size48x48);
                    print.AddImage(() => Resources_MultiResImages.Print_64, ImageListSize.Size64x64);
                    print.AddImage(() => Resources_MultiResImages.Print_128, ImageListSize.Size128x128);

                }

                return print;
            }
        }

        /// <summary>
        /// Read icon set, built on first access; Read and Unread use separate fields and resources,
        /// so reading one does not build the other.
        /// </summary>
        public static ImageList Read
        {
            get
            {
                if (read is null)
                {
                    read = new ImageList();

                    read.AddImage(() => Resources_MultiResImages.Read_16, ImageListSize.Size16x16);
                    read.AddImage(() => Resources_MultiResImages.Read_20, ImageListSize.Size20x20);
                    read.AddImage(() => Resources_MultiResImages.Read_24, ImageListSize.Size24x24);
                    read.AddImage(() => Resources_MultiResImages.Read_32, ImageListSize.Size32x32);
                    read.AddImage(() => Resources_MultiResImages.Read_48, ImageListSize.Size48x48);
                    read.AddImage(() => Resources_MultiResImages.Read_64, ImageListSize.Size64x64);
                    read.AddImage(() => Resources_MultiResImages.Read_128, ImageListSize.Size128x128);

                }

                return read;
            }
        }

        /// <summary>
        /// Unread icon set, cached in its own field unread and built independently of Read.
        /// </summary>
        public static ImageList Unread
        {
            get
            {
                if (unread is null)
                {
                    unread = new ImageList();

                    unread.AddImage(() => Resources_MultiResImages.Unread_16, ImageListSize.Size16x16);
                    unread.AddImage(() => Resources_MultiResImages.Unread_20, ImageListSize.Size20x20);
                    unread.AddImage(() => Resources_MultiResImages.Unread_24, ImageListSize.Size24x24);
                    unread.AddImage(() => Resources_MultiResImages.Unread_32, ImageListSize.Size32x32);
                    unread.AddImage(() => Resources_MultiResImages.Unread_48, ImageListSize.Size48x48);
                    unread.AddImage(() => Resources_MultiResImages.Unread_64, ImageListSize.Size64x64);
                    unread.AddImage(() => Resources_MultiResImages.Unread_128, ImageListSize.Size128x128);

                }

                return unread;
            }
        }

        /// <summary>
        /// Move-to-inbox icon set, built from the MoveToInbox_N resources on first read and cached
        /// in moveToInbox.
        /// </summary>
        public static ImageList MoveToInbox
        {
            get
            {
                if (moveToInbox is null)
                {
                    moveToInbox = new ImageList();

                    moveToInbox.AddImage(() => Resources_MultiResImages.MoveToInbox_16, ImageListSize.Size16x16);
                    moveToInbox.AddImage(() => Resources_MultiResImages.MoveToInbox_20, ImageListSize.Size20x20);
                    moveToInbox.AddImage(() => Resources_MultiResImages.MoveToInbox_24, ImageListSize.Size24x24);
                    moveToInbox.AddImage(() => Resources_MultiResImages.MoveToInbox_32, ImageListSize.Size32x32);
                    moveToInbox.AddImage(() => Resources_MultiResImages.MoveToInbox_48, ImageListSize.Size48x48);
                    moveToInbox.AddImage(() => Resources_MultiResImages.MoveToInbox_64, ImageListSize.Size64x64);
                    moveToInbox.AddImage(() => Resources_MultiResImages.MoveToInbox_128, ImageListSize.Size128x128);

                }

                return moveToInbox;
            }
        }

        /// <summary>
        /// Failed icon set, cached in failed; like all getters here it takes no arguments and
        /// returns a non-null list, so callers need no null check.
        /// </summary>
        public static ImageList Failed
        {
            get
            {
                if (failed is null)
                {
                    failed = new ImageList();

                    failed.AddImage(() => Resources_MultiResImages.Failed_16, ImageListSize.Size16x16);
                    failed.AddImage(() => Resources_MultiResImages.Failed_20, ImageListSize.Size20x20);
                    failed.AddImage(() => Resources_MultiResImages.Failed_24, ImageListSize.Size24x24);
                    failed.AddImage(() => Resources_MultiResImages.Failed_32, ImageListSize.Size32x32);
                    failed.AddImage(() => Resources_MultiResImages.Failed_48, ImageListSize.Size48x48);
                    failed.AddImage(() => Resources_MultiResImages.Failed_64, ImageListSize.Size64x64);
                    failed.AddImage(() => Resources_MultiResImages.Failed_128, ImageListSize.Size128x128);

                }

                return failed;
            }
        }

        /// <summary>
        /// Ok icon set, built once from the Ok_N resources and returned from the ok field on every
        /// later read.
        /// </summary>
        public static ImageList Ok
        {
            get
            {
                if (ok is null)
                {
                    ok = new ImageList();

                    ok.AddImage(() => Resources_MultiResImages.Ok_16, ImageListSize.Size16x16);
                    ok.AddImage(() => Resources_MultiResImages.Ok_20, ImageListSize.Size20x20);
                    ok.AddImage(() => Resources_MultiResImages.Ok_24, ImageListSize.Size24x24);
                    ok.AddImage(() => Resources_MultiResImages.Ok_32, ImageListSize.Size32x32);
                    ok.AddImage(() => Resources_MultiResImages.Ok_48, ImageListSize.Size48x48);
                    ok.AddImage(() => Resources_MultiResImages.Ok_64, ImageListSize.Size64x64);
                    ok.AddImage(() => Resources_MultiResImages.Ok_128, ImageListSize.Size128x128);

                }

                return ok;
            }
        }

        /// <summary>
        /// Unknown icon set, built lazily and cached in unknown after its seven sizes are
        /// registered.
        /// </summary>
        public static ImageList Unknown
        {
            get
            {
                if (unknown is null)
                {
                    unknown = new ImageList();

                    unknown.AddImage(() => Resources_MultiResImages.Unknown_16, ImageListSize.Size16x16);
                    unknown.AddImage(() => Resources_MultiResImages.Unknown_20, ImageListSize.Size20x20);
                    unknown.AddImage(() => Resources_MultiResImages.Unknown_24, ImageListSize.Size24x24);
                    unknown.AddImage(() => Resources_MultiResImages.Unknown_32, ImageListSize.Size32x32);
                    unknown.AddImage(() => Resources_MultiResImages.Unknown_48, ImageListSize.Size48x48);
                    unknown.AddImage(() => Resources_MultiResImages.Unknown_64, ImageListSize.Size64x64);
                    unknown.AddImage(() => Resources_MultiResImages.Unknown_128, ImageListSize.Size128x128);

                }

                return unknown;
            }
        }
        
        /// <summary>
        /// Location icon set at full size, built from the Location_N resources; LocationSmall below
        /// is a separate list with its own resources and field.
        /// </summary>
        public static ImageList Location
        {
            get
            {
                if (location is null)
                {
                    location = new ImageList();

                    location.AddImage(() => Resources_MultiResImages.Location_16, ImageListSize.Size16x16);
                    location.AddImage(() => Resources_MultiResImages.Location_20, ImageListSize.Size20x20);
                    location.AddImage(() => Resources_MultiResImages.Location_24, ImageListSize.Size24x24);
                    location.AddImage(() => Resources_MultiResImages.Location_32, ImageListSize.Size32x32);
                    location.AddImage(() => Resources_MultiResImages.Location_48, ImageListSize.Size48x48);
                    location.AddImage(() => Resources_MultiResImages.Location_64, ImageListSize.Size64x64);
                    location.AddImage(() => Resources_MultiResImages.Location_128, ImageListSize.Size128x128);

                }

                return location;
            }
        }

        /// <summary>
        /// Small location icon set, read from the Location_small_N resources; the word small is
        /// part of the resource name, and each entry is still filed under the full range of
        /// ImageListSize values, 16x16 through 128x128.
        /// </summary>
        public static ImageList LocationSmall
        {
            get
            {
                if (locationSmall is null)
                {
                    locationSmall = new ImageList();

                    locationSmall.AddImage(() => Resources_MultiResImages.Location_small_16, ImageListSize.Size16x16);
                    locationSmall.AddImage(() => Resources_MultiResImages.Location_small_20, ImageListSize.Size20x20);
                    locationSmall.AddImage(() => Resources_MultiResImages.Location_small_24, ImageListSize.Size24x24);
                    locationSmall.AddImage(() => Resources_MultiResImages.Location_small_32, ImageListSize.Size32x32);
                    locationSmall.AddImage(() => Resources_MultiResImages.Location_small_48, ImageListSize.Size48x48);
                    locationSmall.AddImage(() => Resources_MultiResImages.Location_small_64, ImageListSize.Size64x64);
                    locationSmall.AddImage(() => Resources_MultiResImages.Location_small_128, ImageListSize.Size128x128);

                }

                return locationSmall;
            }
        }

        /// <summary>
        /// Tick icon set, built from Tick_16 through Tick_128 on first read and cached in tick.
        /// </summary>
        public static ImageList Tick
        {
            get
            {
                if (tick is null)
                {
                    tick = new ImageList();

                    tick.AddImage(() => Resources_MultiResImages.Tick_16, ImageListSize.Size16x16);
                    tick.AddImage(() => Resources_MultiResImages.Tick_20, ImageListSize.Size20x20);
                    tick.AddImage(() => Resources_MultiResImages.Tick_24, ImageListSize.Size24x24);
                    tick.AddImage(() => Resources_MultiResImages.Tick_32, ImageListSize.Size32x32);
                    tick.AddImage(() => Resources_MultiResImages.Tick_48, ImageListSize.Size48x48);
                    tick.AddImage(() => Resources_MultiResImages.Tick_64, ImageListSize.Size64x64);
                    tick.AddImage(() => Resources_MultiResImages.Tick_128, ImageListSize.Size128x128);

                }

                return tick;
            }
        }

        /// <summary>
        /// Birthday icon set, built lazily like the rest and cached in birthday; after the first
        /// read this getter only checks the field and returns the stored list.
        /// </summary>
        public static ImageList Birthday
        {
            get
            {
                if (birthday is null)
                {
                    birthday = new ImageList();

                    // The seven registrations follow the same ascending size order as every other
                    // getter in this class.
                    birthday.AddImage(() => Resources_MultiResImages.Birthday_16, ImageListSize.Size16x16);
                    birthday.AddImage(() => Resources_MultiResImages.Birthday_20, ImageListSize.Size20x20);
                    birthday.AddImage(() => Resources_MultiResImages.Birthday_24, ImageListSize.Size24x24);
                    birthday.AddImage(() => Resources_MultiResImages.Birthday_32, ImageListSize.Size32x32);
                    birthday.AddImage(() => Resources_MultiResImages.Birthday_48, ImageListSize.Size48x48);
                    birthday.AddImage(() => Resources_MultiResImages.Birthday_64, ImageListSize.Size64x64);
                    birthday.AddImage(() => Resources_MultiResImages.Birthday_128, ImageListSize.Size128x128);

                }

                return birthday;
            }
        }
    }
}
