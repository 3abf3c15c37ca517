/*
 * Lazily builds and caches icon sets, where each set holds one picture at several square pixel
 * sizes. Each public property reads its own private static field. On first access it creates an
 * ImageList and registers one delegate per size that reads the matching bitmap from
 * Resources_MultiResImages, then stores the list in the field. Every later call returns that same
 * cached instance. The properties share no state with each other, so their order of use does not
 * matter, and each builds its list at most once per field reset.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.UI
{
    /// <summary>
    /// Holds resources of multi-resolution images used in the application.
    /// 
    /// Provides access to multi-resolution images through the ImageList class.
    /// </summary>
    public static partial class MultiResImageResources
    {
        /// <summary>
        /// Each field starts null and serves as the cache behind the property of matching name. A
        /// field stays null until its property is first read, and the null check in that getter is
        /// the only thing that decides whether the list gets built.
        /// </summary>
        private static ImageList flag;
        private static ImageList flagBlack;
        private static ImageList flagGray;
        private static ImageList flag2;
        private static ImageList flag2Cross;
        private static ImageList marked;
        private static ImageList customize;
        private static ImageList customizeGray;
        private static ImageList customizeDarkGray;
        private static ImageList replyGray;
        private static ImageList reply;
        private static ImageList replyAll;
        private static ImageList replyConversationGray;
        private static ImageList replyConversation;
        private static ImageList forwardGray;
        private static ImageList forward;
        private static ImageList forwardAsAttachment;
        private static ImageList attachmentGray;
        private static ImageList attachment;
        private static ImageList attachmentSmall;
        private static ImageList arrowsBothGray;
        private static ImageList info;
        private static ImageList folderOpen;
        private static ImageList addUserGray;
        private static ImageList importanceGray;
        private static ImageList mail;
        private static ImageList mailGray;
        private static ImageList mailIncoming;
        private static ImageList up;
        private static ImageList warning;
        private static ImageList warning2;
        private static ImageList sign;
        private static ImageList signGray;
        private static ImageList trash;
        private static ImageList trashGray;
        private static ImageList star;
        private static ImageList starGray;
        private static ImageList cross;
        private static ImageList crossGray;
        private static ImageList crossWhite;
        private static ImageList crossRed;
        private static ImageList translate;
        private static ImageList fb_required;
        private static ImageList fb_resource;
        private static ImageList dismiss;
        private static ImageList dismissGray;
        private static ImageList snooze;
        private static ImageList snooze2;
        private static ImageList snoozeGray;
        private static ImageList inProgress;
        private static ImageList completed;
        private static ImageList tentative;
        private static ImageList userPresence;
        private static ImageList contactPresence;
        private static ImageList notificationTray;
        private static ImageList notificationTrayGray;
        private static ImageList playSound;
        private static ImageList playSoundGray;
        private static ImageList popup;
        private static ImageList popupGray;
        private static ImageList contact;
        private static ImageList contactOutline;
        private static ImageList contactGray;
        private static ImageList pin;
        private static ImageList unpin;
        private static ImageList formTouch;
        private static ImageList doubleArrowUp;
        private static ImageList doubleArrowDown;
        private static ImageList doubleArrowUpGray;
        private static ImageList doubleArrowDownGray;
        private static ImageList dots;
        private static ImageList dotsGray;
        private static ImageList password;
        private static ImageList oxIconBlack;
        private static ImageList folder;
        private static ImageList folderDraft;
        private static ImageList folderFlagged;
        private static ImageList folderInbox;
        private static ImageList folderJunk;
        private static ImageList folderOutbox;
        private static ImageList folderSent;
        private static ImageList folderSnooze;
        private static ImageList folderTrash;
        private static ImageList folderUnread;
        private static ImageList timezoneGray;
        private static ImageList timezone;
        private static ImageList note;
        private static ImageList badge;
        private static ImageList widgets;
        private static ImageList edit;
        private static ImageList refresh;
        private static ImageList phone_outline_gray;
        private static ImageList folderWatch;
        private static ImageList move;
        private static ImageList addTag;
        private static ImageList keybook;
        private static ImageList users;
        private static ImageList markGray;
        private static ImageList msTeamsIcon;
        private static ImageList addUser;
        private static ImageList businessCard;
        private static ImageList createTask;
        private static ImageList createEvent;
        private static ImageList spellcheck;
        private static ImageList spellcheckLanguage;
        private static ImageList messageFormat;
        private static ImageList readReceipt;
        private static ImageList deliveryReceipt;
        private static ImageList googleMeet;
        private static ImageList zaltaVexFileSync;
        private static ImageList zaltaVexOnlineMeeting;

        /// <summary>
        /// Flag icon in different sizes.
        /// </summary>
        public static ImageList Flag
        {
            // The first read builds the list, and every later read skips the block and returns the
            // stored instance, so the seven AddImage registrations below run once rather than on
            // each access.
            get
            {
                if (flag == null)
                {
                    // The new list is stored in the field before any image is added. If an
                    // AddImage call threw partway through, the field would already be non-null, so
                    // later reads would return the partly filled list without running this block
                    // again.
                    flag = new ImageList();

                    // Each image is passed as a lambda, not as a bitmap. The resource property is
                    // therefore read only when ImageList invokes that lambda, and this getter does
                    // not decide when that happens. Each size is paired with an ImageListSize
                    // value, and they are registered from smallest to largest.
                    flag.AddImage(() => Resources_MultiResImages.Flag_16, ImageListSize.Size16x16);
                    flag.AddImage(() => Resources_MultiResImages.Flag_20, ImageListSize.Size20x20);
                    flag.AddImage(() => Resources_MultiResImages.Flag_24, ImageListSize.Size24x24);
                    flag.AddImage(() => Resources_MultiResImages.Flag_32, ImageListSize.Size32x32);
                    flag.AddImage(() => Resources_MultiResImages.Flag_48, ImageListSize.Size48x48);
                    flag.AddImage(() => Resources_MultiResImages.Flag_64, ImageListSize.Size64x64);
                    // 128x128 is the largest entry, which makes seven sizes in total: 16, 20, 24,
                    // 32, 48, 64 and 128. Most sets here follow this same seven-step ladder.
                    flag.AddImage(() => Resources_MultiResImages.Flag_128, ImageListSize.Size128x128);
                }

                // The same object is returned to every caller. Any AddImage call a caller makes on
                // the returned list therefore changes the list that all other users of Flag see.
                return flag;
            }
        }

        /// <summary>
        /// Black flag icon in different sizes.
        /// </summary>
        public static ImageList FlagBlack
        {
            // Follows the same build-once pattern as Flag, with the same seven sizes. The only
            // difference is that it reads the Flag_black_* resources into its own flagBlack field.
            get
            {
                if (flagBlack == null)
                {
                    flagBlack = new ImageList();

                    flagBlack.AddImage(() => Resources_MultiResImages.Flag_black_16, ImageListSize.Size16x16);
                    flagBlack.AddImage(() => Resources_MultiResImages.Flag_black_20, ImageListSize.Size20x20);
                    flagBlack.AddImage(() => Resources_MultiResImages.Flag_black_24, ImageListSize.Size24x24);
                    flagBlack.AddImage(() => Resources_MultiResImages.Flag_black_32, ImageListSize.Size32x32);
                    flagBlack.AddImage(() => Resources_MultiResImages.Flag_black_48, ImageListSize.Size48x48);
                    flagBlack.AddImage(() => Resources_MultiResImages.Flag_black_64, ImageListSize.Size64x64);
                    flagBlack.AddImage(() => Resources_MultiResImages.Flag_black_128, ImageListSize.Size128x128);
                }

                return flagBlack;
            }
        }

        /// <summary>
        /// Gray flag icon in different sizes.
        /// </summary>
        public static ImageList FlagGray
        {
            get
            {
                // Uses the Flag_gray_* resources and the flagGray cache. The ladder runs from 16
                // to 128, matching Flag and FlagBlack, so any of the three can stand in for
                // another at every size.
                if (flagGray == null)
                {
                    flagGray = new ImageList();

                    flagGray.AddImage(() => Resources_MultiResImages.Flag_gray_16, ImageListSize.Size16x16);
                    flagGray.AddImage(() => Resources_MultiResImages.Flag_gray_20, ImageListSize.Size20x20);
                    flagGray.AddImage(() => Resources_MultiResImages.Flag_gray_24, ImageListSize.Size24x24);
                    flagGray.AddImage(() => Resources_MultiResImages.Flag_gray_32, ImageListSize.Size32x32);
                    flagGray.AddImage(() => Resources_MultiResImages.Flag_gray_48, ImageListSize.Size48x48);
                    flagGray.AddImage(() => Resources_MultiResImages.Flag_gray_64, ImageListSize.Size64x64);
                    flagGray.AddImage(() => Resources_MultiResImages.Flag_gray_128, ImageListSize.Size128x128);
                }

                return flagGray;
            }
        }

        /// <summary>
        /// Alternative flag icon in different sizes.
        /// </summary>
        public static ImageList Flag2
        {
            get
            {
                if (flag2 == null)
                {
                    flag2 = new ImageList();

                    // This set starts at 20x20 and has no 16x16 entry, so it holds six sizes
                    // instead of seven. Adding a 16-pixel variant would need both a
                    // Resources_MultiResImages entry and an extra AddImage line here.
                    flag2.AddImage(() => Resources_MultiResImages.flag2_20, ImageListSize.Size20x20);
                    flag2.AddImage(() => Resources_MultiResImages.flag2_24, ImageListSize.Size24x24);
                    flag2.AddImage(() => Resources_MultiResImages.flag2_32, ImageListSize.Size32x32);
                    flag2.AddImage(() => Resources_MultiResImages.flag2_48, ImageListSize.Size48x48);
                    flag2.AddImage(() => Resources_MultiResImages.flag2_64, ImageListSize.Size64x64);
                    flag2.AddImage(() => Resources_MultiResImages.flag2_128, ImageListSize.Size128x128);
                }

                return flag2;
            }
        }

        /// <summary>
        /// Crossed alternative flag icon in different sizes.
        /// </summary>
        public static ImageList Flag2Cross
        {
            get
            {
                if (flag2Cross == null)
                {
                    flag2Cross = new ImageList();

                    // Registers the same six sizes, 20 through 128, as Flag2, so switching between
                    // the plain and crossed alternative flag keeps the same set of sizes
                    // available.
                    flag2Cross.AddImage(() => Resources_MultiResImages.flag2_cross_20, ImageListSize.Size20x20);
                    flag2Cross.AddImage(() => Resources_MultiResImages.flag2_cross_24, ImageListSize.Size24x24);
                    flag2Cross.AddImage(() => Resources_MultiResImages.flag2_cross_32, ImageListSize.Size32x32);
                    flag2Cross.AddImage(() => Resources_MultiResImages.flag2_cross_48, ImageListSize.Size48x48);
                    flag2Cross.AddImage(() => Resources_MultiResImages.flag2_cross_64, ImageListSize.Size64x64);
                    flag2Cross.AddImage(() => Resources_MultiResImages.flag2_cross_128, ImageListSize.Size128x128);
                }

                return flag2Cross;
            }
        }

        /// <summary>
        /// Marked icon in different sizes.
        /// </summary>
        public static ImageList Marked
        {
            get
            {
                // Same lazy pattern over the Marked_* resources, with the full seven-size ladder
                // from 16x16 to 128x128.
                if (marked == null)
                {
                    marked = new ImageList();

                    marked.AddImage(() => Resources_MultiResImages.Marked_16, ImageListSize.Size16x16);
                    marked.AddImage(() => Resources_MultiResImages.Marked_20, ImageListSize.Size20x20);
                    marked.AddImage(() => Resources_MultiResImages.Marked_24, ImageListSize.Size24x24);
                    marked.AddImage(() => Resources_MultiResImages.Marked_32, ImageListSize.Size32x32);
                    marked.AddImage(() => Resources_MultiResImages.Marked_48, ImageListSize.Size48x48);
                    marked.AddImage(() => Resources_MultiResImages.Marked_64, ImageListSize.Size64x64);
                    marked.AddImage(() => Resources_MultiResImages.Marked_128, ImageListSize.Size128x128);
                }

                return marked;
            }
        }

        /// <summary>
        /// Customize icon in different sizes.
        /// </summary>
        public static ImageList Customize
        {
            get
            {
                // Builds the customize set from Customize_16 through Customize_128 into the
                // customize field. It shares nothing with the gray and dark gray variants below,
                // which each have their own cache.
                if (customize == null)
                {
                    customize = new ImageList();

                    customize.AddImage(() => Resources_MultiResImages.Customize_16, ImageListSize.Size16x16);
                    customize.AddImage(() => Resources_MultiResImages.Customize_20, ImageListSize.Size20x20);
                    customize.AddImage(() => Resources_MultiResImages.Customize_24, ImageListSize.Size24x24);
                    customize.AddImage(() => Resources_MultiResImages.Customize_32, ImageListSize.Size32x32);
                    customize.AddImage(() => Resources_MultiResImages.Customize_48, ImageListSize.Size48x48);
                    customize.AddImage(() => Resources_MultiResImages.Customize_64, ImageListSize.Size64x64);
                    customize.AddImage(() => Resources_MultiResImages.Customize_128, ImageListSize.Size128x128);
                }

                return customize;
            }
        }

        /// <summary>
        /// Dark gray customize icon in different sizes.
        /// </summary>
        public static ImageList CustomizeDarkGray
        {
            get
            {
                // This property comes before CustomizeGray even though the fields are declared the
                // other way round. That order has no effect, because each getter reads and writes
                // only its own field.
                if (customizeDarkGray == null)
                {
                    customizeDarkGray = new ImageList();

                    customizeDarkGray.AddImage(() => Resources_MultiResImages.Customize_darkgray_16, ImageListSize.Size16x16);
                    customizeDarkGray.AddImage(() => Resources_MultiResImages.Customize_darkgray_20, ImageListSize.Size20x20);
                    customizeDarkGray.AddImage(() => Resources_MultiResImages.Customize_darkgray_24, ImageListSize.Size24x24);
                    customizeDarkGray.AddImage(() => Resources_MultiResImages.Customize_darkgray_32, ImageListSize.Size32x32);
                    customizeDarkGray.AddImage(() => Resources_MultiResImages.Customize_darkgray_48, ImageListSize.Size48x48);
                    customizeDarkGray.AddImage(() => Resources_MultiResImages.Customize_darkgray_64, ImageListSize.Size64x64);
                    customizeDarkGray.AddImage(() => Resources_MultiResImages.Customize_darkgray_128, ImageListSize.Size128x128);
                }

                return customizeDarkGray;
            }
        }

        /// <summary>
        /// Gray customize icon in different sizes.
        /// </summary>
        public static ImageList CustomizeGray
        {
            get
            {
                if (customizeGray == null)
                {
                    customizeGray = new ImageList();

                    // Reads the Customize_gray_* resources. Its ladder matches Customize and
                    // CustomizeDarkGray, so all three customize variants can be swapped at any of
                    // the seven sizes.
                    customizeGray.AddImage(() => Resources_MultiResImages.Customize_gray_16, ImageListSize.Size16x16);
                    customizeGray.AddImage(() => Resources_MultiResImages.Customize_gray_20, ImageListSize.Size20x20);
                    customizeGray.AddImage(() => Resources_MultiResImages.Customize_gray_24, ImageListSize.Size24x24);
                    customizeGray.AddImage(() => Resources_MultiResImages.Customize_gray_32, ImageListSize.Size32x32);
                    customizeGray.AddImage(() => Resources_MultiResImages.Customize_gray_48, ImageListSize.Size48x48);
                    customizeGray.AddImage(() => Resources_MultiResImages.Customize_gray_64, ImageListSize.Size64x64);
                    customizeGray.AddImage(() => Resources_MultiResImages.Customize_gray_128, ImageListSize.Size128x128);
                }

                return customizeGray;
            }
        }

        /// <summary>
        /// Gray reply icon in different sizes.
        /// </summary>
        public static ImageList ReplyGray
        {
            get
            {
                // Built from the Reply_gray_* resources into the replyGray field, using the seven
                // sizes 16, 20, 24, 32, 48, 64 and 128, in that order.
                if (replyGray == null)
                {
                    replyGray = new ImageList();

                    replyGray.AddImage(() => Resources_MultiResImages.Reply_gray_16, ImageListSize.Size16x16);
                    replyGray.AddImage(() => Resources_MultiResImages.Reply_gray_20, ImageListSize.Size20x20);
                    replyGray.AddImage(() => Resources_MultiResImages.Reply_gray_24, ImageListSize.Size24x24);
                    replyGray.AddImage(() => Resources_MultiResImages.Reply_gray_32, ImageListSize.Size32x32);
                    replyGray.AddImage(() => Resources_MultiResImages.Reply_gray_48, ImageListSize.Size48x48);
                    replyGray.AddImage(() => Resources_MultiResImages.Reply_gray_64, ImageListSize.Size64x64);
                    replyGray.AddImage(() => Resources_MultiResImages.Reply_gray_128, ImageListSize.Size128x128);
                }

                return replyGray;
            }
        }

        /// <summary>
        /// Reply icon in different sizes.
        /// </summary>
        public static ImageList Reply
        {
            get
            {
                // Pairs with ReplyGray and registers the same seven sizes. Renaming or removing
                // this property means keeping the reply field and the Reply_* resource names in
                // step with it, since nothing else ties them together.
                if (reply == null)
                {
                    reply = new ImageList();

                    reply.AddImage(() => Resources_MultiResImages.Reply_16, ImageListSize.Size16x16);
                    reply.AddImage(() => Resources_MultiResImages.Reply_20, ImageListSize.Size20x20);
                    reply.AddImage(() => Resources_MultiResImages.Reply_24, ImageListSize.Size24x24);
                    reply.AddImage(() => Resources_MultiResImages.Reply_32, ImageListSize.Size32x32);
                    reply.AddImage(() => Resources_MultiResImages.Reply_48, ImageListSize.Size48x48);
                    reply.AddImage(() => Resources_MultiResImages.Reply_64, ImageListSize.Size64x64);
                    reply.AddImage(() => Resources_MultiResImages.Reply_128, ImageListSize.Size128x128);
                }

                return reply;
            }
        }
    }
}
