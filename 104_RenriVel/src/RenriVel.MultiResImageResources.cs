/*
 * Exposes named icons as static ImageList properties, each holding one picture at several pixel
 * sizes. Every getter follows the same lazy pattern. On the first read its backing field is null,
 * so the getter builds a new list, registers one delegate per size paired with an explicit
 * ImageListSize, stores the list and returns it. Later reads skip the build and return the stored
 * list. The getters share no state with each other and need no particular call order. Each
 * delegate reads Resources_MultiResImages only when the ImageList invokes it, not when the getter
 * runs.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel;

public static partial class MultiResImageResources
{
    /// <summary>
    /// Builds the small-icon set for this image with seven sizes in ascending order: 16, 20, 24,
    /// 32, 48, 64 and 128 pixels.
    /// </summary>
    public static ImageList ConversationsDisabled
    {
        get
        {
            // The null test is the only thing that decides whether to build. On the first read the
            // field is null and the list is created and filled. The field is then non-null, so a
            // second read goes straight to the return and gets the same object with its seven
            // entries, not a rebuilt copy.
            if (_conversationsDisabled == null)
            {
                _conversationsDisabled = new ImageList();
                // The first argument is a lambda, not the bitmap itself. The getter never reads
                // the resource property. It hands over code that reads it later, each time the
                // ImageList invokes the delegate.
                _conversationsDisabled.AddImage(() => Resources_MultiResImages.ConversationsDisabled_16, ImageListSize.Size16x16);
                _conversationsDisabled.AddImage(() => Resources_MultiResImages.ConversationsDisabled_20, ImageListSize.Size20x20);
                _conversationsDisabled.AddImage(() => Resources_MultiResImages.ConversationsDisabled_24, ImageListSize.Size24x24);
                _conversationsDisabled.AddImage(() => Resources_MultiResImages.ConversationsDisabled_32, ImageListSize.Size32x32);
                _conversationsDisabled.AddImage(() => Resources_MultiResImages.ConversationsDisabled_48, ImageListSize.Size48x48);
                _conversationsDisabled.AddImage(() => Resources_MultiResImages.ConversationsDisabled_64, ImageListSize.Size64x64);
                _conversationsDisabled.AddImage(() => Resources_MultiResImages.ConversationsDisabled_128, ImageListSize.Size128x128);
            }

            // Every caller receives the one cached list, so any change a caller makes to it is
            // seen by all later readers of this property.
            return _conversationsDisabled;
        }
    }
    
    /// <summary>
    /// Uses the same seven sizes in the same order as ConversationsDisabled. Any size a caller can
    /// request from one of these two lists has a registered match in the other.
    /// </summary>
    public static ImageList ConversationsEverywhere
    {
        get
        {
            if (_conversationsEverywhere == null)
            {
                _conversationsEverywhere = new ImageList();
                _conversationsEverywhere.AddImage(() => Resources_MultiResImages.ConversationsEverywhere_16, ImageListSize.Size16x16);
                _conversationsEverywhere.AddImage(() => Resources_MultiResImages.ConversationsEverywhere_20, ImageListSize.Size20x20);
                _conversationsEverywhere.AddImage(() => Resources_MultiResImages.ConversationsEverywhere_24, ImageListSize.Size24x24);
                _conversationsEverywhere.AddImage(() => Resources_MultiResImages.ConversationsEverywhere_32, ImageListSize.Size32x32);
                _conversationsEverywhere.AddImage(() => Resources_MultiResImages.ConversationsEverywhere_48, ImageListSize.Size48x48);
                _conversationsEverywhere.AddImage(() => Resources_MultiResImages.ConversationsEverywhere_64, ImageListSize.Size64x64);
                _conversationsEverywhere.AddImage(() => Resources_MultiResImages.ConversationsEverywhere_128, ImageListSize.Size128x128);
            }

            return _conversationsEverywhere;
        }
    }
    
    /// <summary>
    /// Starts a group of wizard-scale lists. Each has six sizes, 48, 64, 80, 96, 128 and 256, so
    /// none has an entry below 48 pixels. It has 80, 96 and 256, which none of the small-icon lists
    /// in this class registers.
    /// </summary>
    public static ImageList LayoutBottomWizard
    {
        get
        {
            // The backing field keeps the underscore form of the resource name, while the property
            // uses the joined form. Both names must be edited together when the resource is
            // renamed.
            if (_layoutBottom_wizard == null)
            {
                _layoutBottom_wizard = new ImageList();
                _layoutBottom_wizard.AddImage(() => Resources_MultiResImages.LayoutBottom_wizard_48, ImageListSize.Size48x48);
                _layoutBottom_wizard.AddImage(() => Resources_MultiResImages.LayoutBottom_wizard_64, ImageListSize.Size64x64);
                _layoutBottom_wizard.AddImage(() => Resources_MultiResImages.LayoutBottom_wizard_80, ImageListSize.Size80x80);
                _layoutBottom_wizard.AddImage(() => Resources_MultiResImages.LayoutBottom_wizard_96, ImageListSize.Size96x96);
                _layoutBottom_wizard.AddImage(() => Resources_MultiResImages.LayoutBottom_wizard_128, ImageListSize.Size128x128);
                _layoutBottom_wizard.AddImage(() => Resources_MultiResImages.LayoutBottom_wizard_256, ImageListSize.Size256x256);
            }

            // After the first read this returns the stored six-entry list without touching
            // Resources_MultiResImages again.
            return _layoutBottom_wizard;
        }
    }
    
    /// <summary>
    /// Same six wizard sizes as LayoutBottomWizard, registered from smallest to largest and drawn
    /// from its own resource entries.
    /// </summary>
    public static ImageList LayoutDetailRightWizard
    {
        get
        {
            // This list has its own field, so first reading it builds only this list. The other
            // layout lists stay unbuilt until they are read.
            if (_layoutDetailRight_wizard == null)
            {
                _layoutDetailRight_wizard = new ImageList();
                _layoutDetailRight_wizard.AddImage(() => Resources_MultiResImages.LayoutDetailRight_wizard_48, ImageListSize.Size48x48);
                _layoutDetailRight_wizard.AddImage(() => Resources_MultiResImages.LayoutDetailRight_wizard_64, ImageListSize.Size64x64);
                _layoutDetailRight_wizard.AddImage(() => Resources_MultiResImages.LayoutDetailRight_wizard_80, ImageListSize.Size80x80);
                _layoutDetailRight_wizard.AddImage(() => Resources_MultiResImages.LayoutDetailRight_wizard_96, ImageListSize.Size96x96);
                _layoutDetailRight_wizard.AddImage(() => Resources_MultiResImages.LayoutDetailRight_wizard_128, ImageListSize.Size128x128);
                _layoutDetailRight_wizard.AddImage(() => Resources_MultiResImages.LayoutDetailRight_wizard_256, ImageListSize.Size256x256);
            }

            return _layoutDetailRight_wizard;
        }
    }
    
    /// <summary>
    /// The third wizard layout list. It has the same 48 to 256 pixel range as the other two, so the
    /// three can be shown side by side at one size.
    /// </summary>
    public static ImageList LayoutNoDetailWizard
    {
        get
        {
            if (_layoutNoDetail_wizard == null)
            {
                // A fresh ImageList is created here and nowhere else for this property. The field
                // is assigned before the AddImage calls, and those calls fill that same object.
                _layoutNoDetail_wizard = new ImageList();
                _layoutNoDetail_wizard.AddImage(() => Resources_MultiResImages.LayoutNoDetail_wizard_48, ImageListSize.Size48x48);
                _layoutNoDetail_wizard.AddImage(() => Resources_MultiResImages.LayoutNoDetail_wizard_64, ImageListSize.Size64x64);
                _layoutNoDetail_wizard.AddImage(() => Resources_MultiResImages.LayoutNoDetail_wizard_80, ImageListSize.Size80x80);
                _layoutNoDetail_wizard.AddImage(() => Resources_MultiResImages.LayoutNoDetail_wizard_96, ImageListSize.Size96x96);
                _layoutNoDetail_wizard.AddImage(() => Resources_MultiResImages.LayoutNoDetail_wizard_128, ImageListSize.Size128x128);
                _layoutNoDetail_wizard.AddImage(() => Resources_MultiResImages.LayoutNoDetail_wizard_256, ImageListSize.Size256x256);
            }

            return _layoutNoDetail_wizard;
        }
    }
    
    /// <summary>
    /// A wizard-scale list kept apart from ConversationsDisabled, with its own field and resource
    /// entries. Reading one does not build the other. The two lists share only the 48, 64 and 128
    /// sizes.
    /// </summary>
    public static ImageList ConversationsDisabledWizard
    {
        get
        {
            if (_conversationsDisabled_wizard == null)
            {
                // Built only once, on the first read. A caller that reads this property repeatedly
                // pays the cost of the six AddImage calls a single time.
                _conversationsDisabled_wizard = new ImageList();
                _conversationsDisabled_wizard.AddImage(() => Resources_MultiResImages.ConversationsDisabled_wizard_48, ImageListSize.Size48x48);
                _conversationsDisabled_wizard.AddImage(() => Resources_MultiResImages.ConversationsDisabled_wizard_64, ImageListSize.Size64x64);
                _conversationsDisabled_wizard.AddImage(() => Resources_MultiResImages.ConversationsDisabled_wizard_80, ImageListSize.Size80x80);
                _conversationsDisabled_wizard.AddImage(() => Resources_MultiResImages.ConversationsDisabled_wizard_96, ImageListSize.Size96x96);
                _conversationsDisabled_wizard.AddImage(() => Resources_MultiResImages.ConversationsDisabled_wizard_128, ImageListSize.Size128x128);
                _conversationsDisabled_wizard.AddImage(() => Resources_MultiResImages.ConversationsDisabled_wizard_256, ImageListSize.Size256x256);
            }

            return _conversationsDisabled_wizard;
        }
    }
    
    /// <summary>
    /// The wizard-scale counterpart of ConversationsEverywhere. It has the same six sizes as
    /// ConversationsDisabledWizard, so the two wizard conversation lists offer matching
    /// resolutions.
    /// </summary>
    public static ImageList ConversationsEverywhereWizard
    {
        get
        {
            if (_conversationsEverywhere_wizard == null)
            {
                // Like the other wizard lists, it registers sizes from 48 up to 256. A request at
                // 16 or 32 pixels has no exact entry here.
                _conversationsEverywhere_wizard = new ImageList();
                _conversationsEverywhere_wizard.AddImage(() => Resources_MultiResImages.ConversationsEverywhere_wizard_48, ImageListSize.Size48x48);
                _conversationsEverywhere_wizard.AddImage(() => Resources_MultiResImages.ConversationsEverywhere_wizard_64, ImageListSize.Size64x64);
                _conversationsEverywhere_wizard.AddImage(() => Resources_MultiResImages.ConversationsEverywhere_wizard_80, ImageListSize.Size80x80);
                _conversationsEverywhere_wizard.AddImage(() => Resources_MultiResImages.ConversationsEverywhere_wizard_96, ImageListSize.Size96x96);
                _conversationsEverywhere_wizard.AddImage(() => Resources_MultiResImages.ConversationsEverywhere_wizard_128, ImageListSize.Size128x128);
                _conversationsEverywhere_wizard.AddImage(() => Resources_MultiResImages.ConversationsEverywhere_wizard_256, ImageListSize.Size256x256);
            }

            return _conversationsEverywhere_wizard;
        }
    }
    
    /// <summary>
    /// Registers the 128-pixel image first and then 16 through 64 in ascending order. Each call
    /// names its ImageListSize explicitly, so the position of a call is not what ties an image to
    /// its size.
    /// </summary>
    public static ImageList ClockSmall
    {
        get
        {
            if (_clock_small == null)
            {
                // Seven entries in total: 128, 16, 20, 24, 32, 48, 64. This is the same set of
                // sizes as the conversation lists, in a different call order.
                _clock_small = new ImageList();
                _clock_small.AddImage(() => Resources_MultiResImages.Clock_small_128, ImageListSize.Size128x128);
                _clock_small.AddImage(() => Resources_MultiResImages.Clock_small_16, ImageListSize.Size16x16);
                _clock_small.AddImage(() => Resources_MultiResImages.Clock_small_20, ImageListSize.Size20x20);
                _clock_small.AddImage(() => Resources_MultiResImages.Clock_small_24, ImageListSize.Size24x24);
                _clock_small.AddImage(() => Resources_MultiResImages.Clock_small_32, ImageListSize.Size32x32);
                _clock_small.AddImage(() => Resources_MultiResImages.Clock_small_48, ImageListSize.Size48x48);
                _clock_small.AddImage(() => Resources_MultiResImages.Clock_small_64, ImageListSize.Size64x64);
            }

            return _clock_small;
        }
    }
    
    /// <summary>
    /// Another seven-size small-icon list that starts with 128. Its backing field is independent of
    /// every other property, so reading it has no effect on the other lists.
    /// </summary>
    public static ImageList AuthorizationRequests
    {
        get
        {
            if (_authorizationRequests == null)
            {
                _authorizationRequests = new ImageList();
                // The resource property named inside each lambda must exist at compile time, but
                // it is read only when the delegate runs.
                _authorizationRequests.AddImage(() => Resources_MultiResImages.AuthorizationRequests_128, ImageListSize.Size128x128);
                _authorizationRequests.AddImage(() => Resources_MultiResImages.AuthorizationRequests_16, ImageListSize.Size16x16);
                _authorizationRequests.AddImage(() => Resources_MultiResImages.AuthorizationRequests_20, ImageListSize.Size20x20);
                _authorizationRequests.AddImage(() => Resources_MultiResImages.AuthorizationRequests_24, ImageListSize.Size24x24);
                _authorizationRequests.AddImage(() => Resources_MultiResImages.AuthorizationRequests_32, ImageListSize.Size32x32);
                _authorizationRequests.AddImage(() => Resources_MultiResImages.AuthorizationRequests_48, ImageListSize.Size48x48);
                _authorizationRequests.AddImage(() => Resources_MultiResImages.AuthorizationRequests_64, ImageListSize.Size64x64);
            }

            return _authorizationRequests;
        }
    }
    
    /// <summary>
    /// Same layout as AuthorizationRequests: 128 first, then 16, 20, 24, 32, 48 and 64.
    /// </summary>
    public static ImageList NewContact
    {
        get
        {
            if (_newContact == null)
            {
                _newContact = new ImageList();
                // Changing the order of these calls does not change which image goes with which
                // size, because the size travels with each call as its second argument.
                _newContact.AddImage(() => Resources_MultiResImages.NewContact_128, ImageListSize.Size128x128);
                _newContact.AddImage(() => Resources_MultiResImages.NewContact_16, ImageListSize.Size16x16);
                _newContact.AddImage(() => Resources_MultiResImages.NewContact_20, ImageListSize.Size20x20);
                _newContact.AddImage(() => Resources_MultiResImages.NewContact_24, ImageListSize.Size24x24);
                _newContact.AddImage(() => Resources_MultiResImages.NewContact_32, ImageListSize.Size32x32);
                _newContact.AddImage(() => Resources_MultiResImages.NewContact_48, ImageListSize.Size48x48);
                _newContact.AddImage(() => Resources_MultiResImages.NewContact_64, ImageListSize.Size64x64);
            }

            return _newContact;
        }
    }
    
    /// <summary>
    /// Registers its seven sizes in an order unlike any other list here: 128, 16, 20, 24, 48, 64
    /// and then 32 last. The set of sizes is still the usual small-icon set.
    /// </summary>
    public static ImageList Local
    {
        get
        {
            if (_local == null)
            {
                _local = new ImageList();
                _local.AddImage(() => Resources_MultiResImages.Local_128, ImageListSize.Size128x128);
                _local.AddImage(() => Resources_MultiResImages.Local_16, ImageListSize.Size16x16);
                _local.AddImage(() => Resources_MultiResImages.Local_20, ImageListSize.Size20x20);
                _local.AddImage(() => Resources_MultiResImages.Local_24, ImageListSize.Size24x24);
                _local.AddImage(() => Resources_MultiResImages.Local_48, ImageListSize.Size48x48);
                _local.AddImage(() => Resources_MultiResImages.Local_64, ImageListSize.Size64x64);
                // The 32-pixel entry comes after 64 here. Code that depends on insertion order
                // would see Local differently from its neighbors, while lookup by ImageListSize
                // sees the same seven sizes.
                _local.AddImage(() => Resources_MultiResImages.Local_32, ImageListSize.Size32x32);
            }

            return _local;
        }
    }
    
    /// <summary>
    /// Follows the common small-icon order of 128 and then 16 to 64, with one delegate per size.
    /// </summary>
    public static ImageList FileTransfer
    {
        get
        {
            if (_fileTransfer == null)
            {
                // Created only when _fileTransfer is still null. Once assigned, the field is never
                // reset here, so the list lives for as long as the class is loaded.
                _fileTransfer = new ImageList();
                _fileTransfer.AddImage(() => Resources_MultiResImages.FileTransfer_128, ImageListSize.Size128x128);
                _fileTransfer.AddImage(() => Resources_MultiResImages.FileTransfer_16, ImageListSize.Size16x16);
                _fileTransfer.AddImage(() => Resources_MultiResImages.FileTransfer_20, ImageListSize.Size20x20);
                _fileTransfer.AddImage(() => Resources_MultiResImages.FileTransfer_24, ImageListSize.Size24x24);
                _fileTransfer.AddImage(() => Resources_MultiResImages.FileTransfer_32, ImageListSize.Size32x32);
                _fileTransfer.AddImage(() => Resources_MultiResImages.FileTransfer_48, ImageListSize.Size48x48);
                _fileTransfer.AddImage(() => Resources_MultiResImages.FileTransfer_64, ImageListSize.Size64x64);
            }

            return _fileTransfer;
        }
    }
    
    /// <summary>
    /// Seven-size small-icon list, built the same way as ReplySmall, which follows it.
    /// </summary>
    public static ImageList ForwardSmall
    {
        get
        {
            if (_forward_small == null)
            {
                _forward_small = new ImageList();
                _forward_small.AddImage(() => Resources_MultiResImages.Forward_small_128, ImageListSize.Size128x128);
                _forward_small.AddImage(() => Resources_MultiResImages.Forward_small_16, ImageListSize.Size16x16);
                _forward_small.AddImage(() => Resources_MultiResImages.Forward_small_20, ImageListSize.Size20x20);
                _forward_small.AddImage(() => Resources_MultiResImages.Forward_small_24, ImageListSize.Size24x24);
                _forward_small.AddImage(() => Resources_MultiResImages.Forward_small_32, ImageListSize.Size32x32);
                _forward_small.AddImage(() => Resources_MultiResImages.Forward_small_48, ImageListSize.Size48x48);
                _forward_small.AddImage(() => Resources_MultiResImages.Forward_small_64, ImageListSize.Size64x64);
            }

            return _forward_small;
        }
    }
    
    /// <summary>
    /// Mirrors ForwardSmall size for size. It reads the Reply_small resources instead of the
    /// Forward_small ones.
    /// </summary>
    public static ImageList ReplySmall
    {
        get
        {
            if (_reply_small == null)
            {
                _reply_small = new ImageList();
                _reply_small.AddImage(() => Resources_MultiResImages.Reply_small_128, ImageListSize.Size128x128);
                _reply_small.AddImage(() => Resources_MultiResImages.Reply_small_16, ImageListSize.Size16x16);
                _reply_small.AddImage(() => Resources_MultiResImages.Reply_small_20, ImageListSize.Size20x20);
                _reply_small.AddImage(() => Resources_MultiResImages.Reply_small_24, ImageListSize.Size24x24);
                _reply_small.AddImage(() => Resources_MultiResImages.Reply_small_32, ImageListSize.Size32x32);
                _reply_small.AddImage(() => Resources_MultiResImages.Reply_small_48, ImageListSize.Size48x48);
                _reply_small.AddImage(() => Resources_MultiResImages.Reply_small_64, ImageListSize.Size64x64);
            }

            return _reply_small;
        }
    }
    
    /// <summary>
    /// Another seven-size list: 128, then 16, 20, 24, 32, 48 and 64, with each delegate naming its
    /// own resource entry.
    /// </summary>
    public static ImageList ArrowsBothSmall
    {
        get
        {
            if (_arrowsBoth_small == null)
            {
                // Every AddImage call below passes a size that matches the suffix of the resource
                // it names, for example 20 pixels with ArrowsBoth_small_20.
                _arrowsBoth_small = new ImageList();
                _arrowsBoth_small.AddImage(() => Resources_MultiResImages.ArrowsBoth_small_128, ImageListSize.Size128x128);
                _arrowsBoth_small.AddImage(() => Resources_MultiResImages.ArrowsBoth_small_16, ImageListSize.Size16x16);
                _arrowsBoth_small.AddImage(() => Resources_MultiResImages.ArrowsBoth_small_20, ImageListSize.Size20x20);
                _arrowsBoth_small.AddImage(() => Resources_MultiResImages.ArrowsBoth_small_24, ImageListSize.Size24x24);
                _arrowsBoth_small.AddImage(() => Resources_MultiResImages.ArrowsBoth_small_32, ImageListSize.Size32x32);
                _arrowsBoth_small.AddImage(() => Resources_MultiResImages.ArrowsBoth_small_48, ImageListSize.Size48x48);
                _arrowsBoth_small.AddImage(() => Resources_MultiResImages.ArrowsBoth_small_64, ImageListSize.Size64x64);
            }

            return _arrowsBoth_small;
        }
    }
    
    /// <summary>
    /// Small-icon list with the standard seven sizes. Like every getter here, it stores the list in
    /// its field before returning it.
    /// </summary>
    public static ImageList Datafiles
    {
        get
        {
            if (_datafiles == null)
            {
                _datafiles = new ImageList();
                _datafiles.AddImage(() => Resources_MultiResImages.Datafiles_128, ImageListSize.Size128x128);
                _datafiles.AddImage(() => Resources_MultiResImages.Datafiles_16, ImageListSize.Size16x16);
                _datafiles.AddImage(() => Resources_MultiResImages.Datafiles_20, ImageListSize.Size20x20);
                _datafiles.AddImage(() => Resources_MultiResImages.Datafiles_24, ImageListSize.Size24x24);
                _datafiles.AddImage(() => Resources_MultiResImages.Datafiles_32, ImageListSize.Size32x32);
                _datafiles.AddImage(() => Resources_MultiResImages.Datafiles_48, ImageListSize.Size48x48);
                _datafiles.AddImage(() => Resources_MultiResImages.Datafiles_64, ImageListSize.Size64x64);
            }

            return _datafiles;
        }
    }
    
    /// <summary>
    /// The last property in the class. It keeps the same lazy pattern and the same seven small-icon
    /// sizes, starting with 128.
    /// </summary>
    public static ImageList Mount
    {
        get
        {
            if (_mount == null)
            {
                // On the first read this block creates the list and registers seven delegates.
                // Every later read skips it and returns the cached _mount.
                _mount = new ImageList();
                _mount.AddImage(() => Resources_MultiResImages.Mount_128, ImageListSize.Size128x128);
                _mount.AddImage(() => Resources_MultiResImages.Mount_16, ImageListSize.Size16x16);
                _mount.AddImage(() => Resources_MultiResImages.Mount_20, ImageListSize.Size20x20);
                _mount.AddImage(() => Resources_MultiResImages.Mount_24, ImageListSize.Size24x24);
                _mount.AddImage(() => Resources_MultiResImages.Mount_32, ImageListSize.Size32x32);
                _mount.AddImage(() => Resources_MultiResImages.Mount_48, ImageListSize.Size48x48);
                _mount.AddImage(() => Resources_MultiResImages.Mount_64, ImageListSize.Size64x64);
            }

            // Returns the list stored on the first read. After that, no resource delegate is added
            // or invoked by this getter.
            return _mount;
        }
    }
}
