using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel
{
    public static partial class MultiResImageResources
    {
        /// <summary>
        /// Built on the first read and kept in a static field, so every caller gets the same
        /// ImageList instance. The largest size is added first, then the rest from smallest to
        /// larger. Every property in this class follows this pattern.
        /// </summary>
        public static ImageList Duplicate
        {
            get
            {
                // The null check is the only guard. Once the field is set, later reads skip the
                // whole block and return the cached list, even if something else changed it.
                if (_duplicate == null)
                {
                    // The field is assigned before any image is added. A read that reaches the
                    // return after this point sees a list that may not have all seven sizes yet.
                    _duplicate = new ImageList();
                    // Each call passes a lambda rather than the image itself.
                    // Resources_MultiResImages.Duplicate_128 is not read on this line; it is read
                    // only when the lambda is invoked.
                    _duplicate.AddImage(() => Resources_MultiResImages.Duplicate_128, ImageListSize.Largest);
                    // The number in each resource name matches the size tag in its pair: 16 is
                    // Smallest, 20 Smaller, 24 Small, 32 Medium, 48 Large, 64 Larger and 128
                    // Largest. A new size must keep this pairing.
                    _duplicate.AddImage(() => Resources_MultiResImages.Duplicate_16, ImageListSize.Smallest);
                    _duplicate.AddImage(() => Resources_MultiResImages.Duplicate_20, ImageListSize.Smaller);
                    _duplicate.AddImage(() => Resources_MultiResImages.Duplicate_24, ImageListSize.Small);
                    _duplicate.AddImage(() => Resources_MultiResImages.Duplicate_32, ImageListSize.Medium);
                    _duplicate.AddImage(() => Resources_MultiResImages.Duplicate_48, ImageListSize.Large);
                    _duplicate.AddImage(() => Resources_MultiResImages.Duplicate_64, ImageListSize.Larger);
                }
                // Never null here, because the block above assigns the field whenever it was null.
                return _duplicate;
            }
        }
        /// <summary>
        /// Same seven-size pattern as Duplicate. Each Weather_N resource goes with the size tag of
        /// the same number.
        /// </summary>
        public static ImageList Weather
        {
            get
            {
                if (_weather == null)
                {
                    // The cached field is set here, so later reads skip this block.
                    _weather = new ImageList();
                    _weather.AddImage(() => Resources_MultiResImages.Weather_128, ImageListSize.Largest);
                    _weather.AddImage(() => Resources_MultiResImages.Weather_16, ImageListSize.Smallest);
                    _weather.AddImage(() => Resources_MultiResImages.Weather_20, ImageListSize.Smaller);
                    _weather.AddImage(() => Resources_MultiResImages.Weather_24, ImageListSize.Small);
                    _weather.AddImage(() => Resources_MultiResImages.Weather_32, ImageListSize.Medium);
                    _weather.AddImage(() => Resources_MultiResImages.Weather_48, ImageListSize.Large);
                    _weather.AddImage(() => Resources_MultiResImages.Weather_64, ImageListSize.Larger);
                }
                return _weather;
            }
        }
        /// <summary>
        /// A separate list with its own field, so building it never touches the others. Sizes go
        /// from 16 as Smallest to 128 as Largest.
        /// </summary>
        public static ImageList LeitzCloud
        {
            get
            {
                if (_leitzCloud == null)
                {
                    // The first read creates the list, and this stays the only instance.
                    _leitzCloud = new ImageList();
                    _leitzCloud.AddImage(() => Resources_MultiResImages.LeitzCloud_128, ImageListSize.Largest);
                    _leitzCloud.AddImage(() => Resources_MultiResImages.LeitzCloud_16, ImageListSize.Smallest);
                    _leitzCloud.AddImage(() => Resources_MultiResImages.LeitzCloud_20, ImageListSize.Smaller);
                    _leitzCloud.AddImage(() => Resources_MultiResImages.LeitzCloud_24, ImageListSize.Small);
                    _leitzCloud.AddImage(() => Resources_MultiResImages.LeitzCloud_32, ImageListSize.Medium);
                    _leitzCloud.AddImage(() => Resources_MultiResImages.LeitzCloud_48, ImageListSize.Large);
                    _leitzCloud.AddImage(() => Resources_MultiResImages.LeitzCloud_64, ImageListSize.Larger);
                }
                return _leitzCloud;
            }
        }
        /// <summary>
        /// Built the same way as LeitzCloud, with its own field and the same seven sizes from 16 to
        /// 128.
        /// </summary>
        public static ImageList VboxxCloud
        {
            get
            {
                if (_vboxxCloud == null)
                {
                    // The cache is assigned before the seven AddImage calls below.
                    _vboxxCloud = new ImageList();
                    _vboxxCloud.AddImage(() => Resources_MultiResImages.VboxxCloud_128, ImageListSize.Largest);
                    _vboxxCloud.AddImage(() => Resources_MultiResImages.VboxxCloud_16, ImageListSize.Smallest);
                    _vboxxCloud.AddImage(() => Resources_MultiResImages.VboxxCloud_20, ImageListSize.Smaller);
                    _vboxxCloud.AddImage(() => Resources_MultiResImages.VboxxCloud_24, ImageListSize.Small);
                    _vboxxCloud.AddImage(() => Resources_MultiResImages.VboxxCloud_32, ImageListSize.Medium);
                    _vboxxCloud.AddImage(() => Resources_MultiResImages.VboxxCloud_48, ImageListSize.Large);
                    _vboxxCloud.AddImage(() => Resources_MultiResImages.VboxxCloud_64, ImageListSize.Larger);
                }
                return _vboxxCloud;
            }
        }
        /// <summary>
        /// The number at the end of each resource name is paired with one ImageListSize, and 64
        /// maps to Larger, not Largest.
        /// </summary>
        public static ImageList NextcloudTalk
        {
            get
            {
                if (_nextcloudTalk == null)
                {
                    // Created once. The null check above stops this from running again while the
                    // field stays set.
                    _nextcloudTalk = new ImageList();
                    _nextcloudTalk.AddImage(() => Resources_MultiResImages.NextcloudTalk_128, ImageListSize.Largest);
                    _nextcloudTalk.AddImage(() => Resources_MultiResImages.NextcloudTalk_16, ImageListSize.Smallest);
                    _nextcloudTalk.AddImage(() => Resources_MultiResImages.NextcloudTalk_20, ImageListSize.Smaller);
                    _nextcloudTalk.AddImage(() => Resources_MultiResImages.NextcloudTalk_24, ImageListSize.Small);
                    _nextcloudTalk.AddImage(() => Resources_MultiResImages.NextcloudTalk_32, ImageListSize.Medium);
                    _nextcloudTalk.AddImage(() => Resources_MultiResImages.NextcloudTalk_48, ImageListSize.Large);
                    _nextcloudTalk.AddImage(() => Resources_MultiResImages.NextcloudTalk_64, ImageListSize.Larger);
                }
                return _nextcloudTalk;
            }
        }
        /// <summary>
        /// Follows the same order as the other properties: 128 first, then 16, 20, 24, 32, 48 and
        /// 64.
        /// </summary>
        public static ImageList QuickAction
        {
            get
            {
                if (_quickAction == null)
                {
                    // The field holds the list from here on, so every caller shares it.
                    _quickAction = new ImageList();
                    _quickAction.AddImage(() => Resources_MultiResImages.QuickAction_128, ImageListSize.Largest);
                    _quickAction.AddImage(() => Resources_MultiResImages.QuickAction_16, ImageListSize.Smallest);
                    _quickAction.AddImage(() => Resources_MultiResImages.QuickAction_20, ImageListSize.Smaller);
                    _quickAction.AddImage(() => Resources_MultiResImages.QuickAction_24, ImageListSize.Small);
                    _quickAction.AddImage(() => Resources_MultiResImages.QuickAction_32, ImageListSize.Medium);
                    _quickAction.AddImage(() => Resources_MultiResImages.QuickAction_48, ImageListSize.Large);
                    _quickAction.AddImage(() => Resources_MultiResImages.QuickAction_64, ImageListSize.Larger);
                }
                return _quickAction;
            }
        }
        /// <summary>
        /// Seven sizes per list. Removing one line leaves that ImageListSize without an image of
        /// its own in this list.
        /// </summary>
        public static ImageList Template
        {
            get
            {
                if (_template == null)
                {
                    // The list is built only on the first read of Template.
                    _template = new ImageList();
                    _template.AddImage(() => Resources_MultiResImages.Template_128, ImageListSize.Largest);
                    _template.AddImage(() => Resources_MultiResImages.Template_16, ImageListSize.Smallest);
                    _template.AddImage(() => Resources_MultiResImages.Template_20, ImageListSize.Smaller);
                    _template.AddImage(() => Resources_MultiResImages.Template_24, ImageListSize.Small);
                    _template.AddImage(() => Resources_MultiResImages.Template_32, ImageListSize.Medium);
                    _template.AddImage(() => Resources_MultiResImages.Template_48, ImageListSize.Large);
                    _template.AddImage(() => Resources_MultiResImages.Template_64, ImageListSize.Larger);
                }
                return _template;
            }
        }
        /// <summary>
        /// The backing field is _aI, matching the property name AI as written.
        /// </summary>
        public static ImageList AI
        {
            get
            {
                if (_aI == null)
                {
                    // The first access creates the list, and later accesses return the stored one.
                    _aI = new ImageList();
                    _aI.AddImage(() => Resources_MultiResImages.AI_128, ImageListSize.Largest);
                    _aI.AddImage(() => Resources_MultiResImages.AI_16, ImageListSize.Smallest);
                    _aI.AddImage(() => Resources_MultiResImages.AI_20, ImageListSize.Smaller);
                    _aI.AddImage(() => Resources_MultiResImages.AI_24, ImageListSize.Small);
                    _aI.AddImage(() => Resources_MultiResImages.AI_32, ImageListSize.Medium);
                    _aI.AddImage(() => Resources_MultiResImages.AI_48, ImageListSize.Large);
                    _aI.AddImage(() => Resources_MultiResImages.AI_64, ImageListSize.Larger);
                }
                return _aI;
            }
        }
        /// <summary>
        /// A separate list from AI with its own AIAssistant_N resources, so the two never share
        /// images.
        /// </summary>
        public static ImageList AIAssistant
        {
            get
            {
                if (_aIAssistant == null)
                {
                    // Assigned once here, while the field is null.
                    _aIAssistant = new ImageList();
                    _aIAssistant.AddImage(() => Resources_MultiResImages.AIAssistant_128, ImageListSize.Largest);
                    _aIAssistant.AddImage(() => Resources_MultiResImages.AIAssistant_16, ImageListSize.Smallest);
                    _aIAssistant.AddImage(() => Resources_MultiResImages.AIAssistant_20, ImageListSize.Smaller);
                    _aIAssistant.AddImage(() => Resources_MultiResImages.AIAssistant_24, ImageListSize.Small);
                    _aIAssistant.AddImage(() => Resources_MultiResImages.AIAssistant_32, ImageListSize.Medium);
                    _aIAssistant.AddImage(() => Resources_MultiResImages.AIAssistant_48, ImageListSize.Large);
                    _aIAssistant.AddImage(() => Resources_MultiResImages.AIAssistant_64, ImageListSize.Larger);
                }
                return _aIAssistant;
            }
        }
        /// <summary>
        /// Same pattern and sizes. AIPlan_128 is tagged Largest and AIPlan_16 is tagged Smallest.
        /// </summary>
        public static ImageList AIPlan
        {
            get
            {
                if (_aIPlan == null)
                {
                    // This block runs only when _aIPlan is null.
                    _aIPlan = new ImageList();
                    _aIPlan.AddImage(() => Resources_MultiResImages.AIPlan_128, ImageListSize.Largest);
                    _aIPlan.AddImage(() => Resources_MultiResImages.AIPlan_16, ImageListSize.Smallest);
                    _aIPlan.AddImage(() => Resources_MultiResImages.AIPlan_20, ImageListSize.Smaller);
                    _aIPlan.AddImage(() => Resources_MultiResImages.AIPlan_24, ImageListSize.Small);
                    _aIPlan.AddImage(() => Resources_MultiResImages.AIPlan_32, ImageListSize.Medium);
                    _aIPlan.AddImage(() => Resources_MultiResImages.AIPlan_48, ImageListSize.Large);
                    _aIPlan.AddImage(() => Resources_MultiResImages.AIPlan_64, ImageListSize.Larger);
                }
                return _aIPlan;
            }
        }
        /// <summary>
        /// Each size gets its own resource rather than one image scaled. In this list, 24 goes with
        /// Small and 32 with Medium.
        /// </summary>
        public static ImageList DirectMessages
        {
            get
            {
                if (_directMessages == null)
                {
                    // Building the list here keeps the resource reads out of startup until
                    // DirectMessages is first read.
                    _directMessages = new ImageList();
                    _directMessages.AddImage(() => Resources_MultiResImages.DirectMessages_128, ImageListSize.Largest);
                    _directMessages.AddImage(() => Resources_MultiResImages.DirectMessages_16, ImageListSize.Smallest);
                    _directMessages.AddImage(() => Resources_MultiResImages.DirectMessages_20, ImageListSize.Smaller);
                    _directMessages.AddImage(() => Resources_MultiResImages.DirectMessages_24, ImageListSize.Small);
                    _directMessages.AddImage(() => Resources_MultiResImages.DirectMessages_32, ImageListSize.Medium);
                    _directMessages.AddImage(() => Resources_MultiResImages.DirectMessages_48, ImageListSize.Large);
                    _directMessages.AddImage(() => Resources_MultiResImages.DirectMessages_64, ImageListSize.Larger);
                }
                return _directMessages;
            }
        }
        /// <summary>
        /// The pattern matches the other properties. A new size must be added to every property to
        /// keep the seven-size sets consistent.
        /// </summary>
        public static ImageList Mention
        {
            get
            {
                if (_mention == null)
                {
                    // The cached instance is created here and returned by every later read.
                    _mention = new ImageList();
                    _mention.AddImage(() => Resources_MultiResImages.Mention_128, ImageListSize.Largest);
                    _mention.AddImage(() => Resources_MultiResImages.Mention_16, ImageListSize.Smallest);
                    _mention.AddImage(() => Resources_MultiResImages.Mention_20, ImageListSize.Smaller);
                    _mention.AddImage(() => Resources_MultiResImages.Mention_24, ImageListSize.Small);
                    _mention.AddImage(() => Resources_MultiResImages.Mention_32, ImageListSize.Medium);
                    _mention.AddImage(() => Resources_MultiResImages.Mention_48, ImageListSize.Large);
                    _mention.AddImage(() => Resources_MultiResImages.Mention_64, ImageListSize.Larger);
                }
                return _mention;
            }
        }
        /// <summary>
        /// Seven entries from MultiConversations_16 to MultiConversations_128, each tagged with its
        /// matching size.
        /// </summary>
        public static ImageList MultiConversations
        {
            get
            {
                if (_multiConversations == null)
                {
                    // The field is set before it is filled, as in every property here.
                    _multiConversations = new ImageList();
                    _multiConversations.AddImage(() => Resources_MultiResImages.MultiConversations_128, ImageListSize.Largest);
                    _multiConversations.AddImage(() => Resources_MultiResImages.MultiConversations_16, ImageListSize.Smallest);
                    _multiConversations.AddImage(() => Resources_MultiResImages.MultiConversations_20, ImageListSize.Smaller);
                    _multiConversations.AddImage(() => Resources_MultiResImages.MultiConversations_24, ImageListSize.Small);
                    _multiConversations.AddImage(() => Resources_MultiResImages.MultiConversations_32, ImageListSize.Medium);
                    _multiConversations.AddImage(() => Resources_MultiResImages.MultiConversations_48, ImageListSize.Large);
                    _multiConversations.AddImage(() => Resources_MultiResImages.MultiConversations_64, ImageListSize.Larger);
                }
                return _multiConversations;
            }
        }
        /// <summary>
        /// Threads and Topic are separate lists with separate fields and resources.
        /// </summary>
        public static ImageList Threads
        {
            get
            {
                if (_threads == null)
                {
                    // This line runs only when _threads is null, normally on the first read.
                    _threads = new ImageList();
                    _threads.AddImage(() => Resources_MultiResImages.Threads_128, ImageListSize.Largest);
                    _threads.AddImage(() => Resources_MultiResImages.Threads_16, ImageListSize.Smallest);
                    _threads.AddImage(() => Resources_MultiResImages.Threads_20, ImageListSize.Smaller);
                    _threads.AddImage(() => Resources_MultiResImages.Threads_24, ImageListSize.Small);
                    _threads.AddImage(() => Resources_MultiResImages.Threads_32, ImageListSize.Medium);
                    _threads.AddImage(() => Resources_MultiResImages.Threads_48, ImageListSize.Large);
                    _threads.AddImage(() => Resources_MultiResImages.Threads_64, ImageListSize.Larger);
                }
                return _threads;
            }
        }
        /// <summary>
        /// The same seven pairs: 16 Smallest, 20 Smaller, 24 Small, 32 Medium, 48 Large, 64 Larger
        /// and 128 Largest.
        /// </summary>
        public static ImageList Topic
        {
            get
            {
                if (_topic == null)
                {
                    // Assigned once and then reused.
                    _topic = new ImageList();
                    _topic.AddImage(() => Resources_MultiResImages.Topic_128, ImageListSize.Largest);
                    _topic.AddImage(() => Resources_MultiResImages.Topic_16, ImageListSize.Smallest);
                    _topic.AddImage(() => Resources_MultiResImages.Topic_20, ImageListSize.Smaller);
                    _topic.AddImage(() => Resources_MultiResImages.Topic_24, ImageListSize.Small);
                    _topic.AddImage(() => Resources_MultiResImages.Topic_32, ImageListSize.Medium);
                    _topic.AddImage(() => Resources_MultiResImages.Topic_48, ImageListSize.Large);
                    _topic.AddImage(() => Resources_MultiResImages.Topic_64, ImageListSize.Larger);
                }
                return _topic;
            }
        }
        /// <summary>
        /// Built on first use. Share_128 is registered first, before the smaller sizes.
        /// </summary>
        public static ImageList Share
        {
            get
            {
                if (_share == null)
                {
                    // The field caches the list for all later callers.
                    _share = new ImageList();
                    _share.AddImage(() => Resources_MultiResImages.Share_128, ImageListSize.Largest);
                    _share.AddImage(() => Resources_MultiResImages.Share_16, ImageListSize.Smallest);
                    _share.AddImage(() => Resources_MultiResImages.Share_20, ImageListSize.Smaller);
                    _share.AddImage(() => Resources_MultiResImages.Share_24, ImageListSize.Small);
                    _share.AddImage(() => Resources_MultiResImages.Share_32, ImageListSize.Medium);
                    _share.AddImage(() => Resources_MultiResImages.Share_48, ImageListSize.Large);
                    _share.AddImage(() => Resources_MultiResImages.Share_64, ImageListSize.Larger);
                }
                return _share;
            }
        }
        /// <summary>
        /// Same structure as the other properties. Leave_48 is tagged Large and Leave_64 is tagged
        /// Larger.
        /// </summary>
        public static ImageList Leave
        {
            get
            {
                if (_leave == null)
                {
                    // This block is skipped once _leave is set.
                    _leave = new ImageList();
                    _leave.AddImage(() => Resources_MultiResImages.Leave_128, ImageListSize.Largest);
                    _leave.AddImage(() => Resources_MultiResImages.Leave_16, ImageListSize.Smallest);
                    _leave.AddImage(() => Resources_MultiResImages.Leave_20, ImageListSize.Smaller);
                    _leave.AddImage(() => Resources_MultiResImages.Leave_24, ImageListSize.Small);
                    _leave.AddImage(() => Resources_MultiResImages.Leave_32, ImageListSize.Medium);
                    _leave.AddImage(() => Resources_MultiResImages.Leave_48, ImageListSize.Large);
                    _leave.AddImage(() => Resources_MultiResImages.Leave_64, ImageListSize.Larger);
                }
                return _leave;
            }
        }
        /// <summary>
        /// The last set in this class. It holds seven sizes from 16 to 128, like the others.
        /// </summary>
        public static ImageList Strikeout
        {
            get
            {
                if (_strikeout == null)
                {
                    // Created on the first read of Strikeout and returned unchanged after that.
                    _strikeout = new ImageList();
                    _strikeout.AddImage(() => Resources_MultiResImages.Strikeout_128, ImageListSize.Largest);
                    _strikeout.AddImage(() => Resources_MultiResImages.Strikeout_16, ImageListSize.Smallest);
                    _strikeout.AddImage(() => Resources_MultiResImages.Strikeout_20, ImageListSize.Smaller);
                    _strikeout.AddImage(() => Resources_MultiResImages.Strikeout_24, ImageListSize.Small);
                    _strikeout.AddImage(() => Resources_MultiResImages.Strikeout_32, ImageListSize.Medium);
                    _strikeout.AddImage(() => Resources_MultiResImages.Strikeout_48, ImageListSize.Large);
                    _strikeout.AddImage(() => Resources_MultiResImages.Strikeout_64, ImageListSize.Larger);
                }
                return _strikeout;
            }
        }
    }
}
