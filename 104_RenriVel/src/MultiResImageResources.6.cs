/*
 * Exposes a set of static ImageList properties, each built on its first read and then cached in
 * its own static field. Every getter takes the same path. If its field is null, it creates an
 * empty ImageList, adds seven size-tagged delegates that return the matching resource image,
 * stores the list and returns it. Later reads skip straight to the return. No getter reads another
 * property, so they can be used in any order, and the only state is each property's own cache
 * field.
 */
namespace RenriVel;

using RenriVel.Common.UI.ImageList;


public static partial class MultiResImageResources
{
    /// <summary>
    /// Returns the multi-size list for FBArrow, building it on the first read. On that first read
    /// the field is null, so a list is created and seven entries are added. A second read finds the
    /// field non-null and returns that same object. Any change a caller makes to the returned list
    /// is therefore seen by every later caller.
    /// </summary>
    public static ImageList FBArrow
    {
        get
        {
            // Only null triggers a build. Once a list exists it is returned as is, with no check
            // of how many images it holds.
            if (_fBArrow == null)
            {
                // The field is assigned before any image is added. If an AddImage call throws part
                // way through, the partly filled list stays cached, and later reads return it
                // without trying the remaining sizes again.
                _fBArrow = new ImageList();
                // Each image is passed as a lambda rather than as a value, so this getter never
                // reads the resource property itself; the lambda runs only if ImageList invokes
                // it. The 128 entry comes first and the smaller sizes follow in ascending order.
                // Each resource suffix must match the ImageListSize passed beside it.
                _fBArrow.AddImage(() => Resources_MultiResImages.FBArrow_128, ImageListSize.Size128x128);
                _fBArrow.AddImage(() => Resources_MultiResImages.FBArrow_16, ImageListSize.Size16x16);
                _fBArrow.AddImage(() => Resources_MultiResImages.FBArrow_20, ImageListSize.Size20x20);
                _fBArrow.AddImage(() => Resources_MultiResImages.FBArrow_24, ImageListSize.Size24x24);
                _fBArrow.AddImage(() => Resources_MultiResImages.FBArrow_32, ImageListSize.Size32x32);
                _fBArrow.AddImage(() => Resources_MultiResImages.FBArrow_48, ImageListSize.Size48x48);
                _fBArrow.AddImage(() => Resources_MultiResImages.FBArrow_64, ImageListSize.Size64x64);
            }

            // After the first build this returns the identical instance on every call.
            return _fBArrow;
        }
    }

    /// <summary>
    /// Uses the same lazy pattern as FBArrow but with the FBHome resources. It has its own cache
    /// field, so reading one property never builds the other's list.
    /// </summary>
    public static ImageList FBHome
    {
        get
        {
            if (_fBHome == null)
            {
                _fBHome = new ImageList();
                // The seven entries cover 16, 20, 24, 32, 48, 64 and 128 pixel squares. Adding
                // another size means adding both a resource and a matching ImageListSize value in
                // every getter that should carry it.
                _fBHome.AddImage(() => Resources_MultiResImages.FBHome_128, ImageListSize.Size128x128);
                _fBHome.AddImage(() => Resources_MultiResImages.FBHome_16, ImageListSize.Size16x16);
                _fBHome.AddImage(() => Resources_MultiResImages.FBHome_20, ImageListSize.Size20x20);
                _fBHome.AddImage(() => Resources_MultiResImages.FBHome_24, ImageListSize.Size24x24);
                _fBHome.AddImage(() => Resources_MultiResImages.FBHome_32, ImageListSize.Size32x32);
                _fBHome.AddImage(() => Resources_MultiResImages.FBHome_48, ImageListSize.Size48x48);
                _fBHome.AddImage(() => Resources_MultiResImages.FBHome_64, ImageListSize.Size64x64);
            }

            // Returns the cached FBHome list, which is never rebuilt while the field stays
            // non-null.
            return _fBHome;
        }
    }

    /// <summary>
    /// Builds the ReplyConv list on demand. The first read pays for creating the list and
    /// registering seven delegates, and every later read costs only a null test.
    /// </summary>
    public static ImageList ReplyConv
    {
        get
        {
            // This test compares the field with null, so the seven AddImage calls below run at
            // most once per non-null lifetime of _replyConv.
            if (_replyConv == null)
            {
                _replyConv = new ImageList();
                _replyConv.AddImage(() => Resources_MultiResImages.ReplyConv_128, ImageListSize.Size128x128);
                _replyConv.AddImage(() => Resources_MultiResImages.ReplyConv_16, ImageListSize.Size16x16);
                _replyConv.AddImage(() => Resources_MultiResImages.ReplyConv_20, ImageListSize.Size20x20);
                _replyConv.AddImage(() => Resources_MultiResImages.ReplyConv_24, ImageListSize.Size24x24);
                _replyConv.AddImage(() => Resources_MultiResImages.ReplyConv_32, ImageListSize.Size32x32);
                _replyConv.AddImage(() => Resources_MultiResImages.ReplyConv_48, ImageListSize.Size48x48);
                _replyConv.AddImage(() => Resources_MultiResImages.ReplyConv_64, ImageListSize.Size64x64);
            }

            // The returned list is the shared cached object, not a copy.
            return _replyConv;
        }
    }

    /// <summary>
    /// Lazily builds and caches the Dismiss list, following the same create, fill, store steps as
    /// the other getters.
    /// </summary>
    public static ImageList Dismiss
    {
        get
        {
            if (_dismiss == null)
            {
                // A fresh, empty ImageList is stored first, and the following calls fill it in
                // place through the field reference.
                _dismiss = new ImageList();
                _dismiss.AddImage(() => Resources_MultiResImages.Dismiss_128, ImageListSize.Size128x128);
                _dismiss.AddImage(() => Resources_MultiResImages.Dismiss_16, ImageListSize.Size16x16);
                _dismiss.AddImage(() => Resources_MultiResImages.Dismiss_20, ImageListSize.Size20x20);
                _dismiss.AddImage(() => Resources_MultiResImages.Dismiss_24, ImageListSize.Size24x24);
                _dismiss.AddImage(() => Resources_MultiResImages.Dismiss_32, ImageListSize.Size32x32);
                _dismiss.AddImage(() => Resources_MultiResImages.Dismiss_48, ImageListSize.Size48x48);
                _dismiss.AddImage(() => Resources_MultiResImages.Dismiss_64, ImageListSize.Size64x64);
            }

            return _dismiss;
        }
    }

    /// <summary>
    /// Returns the Snooze list, creating it on first access with one entry for each of the seven
    /// sizes.
    /// </summary>
    public static ImageList Snooze
    {
        get
        {
            if (_snooze == null)
            {
                _snooze = new ImageList();
                // Each lambda names a distinct Snooze resource, so the list ends up with seven
                // separate images rather than one image reused at several sizes.
                _snooze.AddImage(() => Resources_MultiResImages.Snooze_128, ImageListSize.Size128x128);
                _snooze.AddImage(() => Resources_MultiResImages.Snooze_16, ImageListSize.Size16x16);
                _snooze.AddImage(() => Resources_MultiResImages.Snooze_20, ImageListSize.Size20x20);
                _snooze.AddImage(() => Resources_MultiResImages.Snooze_24, ImageListSize.Size24x24);
                _snooze.AddImage(() => Resources_MultiResImages.Snooze_32, ImageListSize.Size32x32);
                _snooze.AddImage(() => Resources_MultiResImages.Snooze_48, ImageListSize.Size48x48);
                _snooze.AddImage(() => Resources_MultiResImages.Snooze_64, ImageListSize.Size64x64);
            }

            return _snooze;
        }
    }

    /// <summary>
    /// Lazily creates the ReceiptDelivery list. Its pattern matches ReceiptRead below, but the two
    /// use separate fields and separate resources.
    /// </summary>
    public static ImageList ReceiptDelivery
    {
        get
        {
            if (_receiptDelivery == null)
            {
                _receiptDelivery = new ImageList();
                // The size tag, not the position in this sequence, is what pairs each delegate
                // with a size in the ImageList.
                _receiptDelivery.AddImage(() => Resources_MultiResImages.ReceiptDelivery_128, ImageListSize.Size128x128);
                _receiptDelivery.AddImage(() => Resources_MultiResImages.ReceiptDelivery_16, ImageListSize.Size16x16);
                _receiptDelivery.AddImage(() => Resources_MultiResImages.ReceiptDelivery_20, ImageListSize.Size20x20);
                _receiptDelivery.AddImage(() => Resources_MultiResImages.ReceiptDelivery_24, ImageListSize.Size24x24);
                _receiptDelivery.AddImage(() => Resources_MultiResImages.ReceiptDelivery_32, ImageListSize.Size32x32);
                _receiptDelivery.AddImage(() => Resources_MultiResImages.ReceiptDelivery_48, ImageListSize.Size48x48);
                _receiptDelivery.AddImage(() => Resources_MultiResImages.ReceiptDelivery_64, ImageListSize.Size64x64);
            }

            return _receiptDelivery;
        }
    }

    /// <summary>
    /// Returns the ReceiptRead list, building it once and caching it in _receiptRead.
    /// </summary>
    public static ImageList ReceiptRead
    {
        get
        {
            if (_receiptRead == null)
            {
                _receiptRead = new ImageList();
                _receiptRead.AddImage(() => Resources_MultiResImages.ReceiptRead_128, ImageListSize.Size128x128);
                _receiptRead.AddImage(() => Resources_MultiResImages.ReceiptRead_16, ImageListSize.Size16x16);
                _receiptRead.AddImage(() => Resources_MultiResImages.ReceiptRead_20, ImageListSize.Size20x20);
                _receiptRead.AddImage(() => Resources_MultiResImages.ReceiptRead_24, ImageListSize.Size24x24);
                _receiptRead.AddImage(() => Resources_MultiResImages.ReceiptRead_32, ImageListSize.Size32x32);
                _receiptRead.AddImage(() => Resources_MultiResImages.ReceiptRead_48, ImageListSize.Size48x48);
                _receiptRead.AddImage(() => Resources_MultiResImages.ReceiptRead_64, ImageListSize.Size64x64);
            }

            // A later read returns this same object whether or not anything was added to it since.
            return _receiptRead;
        }
    }

    /// <summary>
    /// Lazily builds the Quicktext list from the seven Quicktext resources.
    /// </summary>
    public static ImageList Quicktext
    {
        get
        {
            if (_quicktext == null)
            {
                _quicktext = new ImageList();
                // The resource names here use the Quicktext spelling, matching the property name
                // exactly.
                _quicktext.AddImage(() => Resources_MultiResImages.Quicktext_128, ImageListSize.Size128x128);
                _quicktext.AddImage(() => Resources_MultiResImages.Quicktext_16, ImageListSize.Size16x16);
                _quicktext.AddImage(() => Resources_MultiResImages.Quicktext_20, ImageListSize.Size20x20);
                _quicktext.AddImage(() => Resources_MultiResImages.Quicktext_24, ImageListSize.Size24x24);
                _quicktext.AddImage(() => Resources_MultiResImages.Quicktext_32, ImageListSize.Size32x32);
                _quicktext.AddImage(() => Resources_MultiResImages.Quicktext_48, ImageListSize.Size48x48);
                _quicktext.AddImage(() => Resources_MultiResImages.Quicktext_64, ImageListSize.Size64x64);
            }

            return _quicktext;
        }
    }

    /// <summary>
    /// Returns the Completed list, built on first read and reused afterwards.
    /// </summary>
    public static ImageList Completed
    {
        get
        {
            if (_completed == null)
            {
                _completed = new ImageList();
                // Seven AddImage calls run here, one for each ImageListSize used across this
                // class, with the 128 size first as in every other getter.
                _completed.AddImage(() => Resources_MultiResImages.Completed_128, ImageListSize.Size128x128);
                _completed.AddImage(() => Resources_MultiResImages.Completed_16, ImageListSize.Size16x16);
                _completed.AddImage(() => Resources_MultiResImages.Completed_20, ImageListSize.Size20x20);
                _completed.AddImage(() => Resources_MultiResImages.Completed_24, ImageListSize.Size24x24);
                _completed.AddImage(() => Resources_MultiResImages.Completed_32, ImageListSize.Size32x32);
                _completed.AddImage(() => Resources_MultiResImages.Completed_48, ImageListSize.Size48x48);
                _completed.AddImage(() => Resources_MultiResImages.Completed_64, ImageListSize.Size64x64);
            }

            return _completed;
        }
    }

    /// <summary>
    /// Lazily creates and caches the InProgress list.
    /// </summary>
    public static ImageList InProgress
    {
        get
        {
            // While _inProgress holds a list, the block below is skipped entirely and no resource
            // delegate is registered again.
            if (_inProgress == null)
            {
                _inProgress = new ImageList();
                _inProgress.AddImage(() => Resources_MultiResImages.InProgress_128, ImageListSize.Size128x128);
                _inProgress.AddImage(() => Resources_MultiResImages.InProgress_16, ImageListSize.Size16x16);
                _inProgress.AddImage(() => Resources_MultiResImages.InProgress_20, ImageListSize.Size20x20);
                _inProgress.AddImage(() => Resources_MultiResImages.InProgress_24, ImageListSize.Size24x24);
                _inProgress.AddImage(() => Resources_MultiResImages.InProgress_32, ImageListSize.Size32x32);
                _inProgress.AddImage(() => Resources_MultiResImages.InProgress_48, ImageListSize.Size48x48);
                _inProgress.AddImage(() => Resources_MultiResImages.InProgress_64, ImageListSize.Size64x64);
            }

            return _inProgress;
        }
    }

    /// <summary>
    /// Returns the Tentative list, building it on first access.
    /// </summary>
    public static ImageList Tentative
    {
        get
        {
            if (_tentative == null)
            {
                _tentative = new ImageList();
                // The lambdas take no arguments and capture no local state, so each one simply
                // returns its resource whenever it is invoked.
                _tentative.AddImage(() => Resources_MultiResImages.Tentative_128, ImageListSize.Size128x128);
                _tentative.AddImage(() => Resources_MultiResImages.Tentative_16, ImageListSize.Size16x16);
                _tentative.AddImage(() => Resources_MultiResImages.Tentative_20, ImageListSize.Size20x20);
                _tentative.AddImage(() => Resources_MultiResImages.Tentative_24, ImageListSize.Size24x24);
                _tentative.AddImage(() => Resources_MultiResImages.Tentative_32, ImageListSize.Size32x32);
                _tentative.AddImage(() => Resources_MultiResImages.Tentative_48, ImageListSize.Size48x48);
                _tentative.AddImage(() => Resources_MultiResImages.Tentative_64, ImageListSize.Size64x64);
            }

            return _tentative;
        }
    }

    /// <summary>
    /// Lazily builds the Repeat list from the seven Repeat resources.
    /// </summary>
    public static ImageList Repeat
    {
        get
        {
            if (_repeat == null)
            {
                _repeat = new ImageList();
                _repeat.AddImage(() => Resources_MultiResImages.Repeat_128, ImageListSize.Size128x128);
                _repeat.AddImage(() => Resources_MultiResImages.Repeat_16, ImageListSize.Size16x16);
                _repeat.AddImage(() => Resources_MultiResImages.Repeat_20, ImageListSize.Size20x20);
                _repeat.AddImage(() => Resources_MultiResImages.Repeat_24, ImageListSize.Size24x24);
                _repeat.AddImage(() => Resources_MultiResImages.Repeat_32, ImageListSize.Size32x32);
                _repeat.AddImage(() => Resources_MultiResImages.Repeat_48, ImageListSize.Size48x48);
                _repeat.AddImage(() => Resources_MultiResImages.Repeat_64, ImageListSize.Size64x64);
            }

            // Returns the cached Repeat list. Its contents are whatever the seven calls above
            // added, plus any later changes made by callers.
            return _repeat;
        }
    }

    /// <summary>
    /// The property is spelled CrossRed, while its cache field is _cross_red and its resources are
    /// Cross_red. The getter tests, fills and returns _cross_red, so renaming must keep all three
    /// field references pointing at the same field.
    /// </summary>
    public static ImageList CrossRed
    {
        get
        {
            if (_cross_red == null)
            {
                _cross_red = new ImageList();
                // These resources use the Cross_red prefix with the same seven size suffixes as
                // the other getters.
                _cross_red.AddImage(() => Resources_MultiResImages.Cross_red_128, ImageListSize.Size128x128);
                _cross_red.AddImage(() => Resources_MultiResImages.Cross_red_16, ImageListSize.Size16x16);
                _cross_red.AddImage(() => Resources_MultiResImages.Cross_red_20, ImageListSize.Size20x20);
                _cross_red.AddImage(() => Resources_MultiResImages.Cross_red_24, ImageListSize.Size24x24);
                _cross_red.AddImage(() => Resources_MultiResImages.Cross_red_32, ImageListSize.Size32x32);
                _cross_red.AddImage(() => Resources_MultiResImages.Cross_red_48, ImageListSize.Size48x48);
                _cross_red.AddImage(() => Resources_MultiResImages.Cross_red_64, ImageListSize.Size64x64);
            }

            return _cross_red;
        }
    }

    /// <summary>
    /// Returns the Archive list, created once on first read.
    /// </summary>
    public static ImageList Archive
    {
        get
        {
            if (_archive == null)
            {
                _archive = new ImageList();
                // Registration order matches the other getters: 128 first, then 16 up to 64.
                _archive.AddImage(() => Resources_MultiResImages.Archive_128, ImageListSize.Size128x128);
                _archive.AddImage(() => Resources_MultiResImages.Archive_16, ImageListSize.Size16x16);
                _archive.AddImage(() => Resources_MultiResImages.Archive_20, ImageListSize.Size20x20);
                _archive.AddImage(() => Resources_MultiResImages.Archive_24, ImageListSize.Size24x24);
                _archive.AddImage(() => Resources_MultiResImages.Archive_32, ImageListSize.Size32x32);
                _archive.AddImage(() => Resources_MultiResImages.Archive_48, ImageListSize.Size48x48);
                _archive.AddImage(() => Resources_MultiResImages.Archive_64, ImageListSize.Size64x64);
            }

            return _archive;
        }
    }

    /// <summary>
    /// Lazily creates and caches the CopyToFolder list.
    /// </summary>
    public static ImageList CopyToFolder
    {
        get
        {
            if (_copyToFolder == null)
            {
                _copyToFolder = new ImageList();
                _copyToFolder.AddImage(() => Resources_MultiResImages.CopyToFolder_128, ImageListSize.Size128x128);
                _copyToFolder.AddImage(() => Resources_MultiResImages.CopyToFolder_16, ImageListSize.Size16x16);
                _copyToFolder.AddImage(() => Resources_MultiResImages.CopyToFolder_20, ImageListSize.Size20x20);
                _copyToFolder.AddImage(() => Resources_MultiResImages.CopyToFolder_24, ImageListSize.Size24x24);
                _copyToFolder.AddImage(() => Resources_MultiResImages.CopyToFolder_32, ImageListSize.Size32x32);
                _copyToFolder.AddImage(() => Resources_MultiResImages.CopyToFolder_48, ImageListSize.Size48x48);
                _copyToFolder.AddImage(() => Resources_MultiResImages.CopyToFolder_64, ImageListSize.Size64x64);
            }

            // Each later read returns this instance without touching the resources.
            return _copyToFolder;
        }
    }

    /// <summary>
    /// Builds the CreateEvent list on first access. It is kept separate from CreateTask below,
    /// which follows the same steps with its own field.
    /// </summary>
    public static ImageList CreateEvent
    {
        get
        {
            if (_createEvent == null)
            {
                _createEvent = new ImageList();
                // Each delegate returns a CreateEvent resource at the size given beside it.
                _createEvent.AddImage(() => Resources_MultiResImages.CreateEvent_128, ImageListSize.Size128x128);
                _createEvent.AddImage(() => Resources_MultiResImages.CreateEvent_16, ImageListSize.Size16x16);
                _createEvent.AddImage(() => Resources_MultiResImages.CreateEvent_20, ImageListSize.Size20x20);
                _createEvent.AddImage(() => Resources_MultiResImages.CreateEvent_24, ImageListSize.Size24x24);
                _createEvent.AddImage(() => Resources_MultiResImages.CreateEvent_32, ImageListSize.Size32x32);
                _createEvent.AddImage(() => Resources_MultiResImages.CreateEvent_48, ImageListSize.Size48x48);
                _createEvent.AddImage(() => Resources_MultiResImages.CreateEvent_64, ImageListSize.Size64x64);
            }

            return _createEvent;
        }
    }

    /// <summary>
    /// Returns the CreateTask list, creating and caching it on the first read.
    /// </summary>
    public static ImageList CreateTask
    {
        get
        {
            if (_createTask == null)
            {
                _createTask = new ImageList();
                // The seven entries mirror CreateEvent's sizes, so both lists offer the same set
                // of ImageListSize options.
                _createTask.AddImage(() => Resources_MultiResImages.CreateTask_128, ImageListSize.Size128x128);
                _createTask.AddImage(() => Resources_MultiResImages.CreateTask_16, ImageListSize.Size16x16);
                _createTask.AddImage(() => Resources_MultiResImages.CreateTask_20, ImageListSize.Size20x20);
                _createTask.AddImage(() => Resources_MultiResImages.CreateTask_24, ImageListSize.Size24x24);
                _createTask.AddImage(() => Resources_MultiResImages.CreateTask_32, ImageListSize.Size32x32);
                _createTask.AddImage(() => Resources_MultiResImages.CreateTask_48, ImageListSize.Size48x48);
                _createTask.AddImage(() => Resources_MultiResImages.CreateTask_64, ImageListSize.Size64x64);
            }

            return _createTask;
        }
    }

    /// <summary>
    /// Lazily builds and caches the ErrorOutline list, the last getter in this group, using the
    /// same null test, fill and return steps.
    /// </summary>
    public static ImageList ErrorOutline
    {
        get
        {
            if (_errorOutline == null)
            {
                // As in every getter here, the field is set before the images are added, so a
                // failure part way through leaves a cached but partial list.
                _errorOutline = new ImageList();
                _errorOutline.AddImage(() => Resources_MultiResImages.ErrorOutline_128, ImageListSize.Size128x128);
                _errorOutline.AddImage(() => Resources_MultiResImages.ErrorOutline_16, ImageListSize.Size16x16);
                _errorOutline.AddImage(() => Resources_MultiResImages.ErrorOutline_20, ImageListSize.Size20x20);
                _errorOutline.AddImage(() => Resources_MultiResImages.ErrorOutline_24, ImageListSize.Size24x24);
                _errorOutline.AddImage(() => Resources_MultiResImages.ErrorOutline_32, ImageListSize.Size32x32);
                _errorOutline.AddImage(() => Resources_MultiResImages.ErrorOutline_48, ImageListSize.Size48x48);
                _errorOutline.AddImage(() => Resources_MultiResImages.ErrorOutline_64, ImageListSize.Size64x64);
            }

            // Returns the cached ErrorOutline list, the same object on every call after the first.
            return _errorOutline;
        }
    }
}
