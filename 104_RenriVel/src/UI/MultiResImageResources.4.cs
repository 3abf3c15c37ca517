using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.UI
{
    public static partial class MultiResImageResources
    {
        /// <summary>
        /// Snooze icon set in seven sizes, from 16 to 128. Sizes are added smallest first, and the
        /// same order is kept in every set in this class.
        /// </summary>
        public static ImageList Snooze
        {
            get
            {
                // Built on first read and cached in the field, so every caller gets the same
                // ImageList instance and later reads skip all the AddImage calls.
                if (snooze is null)
                {
                    snooze = new ImageList();
                    // Each entry passes a lambda rather than the bitmap itself, so the resource
                    // property is not read here; it is read only when the lambda is invoked.
                    snooze.AddImage(() => Resources_MultiResImages.Snooze_16, ImageListSize.Size16);
                    snooze.AddImage(() => Resources_MultiResImages.Snooze_20, ImageListSize.Size20);
                    snooze.AddImage(() => Resources_MultiResImages.Snooze_24, ImageListSize.Size24);
                    snooze.AddImage(() => Resources_MultiResImages.Snooze_32, ImageListSize.Size32);
                    snooze.AddImage(() => Resources_MultiResImages.Snooze_48, ImageListSize.Size48);
                    snooze.AddImage(() => Resources_MultiResImages.Snooze_64, ImageListSize.Size64);
                    snooze.AddImage(() => Resources_MultiResImages.Snooze_128, ImageListSize.Size128);
                }

                // The returned list is shared, so changes a caller makes to it are seen by every
                // later caller.
                return snooze;
            }
        }

        /// <summary>
        /// A second snooze icon set, with the same seven sizes as Snooze, built and cached the same
        /// way.
        /// </summary>
        public static ImageList Snooze2
        {
            get
            {
                // The null check is the only guard, so the set is filled once and never rebuilt
                // while the field keeps its value.
                if (snooze2 is null)
                {
                    snooze2 = new ImageList();
                    snooze2.AddImage(() => Resources_MultiResImages.Snooze2_16, ImageListSize.Size16);
                    snooze2.AddImage(() => Resources_MultiResImages.Snooze2_20, ImageListSize.Size20);
                    snooze2.AddImage(() => Resources_MultiResImages.Snooze2_24, ImageListSize.Size24);
                    snooze2.AddImage(() => Resources_MultiResImages.Snooze2_32, ImageListSize.Size32);
                    snooze2.AddImage(() => Resources_MultiResImages.Snooze2_48, ImageListSize.Size48);
                    snooze2.AddImage(() => Resources_MultiResImages.Snooze2_64, ImageListSize.Size64);
                    snooze2.AddImage(() => Resources_MultiResImages.Snooze2_128, ImageListSize.Size128);
                }

                return snooze2;
            }
        }

        /// <summary>
        /// Grayed counterpart of Snooze. Its sizes match Snooze one for one, so switching between
        /// the two keeps every size available.
        /// </summary>
        public static ImageList SnoozeGray
        {
            get
            {
                if (snoozeGray is null)
                {
                    snoozeGray = new ImageList();
                    snoozeGray.AddImage(() => Resources_MultiResImages.Snooze_gray_16, ImageListSize.Size16);
                    snoozeGray.AddImage(() => Resources_MultiResImages.Snooze_gray_20, ImageListSize.Size20);
                    snoozeGray.AddImage(() => Resources_MultiResImages.Snooze_gray_24, ImageListSize.Size24);
                    snoozeGray.AddImage(() => Resources_MultiResImages.Snooze_gray_32, ImageListSize.Size32);
                    snoozeGray.AddImage(() => Resources_MultiResImages.Snooze_gray_48, ImageListSize.Size48);
                    snoozeGray.AddImage(() => Resources_MultiResImages.Snooze_gray_64, ImageListSize.Size64);
                    snoozeGray.AddImage(() => Resources_MultiResImages.Snooze_gray_128, ImageListSize.Size128);
                }

                return snoozeGray;
            }
        }

        /// <summary>
        /// Task-status icon for items in progress, in seven sizes from 16 to 128.
        /// </summary>
        public static ImageList InProgress
        {
            get
            {
                if (inProgress is null)
                {
                    inProgress = new ImageList();
                    // The resource names use "Inprogress" with a lower-case p, unlike the property
                    // name, so renaming one does not rename the other.
                    inProgress.AddImage(() => Resources_MultiResImages.Inprogress_16, ImageListSize.Size16);
                    inProgress.AddImage(() => Resources_MultiResImages.Inprogress_20, ImageListSize.Size20);
                    inProgress.AddImage(() => Resources_MultiResImages.Inprogress_24, ImageListSize.Size24);
                    inProgress.AddImage(() => Resources_MultiResImages.Inprogress_32, ImageListSize.Size32);
                    inProgress.AddImage(() => Resources_MultiResImages.Inprogress_48, ImageListSize.Size48);
                    inProgress.AddImage(() => Resources_MultiResImages.Inprogress_64, ImageListSize.Size64);
                    inProgress.AddImage(() => Resources_MultiResImages.Inprogress_128, ImageListSize.Size128);
                }

                return inProgress;
            }
        }

        /// <summary>
        /// Task-status icon for completed items, in seven sizes from 16 to 128.
        /// </summary>
        public static ImageList Completed
        {
            get
            {
                if (completed is null)
                {
                    completed = new ImageList();
                    completed.AddImage(() => Resources_MultiResImages.Completed_16, ImageListSize.Size16);
                    completed.AddImage(() => Resources_MultiResImages.Completed_20, ImageListSize.Size20);
                    completed.AddImage(() => Resources_MultiResImages.Completed_24, ImageListSize.Size24);
                    completed.AddImage(() => Resources_MultiResImages.Completed_32, ImageListSize.Size32);
                    completed.AddImage(() => Resources_MultiResImages.Completed_48, ImageListSize.Size48);
                    completed.AddImage(() => Resources_MultiResImages.Completed_64, ImageListSize.Size64);
                    completed.AddImage(() => Resources_MultiResImages.Completed_128, ImageListSize.Size128);
                }

                return completed;
            }
        }

        /// <summary>
        /// Icon for a tentative response, in seven sizes from 16 to 128.
        /// </summary>
        public static ImageList Tentative
        {
            get
            {
                if (tentative is null)
                {
                    tentative = new ImageList();
                    tentative.AddImage(() => Resources_MultiResImages.Tentative_16, ImageListSize.Size16);
                    tentative.AddImage(() => Resources_MultiResImages.Tentative_20, ImageListSize.Size20);
                    tentative.AddImage(() => Resources_MultiResImages.Tentative_24, ImageListSize.Size24);
                    tentative.AddImage(() => Resources_MultiResImages.Tentative_32, ImageListSize.Size32);
                    tentative.AddImage(() => Resources_MultiResImages.Tentative_48, ImageListSize.Size48);
                    tentative.AddImage(() => Resources_MultiResImages.Tentative_64, ImageListSize.Size64);
                    tentative.AddImage(() => Resources_MultiResImages.Tentative_128, ImageListSize.Size128);
                }

                return tentative;
            }
        }

        /// <summary>
        /// Presence icon for the signed-in user, in seven sizes from 16 to 128.
        /// </summary>
        public static ImageList UserPresence
        {
            get
            {
                if (userPresence is null)
                {
                    userPresence = new ImageList();
                    userPresence.AddImage(() => Resources_MultiResImages.UserPresence_16, ImageListSize.Size16);
                    userPresence.AddImage(() => Resources_MultiResImages.UserPresence_20, ImageListSize.Size20);
                    userPresence.AddImage(() => Resources_MultiResImages.UserPresence_24, ImageListSize.Size24);
                    userPresence.AddImage(() => Resources_MultiResImages.UserPresence_32, ImageListSize.Size32);
                    userPresence.AddImage(() => Resources_MultiResImages.UserPresence_48, ImageListSize.Size48);
                    userPresence.AddImage(() => Resources_MultiResImages.UserPresence_64, ImageListSize.Size64);
                    userPresence.AddImage(() => Resources_MultiResImages.UserPresence_128, ImageListSize.Size128);
                }

                return userPresence;
            }
        }

        /// <summary>
        /// Presence icon shown for a contact, kept separate from UserPresence so each has its own
        /// cached set.
        /// </summary>
        public static ImageList ContactPresence
        {
            get
            {
                if (contactPresence is null)
                {
                    contactPresence = new ImageList();
                    contactPresence.AddImage(() => Resources_MultiResImages.ContactPresence_16, ImageListSize.Size16);
                    contactPresence.AddImage(() => Resources_MultiResImages.ContactPresence_20, ImageListSize.Size20);
                    contactPresence.AddImage(() => Resources_MultiResImages.ContactPresence_24, ImageListSize.Size24);
                    contactPresence.AddImage(() => Resources_MultiResImages.ContactPresence_32, ImageListSize.Size32);
                    contactPresence.AddImage(() => Resources_MultiResImages.ContactPresence_48, ImageListSize.Size48);
                    contactPresence.AddImage(() => Resources_MultiResImages.ContactPresence_64, ImageListSize.Size64);
                    contactPresence.AddImage(() => Resources_MultiResImages.ContactPresence_128, ImageListSize.Size128);
                }

                return contactPresence;
            }
        }

        /// <summary>
        /// Notification icon, in seven sizes from 16 to 128. NotificationTrayGray must keep the
        /// same sizes.
        /// </summary>
        public static ImageList NotificationTray
        {
            get
            {
                if (notificationTray is null)
                {
                    notificationTray = new ImageList();
                    notificationTray.AddImage(() => Resources_MultiResImages.NotificationTray_16, ImageListSize.Size16);
                    notificationTray.AddImage(() => Resources_MultiResImages.NotificationTray_20, ImageListSize.Size20);
                    notificationTray.AddImage(() => Resources_MultiResImages.NotificationTray_24, ImageListSize.Size24);
                    notificationTray.AddImage(() => Resources_MultiResImages.NotificationTray_32, ImageListSize.Size32);
                    notificationTray.AddImage(() => Resources_MultiResImages.NotificationTray_48, ImageListSize.Size48);
                    notificationTray.AddImage(() => Resources_MultiResImages.NotificationTray_64, ImageListSize.Size64);
                    notificationTray.AddImage(() => Resources_MultiResImages.NotificationTray_128, ImageListSize.Size128);
                }

                return notificationTray;
            }
        }

        /// <summary>
        /// Grayed notification icon. Its sizes match NotificationTray so either can be swapped in
        /// at any size.
        /// </summary>
        public static ImageList NotificationTrayGray
        {
            get
            {
                if (notificationTrayGray is null)
                {
                    notificationTrayGray = new ImageList();
                    notificationTrayGray.AddImage(() => Resources_MultiResImages.NotificationTray_gray_16, ImageListSize.Size16);
                    notificationTrayGray.AddImage(() => Resources_MultiResImages.NotificationTray_gray_20, ImageListSize.Size20);
                    notificationTrayGray.AddImage(() => Resources_MultiResImages.NotificationTray_gray_24, ImageListSize.Size24);
                    notificationTrayGray.AddImage(() => Resources_MultiResImages.NotificationTray_gray_32, ImageListSize.Size32);
                    notificationTrayGray.AddImage(() => Resources_MultiResImages.NotificationTray_gray_48, ImageListSize.Size48);
                    notificationTrayGray.AddImage(() => Resources_MultiResImages.NotificationTray_gray_64, ImageListSize.Size64);
                    notificationTrayGray.AddImage(() => Resources_MultiResImages.NotificationTray_gray_128, ImageListSize.Size128);
                }

                return notificationTrayGray;
            }
        }

        /// <summary>
        /// Sound icon, in seven sizes from 16 to 128. PlaySoundGray holds the matching grayed set.
        /// </summary>
        public static ImageList PlaySound
        {
            get
            {
                if (playSound is null)
                {
                    playSound = new ImageList();
                    playSound.AddImage(() => Resources_MultiResImages.PlaySound_16, ImageListSize.Size16);
                    playSound.AddImage(() => Resources_MultiResImages.PlaySound_20, ImageListSize.Size20);
                    playSound.AddImage(() => Resources_MultiResImages.PlaySound_24, ImageListSize.Size24);
                    playSound.AddImage(() => Resources_MultiResImages.PlaySound_32, ImageListSize.Size32);
                    playSound.AddImage(() => Resources_MultiResImages.PlaySound_48, ImageListSize.Size48);
                    playSound.AddImage(() => Resources_MultiResImages.PlaySound_64, ImageListSize.Size64);
                    playSound.AddImage(() => Resources_MultiResImages.PlaySound_128, ImageListSize.Size128);
                }

                return playSound;
            }
        }

        /// <summary>
        /// Grayed sound icon, with the same sizes as PlaySound.
        /// </summary>
        public static ImageList PlaySoundGray
        {
            get
            {
                if (playSoundGray is null)
                {
                    playSoundGray = new ImageList();
                    playSoundGray.AddImage(() => Resources_MultiResImages.PlaySound_gray_16, ImageListSize.Size16);
                    playSoundGray.AddImage(() => Resources_MultiResImages.PlaySound_gray_20, ImageListSize.Size20);
                    playSoundGray.AddImage(() => Resources_MultiResImages.PlaySound_gray_24, ImageListSize.Size24);
                    playSoundGray.AddImage(() => Resources_MultiResImages.PlaySound_gray_32, ImageListSize.Size32);
                    playSoundGray.AddImage(() => Resources_MultiResImages.PlaySound_gray_48, ImageListSize.Size48);
                    playSoundGray.AddImage(() => Resources_MultiResImages.PlaySound_gray_64, ImageListSize.Size64);
                    playSoundGray.AddImage(() => Resources_MultiResImages.PlaySound_gray_128, ImageListSize.Size128);
                }

                return playSoundGray;
            }
        }

        /// <summary>
        /// Pop-up icon. Unlike most sets here it has six sizes and no Size32 entry; PopupGray has
        /// the same six, so the pair stays in step.
        /// </summary>
        public static ImageList Popup
        {
            get
            {
                if (popup is null)
                {
                    popup = new ImageList();
                    popup.AddImage(() => Resources_MultiResImages.Popup_16, ImageListSize.Size16);
                    popup.AddImage(() => Resources_MultiResImages.Popup_20, ImageListSize.Size20);
                    popup.AddImage(() => Resources_MultiResImages.Popup_24, ImageListSize.Size24);
                    // The size steps straight from 24 to 48, because this set has no 32 entry.
                    popup.AddImage(() => Resources_MultiResImages.Popup_48, ImageListSize.Size48);
                    popup.AddImage(() => Resources_MultiResImages.Popup_64, ImageListSize.Size64);
                    popup.AddImage(() => Resources_MultiResImages.Popup_128, ImageListSize.Size128);
                }

                return popup;
            }
        }

        /// <summary>
        /// Grayed pop-up icon, with the same six sizes as Popup and likewise no Size32 entry.
        /// </summary>
        public static ImageList PopupGray
        {
            get
            {
                if (popupGray is null)
                {
                    popupGray = new ImageList();
                    popupGray.AddImage(() => Resources_MultiResImages.Popup_gray_16, ImageListSize.Size16);
                    popupGray.AddImage(() => Resources_MultiResImages.Popup_gray_20, ImageListSize.Size20);
                    popupGray.AddImage(() => Resources_MultiResImages.Popup_gray_24, ImageListSize.Size24);
                    popupGray.AddImage(() => Resources_MultiResImages.Popup_gray_48, ImageListSize.Size48);
                    popupGray.AddImage(() => Resources_MultiResImages.Popup_gray_64, ImageListSize.Size64);
                    popupGray.AddImage(() => Resources_MultiResImages.Popup_gray_128, ImageListSize.Size128);
                }

                return popupGray;
            }
        }

        /// <summary>
        /// Contact picture set built from the User resources. It is the only kind here that goes up
        /// to Size256, giving eight entries.
        /// </summary>
        public static ImageList Contact
        {
            get
            {
                if (contact is null)
                {
                    contact = new ImageList();
                    contact.AddImage(() => Resources_MultiResImages.User_16, ImageListSize.Size16);
                    contact.AddImage(() => Resources_MultiResImages.User_20, ImageListSize.Size20);
                    contact.AddImage(() => Resources_MultiResImages.User_24, ImageListSize.Size24);
                    contact.AddImage(() => Resources_MultiResImages.User_32, ImageListSize.Size32);
                    contact.AddImage(() => Resources_MultiResImages.User_48, ImageListSize.Size48);
                    contact.AddImage(() => Resources_MultiResImages.User_64, ImageListSize.Size64);
                    contact.AddImage(() => Resources_MultiResImages.User_128, ImageListSize.Size128);
                    // A 256 entry exists for Contact and ContactGray only; ContactOutline stops at
                    // 128.
                    contact.AddImage(() => Resources_MultiResImages.User_256, ImageListSize.Size256);
                }

                return contact;
            }
        }

        /// <summary>
        /// Grayed contact picture, with the same eight sizes as Contact, including 256.
        /// </summary>
        public static ImageList ContactGray
        {
            get
            {
                if (contactGray is null)
                {
                    contactGray = new ImageList();
                    contactGray.AddImage(() => Resources_MultiResImages.User_gray_16, ImageListSize.Size16);
                    contactGray.AddImage(() => Resources_MultiResImages.User_gray_20, ImageListSize.Size20);
                    contactGray.AddImage(() => Resources_MultiResImages.User_gray_24, ImageListSize.Size24);
                    contactGray.AddImage(() => Resources_MultiResImages.User_gray_32, ImageListSize.Size32);
                    contactGray.AddImage(() => Resources_MultiResImages.User_gray_48, ImageListSize.Size48);
                    contactGray.AddImage(() => Resources_MultiResImages.User_gray_64, ImageListSize.Size64);
                    contactGray.AddImage(() => Resources_MultiResImages.User_gray_128, ImageListSize.Size128);
                    contactGray.AddImage(() => Resources_MultiResImages.User_gray_256, ImageListSize.Size256);
                }

                return contactGray;
            }
        }

        /// <summary>
        /// Outline contact picture, in seven sizes from 16 to 128. It has no Size256 entry, unlike
        /// Contact and ContactGray.
        /// </summary>
        public static ImageList ContactOutline
        {
            get
            {
                if (contactOutline is null)
                {
                    contactOutline = new ImageList();
                    contactOutline.AddImage(() => Resources_MultiResImages.User_outline_16, ImageListSize.Size16);
                    contactOutline.AddImage(() => Resources_MultiResImages.User_outline_20, ImageListSize.Size20);
                    contactOutline.AddImage(() => Resources_MultiResImages.User_outline_24, ImageListSize.Size24);
                    contactOutline.AddImage(() => Resources_MultiResImages.User_outline_32, ImageListSize.Size32);
                    contactOutline.AddImage(() => Resources_MultiResImages.User_outline_48, ImageListSize.Size48);
                    contactOutline.AddImage(() => Resources_MultiResImages.User_outline_64, ImageListSize.Size64);
                    contactOutline.AddImage(() => Resources_MultiResImages.User_outline_128, ImageListSize.Size128);
                }

                return contactOutline;
            }
        }
    }
}
