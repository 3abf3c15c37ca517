/*
 * Exposes a set of static icon lists, each built on first read and kept in its own backing field
 * so later reads return that same ImageList instance. Each getter creates an empty ImageList and
 * registers one delegate per pixel size, pairing a resource accessor on Resources_MultiResImages
 * with an ImageListSize value. No bitmap is read while a list is built; a resource is fetched only
 * when its delegate is invoked. Most icons cover seven square sizes from 16x16 to 128x128, while
 * Edit starts at 20x20. No two getters share a field, so they can be read in any order and reading
 * one never builds another.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.UI
{
    public static partial class MultiResImageResources
    {
        /// <summary>
        /// Shared folder_sent icon set: the first read builds it, and every later read returns the
        /// same object, so changes made to it by one caller are seen by all.
        /// </summary>
        public static ImageList FolderSent
        {
            get
            {
                // A null field is the only sign that the list has not been built yet; any non-null
                // value already in the field is returned as is, without the AddImage calls below.
                if (folderSent == null)
                {
                    // The field is assigned before any image is added, so the list is filled in
                    // place; if an AddImage call threw, the field would keep a partly filled list
                    // and later reads would return it without retrying.
                    folderSent = new ImageList();
                    // The lambda defers the resource read: folder_sent_16 is evaluated each time
                    // the delegate is invoked, not when it is passed to AddImage.
                    folderSent.AddImage(() => Resources_MultiResImages.folder_sent_16, ImageListSize.Size16x16);
                    // Sizes go in smallest first, 16, 20, 24, 32, 48, 64, 128, and each resource
                    // suffix matches the size passed with it, for example folder_sent_48 with
                    // Size48x48.
                    folderSent.AddImage(() => Resources_MultiResImages.folder_sent_20, ImageListSize.Size20x20);
                    folderSent.AddImage(() => Resources_MultiResImages.folder_sent_24, ImageListSize.Size24x24);
                    folderSent.AddImage(() => Resources_MultiResImages.folder_sent_32, ImageListSize.Size32x32);
                    folderSent.AddImage(() => Resources_MultiResImages.folder_sent_48, ImageListSize.Size48x48);
                    folderSent.AddImage(() => Resources_MultiResImages.folder_sent_64, ImageListSize.Size64x64);
                    folderSent.AddImage(() => Resources_MultiResImages.folder_sent_128, ImageListSize.Size128x128);
                }

                // On the first call this is the list just filled; on every later call the if block
                // is skipped and the stored list comes back unchanged.
                return folderSent;
            }
        }

        /// <summary>
        /// Same lazy pattern as FolderSent, with its own backing field and the folder_snooze
        /// resources.
        /// </summary>
        public static ImageList FolderSnooze
        {
            get
            {
                // Checked separately from every other field, so building FolderSent earlier does
                // not build this list.
                if (folderSnooze == null)
                {
                    folderSnooze = new ImageList();
                    // Seven registrations follow, one per size, each capturing a different
                    // resource property.
                    folderSnooze.AddImage(() => Resources_MultiResImages.folder_snooze_16, ImageListSize.Size16x16);
                    folderSnooze.AddImage(() => Resources_MultiResImages.folder_snooze_20, ImageListSize.Size20x20);
                    folderSnooze.AddImage(() => Resources_MultiResImages.folder_snooze_24, ImageListSize.Size24x24);
                    folderSnooze.AddImage(() => Resources_MultiResImages.folder_snooze_32, ImageListSize.Size32x32);
                    folderSnooze.AddImage(() => Resources_MultiResImages.folder_snooze_48, ImageListSize.Size48x48);
                    folderSnooze.AddImage(() => Resources_MultiResImages.folder_snooze_64, ImageListSize.Size64x64);
                    // The 128x128 entry is the largest size registered for this icon.
                    folderSnooze.AddImage(() => Resources_MultiResImages.folder_snooze_128, ImageListSize.Size128x128);
                }

                // Returns the one shared instance for this icon.
                return folderSnooze;
            }
        }

        /// <summary>
        /// Lazily built list for the folder_trash images in the same seven sizes.
        /// </summary>
        public static ImageList FolderTrash
        {
            get
            {
                if (folderTrash == null)
                {
                    // A new empty list is stored first and then filled by the calls below.
                    folderTrash = new ImageList();
                    folderTrash.AddImage(() => Resources_MultiResImages.folder_trash_16, ImageListSize.Size16x16);
                    folderTrash.AddImage(() => Resources_MultiResImages.folder_trash_20, ImageListSize.Size20x20);
                    folderTrash.AddImage(() => Resources_MultiResImages.folder_trash_24, ImageListSize.Size24x24);
                    folderTrash.AddImage(() => Resources_MultiResImages.folder_trash_32, ImageListSize.Size32x32);
                    folderTrash.AddImage(() => Resources_MultiResImages.folder_trash_48, ImageListSize.Size48x48);
                    folderTrash.AddImage(() => Resources_MultiResImages.folder_trash_64, ImageListSize.Size64x64);
                    folderTrash.AddImage(() => Resources_MultiResImages.folder_trash_128, ImageListSize.Size128x128);
                }

                // Later reads return this same instance without rebuilding.
                return folderTrash;
            }
        }

        /// <summary>
        /// Lazily built list for the folder_unread images, following the same build-once rule.
        /// </summary>
        public static ImageList FolderUnread
        {
            get
            {
                if (folderUnread == null)
                {
                    folderUnread = new ImageList();
                    // Each delegate reads its resource only when invoked, so building the list
                    // costs no image loads.
                    folderUnread.AddImage(() => Resources_MultiResImages.folder_unread_16, ImageListSize.Size16x16);
                    folderUnread.AddImage(() => Resources_MultiResImages.folder_unread_20, ImageListSize.Size20x20);
                    folderUnread.AddImage(() => Resources_MultiResImages.folder_unread_24, ImageListSize.Size24x24);
                    folderUnread.AddImage(() => Resources_MultiResImages.folder_unread_32, ImageListSize.Size32x32);
                    folderUnread.AddImage(() => Resources_MultiResImages.folder_unread_48, ImageListSize.Size48x48);
                    folderUnread.AddImage(() => Resources_MultiResImages.folder_unread_64, ImageListSize.Size64x64);
                    folderUnread.AddImage(() => Resources_MultiResImages.folder_unread_128, ImageListSize.Size128x128);
                }

                // The stored list is returned on every read after the first.
                return folderUnread;
            }
        }

        /// <summary>
        /// Gray variant of the Timezone icon; it has its own field and list, so the two are built
        /// independently.
        /// </summary>
        public static ImageList TimezoneGray
        {
            get
            {
                if (timezoneGray == null)
                {
                    timezoneGray = new ImageList();
                    // Resource names here are spelled TimeZone_gray_N while the property is
                    // TimezoneGray; the pairing is set by these calls, not by the spelling.
                    timezoneGray.AddImage(() => Resources_MultiResImages.TimeZone_gray_16, ImageListSize.Size16x16);
                    timezoneGray.AddImage(() => Resources_MultiResImages.TimeZone_gray_20, ImageListSize.Size20x20);
                    timezoneGray.AddImage(() => Resources_MultiResImages.TimeZone_gray_24, ImageListSize.Size24x24);
                    timezoneGray.AddImage(() => Resources_MultiResImages.TimeZone_gray_32, ImageListSize.Size32x32);
                    timezoneGray.AddImage(() => Resources_MultiResImages.TimeZone_gray_48, ImageListSize.Size48x48);
                    timezoneGray.AddImage(() => Resources_MultiResImages.TimeZone_gray_64, ImageListSize.Size64x64);
                    timezoneGray.AddImage(() => Resources_MultiResImages.TimeZone_gray_128, ImageListSize.Size128x128);
                }

                // Returns the gray list, never the one held for Timezone.
                return timezoneGray;
            }
        }

        /// <summary>
        /// Lazily built list for the TimeZone resources, separate from TimezoneGray above.
        /// </summary>
        public static ImageList Timezone
        {
            get
            {
                if (timezone == null)
                {
                    timezone = new ImageList();
                    // Sizes and their order match the other seven-size icons in this file.
                    timezone.AddImage(() => Resources_MultiResImages.TimeZone_16, ImageListSize.Size16x16);
                    timezone.AddImage(() => Resources_MultiResImages.TimeZone_20, ImageListSize.Size20x20);
                    timezone.AddImage(() => Resources_MultiResImages.TimeZone_24, ImageListSize.Size24x24);
                    timezone.AddImage(() => Resources_MultiResImages.TimeZone_32, ImageListSize.Size32x32);
                    timezone.AddImage(() => Resources_MultiResImages.TimeZone_48, ImageListSize.Size48x48);
                    timezone.AddImage(() => Resources_MultiResImages.TimeZone_64, ImageListSize.Size64x64);
                    timezone.AddImage(() => Resources_MultiResImages.TimeZone_128, ImageListSize.Size128x128);
                }

                return timezone;
            }
        }

        /// <summary>
        /// Lazily built list for the Note images in seven sizes.
        /// </summary>
        public static ImageList Note
        {
            get
            {
                if (note == null)
                {
                    note = new ImageList();
                    // Each call pairs one Note resource with the ImageListSize whose number
                    // matches its suffix.
                    note.AddImage(() => Resources_MultiResImages.Note_16, ImageListSize.Size16x16);
                    note.AddImage(() => Resources_MultiResImages.Note_20, ImageListSize.Size20x20);
                    note.AddImage(() => Resources_MultiResImages.Note_24, ImageListSize.Size24x24);
                    note.AddImage(() => Resources_MultiResImages.Note_32, ImageListSize.Size32x32);
                    note.AddImage(() => Resources_MultiResImages.Note_48, ImageListSize.Size48x48);
                    note.AddImage(() => Resources_MultiResImages.Note_64, ImageListSize.Size64x64);
                    note.AddImage(() => Resources_MultiResImages.Note_128, ImageListSize.Size128x128);
                }

                return note;
            }
        }

        /// <summary>
        /// Lazily built list for the Badge images, built on first read and kept afterwards.
        /// </summary>
        public static ImageList Badge
        {
            get
            {
                if (badge == null)
                {
                    badge = new ImageList();
                    // The 16x16 entry is registered first, then each larger size in turn.
                    badge.AddImage(() => Resources_MultiResImages.Badge_16, ImageListSize.Size16x16);
                    badge.AddImage(() => Resources_MultiResImages.Badge_20, ImageListSize.Size20x20);
                    badge.AddImage(() => Resources_MultiResImages.Badge_24, ImageListSize.Size24x24);
                    badge.AddImage(() => Resources_MultiResImages.Badge_32, ImageListSize.Size32x32);
                    badge.AddImage(() => Resources_MultiResImages.Badge_48, ImageListSize.Size48x48);
                    badge.AddImage(() => Resources_MultiResImages.Badge_64, ImageListSize.Size64x64);
                    badge.AddImage(() => Resources_MultiResImages.Badge_128, ImageListSize.Size128x128);
                }

                return badge;
            }
        }

        /// <summary>
        /// Lazily built list for the Widgets images in the same seven sizes.
        /// </summary>
        public static ImageList Widgets
        {
            get
            {
                if (widgets == null)
                {
                    widgets = new ImageList();
                    // Delegates capture the resource property, not a loaded image, so each
                    // invocation reads the resource again.
                    widgets.AddImage(() => Resources_MultiResImages.Widgets_16, ImageListSize.Size16x16);
                    widgets.AddImage(() => Resources_MultiResImages.Widgets_20, ImageListSize.Size20x20);
                    widgets.AddImage(() => Resources_MultiResImages.Widgets_24, ImageListSize.Size24x24);
                    widgets.AddImage(() => Resources_MultiResImages.Widgets_32, ImageListSize.Size32x32);
                    widgets.AddImage(() => Resources_MultiResImages.Widgets_48, ImageListSize.Size48x48);
                    widgets.AddImage(() => Resources_MultiResImages.Widgets_64, ImageListSize.Size64x64);
                    widgets.AddImage(() => Resources_MultiResImages.Widgets_128, ImageListSize.Size128x128);
                }

                return widgets;
            }
        }

        /// <summary>
        /// Lazily built list for the Refresh images.
        /// </summary>
        public static ImageList Refresh
        {
            get
            {
                if (refresh == null)
                {
                    refresh = new ImageList();
                    // Registration order follows size order, 16 up to 128.
                    refresh.AddImage(() => Resources_MultiResImages.Refresh_16, ImageListSize.Size16x16);
                    refresh.AddImage(() => Resources_MultiResImages.Refresh_20, ImageListSize.Size20x20);
                    refresh.AddImage(() => Resources_MultiResImages.Refresh_24, ImageListSize.Size24x24);
                    refresh.AddImage(() => Resources_MultiResImages.Refresh_32, ImageListSize.Size32x32);
                    refresh.AddImage(() => Resources_MultiResImages.Refresh_48, ImageListSize.Size48x48);
                    refresh.AddImage(() => Resources_MultiResImages.Refresh_64, ImageListSize.Size64x64);
                    refresh.AddImage(() => Resources_MultiResImages.Refresh_128, ImageListSize.Size128x128);
                }

                return refresh;
            }
        }

        /// <summary>
        /// Lazily built list for the Edit images; unlike the other icons here it has no 16x16
        /// entry.
        /// </summary>
        public static ImageList Edit
        {
            get
            {
                if (edit == null)
                {
                    edit = new ImageList();
                    // Registration starts at Size20x20, so this list holds six entries where the
                    // others hold seven; the smallest size in it is 20x20.
                    edit.AddImage(() => Resources_MultiResImages.Edit_20, ImageListSize.Size20x20);
                    edit.AddImage(() => Resources_MultiResImages.Edit_24, ImageListSize.Size24x24);
                    edit.AddImage(() => Resources_MultiResImages.Edit_32, ImageListSize.Size32x32);
                    edit.AddImage(() => Resources_MultiResImages.Edit_48, ImageListSize.Size48x48);
                    edit.AddImage(() => Resources_MultiResImages.Edit_64, ImageListSize.Size64x64);
                    edit.AddImage(() => Resources_MultiResImages.Edit_128, ImageListSize.Size128x128);
                }

                // Returns the six-size Edit list on every read after the first.
                return edit;
            }
        }

        /// <summary>
        /// Lazily built list for the gray phone outline images in seven sizes.
        /// </summary>
        public static ImageList PhoneOutlineGray
        {
            get
            {
                // The backing field here is named phone_outline_gray, unlike the camel-case fields
                // elsewhere; the check, the assignment and the return all use that same field.
                if (phone_outline_gray == null)
                {
                    phone_outline_gray = new ImageList();
                    // Resource names start with Phone_outline_gray_ followed by the pixel size.
                    phone_outline_gray.AddImage(() => Resources_MultiResImages.Phone_outline_gray_16, ImageListSize.Size16x16);
                    phone_outline_gray.AddImage(() => Resources_MultiResImages.Phone_outline_gray_20, ImageListSize.Size20x20);
                    phone_outline_gray.AddImage(() => Resources_MultiResImages.Phone_outline_gray_24, ImageListSize.Size24x24);
                    phone_outline_gray.AddImage(() => Resources_MultiResImages.Phone_outline_gray_32, ImageListSize.Size32x32);
                    phone_outline_gray.AddImage(() => Resources_MultiResImages.Phone_outline_gray_48, ImageListSize.Size48x48);
                    phone_outline_gray.AddImage(() => Resources_MultiResImages.Phone_outline_gray_64, ImageListSize.Size64x64);
                    phone_outline_gray.AddImage(() => Resources_MultiResImages.Phone_outline_gray_128, ImageListSize.Size128x128);
                }

                return phone_outline_gray;
            }
        }

        /// <summary>
        /// Lazily built list for the folder_watch images.
        /// </summary>
        public static ImageList FolderWatch
        {
            get
            {
                if (folderWatch == null)
                {
                    folderWatch = new ImageList();
                    // Seven registrations follow, each with the matching square size.
                    folderWatch.AddImage(() => Resources_MultiResImages.folder_watch_16, ImageListSize.Size16x16);
                    folderWatch.AddImage(() => Resources_MultiResImages.folder_watch_20, ImageListSize.Size20x20);
                    folderWatch.AddImage(() => Resources_MultiResImages.folder_watch_24, ImageListSize.Size24x24);
                    folderWatch.AddImage(() => Resources_MultiResImages.folder_watch_32, ImageListSize.Size32x32);
                    folderWatch.AddImage(() => Resources_MultiResImages.folder_watch_48, ImageListSize.Size48x48);
                    folderWatch.AddImage(() => Resources_MultiResImages.folder_watch_64, ImageListSize.Size64x64);
                    folderWatch.AddImage(() => Resources_MultiResImages.folder_watch_128, ImageListSize.Size128x128);
                }

                return folderWatch;
            }
        }

        /// <summary>
        /// Lazily built list for the move images in seven sizes.
        /// </summary>
        public static ImageList Move
        {
            get
            {
                if (move == null)
                {
                    move = new ImageList();
                    // The resource accessor is wrapped in a lambda so no image is read here.
                    move.AddImage(() => Resources_MultiResImages.move_16, ImageListSize.Size16x16);
                    move.AddImage(() => Resources_MultiResImages.move_20, ImageListSize.Size20x20);
                    move.AddImage(() => Resources_MultiResImages.move_24, ImageListSize.Size24x24);
                    move.AddImage(() => Resources_MultiResImages.move_32, ImageListSize.Size32x32);
                    move.AddImage(() => Resources_MultiResImages.move_48, ImageListSize.Size48x48);
                    move.AddImage(() => Resources_MultiResImages.move_64, ImageListSize.Size64x64);
                    move.AddImage(() => Resources_MultiResImages.move_128, ImageListSize.Size128x128);
                }

                return move;
            }
        }

        /// <summary>
        /// Lazily built list for the add_tag images.
        /// </summary>
        public static ImageList AddTag
        {
            get
            {
                if (addTag == null)
                {
                    addTag = new ImageList();
                    // Sizes run from 16x16 up to 128x128 in the same order as the other full sets.
                    addTag.AddImage(() => Resources_MultiResImages.add_tag_16, ImageListSize.Size16x16);
                    addTag.AddImage(() => Resources_MultiResImages.add_tag_20, ImageListSize.Size20x20);
                    addTag.AddImage(() => Resources_MultiResImages.add_tag_24, ImageListSize.Size24x24);
                    addTag.AddImage(() => Resources_MultiResImages.add_tag_32, ImageListSize.Size32x32);
                    addTag.AddImage(() => Resources_MultiResImages.add_tag_48, ImageListSize.Size48x48);
                    addTag.AddImage(() => Resources_MultiResImages.add_tag_64, ImageListSize.Size64x64);
                    addTag.AddImage(() => Resources_MultiResImages.add_tag_128, ImageListSize.Size128x128);
                }

                return addTag;
            }
        }

        /// <summary>
        /// Lazily built list for the Keybook images, kept in its own field.
        /// </summary>
        public static ImageList Keybook
        {
            get
            {
                if (keybook == null)
                {
                    keybook = new ImageList();
                    // Each delegate pairs one Keybook resource with its matching size.
                    keybook.AddImage(() => Resources_MultiResImages.Keybook_16, ImageListSize.Size16x16);
                    keybook.AddImage(() => Resources_MultiResImages.Keybook_20, ImageListSize.Size20x20);
                    keybook.AddImage(() => Resources_MultiResImages.Keybook_24, ImageListSize.Size24x24);
                    keybook.AddImage(() => Resources_MultiResImages.Keybook_32, ImageListSize.Size32x32);
                    keybook.AddImage(() => Resources_MultiResImages.Keybook_48, ImageListSize.Size48x48);
                    keybook.AddImage(() => Resources_MultiResImages.Keybook_64, ImageListSize.Size64x64);
                    keybook.AddImage(() => Resources_MultiResImages.Keybook_128, ImageListSize.Size128x128);
                }

                return keybook;
            }
        }

        /// <summary>
        /// Lazily built list for the Users images in seven sizes.
        /// </summary>
        public static ImageList Users
        {
            get
            {
                if (users == null)
                {
                    users = new ImageList();
                    // Smallest size first, as in every other seven-size set here.
                    users.AddImage(() => Resources_MultiResImages.Users_16, ImageListSize.Size16x16);
                    users.AddImage(() => Resources_MultiResImages.Users_20, ImageListSize.Size20x20);
                    users.AddImage(() => Resources_MultiResImages.Users_24, ImageListSize.Size24x24);
                    users.AddImage(() => Resources_MultiResImages.Users_32, ImageListSize.Size32x32);
                    users.AddImage(() => Resources_MultiResImages.Users_48, ImageListSize.Size48x48);
                    users.AddImage(() => Resources_MultiResImages.Users_64, ImageListSize.Size64x64);
                    users.AddImage(() => Resources_MultiResImages.Users_128, ImageListSize.Size128x128);
                }

                return users;
            }
        }

        /// <summary>
        /// Lazily built list for the gray Mark images, built once and then reused.
        /// </summary>
        public static ImageList MarkGray
        {
            get
            {
                if (markGray == null)
                {
                    markGray = new ImageList();
                    // Resource names carry the Mark_gray_ prefix followed by the pixel size.
                    markGray.AddImage(() => Resources_MultiResImages.Mark_gray_16, ImageListSize.Size16x16);
                    markGray.AddImage(() => Resources_MultiResImages.Mark_gray_20, ImageListSize.Size20x20);
                    markGray.AddImage(() => Resources_MultiResImages.Mark_gray_24, ImageListSize.Size24x24);
                    markGray.AddImage(() => Resources_MultiResImages.Mark_gray_32, ImageListSize.Size32x32);
                    markGray.AddImage(() => Resources_MultiResImages.Mark_gray_48, ImageListSize.Size48x48);
                    markGray.AddImage(() => Resources_MultiResImages.Mark_gray_64, ImageListSize.Size64x64);
                    // The 128x128 entry completes the seven sizes for this icon.
                    markGray.AddImage(() => Resources_MultiResImages.Mark_gray_128, ImageListSize.Size128x128);
                }

                // Later reads return this same list without running the AddImage calls again.
                return markGray;
            }
        }
    }
}
