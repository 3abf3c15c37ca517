/*
 * Builds named, multi-size icon sets on demand and caches each one in a private static field, so
 * every caller shares a single ImageList per icon. Each public property follows the same pattern:
 * if its backing field is still null it creates an empty ImageList, registers one resource per
 * size from 16x16 up to 128x128 or 256x256, stores it in the field, then returns it. Images are
 * handed over as lambdas that read a Resources_MultiResImages property, so the resource itself is
 * not read while the list is being filled. The properties share no state with each other, and they
 * may be read in any order.
 */
using System.Collections.Generic;

using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.UI
{
    public static partial class MultiResImageResources
    {
        /// <summary>
        /// Backing cache for Calendar; it stays null until the getter first runs and afterwards
        /// holds the instance every later read returns.
        /// </summary>
        private static ImageList calendar;
        /// <summary>
        /// Calendar draws on the Month_ resources, not on resources named after the property, so a
        /// search for Calendar among the resource names finds nothing.
        /// </summary>
        public static ImageList Calendar
        {
            get
            {
                // EqualityComparer<T>.Default.Equals returns true against null only when the field
                // itself is null, so the set is built just once and never rebuilt while the field
                // holds a value.
                if (EqualityComparer<ImageList>.Default.Equals(calendar, null))
                {
                    calendar = new ImageList();
                    // Passing a lambda instead of the image defers reading the resource property;
                    // when it is read is up to ImageList, not this code.
                    calendar.AddImage(() => Resources_MultiResImages.Month_16, ImageListSize.Size16x16);
                    calendar.AddImage(() => Resources_MultiResImages.Month_20, ImageListSize.Size20x20);
                    calendar.AddImage(() => Resources_MultiResImages.Month_24, ImageListSize.Size24x24);
                    calendar.AddImage(() => Resources_MultiResImages.Month_32, ImageListSize.Size32x32);
                    calendar.AddImage(() => Resources_MultiResImages.Month_48, ImageListSize.Size48x48);
                    calendar.AddImage(() => Resources_MultiResImages.Month_64, ImageListSize.Size64x64);
                    calendar.AddImage(() => Resources_MultiResImages.Month_128, ImageListSize.Size128x128);
                    // Calendar is one of only four sets, together with CalendarGray, Chat and
                    // ChatGray, that go up to 256x256, which makes eight sizes here against seven
                    // for the rest.
                    calendar.AddImage(() => Resources_MultiResImages.Month_256, ImageListSize.Size256x256);
                }
                // The same instance is returned on every read, so anything a caller adds to or
                // changes in it is seen by all later callers of Calendar.
                return calendar;
            }
        }

        /// <summary>
        /// Backing cache for the gray form of the calendar icon, kept apart from calendar so the
        /// two sets are built and cached on their own.
        /// </summary>
        private static ImageList calendarGray;
        public static ImageList CalendarGray
        {
            get
            {
                // Same null test as in Calendar; reading CalendarGray does not build or touch the
                // Calendar set.
                if (EqualityComparer<ImageList>.Default.Equals(calendarGray, null))
                {
                    calendarGray = new ImageList();
                    // Each size is paired with the Month_gray_ resource carrying the matching
                    // number, for example Month_gray_16 with Size16x16; a mismatch here would show
                    // the wrong bitmap at that size.
                    calendarGray.AddImage(() => Resources_MultiResImages.Month_gray_16, ImageListSize.Size16x16);
                    calendarGray.AddImage(() => Resources_MultiResImages.Month_gray_20, ImageListSize.Size20x20);
                    calendarGray.AddImage(() => Resources_MultiResImages.Month_gray_24, ImageListSize.Size24x24);
                    calendarGray.AddImage(() => Resources_MultiResImages.Month_gray_32, ImageListSize.Size32x32);
                    calendarGray.AddImage(() => Resources_MultiResImages.Month_gray_48, ImageListSize.Size48x48);
                    calendarGray.AddImage(() => Resources_MultiResImages.Month_gray_64, ImageListSize.Size64x64);
                    calendarGray.AddImage(() => Resources_MultiResImages.Month_gray_128, ImageListSize.Size128x128);
                    calendarGray.AddImage(() => Resources_MultiResImages.Month_gray_256, ImageListSize.Size256x256);
                }
                return calendarGray;
            }
        }

        /// <summary>
        /// Backing cache for Chat, filled on the first read of the property.
        /// </summary>
        private static ImageList chat;
        public static ImageList Chat
        {
            get
            {
                if (EqualityComparer<ImageList>.Default.Equals(chat, null))
                {
                    chat = new ImageList();
                    // The sizes are added from smallest to largest, in the same order as every
                    // other set in this class.
                    chat.AddImage(() => Resources_MultiResImages.Chat_16, ImageListSize.Size16x16);
                    chat.AddImage(() => Resources_MultiResImages.Chat_20, ImageListSize.Size20x20);
                    chat.AddImage(() => Resources_MultiResImages.Chat_24, ImageListSize.Size24x24);
                    chat.AddImage(() => Resources_MultiResImages.Chat_32, ImageListSize.Size32x32);
                    chat.AddImage(() => Resources_MultiResImages.Chat_48, ImageListSize.Size48x48);
                    chat.AddImage(() => Resources_MultiResImages.Chat_64, ImageListSize.Size64x64);
                    chat.AddImage(() => Resources_MultiResImages.Chat_128, ImageListSize.Size128x128);
                    // Chat, like Calendar, also gets a 256x256 entry, giving eight registered
                    // sizes.
                    chat.AddImage(() => Resources_MultiResImages.Chat_256, ImageListSize.Size256x256);
                }
                return chat;
            }
        }

        private static ImageList chatGray;
        public static ImageList ChatGray
        {
            get
            {
                // The gray chat set is built on its own first read; reading Chat alone leaves
                // chatGray null.
                if (EqualityComparer<ImageList>.Default.Equals(chatGray, null))
                {
                    chatGray = new ImageList();
                    chatGray.AddImage(() => Resources_MultiResImages.Chat_gray_16, ImageListSize.Size16x16);
                    chatGray.AddImage(() => Resources_MultiResImages.Chat_gray_20, ImageListSize.Size20x20);
                    chatGray.AddImage(() => Resources_MultiResImages.Chat_gray_24, ImageListSize.Size24x24);
                    chatGray.AddImage(() => Resources_MultiResImages.Chat_gray_32, ImageListSize.Size32x32);
                    chatGray.AddImage(() => Resources_MultiResImages.Chat_gray_48, ImageListSize.Size48x48);
                    chatGray.AddImage(() => Resources_MultiResImages.Chat_gray_64, ImageListSize.Size64x64);
                    chatGray.AddImage(() => Resources_MultiResImages.Chat_gray_128, ImageListSize.Size128x128);
                    // Size256x256 is the last of the eight entries, matching the colored Chat set
                    // size for size.
                    chatGray.AddImage(() => Resources_MultiResImages.Chat_gray_256, ImageListSize.Size256x256);
                }
                return chatGray;
            }
        }

        private static ImageList category;
        /// <summary>
        /// Category is filled from the Tag_ resources, so the property and the resource names
        /// differ as with Calendar.
        /// </summary>
        public static ImageList Category
        {
            get
            {
                if (EqualityComparer<ImageList>.Default.Equals(category, null))
                {
                    category = new ImageList();
                    // From here on each set has seven entries, 16 through 128, and no 256x256
                    // image is registered for it.
                    category.AddImage(() => Resources_MultiResImages.Tag_16, ImageListSize.Size16x16);
                    category.AddImage(() => Resources_MultiResImages.Tag_20, ImageListSize.Size20x20);
                    category.AddImage(() => Resources_MultiResImages.Tag_24, ImageListSize.Size24x24);
                    category.AddImage(() => Resources_MultiResImages.Tag_32, ImageListSize.Size32x32);
                    category.AddImage(() => Resources_MultiResImages.Tag_48, ImageListSize.Size48x48);
                    category.AddImage(() => Resources_MultiResImages.Tag_64, ImageListSize.Size64x64);
                    // Size128x128 is the largest entry in this set; no 256x256 image is added.
                    category.AddImage(() => Resources_MultiResImages.Tag_128, ImageListSize.Size128x128);
                }
                return category;
            }
        }

        private static ImageList categoryGray;
        /// <summary>
        /// Gray counterpart of Category, built from the Tag_gray_ resources with the same seven
        /// sizes.
        /// </summary>
        public static ImageList CategoryGray
        {
            get
            {
                if (EqualityComparer<ImageList>.Default.Equals(categoryGray, null))
                {
                    categoryGray = new ImageList();
                    categoryGray.AddImage(() => Resources_MultiResImages.Tag_gray_16, ImageListSize.Size16x16);
                    categoryGray.AddImage(() => Resources_MultiResImages.Tag_gray_20, ImageListSize.Size20x20);
                    categoryGray.AddImage(() => Resources_MultiResImages.Tag_gray_24, ImageListSize.Size24x24);
                    categoryGray.AddImage(() => Resources_MultiResImages.Tag_gray_32, ImageListSize.Size32x32);
                    categoryGray.AddImage(() => Resources_MultiResImages.Tag_gray_48, ImageListSize.Size48x48);
                    categoryGray.AddImage(() => Resources_MultiResImages.Tag_gray_64, ImageListSize.Size64x64);
                    categoryGray.AddImage(() => Resources_MultiResImages.Tag_gray_128, ImageListSize.Size128x128);
                }
                return categoryGray;
            }
        }

        private static ImageList encrypt;
        /// <summary>
        /// Encrypt is one of three encrypt sets, next to EncryptSmall and EncryptGray, each with
        /// its own cache field and its own first-read construction.
        /// </summary>
        public static ImageList Encrypt
        {
            get
            {
                if (EqualityComparer<ImageList>.Default.Equals(encrypt, null))
                {
                    encrypt = new ImageList();
                    encrypt.AddImage(() => Resources_MultiResImages.Encrypt_16, ImageListSize.Size16x16);
                    encrypt.AddImage(() => Resources_MultiResImages.Encrypt_20, ImageListSize.Size20x20);
                    encrypt.AddImage(() => Resources_MultiResImages.Encrypt_24, ImageListSize.Size24x24);
                    encrypt.AddImage(() => Resources_MultiResImages.Encrypt_32, ImageListSize.Size32x32);
                    encrypt.AddImage(() => Resources_MultiResImages.Encrypt_48, ImageListSize.Size48x48);
                    encrypt.AddImage(() => Resources_MultiResImages.Encrypt_64, ImageListSize.Size64x64);
                    encrypt.AddImage(() => Resources_MultiResImages.Encrypt_128, ImageListSize.Size128x128);
                }
                return encrypt;
            }
        }

        private static ImageList encryptSmall;
        /// <summary>
        /// EncryptSmall uses the Encrypt_small_ resources yet still covers all seven sizes from 16
        /// to 128; the word small is in the resource names, and the sizes added do not differ from
        /// those of Encrypt.
        /// </summary>
        public static ImageList EncryptSmall
        {
            get
            {
                if (EqualityComparer<ImageList>.Default.Equals(encryptSmall, null))
                {
                    encryptSmall = new ImageList();
                    // The number in each Encrypt_small_ name matches the ImageListSize on the same
                    // line, for example Encrypt_small_20 with Size20x20.
                    encryptSmall.AddImage(() => Resources_MultiResImages.Encrypt_small_16, ImageListSize.Size16x16);
                    encryptSmall.AddImage(() => Resources_MultiResImages.Encrypt_small_20, ImageListSize.Size20x20);
                    encryptSmall.AddImage(() => Resources_MultiResImages.Encrypt_small_24, ImageListSize.Size24x24);
                    encryptSmall.AddImage(() => Resources_MultiResImages.Encrypt_small_32, ImageListSize.Size32x32);
                    encryptSmall.AddImage(() => Resources_MultiResImages.Encrypt_small_48, ImageListSize.Size48x48);
                    encryptSmall.AddImage(() => Resources_MultiResImages.Encrypt_small_64, ImageListSize.Size64x64);
                    encryptSmall.AddImage(() => Resources_MultiResImages.Encrypt_small_128, ImageListSize.Size128x128);
                }
                return encryptSmall;
            }
        }

        private static ImageList encryptGray;
        /// <summary>
        /// Gray counterpart of Encrypt, built from the Encrypt_gray_ resources.
        /// </summary>
        public static ImageList EncryptGray
        {
            get
            {
                if (EqualityComparer<ImageList>.Default.Equals(encryptGray, null))
                {
                    encryptGray = new ImageList();
                    encryptGray.AddImage(() => Resources_MultiResImages.Encrypt_gray_16, ImageListSize.Size16x16);
                    encryptGray.AddImage(() => Resources_MultiResImages.Encrypt_gray_20, ImageListSize.Size20x20);
                    encryptGray.AddImage(() => Resources_MultiResImages.Encrypt_gray_24, ImageListSize.Size24x24);
                    encryptGray.AddImage(() => Resources_MultiResImages.Encrypt_gray_32, ImageListSize.Size32x32);
                    encryptGray.AddImage(() => Resources_MultiResImages.Encrypt_gray_48, ImageListSize.Size48x48);
                    encryptGray.AddImage(() => Resources_MultiResImages.Encrypt_gray_64, ImageListSize.Size64x64);
                    encryptGray.AddImage(() => Resources_MultiResImages.Encrypt_gray_128, ImageListSize.Size128x128);
                }
                return encryptGray;
            }
        }

        private static ImageList clock;
        /// <summary>
        /// Clock and ClockBigWhite are cached in separate fields, so the first read of each builds
        /// only its own list.
        /// </summary>
        public static ImageList Clock
        {
            get
            {
                if (EqualityComparer<ImageList>.Default.Equals(clock, null))
                {
                    clock = new ImageList();
                    clock.AddImage(() => Resources_MultiResImages.Clock_16, ImageListSize.Size16x16);
                    clock.AddImage(() => Resources_MultiResImages.Clock_20, ImageListSize.Size20x20);
                    clock.AddImage(() => Resources_MultiResImages.Clock_24, ImageListSize.Size24x24);
                    clock.AddImage(() => Resources_MultiResImages.Clock_32, ImageListSize.Size32x32);
                    clock.AddImage(() => Resources_MultiResImages.Clock_48, ImageListSize.Size48x48);
                    clock.AddImage(() => Resources_MultiResImages.Clock_64, ImageListSize.Size64x64);
                    clock.AddImage(() => Resources_MultiResImages.Clock_128, ImageListSize.Size128x128);
                }
                return clock;
            }
        }

        private static ImageList clockBigWhite;
        /// <summary>
        /// ClockBigWhite draws on the Clock_big_white_ resources in the same seven sizes as Clock.
        /// </summary>
        public static ImageList ClockBigWhite
        {
            get
            {
                if (EqualityComparer<ImageList>.Default.Equals(clockBigWhite, null))
                {
                    clockBigWhite = new ImageList();
                    // Even the smallest entry of this set comes from a Clock_big_white_ resource;
                    // no plain Clock_ image is mixed in.
                    clockBigWhite.AddImage(() => Resources_MultiResImages.Clock_big_white_16, ImageListSize.Size16x16);
                    clockBigWhite.AddImage(() => Resources_MultiResImages.Clock_big_white_20, ImageListSize.Size20x20);
                    clockBigWhite.AddImage(() => Resources_MultiResImages.Clock_big_white_24, ImageListSize.Size24x24);
                    clockBigWhite.AddImage(() => Resources_MultiResImages.Clock_big_white_32, ImageListSize.Size32x32);
                    clockBigWhite.AddImage(() => Resources_MultiResImages.Clock_big_white_48, ImageListSize.Size48x48);
                    clockBigWhite.AddImage(() => Resources_MultiResImages.Clock_big_white_64, ImageListSize.Size64x64);
                    clockBigWhite.AddImage(() => Resources_MultiResImages.Clock_big_white_128, ImageListSize.Size128x128);
                }
                return clockBigWhite;
            }
        }

        private static ImageList reminder;
        /// <summary>
        /// Reminder follows the same first-read build as the sets above, with seven sizes up to
        /// 128x128.
        /// </summary>
        public static ImageList Reminder
        {
            get
            {
                if (EqualityComparer<ImageList>.Default.Equals(reminder, null))
                {
                    reminder = new ImageList();
                    reminder.AddImage(() => Resources_MultiResImages.Reminder_16, ImageListSize.Size16x16);
                    reminder.AddImage(() => Resources_MultiResImages.Reminder_20, ImageListSize.Size20x20);
                    reminder.AddImage(() => Resources_MultiResImages.Reminder_24, ImageListSize.Size24x24);
                    reminder.AddImage(() => Resources_MultiResImages.Reminder_32, ImageListSize.Size32x32);
                    reminder.AddImage(() => Resources_MultiResImages.Reminder_48, ImageListSize.Size48x48);
                    reminder.AddImage(() => Resources_MultiResImages.Reminder_64, ImageListSize.Size64x64);
                    reminder.AddImage(() => Resources_MultiResImages.Reminder_128, ImageListSize.Size128x128);
                }
                return reminder;
            }
        }

        private static ImageList reminderGray;
        /// <summary>
        /// Gray counterpart of Reminder, built from the Reminder_gray_ resources and cached in
        /// reminderGray.
        /// </summary>
        public static ImageList ReminderGray
        {
            get
            {
                if (EqualityComparer<ImageList>.Default.Equals(reminderGray, null))
                {
                    reminderGray = new ImageList();
                    reminderGray.AddImage(() => Resources_MultiResImages.Reminder_gray_16, ImageListSize.Size16x16);
                    reminderGray.AddImage(() => Resources_MultiResImages.Reminder_gray_20, ImageListSize.Size20x20);
                    reminderGray.AddImage(() => Resources_MultiResImages.Reminder_gray_24, ImageListSize.Size24x24);
                    reminderGray.AddImage(() => Resources_MultiResImages.Reminder_gray_32, ImageListSize.Size32x32);
                    reminderGray.AddImage(() => Resources_MultiResImages.Reminder_gray_48, ImageListSize.Size48x48);
                    reminderGray.AddImage(() => Resources_MultiResImages.Reminder_gray_64, ImageListSize.Size64x64);
                    reminderGray.AddImage(() => Resources_MultiResImages.Reminder_gray_128, ImageListSize.Size128x128);
                }
                return reminderGray;
            }
        }

        private static ImageList open;
        /// <summary>
        /// Open registers the Open_ resources at the seven sizes from 16 to 128.
        /// </summary>
        public static ImageList Open
        {
            get
            {
                if (EqualityComparer<ImageList>.Default.Equals(open, null))
                {
                    open = new ImageList();
                    open.AddImage(() => Resources_MultiResImages.Open_16, ImageListSize.Size16x16);
                    open.AddImage(() => Resources_MultiResImages.Open_20, ImageListSize.Size20x20);
                    open.AddImage(() => Resources_MultiResImages.Open_24, ImageListSize.Size24x24);
                    open.AddImage(() => Resources_MultiResImages.Open_32, ImageListSize.Size32x32);
                    open.AddImage(() => Resources_MultiResImages.Open_48, ImageListSize.Size48x48);
                    open.AddImage(() => Resources_MultiResImages.Open_64, ImageListSize.Size64x64);
                    open.AddImage(() => Resources_MultiResImages.Open_128, ImageListSize.Size128x128);
                }
                return open;
            }
        }

        private static ImageList save;
        /// <summary>
        /// Save is built the same way from the Save_ resources; it shares no field or list with
        /// Open.
        /// </summary>
        public static ImageList Save
        {
            get
            {
                if (EqualityComparer<ImageList>.Default.Equals(save, null))
                {
                    save = new ImageList();
                    save.AddImage(() => Resources_MultiResImages.Save_16, ImageListSize.Size16x16);
                    save.AddImage(() => Resources_MultiResImages.Save_20, ImageListSize.Size20x20);
                    save.AddImage(() => Resources_MultiResImages.Save_24, ImageListSize.Size24x24);
                    save.AddImage(() => Resources_MultiResImages.Save_32, ImageListSize.Size32x32);
                    save.AddImage(() => Resources_MultiResImages.Save_48, ImageListSize.Size48x48);
                    save.AddImage(() => Resources_MultiResImages.Save_64, ImageListSize.Size64x64);
                    save.AddImage(() => Resources_MultiResImages.Save_128, ImageListSize.Size128x128);
                }
                return save;
            }
        }

        private static ImageList distributionList;
        /// <summary>
        /// DistributionList takes its seven images from the DistributionList_ resources, whose
        /// names match the property.
        /// </summary>
        public static ImageList DistributionList
        {
            get
            {
                if (EqualityComparer<ImageList>.Default.Equals(distributionList, null))
                {
                    distributionList = new ImageList();
                    distributionList.AddImage(() => Resources_MultiResImages.DistributionList_16, ImageListSize.Size16x16);
                    distributionList.AddImage(() => Resources_MultiResImages.DistributionList_20, ImageListSize.Size20x20);
                    distributionList.AddImage(() => Resources_MultiResImages.DistributionList_24, ImageListSize.Size24x24);
                    distributionList.AddImage(() => Resources_MultiResImages.DistributionList_32, ImageListSize.Size32x32);
                    distributionList.AddImage(() => Resources_MultiResImages.DistributionList_48, ImageListSize.Size48x48);
                    distributionList.AddImage(() => Resources_MultiResImages.DistributionList_64, ImageListSize.Size64x64);
                    distributionList.AddImage(() => Resources_MultiResImages.DistributionList_128, ImageListSize.Size128x128);
                }
                return distributionList;
            }
        }

        private static ImageList day;
        /// <summary>
        /// Day is the last set here: seven Day_ resources from 16x16 to 128x128, built on first
        /// read and cached in day.
        /// </summary>
        public static ImageList Day
        {
            get
            {
                if (EqualityComparer<ImageList>.Default.Equals(day, null))
                {
                    day = new ImageList();
                    day.AddImage(() => Resources_MultiResImages.Day_16, ImageListSize.Size16x16);
                    day.AddImage(() => Resources_MultiResImages.Day_20, ImageListSize.Size20x20);
                    day.AddImage(() => Resources_MultiResImages.Day_24, ImageListSize.Size24x24);
                    day.AddImage(() => Resources_MultiResImages.Day_32, ImageListSize.Size32x32);
                    day.AddImage(() => Resources_MultiResImages.Day_48, ImageListSize.Size48x48);
                    day.AddImage(() => Resources_MultiResImages.Day_64, ImageListSize.Size64x64);
                    day.AddImage(() => Resources_MultiResImages.Day_128, ImageListSize.Size128x128);
                }
                // Every later read returns this cached list without calling AddImage again, so
                // each size stays registered once per set.
                return day;
            }
        }
    }
}
