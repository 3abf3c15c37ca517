/*
 * Exposes a set of multi-resolution icon lists as static read-only properties, each built on first
 * read and kept in a matching static field, so later reads return the same ImageList instance.
 * Every getter follows one path: test its field for null, create an empty ImageList, register one
 * delegate per square pixel size through AddImage, and return the field. Each delegate names a
 * Resources_MultiResImages property rather than reading it, so this code never touches a bitmap
 * itself; when a delegate runs is decided by ImageList. No getter reads another's field, so they
 * can be called in any order.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.UI
{
    public static partial class MultiResImageResources
    {
        /// <summary>
        /// List for Snooze, filled from the Snooze_ resources at seven sizes: 16, 20, 24, 32, 48,
        /// 64 and 128 pixels square.
        /// </summary>
        public static ImageList Snooze
        {
            get
            {
                // The null test makes this a lazy cache. On the first read the field is null, so
                // the list is created and filled; on the second read it is set, so control goes
                // straight to the return. Without this test every read would build a new list and
                // register all seven sizes again.
                if (snooze is null)
                {
                    // The new list goes into the field first and is then filled, so the AddImage
                    // calls below add to the instance that is returned.
                    snooze = new ImageList();
                    // The lambda passes the resource getter, not its value, so Snooze_16 is not
                    // read on this line. Each resource suffix matches its ImageListSize (_16 with
                    // Size16x16). Swapping a pair would register a bitmap under the wrong size.
                    snooze.AddImage(() => Resources_MultiResImages.Snooze_16, ImageListSize.Size16x16);
                    snooze.AddImage(() => Resources_MultiResImages.Snooze_20, ImageListSize.Size20x20);
                    snooze.AddImage(() => Resources_MultiResImages.Snooze_24, ImageListSize.Size24x24);
                    snooze.AddImage(() => Resources_MultiResImages.Snooze_32, ImageListSize.Size32x32);
                    snooze.AddImage(() => Resources_MultiResImages.Snooze_48, ImageListSize.Size48x48);
                    snooze.AddImage(() => Resources_MultiResImages.Snooze_64, ImageListSize.Size64x64);
                    snooze.AddImage(() => Resources_MultiResImages.Snooze_128, ImageListSize.Size128x128);
                }

                // Every caller gets this one shared instance. A change one caller makes to the
                // returned list is seen by all later readers of Snooze.
                return snooze;
            }
        }

        /// <summary>
        /// Same build as Snooze, but from the Snooze2_ resources, at the same seven sizes from 16
        /// to 128 pixels.
        /// </summary>
        public static ImageList Snooze2
        {
            get
            {
                if (snooze2 is null)
                {
                    // Like every getter here, the list is created only when its own field is null.
                    // Reading Snooze does not build Snooze2, and reading Snooze2 does not build
                    // Snooze.
                    snooze2 = new ImageList();
                    snooze2.AddImage(() => Resources_MultiResImages.Snooze2_16, ImageListSize.Size16x16);
                    snooze2.AddImage(() => Resources_MultiResImages.Snooze2_20, ImageListSize.Size20x20);
                    snooze2.AddImage(() => Resources_MultiResImages.Snooze2_24, ImageListSize.Size24x24);
                    snooze2.AddImage(() => Resources_MultiResImages.Snooze2_32, ImageListSize.Size32x32);
                    snooze2.AddImage(() => Resources_MultiResImages.Snooze2_48, ImageListSize.Size48x48);
                    snooze2.AddImage(() => Resources_MultiResImages.Snooze2_64, ImageListSize.Size64x64);
                    snooze2.AddImage(() => Resources_MultiResImages.Snooze2_128, ImageListSize.Size128x128);
                }

                return snooze2;
            }
        }

        /// <summary>
        /// Grey counterpart of Snooze, from the Snooze_gray_ resources. It has the same seven
        /// sizes, so the two lists match size for size.
        /// </summary>
        public static ImageList SnoozeGray
        {
            get
            {
                if (snoozeGray is null)
                {
                    snoozeGray = new ImageList();
                    snoozeGray.AddImage(() => Resources_MultiResImages.Snooze_gray_16, ImageListSize.Size16x16);
                    snoozeGray.AddImage(() => Resources_MultiResImages.Snooze_gray_20, ImageListSize.Size20x20);
                    snoozeGray.AddImage(() => Resources_MultiResImages.Snooze_gray_24, ImageListSize.Size24x24);
                    snoozeGray.AddImage(() => Resources_MultiResImages.Snooze_gray_32, ImageListSize.Size32x32);
                    snoozeGray.AddImage(() => Resources_MultiResImages.Snooze_gray_48, ImageListSize.Size48x48);
                    snoozeGray.AddImage(() => Resources_MultiResImages.Snooze_gray_64, ImageListSize.Size64x64);
                    snoozeGray.AddImage(() => Resources_MultiResImages.Snooze_gray_128, ImageListSize.Size128x128);
                }

                return snoozeGray;
            }
        }

        /// <summary>
        /// List from the resources spelled Inprogress_ (lower-case p), at seven sizes from 16 to
        /// 128. A new resource added for this list has to follow that spelling to match these
        /// accessors.
        /// </summary>
        public static ImageList InProgress
        {
            get
            {
                if (inProgress is null)
                {
                    inProgress = new ImageList();
                    inProgress.AddImage(() => Resources_MultiResImages.Inprogress_16, ImageListSize.Size16x16);
                    inProgress.AddImage(() => Resources_MultiResImages.Inprogress_20, ImageListSize.Size20x20);
                    inProgress.AddImage(() => Resources_MultiResImages.Inprogress_24, ImageListSize.Size24x24);
                    inProgress.AddImage(() => Resources_MultiResImages.Inprogress_32, ImageListSize.Size32x32);
                    inProgress.AddImage(() => Resources_MultiResImages.Inprogress_48, ImageListSize.Size48x48);
                    inProgress.AddImage(() => Resources_MultiResImages.Inprogress_64, ImageListSize.Size64x64);
                    inProgress.AddImage(() => Resources_MultiResImages.Inprogress_128, ImageListSize.Size128x128);
                }

                return inProgress;
            }
        }

        /// <summary>
        /// List from the Completed_ resources, at the same seven sizes as Snooze, 16 through 128
        /// pixels.
        /// </summary>
        public static ImageList Completed
        {
            get
            {
                if (completed is null)
                {
                    completed = new ImageList();
                    completed.AddImage(() => Resources_MultiResImages.Completed_16, ImageListSize.Size16x16);
                    completed.AddImage(() => Resources_MultiResImages.Completed_20, ImageListSize.Size20x20);
                    completed.AddImage(() => Resources_MultiResImages.Completed_24, ImageListSize.Size24x24);
                    completed.AddImage(() => Resources_MultiResImages.Completed_32, ImageListSize.Size32x32);
                    completed.AddImage(() => Resources_MultiResImages.Completed_48, ImageListSize.Size48x48);
                    completed.AddImage(() => Resources_MultiResImages.Completed_64, ImageListSize.Size64x64);
                    completed.AddImage(() => Resources_MultiResImages.Completed_128, ImageListSize.Size128x128);
                }

                return completed;
            }
        }

        /// <summary>
        /// List from the Tentative_ resources, at the same seven sizes, 16 through 128. It is
        /// cached in the tentative field after the first read.
        /// </summary>
        public static ImageList Tentative
        {
            get
            {
                if (tentative is null)
                {
                    tentative = new ImageList();
                    tentative.AddImage(() => Resources_MultiResImages.Tentative_16, ImageListSize.Size16x16);
                    tentative.AddImage(() => Resources_MultiResImages.Tentative_20, ImageListSize.Size20x20);
                    tentative.AddImage(() => Resources_MultiResImages.Tentative_24, ImageListSize.Size24x24);
                    tentative.AddImage(() => Resources_MultiResImages.Tentative_32, ImageListSize.Size32x32);
                    tentative.AddImage(() => Resources_MultiResImages.Tentative_48, ImageListSize.Size48x48);
                    tentative.AddImage(() => Resources_MultiResImages.Tentative_64, ImageListSize.Size64x64);
                    tentative.AddImage(() => Resources_MultiResImages.Tentative_128, ImageListSize.Size128x128);
                }

                return tentative;
            }
        }

        /// <summary>
        /// List from the UserPresence_ resources, at seven sizes from 16 to 128. Its field is
        /// separate from contactPresence, so the two lists never share an instance.
        /// </summary>
        public static ImageList UserPresence
        {
            get
            {
                if (userPresence is null)
                {
                    userPresence = new ImageList();
                    userPresence.AddImage(() => Resources_MultiResImages.UserPresence_16, ImageListSize.Size16x16);
                    userPresence.AddImage(() => Resources_MultiResImages.UserPresence_20, ImageListSize.Size20x20);
                    userPresence.AddImage(() => Resources_MultiResImages.UserPresence_24, ImageListSize.Size24x24);
                    userPresence.AddImage(() => Resources_MultiResImages.UserPresence_32, ImageListSize.Size32x32);
                    userPresence.AddImage(() => Resources_MultiResImages.UserPresence_48, ImageListSize.Size48x48);
                    userPresence.AddImage(() => Resources_MultiResImages.UserPresence_64, ImageListSize.Size64x64);
                    userPresence.AddImage(() => Resources_MultiResImages.UserPresence_128, ImageListSize.Size128x128);
                }

                return userPresence;
            }
        }

        /// <summary>
        /// List from the ContactPresence_ resources, at seven sizes from 16 to 128. It is built
        /// independently of UserPresence and of the Contact lists below.
        /// </summary>
        public static ImageList ContactPresence
        {
            get
            {
                if (contactPresence is null)
                {
                    contactPresence = new ImageList();
                    contactPresence.AddImage(() => Resources_MultiResImages.ContactPresence_16, ImageListSize.Size16x16);
                    contactPresence.AddImage(() => Resources_MultiResImages.ContactPresence_20, ImageListSize.Size20x20);
                    contactPresence.AddImage(() => Resources_MultiResImages.ContactPresence_24, ImageListSize.Size24x24);
                    contactPresence.AddImage(() => Resources_MultiResImages.ContactPresence_32, ImageListSize.Size32x32);
                    contactPresence.AddImage(() => Resources_MultiResImages.ContactPresence_48, ImageListSize.Size48x48);
                    contactPresence.AddImage(() => Resources_MultiResImages.ContactPresence_64, ImageListSize.Size64x64);
                    contactPresence.AddImage(() => Resources_MultiResImages.ContactPresence_128, ImageListSize.Size128x128);
                }

                return contactPresence;
            }
        }

        /// <summary>
        /// List from the NotificationTray_ resources, at seven sizes, 16 through 128. Its grey
        /// counterpart is NotificationTrayGray, just below.
        /// </summary>
        public static ImageList NotificationTray
        {
            get
            {
                if (notificationTray is null)
                {
                    notificationTray = new ImageList();
                    notificationTray.AddImage(() => Resources_MultiResImages.NotificationTray_16, ImageListSize.Size16x16);
                    notificationTray.AddImage(() => Resources_MultiResImages.NotificationTray_20, ImageListSize.Size20x20);
                    notificationTray.AddImage(() => Resources_MultiResImages.NotificationTray_24, ImageListSize.Size24x24);
                    notificationTray.AddImage(() => Resources_MultiResImages.NotificationTray_32, ImageListSize.Size32x32);
                    notificationTray.AddImage(() => Resources_MultiResImages.NotificationTray_48, ImageListSize.Size48x48);
                    notificationTray.AddImage(() => Resources_MultiResImages.NotificationTray_64, ImageListSize.Size64x64);
                    notificationTray.AddImage(() => Resources_MultiResImages.NotificationTray_128, ImageListSize.Size128x128);
                }

                return notificationTray;
            }
        }

        /// <summary>
        /// Grey counterpart of NotificationTray, from the NotificationTray_gray_ resources. It has
        /// the same seven sizes, so each coloured entry has a grey entry of equal size.
        /// </summary>
        public static ImageList NotificationTrayGray
        {
            get
            {
                if (notificationTrayGray is null)
                {
                    notificationTrayGray = new ImageList();
                    notificationTrayGray.AddImage(() => Resources_MultiResImages.NotificationTray_gray_16, ImageListSize.Size16x16);
                    notificationTrayGray.AddImage(() => Resources_MultiResImages.NotificationTray_gray_20, ImageListSize.Size20x20);
                    notificationTrayGray.AddImage(() => Resources_MultiResImages.NotificationTray_gray_24, ImageListSize.Size24x24);
                    notificationTrayGray.AddImage(() => Resources_MultiResImages.NotificationTray_gray_32, ImageListSize.Size32x32);
                    notificationTrayGray.AddImage(() => Resources_MultiResImages.NotificationTray_gray_48, ImageListSize.Size48x48);
                    notificationTrayGray.AddImage(() => Resources_MultiResImages.NotificationTray_gray_64, ImageListSize.Size64x64);
                    notificationTrayGray.AddImage(() => Resources_MultiResImages.NotificationTray_gray_128, ImageListSize.Size128x128);
                }

                return notificationTrayGray;
            }
        }

        /// <summary>
        /// List from the PlaySound_ resources, at seven sizes from 16 to 128. PlaySoundGray below
        /// holds the grey set.
        /// </summary>
        public static ImageList PlaySound
        {
            get
            {
                if (playSound is null)
                {
                    playSound = new ImageList();
                    playSound.AddImage(() => Resources_MultiResImages.PlaySound_16, ImageListSize.Size16x16);
                    playSound.AddImage(() => Resources_MultiResImages.PlaySound_20, ImageListSize.Size20x20);
                    playSound.AddImage(() => Resources_MultiResImages.PlaySound_24, ImageListSize.Size24x24);
                    playSound.AddImage(() => Resources_MultiResImages.PlaySound_32, ImageListSize.Size32x32);
                    playSound.AddImage(() => Resources_MultiResImages.PlaySound_48, ImageListSize.Size48x48);
                    playSound.AddImage(() => Resources_MultiResImages.PlaySound_64, ImageListSize.Size64x64);
                    playSound.AddImage(() => Resources_MultiResImages.PlaySound_128, ImageListSize.Size128x128);
                }

                return playSound;
            }
        }

        /// <summary>
        /// Grey counterpart of PlaySound, from the PlaySound_gray_ resources, with the same seven
        /// sizes as the coloured list.
        /// </summary>
        public static ImageList PlaySoundGray
        {
            get
            {
                if (playSoundGray is null)
                {
                    playSoundGray = new ImageList();
                    playSoundGray.AddImage(() => Resources_MultiResImages.PlaySound_gray_16, ImageListSize.Size16x16);
                    playSoundGray.AddImage(() => Resources_MultiResImages.PlaySound_gray_20, ImageListSize.Size20x20);
                    playSoundGray.AddImage(() => Resources_MultiResImages.PlaySound_gray_24, ImageListSize.Size24x24);
                    playSoundGray.AddImage(() => Resources_MultiResImages.PlaySound_gray_32, ImageListSize.Size32x32);
                    playSoundGray.AddImage(() => Resources_MultiResImages.PlaySound_gray_48, ImageListSize.Size48x48);
                    playSoundGray.AddImage(() => Resources_MultiResImages.PlaySound_gray_64, ImageListSize.Size64x64);
                    playSoundGray.AddImage(() => Resources_MultiResImages.PlaySound_gray_128, ImageListSize.Size128x128);
                }

                return playSoundGray;
            }
        }

        /// <summary>
        /// Popup registers six sizes, not seven. There is no Size32x32 entry, so the list holds 16,
        /// 20, 24, 48, 64 and 128 only. What ImageList does when asked for a size it does not hold
        /// is outside this code.
        /// </summary>
        public static ImageList Popup
        {
            get
            {
                if (popup is null)
                {
                    // The AddImage calls skip from the 24 entry straight to the 48 entry. Adding a
                    // 32 entry here would also need a matching Popup_32 resource accessor.
                    popup = new ImageList();
                    popup.AddImage(() => Resources_MultiResImages.Popup_16, ImageListSize.Size16x16);
                    popup.AddImage(() => Resources_MultiResImages.Popup_20, ImageListSize.Size20x20);
                    popup.AddImage(() => Resources_MultiResImages.Popup_24, ImageListSize.Size24x24);
                    popup.AddImage(() => Resources_MultiResImages.Popup_48, ImageListSize.Size48x48);
                    popup.AddImage(() => Resources_MultiResImages.Popup_64, ImageListSize.Size64x64);
                    popup.AddImage(() => Resources_MultiResImages.Popup_128, ImageListSize.Size128x128);
                }

                return popup;
            }
        }

        /// <summary>
        /// Grey counterpart of Popup, with the same six sizes and likewise no Size32x32 entry. This
        /// keeps the two lists matching size for size.
        /// </summary>
        public static ImageList PopupGray
        {
            get
            {
                if (popupGray is null)
                {
                    // Any size later added to Popup needs the same change here, or the coloured
                    // and grey lists would stop matching.
                    popupGray = new ImageList();
                    popupGray.AddImage(() => Resources_MultiResImages.Popup_gray_16, ImageListSize.Size16x16);
                    popupGray.AddImage(() => Resources_MultiResImages.Popup_gray_20, ImageListSize.Size20x20);
                    popupGray.AddImage(() => Resources_MultiResImages.Popup_gray_24, ImageListSize.Size24x24);
                    popupGray.AddImage(() => Resources_MultiResImages.Popup_gray_48, ImageListSize.Size48x48);
                    popupGray.AddImage(() => Resources_MultiResImages.Popup_gray_64, ImageListSize.Size64x64);
                    popupGray.AddImage(() => Resources_MultiResImages.Popup_gray_128, ImageListSize.Size128x128);
                }

                return popupGray;
            }
        }

        /// <summary>
        /// Despite the property name, Contact is filled from the User_ resources. It is one of only
        /// two lists here with eight sizes, because it adds a Size256x256 entry after 128.
        /// </summary>
        public static ImageList Contact
        {
            get
            {
                if (contact is null)
                {
                    contact = new ImageList();
                    contact.AddImage(() => Resources_MultiResImages.User_16, ImageListSize.Size16x16);
                    contact.AddImage(() => Resources_MultiResImages.User_20, ImageListSize.Size20x20);
                    contact.AddImage(() => Resources_MultiResImages.User_24, ImageListSize.Size24x24);
                    contact.AddImage(() => Resources_MultiResImages.User_32, ImageListSize.Size32x32);
                    contact.AddImage(() => Resources_MultiResImages.User_48, ImageListSize.Size48x48);
                    contact.AddImage(() => Resources_MultiResImages.User_64, ImageListSize.Size64x64);
                    contact.AddImage(() => Resources_MultiResImages.User_128, ImageListSize.Size128x128);
                    // The 256 entry is registered last, after 128, which keeps the ascending order
                    // used by every list in this class.
                    contact.AddImage(() => Resources_MultiResImages.User_256, ImageListSize.Size256x256);
                }

                return contact;
            }
        }

        /// <summary>
        /// Grey counterpart of Contact, from the User_gray_ resources. It has the same eight sizes,
        /// including 256, so it matches Contact one for one.
        /// </summary>
        public static ImageList ContactGray
        {
            get
            {
                if (contactGray is null)
                {
                    contactGray = new ImageList();
                    contactGray.AddImage(() => Resources_MultiResImages.User_gray_16, ImageListSize.Size16x16);
                    contactGray.AddImage(() => Resources_MultiResImages.User_gray_20, ImageListSize.Size20x20);
                    contactGray.AddImage(() => Resources_MultiResImages.User_gray_24, ImageListSize.Size24x24);
                    contactGray.AddImage(() => Resources_MultiResImages.User_gray_32, ImageListSize.Size32x32);
                    contactGray.AddImage(() => Resources_MultiResImages.User_gray_48, ImageListSize.Size48x48);
                    contactGray.AddImage(() => Resources_MultiResImages.User_gray_64, ImageListSize.Size64x64);
                    contactGray.AddImage(() => Resources_MultiResImages.User_gray_128, ImageListSize.Size128x128);
                    contactGray.AddImage(() => Resources_MultiResImages.User_gray_256, ImageListSize.Size256x256);
                }

                return contactGray;
            }
        }

        /// <summary>
        /// Outline variant, from the User_outline_ resources. Unlike Contact and ContactGray, it
        /// stops at 128 and registers only seven sizes, with no Size256x256 entry.
        /// </summary>
        public static ImageList ContactOutline
        {
            get
            {
                if (contactOutline is null)
                {
                    contactOutline = new ImageList();
                    contactOutline.AddImage(() => Resources_MultiResImages.User_outline_16, ImageListSize.Size16x16);
                    contactOutline.AddImage(() => Resources_MultiResImages.User_outline_20, ImageListSize.Size20x20);
                    contactOutline.AddImage(() => Resources_MultiResImages.User_outline_24, ImageListSize.Size24x24);
                    contactOutline.AddImage(() => Resources_MultiResImages.User_outline_32, ImageListSize.Size32x32);
                    contactOutline.AddImage(() => Resources_MultiResImages.User_outline_48, ImageListSize.Size48x48);
                    contactOutline.AddImage(() => Resources_MultiResImages.User_outline_64, ImageListSize.Size64x64);
                    contactOutline.AddImage(() => Resources_MultiResImages.User_outline_128, ImageListSize.Size128x128);
                }

                // As in every getter here, the cached field is returned, so repeated reads give
                // the same ImageList.
                return contactOutline;
            }
        }
    }
}
