/*
 * Builds, on first access, one shared multi-size image list per icon and hands back that same list
 * on every later access. Each of the nineteen static properties below checks its own backing
 * field, and only while that field is null does it create an ImageList and register seven size
 * variants, each as a lambda over a Resources_MultiResImages property paired with an ImageListSize
 * value. No getter depends on any other, so they may be read in any order. The alias that follows
 * makes the bare name ImageList mean the class rather than the namespace of the same name brought
 * in by this using.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;
namespace RenriVel;
public static partial class MultiResImageResources
{
    /// <summary>
    /// Lazily built list for the Categories resources. The getter body is the pattern every other
    /// property here repeats: null check, create, seven registrations, store, return.
    /// </summary>
    public static ImageList Categories
    {
        get
        {
            // A null field is the only signal that the list has not been built yet. For example,
            // the first read finds null, runs the seven AddImage calls and keeps the result. A
            // second read finds the stored list and returns it at once, with no further AddImage
            // calls.
            if (_categories is null)
            {
                // The new list goes into the static field before any image is registered, so the
                // field is already non-null while the seven calls below run.
                _categories = new ImageList();
                // Each image is passed as a lambda, not as a value, so this getter does not read
                // the resource property itself. When it is read is left to the ImageList. The
                // 128x128 entry is added first, ahead of the ascending 16 to 64 run, and every
                // getter below keeps this same order.
                _categories.AddImage(() => Resources_MultiResImages.Categories_128, ImageListSize.Size128x128);
                _categories.AddImage(() => Resources_MultiResImages.Categories_16, ImageListSize.Size16x16);
                _categories.AddImage(() => Resources_MultiResImages.Categories_20, ImageListSize.Size20x20);
                _categories.AddImage(() => Resources_MultiResImages.Categories_24, ImageListSize.Size24x24);
                _categories.AddImage(() => Resources_MultiResImages.Categories_32, ImageListSize.Size32x32);
                _categories.AddImage(() => Resources_MultiResImages.Categories_48, ImageListSize.Size48x48);
                _categories.AddImage(() => Resources_MultiResImages.Categories_64, ImageListSize.Size64x64);
            }
            // The same instance is returned on every access. Because it is a shared reference, any
            // change one caller makes to it is seen by every later caller of Categories.
            return _categories;
        }
    }
    /// <summary>
    /// Same lazy pattern for the AddBcc resources. The list is built only on the first read that
    /// finds _addBcc null.
    /// </summary>
    public static ImageList AddBcc
    {
        get
        {
            // After this first build, reads return the stored list. Building all nineteen
            // properties this way registers 19 × 7 = 133 images in total.
            if (_addBcc is null)
            {
                _addBcc = new ImageList();
                _addBcc.AddImage(() => Resources_MultiResImages.AddBcc_128, ImageListSize.Size128x128);
                _addBcc.AddImage(() => Resources_MultiResImages.AddBcc_16, ImageListSize.Size16x16);
                _addBcc.AddImage(() => Resources_MultiResImages.AddBcc_20, ImageListSize.Size20x20);
                _addBcc.AddImage(() => Resources_MultiResImages.AddBcc_24, ImageListSize.Size24x24);
                _addBcc.AddImage(() => Resources_MultiResImages.AddBcc_32, ImageListSize.Size32x32);
                _addBcc.AddImage(() => Resources_MultiResImages.AddBcc_48, ImageListSize.Size48x48);
                _addBcc.AddImage(() => Resources_MultiResImages.AddBcc_64, ImageListSize.Size64x64);
            }
            return _addBcc;
        }
    }
    /// <summary>
    /// Same lazy pattern for the AddCc resources. The seven registrations run once, and the list
    /// kept in _addCc is then handed to every caller.
    /// </summary>
    public static ImageList AddCc
    {
        get
        {
            // Each name passed to AddImage must pair with the matching size constant, as AddCc_20
            // does with Size20x20. A mismatched pair would register an image under the wrong size.
            if (_addCc is null)
            {
                _addCc = new ImageList();
                _addCc.AddImage(() => Resources_MultiResImages.AddCc_128, ImageListSize.Size128x128);
                _addCc.AddImage(() => Resources_MultiResImages.AddCc_16, ImageListSize.Size16x16);
                _addCc.AddImage(() => Resources_MultiResImages.AddCc_20, ImageListSize.Size20x20);
                _addCc.AddImage(() => Resources_MultiResImages.AddCc_24, ImageListSize.Size24x24);
                _addCc.AddImage(() => Resources_MultiResImages.AddCc_32, ImageListSize.Size32x32);
                _addCc.AddImage(() => Resources_MultiResImages.AddCc_48, ImageListSize.Size48x48);
                _addCc.AddImage(() => Resources_MultiResImages.AddCc_64, ImageListSize.Size64x64);
            }
            return _addCc;
        }
    }
    /// <summary>
    /// Same lazy pattern for the MultiSelect resources. The seven size entries match the other
    /// properties, and _multiSelect keeps the instance that is returned.
    /// </summary>
    public static ImageList MultiSelect
    {
        get
        {
            if (_multiSelect is null)
            {
                _multiSelect = new ImageList();
                _multiSelect.AddImage(() => Resources_MultiResImages.MultiSelect_128, ImageListSize.Size128x128);
                _multiSelect.AddImage(() => Resources_MultiResImages.MultiSelect_16, ImageListSize.Size16x16);
                _multiSelect.AddImage(() => Resources_MultiResImages.MultiSelect_20, ImageListSize.Size20x20);
                _multiSelect.AddImage(() => Resources_MultiResImages.MultiSelect_24, ImageListSize.Size24x24);
                _multiSelect.AddImage(() => Resources_MultiResImages.MultiSelect_32, ImageListSize.Size32x32);
                _multiSelect.AddImage(() => Resources_MultiResImages.MultiSelect_48, ImageListSize.Size48x48);
                _multiSelect.AddImage(() => Resources_MultiResImages.MultiSelect_64, ImageListSize.Size64x64);
            }
            return _multiSelect;
        }
    }
    /// <summary>
    /// Same lazy pattern for the WatchNotReplied resources. The first read fills _watchNotReplied
    /// with seven entries, and later reads reuse it unchanged.
    /// </summary>
    public static ImageList WatchNotReplied
    {
        get
        {
            if (_watchNotReplied is null)
            {
                _watchNotReplied = new ImageList();
                _watchNotReplied.AddImage(() => Resources_MultiResImages.WatchNotReplied_128, ImageListSize.Size128x128);
                _watchNotReplied.AddImage(() => Resources_MultiResImages.WatchNotReplied_16, ImageListSize.Size16x16);
                _watchNotReplied.AddImage(() => Resources_MultiResImages.WatchNotReplied_20, ImageListSize.Size20x20);
                _watchNotReplied.AddImage(() => Resources_MultiResImages.WatchNotReplied_24, ImageListSize.Size24x24);
                _watchNotReplied.AddImage(() => Resources_MultiResImages.WatchNotReplied_32, ImageListSize.Size32x32);
                _watchNotReplied.AddImage(() => Resources_MultiResImages.WatchNotReplied_48, ImageListSize.Size48x48);
                _watchNotReplied.AddImage(() => Resources_MultiResImages.WatchNotReplied_64, ImageListSize.Size64x64);
            }
            return _watchNotReplied;
        }
    }
    /// <summary>
    /// Same lazy pattern for the UpcomingEvent resources. The list is created only while
    /// _upcomingEvent is null and is then returned as is.
    /// </summary>
    public static ImageList UpcomingEvent
    {
        get
        {
            if (_upcomingEvent is null)
            {
                _upcomingEvent = new ImageList();
                _upcomingEvent.AddImage(() => Resources_MultiResImages.UpcomingEvent_128, ImageListSize.Size128x128);
                _upcomingEvent.AddImage(() => Resources_MultiResImages.UpcomingEvent_16, ImageListSize.Size16x16);
                _upcomingEvent.AddImage(() => Resources_MultiResImages.UpcomingEvent_20, ImageListSize.Size20x20);
                _upcomingEvent.AddImage(() => Resources_MultiResImages.UpcomingEvent_24, ImageListSize.Size24x24);
                _upcomingEvent.AddImage(() => Resources_MultiResImages.UpcomingEvent_32, ImageListSize.Size32x32);
                _upcomingEvent.AddImage(() => Resources_MultiResImages.UpcomingEvent_48, ImageListSize.Size48x48);
                _upcomingEvent.AddImage(() => Resources_MultiResImages.UpcomingEvent_64, ImageListSize.Size64x64);
            }
            return _upcomingEvent;
        }
    }
    /// <summary>
    /// Same lazy pattern for the AddTo resources. Seven lambdas are registered once, from 128x128
    /// down through 16x16 to 64x64, and _addTo keeps the result.
    /// </summary>
    public static ImageList AddTo
    {
        get
        {
            if (_addTo is null)
            {
                _addTo = new ImageList();
                _addTo.AddImage(() => Resources_MultiResImages.AddTo_128, ImageListSize.Size128x128);
                _addTo.AddImage(() => Resources_MultiResImages.AddTo_16, ImageListSize.Size16x16);
                _addTo.AddImage(() => Resources_MultiResImages.AddTo_20, ImageListSize.Size20x20);
                _addTo.AddImage(() => Resources_MultiResImages.AddTo_24, ImageListSize.Size24x24);
                _addTo.AddImage(() => Resources_MultiResImages.AddTo_32, ImageListSize.Size32x32);
                _addTo.AddImage(() => Resources_MultiResImages.AddTo_48, ImageListSize.Size48x48);
                _addTo.AddImage(() => Resources_MultiResImages.AddTo_64, ImageListSize.Size64x64);
            }
            return _addTo;
        }
    }
    /// <summary>
    /// Same lazy pattern for the AddReplyTo resources. The built list is stored in _addReplyTo and
    /// handed back on every later access.
    /// </summary>
    public static ImageList AddReplyTo
    {
        get
        {
            if (_addReplyTo is null)
            {
                _addReplyTo = new ImageList();
                _addReplyTo.AddImage(() => Resources_MultiResImages.AddReplyTo_128, ImageListSize.Size128x128);
                _addReplyTo.AddImage(() => Resources_MultiResImages.AddReplyTo_16, ImageListSize.Size16x16);
                _addReplyTo.AddImage(() => Resources_MultiResImages.AddReplyTo_20, ImageListSize.Size20x20);
                _addReplyTo.AddImage(() => Resources_MultiResImages.AddReplyTo_24, ImageListSize.Size24x24);
                _addReplyTo.AddImage(() => Resources_MultiResImages.AddReplyTo_32, ImageListSize.Size32x32);
                _addReplyTo.AddImage(() => Resources_MultiResImages.AddReplyTo_48, ImageListSize.Size48x48);
                _addReplyTo.AddImage(() => Resources_MultiResImages.AddReplyTo_64, ImageListSize.Size64x64);
            }
            return _addReplyTo;
        }
    }
    /// <summary>
    /// Same lazy pattern for the Swipe resources. Nothing here reads the Swipe_* properties
    /// directly, because each one is wrapped in a lambda and handed to the list.
    /// </summary>
    public static ImageList Swipe
    {
        get
        {
            if (_swipe is null)
            {
                _swipe = new ImageList();
                _swipe.AddImage(() => Resources_MultiResImages.Swipe_128, ImageListSize.Size128x128);
                _swipe.AddImage(() => Resources_MultiResImages.Swipe_16, ImageListSize.Size16x16);
                _swipe.AddImage(() => Resources_MultiResImages.Swipe_20, ImageListSize.Size20x20);
                _swipe.AddImage(() => Resources_MultiResImages.Swipe_24, ImageListSize.Size24x24);
                _swipe.AddImage(() => Resources_MultiResImages.Swipe_32, ImageListSize.Size32x32);
                _swipe.AddImage(() => Resources_MultiResImages.Swipe_48, ImageListSize.Size48x48);
                _swipe.AddImage(() => Resources_MultiResImages.Swipe_64, ImageListSize.Size64x64);
            }
            return _swipe;
        }
    }
    /// <summary>
    /// Same lazy pattern for the FlagOutline resources. Its size set and order are the reference
    /// that Flag2Cross below mirrors.
    /// </summary>
    public static ImageList FlagOutline
    {
        get
        {
            if (_flagOutline is null)
            {
                _flagOutline = new ImageList();
                _flagOutline.AddImage(() => Resources_MultiResImages.FlagOutline_128, ImageListSize.Size128x128);
                _flagOutline.AddImage(() => Resources_MultiResImages.FlagOutline_16, ImageListSize.Size16x16);
                _flagOutline.AddImage(() => Resources_MultiResImages.FlagOutline_20, ImageListSize.Size20x20);
                _flagOutline.AddImage(() => Resources_MultiResImages.FlagOutline_24, ImageListSize.Size24x24);
                _flagOutline.AddImage(() => Resources_MultiResImages.FlagOutline_32, ImageListSize.Size32x32);
                _flagOutline.AddImage(() => Resources_MultiResImages.FlagOutline_48, ImageListSize.Size48x48);
                _flagOutline.AddImage(() => Resources_MultiResImages.FlagOutline_64, ImageListSize.Size64x64);
            }
            return _flagOutline;
        }
    }
    /// <summary>
    /// Same lazy pattern for the Flag2Cross resources. The list is built once into _flag2Cross and
    /// returned on every access.
    /// </summary>
    public static ImageList Flag2Cross
    {
        get
        {
            if (_flag2Cross is null)
            {
                _flag2Cross = new ImageList();
                // Same seven sizes and order as FlagOutline, using the Flag2Cross resources.
                _flag2Cross.AddImage(() => Resources_MultiResImages.Flag2Cross_128, ImageListSize.Size128x128);
                _flag2Cross.AddImage(() => Resources_MultiResImages.Flag2Cross_16, ImageListSize.Size16x16);
                _flag2Cross.AddImage(() => Resources_MultiResImages.Flag2Cross_20, ImageListSize.Size20x20);
                _flag2Cross.AddImage(() => Resources_MultiResImages.Flag2Cross_24, ImageListSize.Size24x24);
                _flag2Cross.AddImage(() => Resources_MultiResImages.Flag2Cross_32, ImageListSize.Size32x32);
                _flag2Cross.AddImage(() => Resources_MultiResImages.Flag2Cross_48, ImageListSize.Size48x48);
                _flag2Cross.AddImage(() => Resources_MultiResImages.Flag2Cross_64, ImageListSize.Size64x64);
            }
            return _flag2Cross;
        }
    }
    /// <summary>
    /// Same lazy pattern for the Avatar resources. The seven sizes registered here are the ones
    /// every other property uses, from 16x16 to 128x128.
    /// </summary>
    public static ImageList Avatar
    {
        get
        {
            if (_avatar is null)
            {
                _avatar = new ImageList();
                _avatar.AddImage(() => Resources_MultiResImages.Avatar_128, ImageListSize.Size128x128);
                _avatar.AddImage(() => Resources_MultiResImages.Avatar_16, ImageListSize.Size16x16);
                _avatar.AddImage(() => Resources_MultiResImages.Avatar_20, ImageListSize.Size20x20);
                _avatar.AddImage(() => Resources_MultiResImages.Avatar_24, ImageListSize.Size24x24);
                _avatar.AddImage(() => Resources_MultiResImages.Avatar_32, ImageListSize.Size32x32);
                _avatar.AddImage(() => Resources_MultiResImages.Avatar_48, ImageListSize.Size48x48);
                _avatar.AddImage(() => Resources_MultiResImages.Avatar_64, ImageListSize.Size64x64);
            }
            return _avatar;
        }
    }
    /// <summary>
    /// Same lazy pattern, but the property name and its backing field are spelled differently. The
    /// property is TickGreen, while the field is _tick_green and the resources are Tick_green_*, so
    /// a search for one spelling will not find the others.
    /// </summary>
    public static ImageList TickGreen
    {
        get
        {
            // The null check uses _tick_green, the same field that is assigned and returned below.
            // The three must stay the same, or the list would be rebuilt on every read.
            if (_tick_green is null)
            {
                _tick_green = new ImageList();
                _tick_green.AddImage(() => Resources_MultiResImages.Tick_green_128, ImageListSize.Size128x128);
                _tick_green.AddImage(() => Resources_MultiResImages.Tick_green_16, ImageListSize.Size16x16);
                _tick_green.AddImage(() => Resources_MultiResImages.Tick_green_20, ImageListSize.Size20x20);
                _tick_green.AddImage(() => Resources_MultiResImages.Tick_green_24, ImageListSize.Size24x24);
                _tick_green.AddImage(() => Resources_MultiResImages.Tick_green_32, ImageListSize.Size32x32);
                _tick_green.AddImage(() => Resources_MultiResImages.Tick_green_48, ImageListSize.Size48x48);
                _tick_green.AddImage(() => Resources_MultiResImages.Tick_green_64, ImageListSize.Size64x64);
            }
            return _tick_green;
        }
    }
    /// <summary>
    /// Same lazy pattern as TickGreen, using the _tick_gray field and the Tick_gray_* resources.
    /// The property name TickGray follows a different spelling from both.
    /// </summary>
    public static ImageList TickGray
    {
        get
        {
            // The check, the assignment and the return all use _tick_gray, so the seven
            // registrations happen only on the first read.
            if (_tick_gray is null)
            {
                _tick_gray = new ImageList();
                _tick_gray.AddImage(() => Resources_MultiResImages.Tick_gray_128, ImageListSize.Size128x128);
                _tick_gray.AddImage(() => Resources_MultiResImages.Tick_gray_16, ImageListSize.Size16x16);
                _tick_gray.AddImage(() => Resources_MultiResImages.Tick_gray_20, ImageListSize.Size20x20);
                _tick_gray.AddImage(() => Resources_MultiResImages.Tick_gray_24, ImageListSize.Size24x24);
                _tick_gray.AddImage(() => Resources_MultiResImages.Tick_gray_32, ImageListSize.Size32x32);
                _tick_gray.AddImage(() => Resources_MultiResImages.Tick_gray_48, ImageListSize.Size48x48);
                _tick_gray.AddImage(() => Resources_MultiResImages.Tick_gray_64, ImageListSize.Size64x64);
            }
            return _tick_gray;
        }
    }
    /// <summary>
    /// Same lazy pattern for the Uploading resources. The first read builds the list into
    /// _uploading, and later reads return it unchanged.
    /// </summary>
    public static ImageList Uploading
    {
        get
        {
            if (_uploading is null)
            {
                _uploading = new ImageList();
                _uploading.AddImage(() => Resources_MultiResImages.Uploading_128, ImageListSize.Size128x128);
                _uploading.AddImage(() => Resources_MultiResImages.Uploading_16, ImageListSize.Size16x16);
                _uploading.AddImage(() => Resources_MultiResImages.Uploading_20, ImageListSize.Size20x20);
                _uploading.AddImage(() => Resources_MultiResImages.Uploading_24, ImageListSize.Size24x24);
                _uploading.AddImage(() => Resources_MultiResImages.Uploading_32, ImageListSize.Size32x32);
                _uploading.AddImage(() => Resources_MultiResImages.Uploading_48, ImageListSize.Size48x48);
                _uploading.AddImage(() => Resources_MultiResImages.Uploading_64, ImageListSize.Size64x64);
            }
            return _uploading;
        }
    }
    /// <summary>
    /// Same lazy pattern for the MoveMail resources. Seven size-tagged lambdas are added once, and
    /// the single stored list is shared by all callers.
    /// </summary>
    public static ImageList MoveMail
    {
        get
        {
            if (_moveMail is null)
            {
                _moveMail = new ImageList();
                _moveMail.AddImage(() => Resources_MultiResImages.MoveMail_128, ImageListSize.Size128x128);
                _moveMail.AddImage(() => Resources_MultiResImages.MoveMail_16, ImageListSize.Size16x16);
                _moveMail.AddImage(() => Resources_MultiResImages.MoveMail_20, ImageListSize.Size20x20);
                _moveMail.AddImage(() => Resources_MultiResImages.MoveMail_24, ImageListSize.Size24x24);
                _moveMail.AddImage(() => Resources_MultiResImages.MoveMail_32, ImageListSize.Size32x32);
                _moveMail.AddImage(() => Resources_MultiResImages.MoveMail_48, ImageListSize.Size48x48);
                _moveMail.AddImage(() => Resources_MultiResImages.MoveMail_64, ImageListSize.Size64x64);
            }
            return _moveMail;
        }
    }
    /// <summary>
    /// Same lazy pattern for the Shortcut resources. The list is created only while _shortcut is
    /// null, then reused.
    /// </summary>
    public static ImageList Shortcut
    {
        get
        {
            if (_shortcut is null)
            {
                _shortcut = new ImageList();
                _shortcut.AddImage(() => Resources_MultiResImages.Shortcut_128, ImageListSize.Size128x128);
                _shortcut.AddImage(() => Resources_MultiResImages.Shortcut_16, ImageListSize.Size16x16);
                _shortcut.AddImage(() => Resources_MultiResImages.Shortcut_20, ImageListSize.Size20x20);
                _shortcut.AddImage(() => Resources_MultiResImages.Shortcut_24, ImageListSize.Size24x24);
                _shortcut.AddImage(() => Resources_MultiResImages.Shortcut_32, ImageListSize.Size32x32);
                _shortcut.AddImage(() => Resources_MultiResImages.Shortcut_48, ImageListSize.Size48x48);
                _shortcut.AddImage(() => Resources_MultiResImages.Shortcut_64, ImageListSize.Size64x64);
            }
            return _shortcut;
        }
    }
    /// <summary>
    /// Same lazy pattern for the AddSubject resources. To add or remove a size, change the AddImage
    /// lines in this getter, and do the same in every other getter so they stay matched.
    /// </summary>
    public static ImageList AddSubject
    {
        get
        {
            if (_addSubject is null)
            {
                _addSubject = new ImageList();
                _addSubject.AddImage(() => Resources_MultiResImages.AddSubject_128, ImageListSize.Size128x128);
                _addSubject.AddImage(() => Resources_MultiResImages.AddSubject_16, ImageListSize.Size16x16);
                _addSubject.AddImage(() => Resources_MultiResImages.AddSubject_20, ImageListSize.Size20x20);
                _addSubject.AddImage(() => Resources_MultiResImages.AddSubject_24, ImageListSize.Size24x24);
                _addSubject.AddImage(() => Resources_MultiResImages.AddSubject_32, ImageListSize.Size32x32);
                _addSubject.AddImage(() => Resources_MultiResImages.AddSubject_48, ImageListSize.Size48x48);
                _addSubject.AddImage(() => Resources_MultiResImages.AddSubject_64, ImageListSize.Size64x64);
            }
            return _addSubject;
        }
    }
    /// <summary>
    /// Same lazy pattern for the DoubleArrowDown resources. This is the last list here, built once
    /// into _doubleArrowDown with the same seven sizes.
    /// </summary>
    public static ImageList DoubleArrowDown
    {
        get
        {
            if (_doubleArrowDown is null)
            {
                _doubleArrowDown = new ImageList();
                _doubleArrowDown.AddImage(() => Resources_MultiResImages.DoubleArrowDown_128, ImageListSize.Size128x128);
                _doubleArrowDown.AddImage(() => Resources_MultiResImages.DoubleArrowDown_16, ImageListSize.Size16x16);
                _doubleArrowDown.AddImage(() => Resources_MultiResImages.DoubleArrowDown_20, ImageListSize.Size20x20);
                _doubleArrowDown.AddImage(() => Resources_MultiResImages.DoubleArrowDown_24, ImageListSize.Size24x24);
                _doubleArrowDown.AddImage(() => Resources_MultiResImages.DoubleArrowDown_32, ImageListSize.Size32x32);
                _doubleArrowDown.AddImage(() => Resources_MultiResImages.DoubleArrowDown_48, ImageListSize.Size48x48);
                _doubleArrowDown.AddImage(() => Resources_MultiResImages.DoubleArrowDown_64, ImageListSize.Size64x64);
            }
            // The stored instance is returned here too, so every caller of DoubleArrowDown shares
            // one list.
            return _doubleArrowDown;
        }
    }
}
