/*
 * Exposes named icons as static ImageList properties. Each property is built on first read from
 * seven resource images at 16, 20, 24, 32, 48, 64 and 128 pixels square. Every getter follows the
 * same path: test its backing field, and if it is null, create an ImageList, register one delegate
 * per size that reads the matching Resources_MultiResImages property, then return the cached list.
 * The shown getters never clear a field, so after the first read every caller shares one instance.
 * The properties do not depend on each other, so they can be read in any order.
 */
namespace RenriVel;

public static partial class MultiResImageResources
{
    /// <summary>
    /// Returns the single ImageList for the ThreadView icon and creates it on the first read. Later
    /// reads return the same object, so any change a caller makes to the list is seen by every
    /// other caller.
    /// </summary>
    public static Common.UI.ImageList.ImageList ThreadView
    {
        get
        {
            // A null backing field is the only sign that the list has not been built yet. This
            // getter never sets the field back to null, so the block below runs on the first read
            // and is skipped afterward.
            if (_threadView == null)
            {
                // The new list is stored in the field before any image is added. The field
                // therefore already points to the list while the seven AddImage calls below run.
                _threadView = new Common.UI.ImageList.ImageList();
                // Each image is passed as a lambda rather than as a bitmap, so
                // Resources_MultiResImages.ThreadView_128 is not read here. Its getter runs only
                // when the ImageList invokes the delegate. The 128x128 entry is added first, and
                // the remaining sizes follow in rising order from 16 to 64.
                _threadView.AddImage(() => Resources_MultiResImages.ThreadView_128, Common.UI.ImageList.ImageListSize.Size128x128);
                _threadView.AddImage(() => Resources_MultiResImages.ThreadView_16, Common.UI.ImageList.ImageListSize.Size16x16);
                _threadView.AddImage(() => Resources_MultiResImages.ThreadView_20, Common.UI.ImageList.ImageListSize.Size20x20);
                _threadView.AddImage(() => Resources_MultiResImages.ThreadView_24, Common.UI.ImageList.ImageListSize.Size24x24);
                _threadView.AddImage(() => Resources_MultiResImages.ThreadView_32, Common.UI.ImageList.ImageListSize.Size32x32);
                _threadView.AddImage(() => Resources_MultiResImages.ThreadView_48, Common.UI.ImageList.ImageListSize.Size48x48);
                // This is the seventh and last entry, so the list ends up with one delegate for
                // each of the sizes 16, 20, 24, 32, 48, 64 and 128.
                _threadView.AddImage(() => Resources_MultiResImages.ThreadView_64, Common.UI.ImageList.ImageListSize.Size64x64);
            }
            // On every call after the first, control comes straight here and returns the cached
            // list without touching any resource.
            return _threadView;
        }
    }

    /// <summary>
    /// Follows the same lazy pattern as ThreadView for the Shorten images, with _shorten as the
    /// cache.
    /// </summary>
    public static Common.UI.ImageList.ImageList Shorten
    {
        get
        {
            if (_shorten == null)
            {
                // The field is assigned before the AddImage calls. If one of those calls throws,
                // _shorten already holds a partly filled list, and later reads return that list
                // without running this block again.
                _shorten = new Common.UI.ImageList.ImageList();
                _shorten.AddImage(() => Resources_MultiResImages.Shorten_128, Common.UI.ImageList.ImageListSize.Size128x128);
                _shorten.AddImage(() => Resources_MultiResImages.Shorten_16, Common.UI.ImageList.ImageListSize.Size16x16);
                _shorten.AddImage(() => Resources_MultiResImages.Shorten_20, Common.UI.ImageList.ImageListSize.Size20x20);
                _shorten.AddImage(() => Resources_MultiResImages.Shorten_24, Common.UI.ImageList.ImageListSize.Size24x24);
                _shorten.AddImage(() => Resources_MultiResImages.Shorten_32, Common.UI.ImageList.ImageListSize.Size32x32);
                _shorten.AddImage(() => Resources_MultiResImages.Shorten_48, Common.UI.ImageList.ImageListSize.Size48x48);
                // The Size64x64 entry closes the set; the 128x128 image was registered at the top
                // of the block.
                _shorten.AddImage(() => Resources_MultiResImages.Shorten_64, Common.UI.ImageList.ImageListSize.Size64x64);
            }
            return _shorten;
        }
    }

    /// <summary>
    /// Lazily builds and caches the SendLater icon list in _sendLater.
    /// </summary>
    public static Common.UI.ImageList.ImageList SendLater
    {
        get
        {
            if (_sendLater == null)
            {
                _sendLater = new Common.UI.ImageList.ImageList();
                // Each line pairs a resource whose name ends in a size with the ImageListSize of
                // that same size, for example SendLater_48 with Size48x48. Adding or changing a
                // size means changing both halves of the line together.
                _sendLater.AddImage(() => Resources_MultiResImages.SendLater_128, Common.UI.ImageList.ImageListSize.Size128x128);
                _sendLater.AddImage(() => Resources_MultiResImages.SendLater_16, Common.UI.ImageList.ImageListSize.Size16x16);
                _sendLater.AddImage(() => Resources_MultiResImages.SendLater_20, Common.UI.ImageList.ImageListSize.Size20x20);
                _sendLater.AddImage(() => Resources_MultiResImages.SendLater_24, Common.UI.ImageList.ImageListSize.Size24x24);
                _sendLater.AddImage(() => Resources_MultiResImages.SendLater_32, Common.UI.ImageList.ImageListSize.Size32x32);
                _sendLater.AddImage(() => Resources_MultiResImages.SendLater_48, Common.UI.ImageList.ImageListSize.Size48x48);
                _sendLater.AddImage(() => Resources_MultiResImages.SendLater_64, Common.UI.ImageList.ImageListSize.Size64x64);
            }
            return _sendLater;
        }
    }

    /// <summary>
    /// Lazily builds and caches the Rewrite icon list in _rewrite.
    /// </summary>
    public static Common.UI.ImageList.ImageList Rewrite
    {
        get
        {
            if (_rewrite == null)
            {
                // Trace: on the first read _rewrite is null, so this list is created, stored and
                // given seven delegates. On the second read _rewrite is not null, the if is
                // skipped, and the same list is returned without any resource access.
                _rewrite = new Common.UI.ImageList.ImageList();
                _rewrite.AddImage(() => Resources_MultiResImages.Rewrite_128, Common.UI.ImageList.ImageListSize.Size128x128);
                _rewrite.AddImage(() => Resources_MultiResImages.Rewrite_16, Common.UI.ImageList.ImageListSize.Size16x16);
                _rewrite.AddImage(() => Resources_MultiResImages.Rewrite_20, Common.UI.ImageList.ImageListSize.Size20x20);
                _rewrite.AddImage(() => Resources_MultiResImages.Rewrite_24, Common.UI.ImageList.ImageListSize.Size24x24);
                _rewrite.AddImage(() => Resources_MultiResImages.Rewrite_32, Common.UI.ImageList.ImageListSize.Size32x32);
                _rewrite.AddImage(() => Resources_MultiResImages.Rewrite_48, Common.UI.ImageList.ImageListSize.Size48x48);
                _rewrite.AddImage(() => Resources_MultiResImages.Rewrite_64, Common.UI.ImageList.ImageListSize.Size64x64);
            }
            return _rewrite;
        }
    }

    /// <summary>
    /// Lazily builds and caches the Rephrase icon list in _rephrase, using the same seven sizes as
    /// the other properties.
    /// </summary>
    public static Common.UI.ImageList.ImageList Rephrase
    {
        get
        {
            if (_rephrase == null)
            {
                _rephrase = new Common.UI.ImageList.ImageList();
                _rephrase.AddImage(() => Resources_MultiResImages.Rephrase_128, Common.UI.ImageList.ImageListSize.Size128x128);
                _rephrase.AddImage(() => Resources_MultiResImages.Rephrase_16, Common.UI.ImageList.ImageListSize.Size16x16);
                _rephrase.AddImage(() => Resources_MultiResImages.Rephrase_20, Common.UI.ImageList.ImageListSize.Size20x20);
                _rephrase.AddImage(() => Resources_MultiResImages.Rephrase_24, Common.UI.ImageList.ImageListSize.Size24x24);
                _rephrase.AddImage(() => Resources_MultiResImages.Rephrase_32, Common.UI.ImageList.ImageListSize.Size32x32);
                _rephrase.AddImage(() => Resources_MultiResImages.Rephrase_48, Common.UI.ImageList.ImageListSize.Size48x48);
                _rephrase.AddImage(() => Resources_MultiResImages.Rephrase_64, Common.UI.ImageList.ImageListSize.Size64x64);
            }
            // Every read returns this field. Two reads of Rephrase therefore yield references to
            // one object, not two equal copies.
            return _rephrase;
        }
    }

    /// <summary>
    /// Lazily builds and caches the Proofread icon list in _proofread.
    /// </summary>
    public static Common.UI.ImageList.ImageList Proofread
    {
        get
        {
            // The check compares against null only. No size or content test is made, so a list
            // that exists is returned even if it holds fewer than seven images.
            if (_proofread == null)
            {
                _proofread = new Common.UI.ImageList.ImageList();
                _proofread.AddImage(() => Resources_MultiResImages.Proofread_128, Common.UI.ImageList.ImageListSize.Size128x128);
                _proofread.AddImage(() => Resources_MultiResImages.Proofread_16, Common.UI.ImageList.ImageListSize.Size16x16);
                _proofread.AddImage(() => Resources_MultiResImages.Proofread_20, Common.UI.ImageList.ImageListSize.Size20x20);
                _proofread.AddImage(() => Resources_MultiResImages.Proofread_24, Common.UI.ImageList.ImageListSize.Size24x24);
                _proofread.AddImage(() => Resources_MultiResImages.Proofread_32, Common.UI.ImageList.ImageListSize.Size32x32);
                _proofread.AddImage(() => Resources_MultiResImages.Proofread_48, Common.UI.ImageList.ImageListSize.Size48x48);
                _proofread.AddImage(() => Resources_MultiResImages.Proofread_64, Common.UI.ImageList.ImageListSize.Size64x64);
            }
            return _proofread;
        }
    }

    /// <summary>
    /// Lazily builds and caches the Lengthen icon list in _lengthen.
    /// </summary>
    public static Common.UI.ImageList.ImageList Lengthen
    {
        get
        {
            if (_lengthen == null)
            {
                // Reading this property does not read Lengthen or any other property. Each list is
                // built only from its own group of resources.
                _lengthen = new Common.UI.ImageList.ImageList();
                _lengthen.AddImage(() => Resources_MultiResImages.Lengthen_128, Common.UI.ImageList.ImageListSize.Size128x128);
                _lengthen.AddImage(() => Resources_MultiResImages.Lengthen_16, Common.UI.ImageList.ImageListSize.Size16x16);
                _lengthen.AddImage(() => Resources_MultiResImages.Lengthen_20, Common.UI.ImageList.ImageListSize.Size20x20);
                _lengthen.AddImage(() => Resources_MultiResImages.Lengthen_24, Common.UI.ImageList.ImageListSize.Size24x24);
                _lengthen.AddImage(() => Resources_MultiResImages.Lengthen_32, Common.UI.ImageList.ImageListSize.Size32x32);
                _lengthen.AddImage(() => Resources_MultiResImages.Lengthen_48, Common.UI.ImageList.ImageListSize.Size48x48);
                _lengthen.AddImage(() => Resources_MultiResImages.Lengthen_64, Common.UI.ImageList.ImageListSize.Size64x64);
            }
            return _lengthen;
        }
    }

    /// <summary>
    /// Lazily builds and caches the GenerateText icon list in _generateText.
    /// </summary>
    public static Common.UI.ImageList.ImageList GenerateText
    {
        get
        {
            if (_generateText == null)
            {
                _generateText = new Common.UI.ImageList.ImageList();
                // The lambdas capture no local state; each one only reads a static resource
                // property. They return whatever that property yields at the moment the delegate
                // is invoked.
                _generateText.AddImage(() => Resources_MultiResImages.GenerateText_128, Common.UI.ImageList.ImageListSize.Size128x128);
                _generateText.AddImage(() => Resources_MultiResImages.GenerateText_16, Common.UI.ImageList.ImageListSize.Size16x16);
                _generateText.AddImage(() => Resources_MultiResImages.GenerateText_20, Common.UI.ImageList.ImageListSize.Size20x20);
                _generateText.AddImage(() => Resources_MultiResImages.GenerateText_24, Common.UI.ImageList.ImageListSize.Size24x24);
                _generateText.AddImage(() => Resources_MultiResImages.GenerateText_32, Common.UI.ImageList.ImageListSize.Size32x32);
                _generateText.AddImage(() => Resources_MultiResImages.GenerateText_48, Common.UI.ImageList.ImageListSize.Size48x48);
                _generateText.AddImage(() => Resources_MultiResImages.GenerateText_64, Common.UI.ImageList.ImageListSize.Size64x64);
            }
            return _generateText;
        }
    }

    /// <summary>
    /// Lazily builds and caches the DeletePermanently icon list in _deletePermanently.
    /// </summary>
    public static Common.UI.ImageList.ImageList DeletePermanently
    {
        get
        {
            if (_deletePermanently == null)
            {
                // The construction here has the same shape as the other getters: one new list,
                // then seven AddImage calls from 128 down through 16 to 64.
                _deletePermanently = new Common.UI.ImageList.ImageList();
                _deletePermanently.AddImage(() => Resources_MultiResImages.DeletePermanently_128, Common.UI.ImageList.ImageListSize.Size128x128);
                _deletePermanently.AddImage(() => Resources_MultiResImages.DeletePermanently_16, Common.UI.ImageList.ImageListSize.Size16x16);
                _deletePermanently.AddImage(() => Resources_MultiResImages.DeletePermanently_20, Common.UI.ImageList.ImageListSize.Size20x20);
                _deletePermanently.AddImage(() => Resources_MultiResImages.DeletePermanently_24, Common.UI.ImageList.ImageListSize.Size24x24);
                _deletePermanently.AddImage(() => Resources_MultiResImages.DeletePermanently_32, Common.UI.ImageList.ImageListSize.Size32x32);
                _deletePermanently.AddImage(() => Resources_MultiResImages.DeletePermanently_48, Common.UI.ImageList.ImageListSize.Size48x48);
                _deletePermanently.AddImage(() => Resources_MultiResImages.DeletePermanently_64, Common.UI.ImageList.ImageListSize.Size64x64);
            }
            return _deletePermanently;
        }
    }

    /// <summary>
    /// Exposed as TrashSmall, stored in _trash_small, and read from the Trash_small_* resources.
    /// The names differ in casing and underscores but refer to one icon.
    /// </summary>
    public static Common.UI.ImageList.ImageList TrashSmall
    {
        get
        {
            // The word small in the name does not shrink the set of sizes. This list still
            // registers all seven sizes, including 128x128.
            if (_trash_small == null)
            {
                _trash_small = new Common.UI.ImageList.ImageList();
                _trash_small.AddImage(() => Resources_MultiResImages.Trash_small_128, Common.UI.ImageList.ImageListSize.Size128x128);
                _trash_small.AddImage(() => Resources_MultiResImages.Trash_small_16, Common.UI.ImageList.ImageListSize.Size16x16);
                _trash_small.AddImage(() => Resources_MultiResImages.Trash_small_20, Common.UI.ImageList.ImageListSize.Size20x20);
                _trash_small.AddImage(() => Resources_MultiResImages.Trash_small_24, Common.UI.ImageList.ImageListSize.Size24x24);
                _trash_small.AddImage(() => Resources_MultiResImages.Trash_small_32, Common.UI.ImageList.ImageListSize.Size32x32);
                _trash_small.AddImage(() => Resources_MultiResImages.Trash_small_48, Common.UI.ImageList.ImageListSize.Size48x48);
                _trash_small.AddImage(() => Resources_MultiResImages.Trash_small_64, Common.UI.ImageList.ImageListSize.Size64x64);
            }
            return _trash_small;
        }
    }

    /// <summary>
    /// Lazily builds and caches the Send icon list in _send. It is a separate list from SendLater,
    /// with its own field and its own resources.
    /// </summary>
    public static Common.UI.ImageList.ImageList Send
    {
        get
        {
            if (_send == null)
            {
                _send = new Common.UI.ImageList.ImageList();
                // The Send_* resources fill this list and no other. Reading SendLater does not
                // create or change _send.
                _send.AddImage(() => Resources_MultiResImages.Send_128, Common.UI.ImageList.ImageListSize.Size128x128);
                _send.AddImage(() => Resources_MultiResImages.Send_16, Common.UI.ImageList.ImageListSize.Size16x16);
                _send.AddImage(() => Resources_MultiResImages.Send_20, Common.UI.ImageList.ImageListSize.Size20x20);
                _send.AddImage(() => Resources_MultiResImages.Send_24, Common.UI.ImageList.ImageListSize.Size24x24);
                _send.AddImage(() => Resources_MultiResImages.Send_32, Common.UI.ImageList.ImageListSize.Size32x32);
                _send.AddImage(() => Resources_MultiResImages.Send_48, Common.UI.ImageList.ImageListSize.Size48x48);
                _send.AddImage(() => Resources_MultiResImages.Send_64, Common.UI.ImageList.ImageListSize.Size64x64);
            }
            return _send;
        }
    }

    /// <summary>
    /// Lazily builds and caches the Invite icon list in _invite.
    /// </summary>
    public static Common.UI.ImageList.ImageList Invite
    {
        get
        {
            if (_invite == null)
            {
                _invite = new Common.UI.ImageList.ImageList();
                // Seven AddImage calls follow. Only the 128 entry comes before the ascending run
                // from 16 to 64.
                _invite.AddImage(() => Resources_MultiResImages.Invite_128, Common.UI.ImageList.ImageListSize.Size128x128);
                _invite.AddImage(() => Resources_MultiResImages.Invite_16, Common.UI.ImageList.ImageListSize.Size16x16);
                _invite.AddImage(() => Resources_MultiResImages.Invite_20, Common.UI.ImageList.ImageListSize.Size20x20);
                _invite.AddImage(() => Resources_MultiResImages.Invite_24, Common.UI.ImageList.ImageListSize.Size24x24);
                _invite.AddImage(() => Resources_MultiResImages.Invite_32, Common.UI.ImageList.ImageListSize.Size32x32);
                _invite.AddImage(() => Resources_MultiResImages.Invite_48, Common.UI.ImageList.ImageListSize.Size48x48);
                _invite.AddImage(() => Resources_MultiResImages.Invite_64, Common.UI.ImageList.ImageListSize.Size64x64);
            }
            return _invite;
        }
    }

    /// <summary>
    /// Lazily builds and caches the Menu icon list in _menu.
    /// </summary>
    public static Common.UI.ImageList.ImageList Menu
    {
        get
        {
            if (_menu == null)
            {
                // A fresh ImageList is created only when _menu is null. Once it is set, reading
                // Menu never creates another list.
                _menu = new Common.UI.ImageList.ImageList();
                _menu.AddImage(() => Resources_MultiResImages.Menu_128, Common.UI.ImageList.ImageListSize.Size128x128);
                _menu.AddImage(() => Resources_MultiResImages.Menu_16, Common.UI.ImageList.ImageListSize.Size16x16);
                _menu.AddImage(() => Resources_MultiResImages.Menu_20, Common.UI.ImageList.ImageListSize.Size20x20);
                _menu.AddImage(() => Resources_MultiResImages.Menu_24, Common.UI.ImageList.ImageListSize.Size24x24);
                _menu.AddImage(() => Resources_MultiResImages.Menu_32, Common.UI.ImageList.ImageListSize.Size32x32);
                _menu.AddImage(() => Resources_MultiResImages.Menu_48, Common.UI.ImageList.ImageListSize.Size48x48);
                _menu.AddImage(() => Resources_MultiResImages.Menu_64, Common.UI.ImageList.ImageListSize.Size64x64);
            }
            return _menu;
        }
    }

    /// <summary>
    /// Lazily builds and caches the Team icon list in _team.
    /// </summary>
    public static Common.UI.ImageList.ImageList Team
    {
        get
        {
            if (_team == null)
            {
                _team = new Common.UI.ImageList.ImageList();
                _team.AddImage(() => Resources_MultiResImages.Team_128, Common.UI.ImageList.ImageListSize.Size128x128);
                _team.AddImage(() => Resources_MultiResImages.Team_16, Common.UI.ImageList.ImageListSize.Size16x16);
                _team.AddImage(() => Resources_MultiResImages.Team_20, Common.UI.ImageList.ImageListSize.Size20x20);
                _team.AddImage(() => Resources_MultiResImages.Team_24, Common.UI.ImageList.ImageListSize.Size24x24);
                _team.AddImage(() => Resources_MultiResImages.Team_32, Common.UI.ImageList.ImageListSize.Size32x32);
                _team.AddImage(() => Resources_MultiResImages.Team_48, Common.UI.ImageList.ImageListSize.Size48x48);
                // The last registration for Team. After this the list holds one delegate for each
                // of the seven sizes.
                _team.AddImage(() => Resources_MultiResImages.Team_64, Common.UI.ImageList.ImageListSize.Size64x64);
            }
            return _team;
        }
    }

    /// <summary>
    /// Lazily builds and caches the NextBlack icon list in _next_black, from the Next_black_*
    /// resources.
    /// </summary>
    public static Common.UI.ImageList.ImageList NextBlack
    {
        get
        {
            if (_next_black == null)
            {
                _next_black = new Common.UI.ImageList.ImageList();
                // The property name drops the underscore that the field and resource names keep. A
                // new size line has to use the Next_black_ spelling in the lambda.
                _next_black.AddImage(() => Resources_MultiResImages.Next_black_128, Common.UI.ImageList.ImageListSize.Size128x128);
                _next_black.AddImage(() => Resources_MultiResImages.Next_black_16, Common.UI.ImageList.ImageListSize.Size16x16);
                _next_black.AddImage(() => Resources_MultiResImages.Next_black_20, Common.UI.ImageList.ImageListSize.Size20x20);
                _next_black.AddImage(() => Resources_MultiResImages.Next_black_24, Common.UI.ImageList.ImageListSize.Size24x24);
                _next_black.AddImage(() => Resources_MultiResImages.Next_black_32, Common.UI.ImageList.ImageListSize.Size32x32);
                _next_black.AddImage(() => Resources_MultiResImages.Next_black_48, Common.UI.ImageList.ImageListSize.Size48x48);
                _next_black.AddImage(() => Resources_MultiResImages.Next_black_64, Common.UI.ImageList.ImageListSize.Size64x64);
            }
            return _next_black;
        }
    }

    /// <summary>
    /// Lazily builds and caches the PreviousBlack icon list in _previous_black. It is built
    /// separately from NextBlack, so reading one does not build the other.
    /// </summary>
    public static Common.UI.ImageList.ImageList PreviousBlack
    {
        get
        {
            if (_previous_black == null)
            {
                _previous_black = new Common.UI.ImageList.ImageList();
                // The Previous_black_* resources follow the same size suffixes as the Next_black_*
                // set, from 16 through 128.
                _previous_black.AddImage(() => Resources_MultiResImages.Previous_black_128, Common.UI.ImageList.ImageListSize.Size128x128);
                _previous_black.AddImage(() => Resources_MultiResImages.Previous_black_16, Common.UI.ImageList.ImageListSize.Size16x16);
                _previous_black.AddImage(() => Resources_MultiResImages.Previous_black_20, Common.UI.ImageList.ImageListSize.Size20x20);
                _previous_black.AddImage(() => Resources_MultiResImages.Previous_black_24, Common.UI.ImageList.ImageListSize.Size24x24);
                _previous_black.AddImage(() => Resources_MultiResImages.Previous_black_32, Common.UI.ImageList.ImageListSize.Size32x32);
                _previous_black.AddImage(() => Resources_MultiResImages.Previous_black_48, Common.UI.ImageList.ImageListSize.Size48x48);
                _previous_black.AddImage(() => Resources_MultiResImages.Previous_black_64, Common.UI.ImageList.ImageListSize.Size64x64);
            }
            return _previous_black;
        }
    }

    /// <summary>
    /// Lazily builds and caches the ReminderSmall icon list in _reminder_small, from the
    /// Reminder_small_* resources.
    /// </summary>
    public static Common.UI.ImageList.ImageList ReminderSmall
    {
        get
        {
            if (_reminder_small == null)
            {
                // As with TrashSmall, small is part of the resource name only. The full range of
                // seven sizes is still registered.
                _reminder_small = new Common.UI.ImageList.ImageList();
                _reminder_small.AddImage(() => Resources_MultiResImages.Reminder_small_128, Common.UI.ImageList.ImageListSize.Size128x128);
                _reminder_small.AddImage(() => Resources_MultiResImages.Reminder_small_16, Common.UI.ImageList.ImageListSize.Size16x16);
                _reminder_small.AddImage(() => Resources_MultiResImages.Reminder_small_20, Common.UI.ImageList.ImageListSize.Size20x20);
                _reminder_small.AddImage(() => Resources_MultiResImages.Reminder_small_24, Common.UI.ImageList.ImageListSize.Size24x24);
                _reminder_small.AddImage(() => Resources_MultiResImages.Reminder_small_32, Common.UI.ImageList.ImageListSize.Size32x32);
                _reminder_small.AddImage(() => Resources_MultiResImages.Reminder_small_48, Common.UI.ImageList.ImageListSize.Size48x48);
                _reminder_small.AddImage(() => Resources_MultiResImages.Reminder_small_64, Common.UI.ImageList.ImageListSize.Size64x64);
            }
            return _reminder_small;
        }
    }

    /// <summary>
    /// Lazily builds and caches the OnlineMeetingSmall icon list in _onlineMeeting_small, from the
    /// OnlineMeeting_small_* resources.
    /// </summary>
    public static Common.UI.ImageList.ImageList OnlineMeetingSmall
    {
        get
        {
            if (_onlineMeeting_small == null)
            {
                _onlineMeeting_small = new Common.UI.ImageList.ImageList();
                // The field name mixes camel case with an underscore suffix, while the property
                // name drops the underscore. The lambdas must use the OnlineMeeting_small_
                // resource spelling.
                _onlineMeeting_small.AddImage(() => Resources_MultiResImages.OnlineMeeting_small_128, Common.UI.ImageList.ImageListSize.Size128x128);
                _onlineMeeting_small.AddImage(() => Resources_MultiResImages.OnlineMeeting_small_16, Common.UI.ImageList.ImageListSize.Size16x16);
                _onlineMeeting_small.AddImage(() => Resources_MultiResImages.OnlineMeeting_small_20, Common.UI.ImageList.ImageListSize.Size20x20);
                _onlineMeeting_small.AddImage(() => Resources_MultiResImages.OnlineMeeting_small_24, Common.UI.ImageList.ImageListSize.Size24x24);
                _onlineMeeting_small.AddImage(() => Resources_MultiResImages.OnlineMeeting_small_32, Common.UI.ImageList.ImageListSize.Size32x32);
                _onlineMeeting_small.AddImage(() => Resources_MultiResImages.OnlineMeeting_small_48, Common.UI.ImageList.ImageListSize.Size48x48);
                _onlineMeeting_small.AddImage(() => Resources_MultiResImages.OnlineMeeting_small_64, Common.UI.ImageList.ImageListSize.Size64x64);
            }
            // Returns the cached list. Like every other getter in this class, it yields the same
            // instance on each call after the first.
            return _onlineMeeting_small;
        }
    }
}
