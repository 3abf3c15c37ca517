/*
 * Gives the program named, lazily built icon sets, each one an ImageList that pairs the same
 * picture at several pixel sizes so a caller can pick the one that fits. Every property here works
 * the same way. On its first read it creates an ImageList, stores it in its own static field and
 * registers one delegate per size, each reading a Resources_MultiResImages member whose suffix
 * matches an ImageListSize value. Later reads return that stored object unchanged. The properties
 * share no state with one another, so reading one never builds another, and the order in which
 * they are read does not matter.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel
{
    public static partial class MultiResImageResources
    {
        /// <summary>
        /// Returns one shared ImageList that is built on first read and holds seven entries, one
        /// for each of the sizes 128, 16, 20, 24, 32, 48 and 64.
        /// </summary>
        public static ImageList Duplicate
        {
            get
            {
                // The null check is the only guard on the build. On the first read _duplicate is
                // null, so the list is created and filled. On every later read it is not null, so
                // the same object is returned at once and the resources are not registered a
                // second time.
                if (_duplicate == null)
                {
                    // The field is assigned before the AddImage calls run. If one of those calls
                    // throws, the field keeps a partly filled list, and later reads return that
                    // list without trying the build again.
                    _duplicate = new ImageList();
                    // A lambda is passed rather than the image itself, so
                    // Resources_MultiResImages.Duplicate_128 is not read here. It is read only
                    // when ImageList invokes the delegate, and when that happens is up to
                    // ImageList.
                    _duplicate.AddImage(() => Resources_MultiResImages.Duplicate_128, ImageListSize.Size128x128);
                    // The numeric suffix of the resource name matches the size enum. Duplicate_16
                    // goes with Size16x16, and the other lines follow the same pairing, so adding
                    // a size means adding both a resource and a line with the matching enum value.
                    _duplicate.AddImage(() => Resources_MultiResImages.Duplicate_16, ImageListSize.Size16x16);
                    _duplicate.AddImage(() => Resources_MultiResImages.Duplicate_20, ImageListSize.Size20x20);
                    _duplicate.AddImage(() => Resources_MultiResImages.Duplicate_24, ImageListSize.Size24x24);
                    _duplicate.AddImage(() => Resources_MultiResImages.Duplicate_32, ImageListSize.Size32x32);
                    _duplicate.AddImage(() => Resources_MultiResImages.Duplicate_48, ImageListSize.Size48x48);
                    _duplicate.AddImage(() => Resources_MultiResImages.Duplicate_64, ImageListSize.Size64x64);
                }
                // Every caller gets the same instance. Whatever one caller changes on the returned
                // ImageList is seen by all the others, and by later reads of this property.
                return _duplicate;
            }
        }
        /// <summary>
        /// Built the same lazy way as Duplicate, with its own field _weather, so reading this
        /// property never touches any other cached list.
        /// </summary>
        public static ImageList Weather
        {
            get
            {
                if (_weather == null)
                {
                    _weather = new ImageList();
                    // The 128 entry is registered first and the rest follow in ascending order
                    // from 16 to 64. Whether the order of registration matters is decided inside
                    // ImageList, so keep it as it is unless that behaviour is known.
                    _weather.AddImage(() => Resources_MultiResImages.Weather_128, ImageListSize.Size128x128);
                    _weather.AddImage(() => Resources_MultiResImages.Weather_16, ImageListSize.Size16x16);
                    _weather.AddImage(() => Resources_MultiResImages.Weather_20, ImageListSize.Size20x20);
                    _weather.AddImage(() => Resources_MultiResImages.Weather_24, ImageListSize.Size24x24);
                    _weather.AddImage(() => Resources_MultiResImages.Weather_32, ImageListSize.Size32x32);
                    _weather.AddImage(() => Resources_MultiResImages.Weather_48, ImageListSize.Size48x48);
                    _weather.AddImage(() => Resources_MultiResImages.Weather_64, ImageListSize.Size64x64);
                }
                return _weather;
            }
        }
        /// <summary>
        /// Another lazily cached set with seven sizes, kept in _leitzCloud. The resource names
        /// reuse the property name as their prefix, followed by the pixel size.
        /// </summary>
        public static ImageList LeitzCloud
        {
            get
            {
                // Until this property has been read once, _leitzCloud stays null and none of its
                // resources have been referenced.
                if (_leitzCloud == null)
                {
                    _leitzCloud = new ImageList();
                    _leitzCloud.AddImage(() => Resources_MultiResImages.LeitzCloud_128, ImageListSize.Size128x128);
                    _leitzCloud.AddImage(() => Resources_MultiResImages.LeitzCloud_16, ImageListSize.Size16x16);
                    _leitzCloud.AddImage(() => Resources_MultiResImages.LeitzCloud_20, ImageListSize.Size20x20);
                    _leitzCloud.AddImage(() => Resources_MultiResImages.LeitzCloud_24, ImageListSize.Size24x24);
                    _leitzCloud.AddImage(() => Resources_MultiResImages.LeitzCloud_32, ImageListSize.Size32x32);
                    _leitzCloud.AddImage(() => Resources_MultiResImages.LeitzCloud_48, ImageListSize.Size48x48);
                    _leitzCloud.AddImage(() => Resources_MultiResImages.LeitzCloud_64, ImageListSize.Size64x64);
                }
                return _leitzCloud;
            }
        }
        /// <summary>
        /// Follows the same build-once pattern, caching in _vboxxCloud. The seven resource members
        /// it names must exist on Resources_MultiResImages, or this getter will not compile.
        /// </summary>
        public static ImageList VboxxCloud
        {
            get
            {
                if (_vboxxCloud == null)
                {
                    // A new ImageList starts with no entries. The seven AddImage calls below are
                    // the only place its contents are set up.
                    _vboxxCloud = new ImageList();
                    _vboxxCloud.AddImage(() => Resources_MultiResImages.VboxxCloud_128, ImageListSize.Size128x128);
                    _vboxxCloud.AddImage(() => Resources_MultiResImages.VboxxCloud_16, ImageListSize.Size16x16);
                    _vboxxCloud.AddImage(() => Resources_MultiResImages.VboxxCloud_20, ImageListSize.Size20x20);
                    _vboxxCloud.AddImage(() => Resources_MultiResImages.VboxxCloud_24, ImageListSize.Size24x24);
                    _vboxxCloud.AddImage(() => Resources_MultiResImages.VboxxCloud_32, ImageListSize.Size32x32);
                    _vboxxCloud.AddImage(() => Resources_MultiResImages.VboxxCloud_48, ImageListSize.Size48x48);
                    _vboxxCloud.AddImage(() => Resources_MultiResImages.VboxxCloud_64, ImageListSize.Size64x64);
                }
                return _vboxxCloud;
            }
        }
        /// <summary>
        /// Lazily creates and caches the set stored in _nextcloudTalk. The first read pays the cost
        /// of building it, and every read after that only pays for a null check and a field read.
        /// </summary>
        public static ImageList NextcloudTalk
        {
            get
            {
                if (_nextcloudTalk == null)
                {
                    _nextcloudTalk = new ImageList();
                    // Each call supplies a pair: a delegate that produces the image and the size
                    // slot it fills. Here the 128 resource goes in the 128x128 slot.
                    _nextcloudTalk.AddImage(() => Resources_MultiResImages.NextcloudTalk_128, ImageListSize.Size128x128);
                    _nextcloudTalk.AddImage(() => Resources_MultiResImages.NextcloudTalk_16, ImageListSize.Size16x16);
                    _nextcloudTalk.AddImage(() => Resources_MultiResImages.NextcloudTalk_20, ImageListSize.Size20x20);
                    _nextcloudTalk.AddImage(() => Resources_MultiResImages.NextcloudTalk_24, ImageListSize.Size24x24);
                    _nextcloudTalk.AddImage(() => Resources_MultiResImages.NextcloudTalk_32, ImageListSize.Size32x32);
                    _nextcloudTalk.AddImage(() => Resources_MultiResImages.NextcloudTalk_48, ImageListSize.Size48x48);
                    _nextcloudTalk.AddImage(() => Resources_MultiResImages.NextcloudTalk_64, ImageListSize.Size64x64);
                }
                return _nextcloudTalk;
            }
        }
        /// <summary>
        /// Same build-once getter, backed by _quickAction. To drop or add a size, change the
        /// AddImage lines inside the if block, because nothing runs for this property after the
        /// first build.
        /// </summary>
        public static ImageList QuickAction
        {
            get
            {
                // The field is checked for null rather than through a separate flag, so a null
                // stored in _quickAction would make the next read build the list again.
                if (_quickAction == null)
                {
                    _quickAction = new ImageList();
                    _quickAction.AddImage(() => Resources_MultiResImages.QuickAction_128, ImageListSize.Size128x128);
                    _quickAction.AddImage(() => Resources_MultiResImages.QuickAction_16, ImageListSize.Size16x16);
                    _quickAction.AddImage(() => Resources_MultiResImages.QuickAction_20, ImageListSize.Size20x20);
                    _quickAction.AddImage(() => Resources_MultiResImages.QuickAction_24, ImageListSize.Size24x24);
                    _quickAction.AddImage(() => Resources_MultiResImages.QuickAction_32, ImageListSize.Size32x32);
                    _quickAction.AddImage(() => Resources_MultiResImages.QuickAction_48, ImageListSize.Size48x48);
                    _quickAction.AddImage(() => Resources_MultiResImages.QuickAction_64, ImageListSize.Size64x64);
                }
                return _quickAction;
            }
        }
        /// <summary>
        /// Returns the cached Template set, created on the first read with entries from 16 up to
        /// 128 pixels.
        /// </summary>
        public static ImageList Template
        {
            get
            {
                if (_template == null)
                {
                    // Creating the list and storing it happen together on this line. A read that
                    // reaches the return after this if block always sees a non-null value.
                    _template = new ImageList();
                    _template.AddImage(() => Resources_MultiResImages.Template_128, ImageListSize.Size128x128);
                    _template.AddImage(() => Resources_MultiResImages.Template_16, ImageListSize.Size16x16);
                    _template.AddImage(() => Resources_MultiResImages.Template_20, ImageListSize.Size20x20);
                    _template.AddImage(() => Resources_MultiResImages.Template_24, ImageListSize.Size24x24);
                    _template.AddImage(() => Resources_MultiResImages.Template_32, ImageListSize.Size32x32);
                    _template.AddImage(() => Resources_MultiResImages.Template_48, ImageListSize.Size48x48);
                    _template.AddImage(() => Resources_MultiResImages.Template_64, ImageListSize.Size64x64);
                }
                return _template;
            }
        }
        /// <summary>
        /// Follows the same lazy pattern. The backing field is written _aI, with a lowercase a and
        /// an uppercase I, and the resource members keep the AI_ prefix.
        /// </summary>
        public static ImageList AI
        {
            get
            {
                if (_aI == null)
                {
                    _aI = new ImageList();
                    // Resource name and size must agree by hand: AI_128 is paired with
                    // Size128x128. A mismatch would compile without complaint and would place an
                    // image in the wrong size slot.
                    _aI.AddImage(() => Resources_MultiResImages.AI_128, ImageListSize.Size128x128);
                    _aI.AddImage(() => Resources_MultiResImages.AI_16, ImageListSize.Size16x16);
                    _aI.AddImage(() => Resources_MultiResImages.AI_20, ImageListSize.Size20x20);
                    _aI.AddImage(() => Resources_MultiResImages.AI_24, ImageListSize.Size24x24);
                    _aI.AddImage(() => Resources_MultiResImages.AI_32, ImageListSize.Size32x32);
                    _aI.AddImage(() => Resources_MultiResImages.AI_48, ImageListSize.Size48x48);
                    _aI.AddImage(() => Resources_MultiResImages.AI_64, ImageListSize.Size64x64);
                }
                return _aI;
            }
        }
        /// <summary>
        /// Its own cached list in _aIAssistant, separate from the AI set, even though both names
        /// start the same way. Reading one does not fill the other.
        /// </summary>
        public static ImageList AIAssistant
        {
            get
            {
                if (_aIAssistant == null)
                {
                    // The field is assigned before the images are registered, so its state during
                    // the build follows the same rule noted under Duplicate.
                    _aIAssistant = new ImageList();
                    _aIAssistant.AddImage(() => Resources_MultiResImages.AIAssistant_128, ImageListSize.Size128x128);
                    _aIAssistant.AddImage(() => Resources_MultiResImages.AIAssistant_16, ImageListSize.Size16x16);
                    _aIAssistant.AddImage(() => Resources_MultiResImages.AIAssistant_20, ImageListSize.Size20x20);
                    _aIAssistant.AddImage(() => Resources_MultiResImages.AIAssistant_24, ImageListSize.Size24x24);
                    _aIAssistant.AddImage(() => Resources_MultiResImages.AIAssistant_32, ImageListSize.Size32x32);
                    _aIAssistant.AddImage(() => Resources_MultiResImages.AIAssistant_48, ImageListSize.Size48x48);
                    _aIAssistant.AddImage(() => Resources_MultiResImages.AIAssistant_64, ImageListSize.Size64x64);
                }
                return _aIAssistant;
            }
        }
        /// <summary>
        /// Lazily builds the set in _aIPlan, using the same seven sizes and the same pairing of
        /// suffix to enum as every other property here.
        /// </summary>
        public static ImageList AIPlan
        {
            get
            {
                if (_aIPlan == null)
                {
                    _aIPlan = new ImageList();
                    _aIPlan.AddImage(() => Resources_MultiResImages.AIPlan_128, ImageListSize.Size128x128);
                    _aIPlan.AddImage(() => Resources_MultiResImages.AIPlan_16, ImageListSize.Size16x16);
                    _aIPlan.AddImage(() => Resources_MultiResImages.AIPlan_20, ImageListSize.Size20x20);
                    _aIPlan.AddImage(() => Resources_MultiResImages.AIPlan_24, ImageListSize.Size24x24);
                    _aIPlan.AddImage(() => Resources_MultiResImages.AIPlan_32, ImageListSize.Size32x32);
                    _aIPlan.AddImage(() => Resources_MultiResImages.AIPlan_48, ImageListSize.Size48x48);
                    _aIPlan.AddImage(() => Resources_MultiResImages.AIPlan_64, ImageListSize.Size64x64);
                }
                return _aIPlan;
            }
        }
        /// <summary>
        /// The DirectMessages set, created once in _directMessages and returned unchanged on every
        /// later read.
        /// </summary>
        public static ImageList DirectMessages
        {
            get
            {
                if (_directMessages == null)
                {
                    _directMessages = new ImageList();
                    // The delegate captures no local state and only reads a static resource
                    // member. Invoking it later therefore gives the same member no matter when or
                    // from which caller it runs.
                    _directMessages.AddImage(() => Resources_MultiResImages.DirectMessages_128, ImageListSize.Size128x128);
                    _directMessages.AddImage(() => Resources_MultiResImages.DirectMessages_16, ImageListSize.Size16x16);
                    _directMessages.AddImage(() => Resources_MultiResImages.DirectMessages_20, ImageListSize.Size20x20);
                    _directMessages.AddImage(() => Resources_MultiResImages.DirectMessages_24, ImageListSize.Size24x24);
                    _directMessages.AddImage(() => Resources_MultiResImages.DirectMessages_32, ImageListSize.Size32x32);
                    _directMessages.AddImage(() => Resources_MultiResImages.DirectMessages_48, ImageListSize.Size48x48);
                    _directMessages.AddImage(() => Resources_MultiResImages.DirectMessages_64, ImageListSize.Size64x64);
                }
                return _directMessages;
            }
        }
        /// <summary>
        /// Lazily created Mention set. Its first read registers seven delegates and reads none of
        /// the seven resources.
        /// </summary>
        public static ImageList Mention
        {
            get
            {
                if (_mention == null)
                {
                    _mention = new ImageList();
                    _mention.AddImage(() => Resources_MultiResImages.Mention_128, ImageListSize.Size128x128);
                    _mention.AddImage(() => Resources_MultiResImages.Mention_16, ImageListSize.Size16x16);
                    _mention.AddImage(() => Resources_MultiResImages.Mention_20, ImageListSize.Size20x20);
                    _mention.AddImage(() => Resources_MultiResImages.Mention_24, ImageListSize.Size24x24);
                    _mention.AddImage(() => Resources_MultiResImages.Mention_32, ImageListSize.Size32x32);
                    _mention.AddImage(() => Resources_MultiResImages.Mention_48, ImageListSize.Size48x48);
                    _mention.AddImage(() => Resources_MultiResImages.Mention_64, ImageListSize.Size64x64);
                }
                return _mention;
            }
        }
        /// <summary>
        /// Built once into _multiConversations. Each of the seven AddImage lines names a different
        /// size enum, so each size slot is filled by exactly one resource.
        /// </summary>
        public static ImageList MultiConversations
        {
            get
            {
                if (_multiConversations == null)
                {
                    _multiConversations = new ImageList();
                    _multiConversations.AddImage(() => Resources_MultiResImages.MultiConversations_128, ImageListSize.Size128x128);
                    _multiConversations.AddImage(() => Resources_MultiResImages.MultiConversations_16, ImageListSize.Size16x16);
                    _multiConversations.AddImage(() => Resources_MultiResImages.MultiConversations_20, ImageListSize.Size20x20);
                    _multiConversations.AddImage(() => Resources_MultiResImages.MultiConversations_24, ImageListSize.Size24x24);
                    _multiConversations.AddImage(() => Resources_MultiResImages.MultiConversations_32, ImageListSize.Size32x32);
                    _multiConversations.AddImage(() => Resources_MultiResImages.MultiConversations_48, ImageListSize.Size48x48);
                    _multiConversations.AddImage(() => Resources_MultiResImages.MultiConversations_64, ImageListSize.Size64x64);
                }
                return _multiConversations;
            }
        }
        /// <summary>
        /// The Threads icon set, built the first time it is read and cached in _threads for every
        /// read after that.
        /// </summary>
        public static ImageList Threads
        {
            get
            {
                if (_threads == null)
                {
                    _threads = new ImageList();
                    _threads.AddImage(() => Resources_MultiResImages.Threads_128, ImageListSize.Size128x128);
                    _threads.AddImage(() => Resources_MultiResImages.Threads_16, ImageListSize.Size16x16);
                    _threads.AddImage(() => Resources_MultiResImages.Threads_20, ImageListSize.Size20x20);
                    _threads.AddImage(() => Resources_MultiResImages.Threads_24, ImageListSize.Size24x24);
                    _threads.AddImage(() => Resources_MultiResImages.Threads_32, ImageListSize.Size32x32);
                    _threads.AddImage(() => Resources_MultiResImages.Threads_48, ImageListSize.Size48x48);
                    _threads.AddImage(() => Resources_MultiResImages.Threads_64, ImageListSize.Size64x64);
                }
                return _threads;
            }
        }
        /// <summary>
        /// Lazily created Topic set, stored in _topic, with the same seven sizes as the sets above.
        /// </summary>
        public static ImageList Topic
        {
            get
            {
                if (_topic == null)
                {
                    _topic = new ImageList();
                    _topic.AddImage(() => Resources_MultiResImages.Topic_128, ImageListSize.Size128x128);
                    _topic.AddImage(() => Resources_MultiResImages.Topic_16, ImageListSize.Size16x16);
                    _topic.AddImage(() => Resources_MultiResImages.Topic_20, ImageListSize.Size20x20);
                    _topic.AddImage(() => Resources_MultiResImages.Topic_24, ImageListSize.Size24x24);
                    _topic.AddImage(() => Resources_MultiResImages.Topic_32, ImageListSize.Size32x32);
                    _topic.AddImage(() => Resources_MultiResImages.Topic_48, ImageListSize.Size48x48);
                    _topic.AddImage(() => Resources_MultiResImages.Topic_64, ImageListSize.Size64x64);
                }
                return _topic;
            }
        }
        /// <summary>
        /// The Share set, built on first read into _share. Later reads return that object, so
        /// callers must not expect a fresh copy each time.
        /// </summary>
        public static ImageList Share
        {
            get
            {
                if (_share == null)
                {
                    _share = new ImageList();
                    _share.AddImage(() => Resources_MultiResImages.Share_128, ImageListSize.Size128x128);
                    _share.AddImage(() => Resources_MultiResImages.Share_16, ImageListSize.Size16x16);
                    _share.AddImage(() => Resources_MultiResImages.Share_20, ImageListSize.Size20x20);
                    _share.AddImage(() => Resources_MultiResImages.Share_24, ImageListSize.Size24x24);
                    _share.AddImage(() => Resources_MultiResImages.Share_32, ImageListSize.Size32x32);
                    _share.AddImage(() => Resources_MultiResImages.Share_48, ImageListSize.Size48x48);
                    _share.AddImage(() => Resources_MultiResImages.Share_64, ImageListSize.Size64x64);
                }
                return _share;
            }
        }
        /// <summary>
        /// Creates and caches the Leave set in _leave the first time the property is read.
        /// </summary>
        public static ImageList Leave
        {
            get
            {
                if (_leave == null)
                {
                    _leave = new ImageList();
                    _leave.AddImage(() => Resources_MultiResImages.Leave_128, ImageListSize.Size128x128);
                    _leave.AddImage(() => Resources_MultiResImages.Leave_16, ImageListSize.Size16x16);
                    _leave.AddImage(() => Resources_MultiResImages.Leave_20, ImageListSize.Size20x20);
                    _leave.AddImage(() => Resources_MultiResImages.Leave_24, ImageListSize.Size24x24);
                    _leave.AddImage(() => Resources_MultiResImages.Leave_32, ImageListSize.Size32x32);
                    _leave.AddImage(() => Resources_MultiResImages.Leave_48, ImageListSize.Size48x48);
                    _leave.AddImage(() => Resources_MultiResImages.Leave_64, ImageListSize.Size64x64);
                }
                return _leave;
            }
        }
        /// <summary>
        /// The last property in this part of the class follows the same pattern: the field
        /// _strikeout is null-checked, built with seven size entries and then reused.
        /// </summary>
        public static ImageList Strikeout
        {
            get
            {
                if (_strikeout == null)
                {
                    _strikeout = new ImageList();
                    // As in every getter here, the 128-pixel resource is registered before the
                    // 16-pixel one, ahead of the ascending 16 to 64 run.
                    _strikeout.AddImage(() => Resources_MultiResImages.Strikeout_128, ImageListSize.Size128x128);
                    _strikeout.AddImage(() => Resources_MultiResImages.Strikeout_16, ImageListSize.Size16x16);
                    _strikeout.AddImage(() => Resources_MultiResImages.Strikeout_20, ImageListSize.Size20x20);
                    _strikeout.AddImage(() => Resources_MultiResImages.Strikeout_24, ImageListSize.Size24x24);
                    _strikeout.AddImage(() => Resources_MultiResImages.Strikeout_32, ImageListSize.Size32x32);
                    _strikeout.AddImage(() => Resources_MultiResImages.Strikeout_48, ImageListSize.Size48x48);
                    _strikeout.AddImage(() => Resources_MultiResImages.Strikeout_64, ImageListSize.Size64x64);
                }
                // Returns the cached Strikeout list. After its first read this value is never
                // null.
                return _strikeout;
            }
        }
    }
}
