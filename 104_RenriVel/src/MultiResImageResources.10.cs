/*
 * Provides icon sets as static ImageList properties, each built on its first read and cached in
 * its own static field, so later reads return the same instance. Every getter follows one pattern:
 * test the field for null, create an empty list, register one delegate per pixel size that reads
 * the matching Resources_MultiResImages member, then return the field. Because delegates are
 * passed instead of images, a resource member is read only if and when its delegate is invoked. No
 * getter reads another, so the properties can be read in any order.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel;

public static partial class MultiResImageResources
{
    /// <summary>
    /// Registers seven sizes, from 16 to 128 pixels. The 128 entry comes first and the rest follow
    /// in ascending order.
    /// </summary>
    public static ImageList MailIncoming
    {
        get
        {
            // This null test is the only thing that guards creation. Once the field holds a list,
            // the whole block is skipped and no resource delegate is registered a second time.
            if (_mailIncoming == null)
            {
                // The field is assigned before any image is added. If an AddImage call throws,
                // later reads find the field non-null and return the list holding only the sizes
                // added before the failure.
                _mailIncoming = new ImageList();
                // Each delegate is paired with the size named by its resource suffix, so
                // MailIncoming_16 goes with Size16x16. The compiler does not check that the suffix
                // and the enum value agree, so both must be edited together.
                _mailIncoming.AddImage(() => Resources_MultiResImages.MailIncoming_128, ImageListSize.Size128x128);
                _mailIncoming.AddImage(() => Resources_MultiResImages.MailIncoming_16, ImageListSize.Size16x16);
                _mailIncoming.AddImage(() => Resources_MultiResImages.MailIncoming_20, ImageListSize.Size20x20);
                _mailIncoming.AddImage(() => Resources_MultiResImages.MailIncoming_24, ImageListSize.Size24x24);
                _mailIncoming.AddImage(() => Resources_MultiResImages.MailIncoming_32, ImageListSize.Size32x32);
                _mailIncoming.AddImage(() => Resources_MultiResImages.MailIncoming_48, ImageListSize.Size48x48);
                _mailIncoming.AddImage(() => Resources_MultiResImages.MailIncoming_64, ImageListSize.Size64x64);
            }

            // Every caller receives this one shared instance. Anything a caller changes on the
            // returned list is visible to all other readers of MailIncoming.
            return _mailIncoming;
        }
    }

    /// <summary>
    /// Uses the same seven sizes and the same registration order as MailIncoming, with resources
    /// prefixed MailOutgoing_.
    /// </summary>
    public static ImageList MailOutgoing
    {
        get
        {
            if (_mailOutgoing == null)
            {
                // A failed AddImage below would leave this field holding a partly filled list,
                // just as in MailIncoming.
                _mailOutgoing = new ImageList();
                _mailOutgoing.AddImage(() => Resources_MultiResImages.MailOutgoing_128, ImageListSize.Size128x128);
                _mailOutgoing.AddImage(() => Resources_MultiResImages.MailOutgoing_16, ImageListSize.Size16x16);
                _mailOutgoing.AddImage(() => Resources_MultiResImages.MailOutgoing_20, ImageListSize.Size20x20);
                _mailOutgoing.AddImage(() => Resources_MultiResImages.MailOutgoing_24, ImageListSize.Size24x24);
                _mailOutgoing.AddImage(() => Resources_MultiResImages.MailOutgoing_32, ImageListSize.Size32x32);
                _mailOutgoing.AddImage(() => Resources_MultiResImages.MailOutgoing_48, ImageListSize.Size48x48);
                _mailOutgoing.AddImage(() => Resources_MultiResImages.MailOutgoing_64, ImageListSize.Size64x64);
            }

            return _mailOutgoing;
        }
    }

    /// <summary>
    /// Note follows the standard seven-size set, 128 first and then 16 through 64.
    /// </summary>
    public static ImageList Note
    {
        get
        {
            if (_note == null)
            {
                // The field doubles as the "already built" flag, so it must stay null until this
                // getter runs.
                _note = new ImageList();
                _note.AddImage(() => Resources_MultiResImages.Note_128, ImageListSize.Size128x128);
                _note.AddImage(() => Resources_MultiResImages.Note_16, ImageListSize.Size16x16);
                _note.AddImage(() => Resources_MultiResImages.Note_20, ImageListSize.Size20x20);
                _note.AddImage(() => Resources_MultiResImages.Note_24, ImageListSize.Size24x24);
                _note.AddImage(() => Resources_MultiResImages.Note_32, ImageListSize.Size32x32);
                _note.AddImage(() => Resources_MultiResImages.Note_48, ImageListSize.Size48x48);
                _note.AddImage(() => Resources_MultiResImages.Note_64, ImageListSize.Size64x64);
            }

            return _note;
        }
    }

    /// <summary>
    /// Offline registers the standard seven sizes, and its delegates read Offline_ resources.
    /// </summary>
    public static ImageList Offline
    {
        get
        {
            if (_offline == null)
            {
                _offline = new ImageList();
                _offline.AddImage(() => Resources_MultiResImages.Offline_128, ImageListSize.Size128x128);
                _offline.AddImage(() => Resources_MultiResImages.Offline_16, ImageListSize.Size16x16);
                _offline.AddImage(() => Resources_MultiResImages.Offline_20, ImageListSize.Size20x20);
                _offline.AddImage(() => Resources_MultiResImages.Offline_24, ImageListSize.Size24x24);
                _offline.AddImage(() => Resources_MultiResImages.Offline_32, ImageListSize.Size32x32);
                _offline.AddImage(() => Resources_MultiResImages.Offline_48, ImageListSize.Size48x48);
                _offline.AddImage(() => Resources_MultiResImages.Offline_64, ImageListSize.Size64x64);
            }

            return _offline;
        }
    }

    /// <summary>
    /// Badge registers the standard seven sizes, in the same order as the properties above.
    /// </summary>
    public static ImageList Badge
    {
        get
        {
            if (_badge == null)
            {
                _badge = new ImageList();
                _badge.AddImage(() => Resources_MultiResImages.Badge_128, ImageListSize.Size128x128);
                _badge.AddImage(() => Resources_MultiResImages.Badge_16, ImageListSize.Size16x16);
                _badge.AddImage(() => Resources_MultiResImages.Badge_20, ImageListSize.Size20x20);
                _badge.AddImage(() => Resources_MultiResImages.Badge_24, ImageListSize.Size24x24);
                _badge.AddImage(() => Resources_MultiResImages.Badge_32, ImageListSize.Size32x32);
                _badge.AddImage(() => Resources_MultiResImages.Badge_48, ImageListSize.Size48x48);
                _badge.AddImage(() => Resources_MultiResImages.Badge_64, ImageListSize.Size64x64);
            }

            return _badge;
        }
    }

    /// <summary>
    /// Widgets holds the same seven sizes as MailIncoming, but it registers 16 last instead of
    /// second.
    /// </summary>
    public static ImageList Widgets
    {
        get
        {
            if (_widgets == null)
            {
                _widgets = new ImageList();
                _widgets.AddImage(() => Resources_MultiResImages.Widgets_128, ImageListSize.Size128x128);
                // The sequence here starts at 20 because the 16-pixel entry is added at the end of
                // the block.
                _widgets.AddImage(() => Resources_MultiResImages.Widgets_20, ImageListSize.Size20x20);
                _widgets.AddImage(() => Resources_MultiResImages.Widgets_24, ImageListSize.Size24x24);
                _widgets.AddImage(() => Resources_MultiResImages.Widgets_32, ImageListSize.Size32x32);
                _widgets.AddImage(() => Resources_MultiResImages.Widgets_48, ImageListSize.Size48x48);
                _widgets.AddImage(() => Resources_MultiResImages.Widgets_64, ImageListSize.Size64x64);
                // The 16-pixel image is added last. The set of sizes matches the other seven-size
                // lists, and only the insertion order differs.
                _widgets.AddImage(() => Resources_MultiResImages.Widgets_16, ImageListSize.Size16x16);
            }

            return _widgets;
        }
    }

    /// <summary>
    /// DontSaveKey uses a different size set: 64, 80, 96, 128 and 256 pixels. No entry below 64 is
    /// registered, so what a caller gets for 16 through 48 is left to ImageList.
    /// </summary>
    public static ImageList DontSaveKey
    {
        get
        {
            if (_dontSaveKey == null)
            {
                _dontSaveKey = new ImageList();
                _dontSaveKey.AddImage(() => Resources_MultiResImages.DontSaveKey_128, ImageListSize.Size128x128);
                // The 256-pixel entry is added second, right after 128. The remaining sizes then
                // follow in ascending order from 64.
                _dontSaveKey.AddImage(() => Resources_MultiResImages.DontSaveKey_256, ImageListSize.Size256x256);
                _dontSaveKey.AddImage(() => Resources_MultiResImages.DontSaveKey_64, ImageListSize.Size64x64);
                _dontSaveKey.AddImage(() => Resources_MultiResImages.DontSaveKey_80, ImageListSize.Size80x80);
                _dontSaveKey.AddImage(() => Resources_MultiResImages.DontSaveKey_96, ImageListSize.Size96x96);
            }

            return _dontSaveKey;
        }
    }

    /// <summary>
    /// DontSharePublicKey registers the same five large sizes, in the same order as DontSaveKey.
    /// </summary>
    public static ImageList DontSharePublicKey
    {
        get
        {
            if (_dontSharePublicKey == null)
            {
                // This builds a separate cache from DontSaveKey, even though both lists use the
                // same sizes.
                _dontSharePublicKey = new ImageList();
                _dontSharePublicKey.AddImage(() => Resources_MultiResImages.DontSharePublicKey_128, ImageListSize.Size128x128);
                _dontSharePublicKey.AddImage(() => Resources_MultiResImages.DontSharePublicKey_256, ImageListSize.Size256x256);
                _dontSharePublicKey.AddImage(() => Resources_MultiResImages.DontSharePublicKey_64, ImageListSize.Size64x64);
                _dontSharePublicKey.AddImage(() => Resources_MultiResImages.DontSharePublicKey_80, ImageListSize.Size80x80);
                _dontSharePublicKey.AddImage(() => Resources_MultiResImages.DontSharePublicKey_96, ImageListSize.Size96x96);
            }

            return _dontSharePublicKey;
        }
    }

    /// <summary>
    /// Encryption registers the standard seven sizes, but in the order 128, 32, 48, 64, 16, 20, 24.
    /// </summary>
    public static ImageList Encryption
    {
        get
        {
            if (_encryption == null)
            {
                _encryption = new ImageList();
                _encryption.AddImage(() => Resources_MultiResImages.Encryption_128, ImageListSize.Size128x128);
                // Sizes 32 to 64 are added before the small ones. Someone who edits this list to
                // match the others must keep all seven pairings intact.
                _encryption.AddImage(() => Resources_MultiResImages.Encryption_32, ImageListSize.Size32x32);
                _encryption.AddImage(() => Resources_MultiResImages.Encryption_48, ImageListSize.Size48x48);
                _encryption.AddImage(() => Resources_MultiResImages.Encryption_64, ImageListSize.Size64x64);
                // The small sizes 16, 20 and 24 come last, which completes the same seven-size set
                // the other lists use.
                _encryption.AddImage(() => Resources_MultiResImages.Encryption_16, ImageListSize.Size16x16);
                _encryption.AddImage(() => Resources_MultiResImages.Encryption_20, ImageListSize.Size20x20);
                _encryption.AddImage(() => Resources_MultiResImages.Encryption_24, ImageListSize.Size24x24);
            }

            return _encryption;
        }
    }

    /// <summary>
    /// Keypair uses the standard seven sizes in the usual order: 128 first, then ascending from 16.
    /// </summary>
    public static ImageList Keypair
    {
        get
        {
            if (_keypair == null)
            {
                _keypair = new ImageList();
                _keypair.AddImage(() => Resources_MultiResImages.Keypair_128, ImageListSize.Size128x128);
                _keypair.AddImage(() => Resources_MultiResImages.Keypair_16, ImageListSize.Size16x16);
                _keypair.AddImage(() => Resources_MultiResImages.Keypair_20, ImageListSize.Size20x20);
                _keypair.AddImage(() => Resources_MultiResImages.Keypair_24, ImageListSize.Size24x24);
                _keypair.AddImage(() => Resources_MultiResImages.Keypair_32, ImageListSize.Size32x32);
                _keypair.AddImage(() => Resources_MultiResImages.Keypair_48, ImageListSize.Size48x48);
                _keypair.AddImage(() => Resources_MultiResImages.Keypair_64, ImageListSize.Size64x64);
            }

            return _keypair;
        }
    }

    /// <summary>
    /// SavePublicKey registers the large set of 128, 256, 64, 80 and 96 pixels, matching
    /// DontSaveKey.
    /// </summary>
    public static ImageList SavePublicKey
    {
        get
        {
            if (_savePublicKey == null)
            {
                _savePublicKey = new ImageList();
                _savePublicKey.AddImage(() => Resources_MultiResImages.SavePublicKey_128, ImageListSize.Size128x128);
                // As in the other large-size lists, 256 follows 128. The 64, 80 and 96 entries
                // come after it.
                _savePublicKey.AddImage(() => Resources_MultiResImages.SavePublicKey_256, ImageListSize.Size256x256);
                _savePublicKey.AddImage(() => Resources_MultiResImages.SavePublicKey_64, ImageListSize.Size64x64);
                _savePublicKey.AddImage(() => Resources_MultiResImages.SavePublicKey_80, ImageListSize.Size80x80);
                _savePublicKey.AddImage(() => Resources_MultiResImages.SavePublicKey_96, ImageListSize.Size96x96);
            }

            return _savePublicKey;
        }
    }

    /// <summary>
    /// SharePublicKey mirrors SavePublicKey's five large sizes and their order, but reads the
    /// SharePublicKey_ resources.
    /// </summary>
    public static ImageList SharePublicKey
    {
        get
        {
            if (_sharePublicKey == null)
            {
                _sharePublicKey = new ImageList();
                _sharePublicKey.AddImage(() => Resources_MultiResImages.SharePublicKey_128, ImageListSize.Size128x128);
                _sharePublicKey.AddImage(() => Resources_MultiResImages.SharePublicKey_256, ImageListSize.Size256x256);
                _sharePublicKey.AddImage(() => Resources_MultiResImages.SharePublicKey_64, ImageListSize.Size64x64);
                _sharePublicKey.AddImage(() => Resources_MultiResImages.SharePublicKey_80, ImageListSize.Size80x80);
                _sharePublicKey.AddImage(() => Resources_MultiResImages.SharePublicKey_96, ImageListSize.Size96x96);
            }

            return _sharePublicKey;
        }
    }

    /// <summary>
    /// The public name UserOutlineSmall maps to the field _userOutline_small and to the resources
    /// prefixed UserOutline_small_. Renaming one of them does not rename the others.
    /// </summary>
    public static ImageList UserOutlineSmall
    {
        get
        {
            // This field is separate from _userOutline, so reading UserOutlineSmall neither builds
            // nor reuses the UserOutline list.
            if (_userOutline_small == null)
            {
                _userOutline_small = new ImageList();
                // This list registers the standard seven sizes, taken from the small-variant
                // resource set.
                _userOutline_small.AddImage(() => Resources_MultiResImages.UserOutline_small_128, ImageListSize.Size128x128);
                _userOutline_small.AddImage(() => Resources_MultiResImages.UserOutline_small_16, ImageListSize.Size16x16);
                _userOutline_small.AddImage(() => Resources_MultiResImages.UserOutline_small_20, ImageListSize.Size20x20);
                _userOutline_small.AddImage(() => Resources_MultiResImages.UserOutline_small_24, ImageListSize.Size24x24);
                _userOutline_small.AddImage(() => Resources_MultiResImages.UserOutline_small_32, ImageListSize.Size32x32);
                _userOutline_small.AddImage(() => Resources_MultiResImages.UserOutline_small_48, ImageListSize.Size48x48);
                _userOutline_small.AddImage(() => Resources_MultiResImages.UserOutline_small_64, ImageListSize.Size64x64);
            }

            return _userOutline_small;
        }
    }

    /// <summary>
    /// UserOutline registers its own seven sizes from the UserOutline_ resources, independent of
    /// UserOutlineSmall.
    /// </summary>
    public static ImageList UserOutline
    {
        get
        {
            if (_userOutline == null)
            {
                _userOutline = new ImageList();
                _userOutline.AddImage(() => Resources_MultiResImages.UserOutline_128, ImageListSize.Size128x128);
                _userOutline.AddImage(() => Resources_MultiResImages.UserOutline_16, ImageListSize.Size16x16);
                _userOutline.AddImage(() => Resources_MultiResImages.UserOutline_20, ImageListSize.Size20x20);
                _userOutline.AddImage(() => Resources_MultiResImages.UserOutline_24, ImageListSize.Size24x24);
                _userOutline.AddImage(() => Resources_MultiResImages.UserOutline_32, ImageListSize.Size32x32);
                _userOutline.AddImage(() => Resources_MultiResImages.UserOutline_48, ImageListSize.Size48x48);
                _userOutline.AddImage(() => Resources_MultiResImages.UserOutline_64, ImageListSize.Size64x64);
            }

            return _userOutline;
        }
    }

    /// <summary>
    /// Edit follows the standard seven-size pattern, with 128 first.
    /// </summary>
    public static ImageList Edit
    {
        get
        {
            if (_edit == null)
            {
                // The list is created only when _edit is null, which means on the first read of
                // Edit.
                _edit = new ImageList();
                _edit.AddImage(() => Resources_MultiResImages.Edit_128, ImageListSize.Size128x128);
                _edit.AddImage(() => Resources_MultiResImages.Edit_16, ImageListSize.Size16x16);
                _edit.AddImage(() => Resources_MultiResImages.Edit_20, ImageListSize.Size20x20);
                _edit.AddImage(() => Resources_MultiResImages.Edit_24, ImageListSize.Size24x24);
                _edit.AddImage(() => Resources_MultiResImages.Edit_32, ImageListSize.Size32x32);
                _edit.AddImage(() => Resources_MultiResImages.Edit_48, ImageListSize.Size48x48);
                _edit.AddImage(() => Resources_MultiResImages.Edit_64, ImageListSize.Size64x64);
            }

            return _edit;
        }
    }

    /// <summary>
    /// Move registers the standard seven sizes from the Move_ resources.
    /// </summary>
    public static ImageList Move
    {
        get
        {
            if (_move == null)
            {
                _move = new ImageList();
                _move.AddImage(() => Resources_MultiResImages.Move_128, ImageListSize.Size128x128);
                _move.AddImage(() => Resources_MultiResImages.Move_16, ImageListSize.Size16x16);
                _move.AddImage(() => Resources_MultiResImages.Move_20, ImageListSize.Size20x20);
                _move.AddImage(() => Resources_MultiResImages.Move_24, ImageListSize.Size24x24);
                _move.AddImage(() => Resources_MultiResImages.Move_32, ImageListSize.Size32x32);
                _move.AddImage(() => Resources_MultiResImages.Move_48, ImageListSize.Size48x48);
                _move.AddImage(() => Resources_MultiResImages.Move_64, ImageListSize.Size64x64);
            }

            return _move;
        }
    }

    /// <summary>
    /// PhoneOutline registers the standard seven sizes in the usual order.
    /// </summary>
    public static ImageList PhoneOutline
    {
        get
        {
            if (_phoneOutline == null)
            {
                _phoneOutline = new ImageList();
                _phoneOutline.AddImage(() => Resources_MultiResImages.PhoneOutline_128, ImageListSize.Size128x128);
                _phoneOutline.AddImage(() => Resources_MultiResImages.PhoneOutline_16, ImageListSize.Size16x16);
                _phoneOutline.AddImage(() => Resources_MultiResImages.PhoneOutline_20, ImageListSize.Size20x20);
                _phoneOutline.AddImage(() => Resources_MultiResImages.PhoneOutline_24, ImageListSize.Size24x24);
                _phoneOutline.AddImage(() => Resources_MultiResImages.PhoneOutline_32, ImageListSize.Size32x32);
                _phoneOutline.AddImage(() => Resources_MultiResImages.PhoneOutline_48, ImageListSize.Size48x48);
                _phoneOutline.AddImage(() => Resources_MultiResImages.PhoneOutline_64, ImageListSize.Size64x64);
            }

            return _phoneOutline;
        }
    }

    /// <summary>
    /// WatchFilled registers the standard seven sizes, each delegate reading a WatchFilled_
    /// resource.
    /// </summary>
    public static ImageList WatchFilled
    {
        get
        {
            if (_watchFilled == null)
            {
                _watchFilled = new ImageList();
                _watchFilled.AddImage(() => Resources_MultiResImages.WatchFilled_128, ImageListSize.Size128x128);
                _watchFilled.AddImage(() => Resources_MultiResImages.WatchFilled_16, ImageListSize.Size16x16);
                _watchFilled.AddImage(() => Resources_MultiResImages.WatchFilled_20, ImageListSize.Size20x20);
                _watchFilled.AddImage(() => Resources_MultiResImages.WatchFilled_24, ImageListSize.Size24x24);
                _watchFilled.AddImage(() => Resources_MultiResImages.WatchFilled_32, ImageListSize.Size32x32);
                _watchFilled.AddImage(() => Resources_MultiResImages.WatchFilled_48, ImageListSize.Size48x48);
                _watchFilled.AddImage(() => Resources_MultiResImages.WatchFilled_64, ImageListSize.Size64x64);
            }

            return _watchFilled;
        }
    }

    /// <summary>
    /// AddTag registers the standard seven sizes, with 128 first and then 16 through 64.
    /// </summary>
    public static ImageList AddTag
    {
        get
        {
            if (_addTag == null)
            {
                _addTag = new ImageList();
                _addTag.AddImage(() => Resources_MultiResImages.AddTag_128, ImageListSize.Size128x128);
                _addTag.AddImage(() => Resources_MultiResImages.AddTag_16, ImageListSize.Size16x16);
                _addTag.AddImage(() => Resources_MultiResImages.AddTag_20, ImageListSize.Size20x20);
                _addTag.AddImage(() => Resources_MultiResImages.AddTag_24, ImageListSize.Size24x24);
                _addTag.AddImage(() => Resources_MultiResImages.AddTag_32, ImageListSize.Size32x32);
                _addTag.AddImage(() => Resources_MultiResImages.AddTag_48, ImageListSize.Size48x48);
                _addTag.AddImage(() => Resources_MultiResImages.AddTag_64, ImageListSize.Size64x64);
            }

            // Like every getter here, this returns the same cached list on every read after the
            // first.
            return _addTag;
        }
    }
}
