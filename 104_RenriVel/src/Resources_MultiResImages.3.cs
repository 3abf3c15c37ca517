/*
 * Maps fixed image keys to static read-only Bitmap properties, so UI code can ask for an icon by
 * property name instead of by a string it types itself. Each getter passes one verbatim string
 * literal to GetResourceBmp and returns what that call returns. Nothing here stores state, caches
 * a result or depends on call order. Most base names come in seven entries, ordered 128, 16, 20,
 * 24, 32, 48, 64. In every getter shown, the literal is exactly the property's own name, so the
 * property name and the key it looks up cannot drift apart unless someone edits one without the
 * other.
 */
namespace RenriVel
{
    internal partial class Resources_MultiResImages
    {
        /// <summary>
        /// ThreadView appears in this list only at the 64 suffix. A caller that wants another
        /// suffix for it has no property to read here.
        /// </summary>
        internal static System.Drawing.Bitmap ThreadView_64
        {
            // The getter keeps no field, so every read calls GetResourceBmp again. Whatever that
            // method does for this key decides the result, including whether the same Bitmap comes
            // back on each read and what happens if the key cannot be found.
            get { return GetResourceBmp(@"ThreadView_64"); }
        }

        /// <summary>
        /// Within a group, 128 comes before 16 because the entries follow ordinal string order of
        /// the suffix, where "128" sorts before "16". Read numerically, the sizes are 16, 20, 24,
        /// 32, 48, 64 and then 128.
        /// </summary>
        internal static System.Drawing.Bitmap Shorten_128
        {
            // The @ prefix makes this a verbatim string, but the key has no backslashes or quotes,
            // so it is identical to a normal literal. The compiler does not check a key typed
            // wrongly here; the mistake would only show when the property is read.
            get { return GetResourceBmp(@"Shorten_128"); }
        }

        /// <summary>
        /// To add another size to a group, add another property whose name and literal match. No
        /// code in this list builds keys from a base name and a number.
        /// </summary>
        internal static System.Drawing.Bitmap Shorten_16
        {
            get { return GetResourceBmp(@"Shorten_16"); }
        }

        internal static System.Drawing.Bitmap Shorten_20
        {
            get { return GetResourceBmp(@"Shorten_20"); }
        }

        internal static System.Drawing.Bitmap Shorten_24
        {
            get { return GetResourceBmp(@"Shorten_24"); }
        }

        internal static System.Drawing.Bitmap Shorten_32
        {
            get { return GetResourceBmp(@"Shorten_32"); }
        }

        internal static System.Drawing.Bitmap Shorten_48
        {
            get { return GetResourceBmp(@"Shorten_48"); }
        }

        internal static System.Drawing.Bitmap Shorten_64
        {
            get { return GetResourceBmp(@"Shorten_64"); }
        }

        /// <summary>
        /// SendLater is a separate set of keys from Send. Nothing in these getters falls back from
        /// one group to another.
        /// </summary>
        internal static System.Drawing.Bitmap SendLater_128
        {
            get { return GetResourceBmp(@"SendLater_128"); }
        }

        internal static System.Drawing.Bitmap SendLater_16
        {
            get { return GetResourceBmp(@"SendLater_16"); }
        }

        internal static System.Drawing.Bitmap SendLater_20
        {
            get { return GetResourceBmp(@"SendLater_20"); }
        }

        internal static System.Drawing.Bitmap SendLater_24
        {
            get { return GetResourceBmp(@"SendLater_24"); }
        }

        internal static System.Drawing.Bitmap SendLater_32
        {
            get { return GetResourceBmp(@"SendLater_32"); }
        }

        internal static System.Drawing.Bitmap SendLater_48
        {
            get { return GetResourceBmp(@"SendLater_48"); }
        }

        internal static System.Drawing.Bitmap SendLater_64
        {
            get { return GetResourceBmp(@"SendLater_64"); }
        }

        /// <summary>
        /// A caller that builds a name at run time, such as "Rewrite" + "_" + 32, gets
        /// "Rewrite_32", which is the same string the Rewrite_32 getter passes. Going through the
        /// property still guards against typing the key wrongly.
        /// </summary>
        internal static System.Drawing.Bitmap Rewrite_128
        {
            get { return GetResourceBmp(@"Rewrite_128"); }
        }

        internal static System.Drawing.Bitmap Rewrite_16
        {
            get { return GetResourceBmp(@"Rewrite_16"); }
        }

        internal static System.Drawing.Bitmap Rewrite_20
        {
            get { return GetResourceBmp(@"Rewrite_20"); }
        }

        internal static System.Drawing.Bitmap Rewrite_24
        {
            get { return GetResourceBmp(@"Rewrite_24"); }
        }

        internal static System.Drawing.Bitmap Rewrite_32
        {
            get { return GetResourceBmp(@"Rewrite_32"); }
        }

        internal static System.Drawing.Bitmap Rewrite_48
        {
            get { return GetResourceBmp(@"Rewrite_48"); }
        }

        internal static System.Drawing.Bitmap Rewrite_64
        {
            get { return GetResourceBmp(@"Rewrite_64"); }
        }

        /// <summary>
        /// Rephrase and Rewrite are distinct keys with no link between them here. Reading
        /// Rephrase_20 asks only for "Rephrase_20".
        /// </summary>
        internal static System.Drawing.Bitmap Rephrase_128
        {
            get { return GetResourceBmp(@"Rephrase_128"); }
        }

        internal static System.Drawing.Bitmap Rephrase_16
        {
            get { return GetResourceBmp(@"Rephrase_16"); }
        }

        internal static System.Drawing.Bitmap Rephrase_20
        {
            get { return GetResourceBmp(@"Rephrase_20"); }
        }

        internal static System.Drawing.Bitmap Rephrase_24
        {
            get { return GetResourceBmp(@"Rephrase_24"); }
        }

        internal static System.Drawing.Bitmap Rephrase_32
        {
            get { return GetResourceBmp(@"Rephrase_32"); }
        }

        internal static System.Drawing.Bitmap Rephrase_48
        {
            get { return GetResourceBmp(@"Rephrase_48"); }
        }

        internal static System.Drawing.Bitmap Rephrase_64
        {
            get { return GetResourceBmp(@"Rephrase_64"); }
        }

        /// <summary>
        /// No getter here picks a nearby size on its own. Proofread_20 asks for exactly
        /// "Proofread_20"; to draw it at another size, the caller either scales the Bitmap or reads
        /// another property.
        /// </summary>
        internal static System.Drawing.Bitmap Proofread_128
        {
            get { return GetResourceBmp(@"Proofread_128"); }
        }

        internal static System.Drawing.Bitmap Proofread_16
        {
            get { return GetResourceBmp(@"Proofread_16"); }
        }

        internal static System.Drawing.Bitmap Proofread_20
        {
            get { return GetResourceBmp(@"Proofread_20"); }
        }

        internal static System.Drawing.Bitmap Proofread_24
        {
            get { return GetResourceBmp(@"Proofread_24"); }
        }

        internal static System.Drawing.Bitmap Proofread_32
        {
            get { return GetResourceBmp(@"Proofread_32"); }
        }

        /// <summary>
        /// The declared type is System.Drawing.Bitmap, so GetResourceBmp must return a Bitmap or a
        /// type derived from it for these getters to compile.
        /// </summary>
        internal static System.Drawing.Bitmap Proofread_48
        {
            get { return GetResourceBmp(@"Proofread_48"); }
        }

        internal static System.Drawing.Bitmap Proofread_64
        {
            get { return GetResourceBmp(@"Proofread_64"); }
        }

        /// <summary>
        /// Lengthen and Shorten each have seven keys, and both follow the same 128-first order.
        /// </summary>
        internal static System.Drawing.Bitmap Lengthen_128
        {
            get { return GetResourceBmp(@"Lengthen_128"); }
        }

        internal static System.Drawing.Bitmap Lengthen_16
        {
            get { return GetResourceBmp(@"Lengthen_16"); }
        }

        internal static System.Drawing.Bitmap Lengthen_20
        {
            get { return GetResourceBmp(@"Lengthen_20"); }
        }

        internal static System.Drawing.Bitmap Lengthen_24
        {
            get { return GetResourceBmp(@"Lengthen_24"); }
        }

        internal static System.Drawing.Bitmap Lengthen_32
        {
            get { return GetResourceBmp(@"Lengthen_32"); }
        }

        internal static System.Drawing.Bitmap Lengthen_48
        {
            get { return GetResourceBmp(@"Lengthen_48"); }
        }

        internal static System.Drawing.Bitmap Lengthen_64
        {
            get { return GetResourceBmp(@"Lengthen_64"); }
        }

        /// <summary>
        /// GenerateText is written as one word in both the property name and the key. A key written
        /// as "Generate_Text_32" would not match this entry.
        /// </summary>
        internal static System.Drawing.Bitmap GenerateText_128
        {
            get { return GetResourceBmp(@"GenerateText_128"); }
        }

        internal static System.Drawing.Bitmap GenerateText_16
        {
            get { return GetResourceBmp(@"GenerateText_16"); }
        }

        internal static System.Drawing.Bitmap GenerateText_20
        {
            get { return GetResourceBmp(@"GenerateText_20"); }
        }

        internal static System.Drawing.Bitmap GenerateText_24
        {
            get { return GetResourceBmp(@"GenerateText_24"); }
        }

        internal static System.Drawing.Bitmap GenerateText_32
        {
            get { return GetResourceBmp(@"GenerateText_32"); }
        }

        internal static System.Drawing.Bitmap GenerateText_48
        {
            get { return GetResourceBmp(@"GenerateText_48"); }
        }

        internal static System.Drawing.Bitmap GenerateText_64
        {
            get { return GetResourceBmp(@"GenerateText_64"); }
        }

        /// <summary>
        /// Bitmap implements IDisposable, but this getter only hands on GetResourceBmp's result.
        /// Whether the caller owns the returned image, and may dispose it, depends on that method.
        /// </summary>
        internal static System.Drawing.Bitmap DeletePermanently_128
        {
            get { return GetResourceBmp(@"DeletePermanently_128"); }
        }

        internal static System.Drawing.Bitmap DeletePermanently_16
        {
            get { return GetResourceBmp(@"DeletePermanently_16"); }
        }

        internal static System.Drawing.Bitmap DeletePermanently_20
        {
            get { return GetResourceBmp(@"DeletePermanently_20"); }
        }

        internal static System.Drawing.Bitmap DeletePermanently_24
        {
            get { return GetResourceBmp(@"DeletePermanently_24"); }
        }

        internal static System.Drawing.Bitmap DeletePermanently_32
        {
            get { return GetResourceBmp(@"DeletePermanently_32"); }
        }

        internal static System.Drawing.Bitmap DeletePermanently_48
        {
            get { return GetResourceBmp(@"DeletePermanently_48"); }
        }

        internal static System.Drawing.Bitmap DeletePermanently_64
        {
            get { return GetResourceBmp(@"DeletePermanently_64"); }
        }

        /// <summary>
        /// This base name contains its own underscore. The number therefore follows the last
        /// underscore: splitting "Trash_small_128" at the first underscore gives "Trash" and
        /// "small_128", which is not base and size.
        /// </summary>
        internal static System.Drawing.Bitmap Trash_small_128
        {
            get { return GetResourceBmp(@"Trash_small_128"); }
        }

        internal static System.Drawing.Bitmap Trash_small_16
        {
            get { return GetResourceBmp(@"Trash_small_16"); }
        }

        internal static System.Drawing.Bitmap Trash_small_20
        {
            get { return GetResourceBmp(@"Trash_small_20"); }
        }

        internal static System.Drawing.Bitmap Trash_small_24
        {
            get { return GetResourceBmp(@"Trash_small_24"); }
        }

        internal static System.Drawing.Bitmap Trash_small_32
        {
            get { return GetResourceBmp(@"Trash_small_32"); }
        }

        internal static System.Drawing.Bitmap Trash_small_48
        {
            get { return GetResourceBmp(@"Trash_small_48"); }
        }

        internal static System.Drawing.Bitmap Trash_small_64
        {
            get { return GetResourceBmp(@"Trash_small_64"); }
        }

        /// <summary>
        /// Note the underscore right after Send in these keys. A search for keys starting with
        /// "Send_" finds only this group, while a search for "Send" would also match every
        /// SendLater entry.
        /// </summary>
        internal static System.Drawing.Bitmap Send_128
        {
            get { return GetResourceBmp(@"Send_128"); }
        }

        internal static System.Drawing.Bitmap Send_16
        {
            get { return GetResourceBmp(@"Send_16"); }
        }

        internal static System.Drawing.Bitmap Send_20
        {
            get { return GetResourceBmp(@"Send_20"); }
        }

        internal static System.Drawing.Bitmap Send_24
        {
            get { return GetResourceBmp(@"Send_24"); }
        }

        internal static System.Drawing.Bitmap Send_32
        {
            get { return GetResourceBmp(@"Send_32"); }
        }

        internal static System.Drawing.Bitmap Send_48
        {
            get { return GetResourceBmp(@"Send_48"); }
        }

        internal static System.Drawing.Bitmap Send_64
        {
            get { return GetResourceBmp(@"Send_64"); }
        }

        /// <summary>
        /// Invite has the full run of seven suffixes, matching the common pattern of this list.
        /// </summary>
        internal static System.Drawing.Bitmap Invite_128
        {
            get { return GetResourceBmp(@"Invite_128"); }
        }

        internal static System.Drawing.Bitmap Invite_16
        {
            get { return GetResourceBmp(@"Invite_16"); }
        }

        internal static System.Drawing.Bitmap Invite_20
        {
            get { return GetResourceBmp(@"Invite_20"); }
        }

        internal static System.Drawing.Bitmap Invite_24
        {
            get { return GetResourceBmp(@"Invite_24"); }
        }

        internal static System.Drawing.Bitmap Invite_32
        {
            get { return GetResourceBmp(@"Invite_32"); }
        }

        internal static System.Drawing.Bitmap Invite_48
        {
            get { return GetResourceBmp(@"Invite_48"); }
        }

        internal static System.Drawing.Bitmap Invite_64
        {
            get { return GetResourceBmp(@"Invite_64"); }
        }

        /// <summary>
        /// The Menu keys follow the same single-word base form as Team and Invite, so the number is
        /// the only part after the underscore.
        /// </summary>
        internal static System.Drawing.Bitmap Menu_128
        {
            get { return GetResourceBmp(@"Menu_128"); }
        }

        internal static System.Drawing.Bitmap Menu_16
        {
            get { return GetResourceBmp(@"Menu_16"); }
        }

        internal static System.Drawing.Bitmap Menu_20
        {
            get { return GetResourceBmp(@"Menu_20"); }
        }

        internal static System.Drawing.Bitmap Menu_24
        {
            get { return GetResourceBmp(@"Menu_24"); }
        }

        internal static System.Drawing.Bitmap Menu_32
        {
            get { return GetResourceBmp(@"Menu_32"); }
        }

        internal static System.Drawing.Bitmap Menu_48
        {
            get { return GetResourceBmp(@"Menu_48"); }
        }

        internal static System.Drawing.Bitmap Menu_64
        {
            get { return GetResourceBmp(@"Menu_64"); }
        }

        /// <summary>
        /// Team_16 through Team_128 are seven independent calls. Reading one does not load or
        /// prepare the others through this code.
        /// </summary>
        internal static System.Drawing.Bitmap Team_128
        {
            get { return GetResourceBmp(@"Team_128"); }
        }

        internal static System.Drawing.Bitmap Team_16
        {
            get { return GetResourceBmp(@"Team_16"); }
        }

        internal static System.Drawing.Bitmap Team_20
        {
            get { return GetResourceBmp(@"Team_20"); }
        }

        internal static System.Drawing.Bitmap Team_24
        {
            get { return GetResourceBmp(@"Team_24"); }
        }

        internal static System.Drawing.Bitmap Team_32
        {
            get { return GetResourceBmp(@"Team_32"); }
        }

        internal static System.Drawing.Bitmap Team_48
        {
            get { return GetResourceBmp(@"Team_48"); }
        }

        internal static System.Drawing.Bitmap Team_64
        {
            get { return GetResourceBmp(@"Team_64"); }
        }

        /// <summary>
        /// Next_black and the Previous_black group below share the "_black" infix. For both, the
        /// number comes after the second underscore.
        /// </summary>
        internal static System.Drawing.Bitmap Next_black_128
        {
            get { return GetResourceBmp(@"Next_black_128"); }
        }

        internal static System.Drawing.Bitmap Next_black_16
        {
            get { return GetResourceBmp(@"Next_black_16"); }
        }

        internal static System.Drawing.Bitmap Next_black_20
        {
            get { return GetResourceBmp(@"Next_black_20"); }
        }

        internal static System.Drawing.Bitmap Next_black_24
        {
            get { return GetResourceBmp(@"Next_black_24"); }
        }

        internal static System.Drawing.Bitmap Next_black_32
        {
            get { return GetResourceBmp(@"Next_black_32"); }
        }

        internal static System.Drawing.Bitmap Next_black_48
        {
            get { return GetResourceBmp(@"Next_black_48"); }
        }

        internal static System.Drawing.Bitmap Next_black_64
        {
            get { return GetResourceBmp(@"Next_black_64"); }
        }

        /// <summary>
        /// Previous_black mirrors Next_black suffix for suffix, so a caller can switch between the
        /// two by changing only the base part of the name.
        /// </summary>
        internal static System.Drawing.Bitmap Previous_black_128
        {
            get { return GetResourceBmp(@"Previous_black_128"); }
        }

        internal static System.Drawing.Bitmap Previous_black_16
        {
            get { return GetResourceBmp(@"Previous_black_16"); }
        }

        internal static System.Drawing.Bitmap Previous_black_20
        {
            get { return GetResourceBmp(@"Previous_black_20"); }
        }

        internal static System.Drawing.Bitmap Previous_black_24
        {
            get { return GetResourceBmp(@"Previous_black_24"); }
        }

        internal static System.Drawing.Bitmap Previous_black_32
        {
            get { return GetResourceBmp(@"Previous_black_32"); }
        }

        internal static System.Drawing.Bitmap Previous_black_48
        {
            get { return GetResourceBmp(@"Previous_black_48"); }
        }

        internal static System.Drawing.Bitmap Previous_black_64
        {
            get { return GetResourceBmp(@"Previous_black_64"); }
        }

        /// <summary>
        /// Reminder_small, like OnlineMeeting_small below, carries "_small" inside the base. The
        /// word small is part of the key and not a size; the size is still the trailing number.
        /// </summary>
        internal static System.Drawing.Bitmap Reminder_small_128
        {
            get { return GetResourceBmp(@"Reminder_small_128"); }
        }

        internal static System.Drawing.Bitmap Reminder_small_16
        {
            get { return GetResourceBmp(@"Reminder_small_16"); }
        }

        internal static System.Drawing.Bitmap Reminder_small_20
        {
            get { return GetResourceBmp(@"Reminder_small_20"); }
        }

        internal static System.Drawing.Bitmap Reminder_small_24
        {
            get { return GetResourceBmp(@"Reminder_small_24"); }
        }

        internal static System.Drawing.Bitmap Reminder_small_32
        {
            get { return GetResourceBmp(@"Reminder_small_32"); }
        }

        internal static System.Drawing.Bitmap Reminder_small_48
        {
            get { return GetResourceBmp(@"Reminder_small_48"); }
        }

        internal static System.Drawing.Bitmap Reminder_small_64
        {
            get { return GetResourceBmp(@"Reminder_small_64"); }
        }

        /// <summary>
        /// The key is OnlineMeeting_small, with small after the underscore. A key written as
        /// "OnlineMeetingSmall_32" would not match this entry.
        /// </summary>
        internal static System.Drawing.Bitmap OnlineMeeting_small_128
        {
            get { return GetResourceBmp(@"OnlineMeeting_small_128"); }
        }

        internal static System.Drawing.Bitmap OnlineMeeting_small_16
        {
            get { return GetResourceBmp(@"OnlineMeeting_small_16"); }
        }

        internal static System.Drawing.Bitmap OnlineMeeting_small_20
        {
            get { return GetResourceBmp(@"OnlineMeeting_small_20"); }
        }

        internal static System.Drawing.Bitmap OnlineMeeting_small_24
        {
            get { return GetResourceBmp(@"OnlineMeeting_small_24"); }
        }

        internal static System.Drawing.Bitmap OnlineMeeting_small_32
        {
            get { return GetResourceBmp(@"OnlineMeeting_small_32"); }
        }

        internal static System.Drawing.Bitmap OnlineMeeting_small_48
        {
            get { return GetResourceBmp(@"OnlineMeeting_small_48"); }
        }

        internal static System.Drawing.Bitmap OnlineMeeting_small_64
        {
            get { return GetResourceBmp(@"OnlineMeeting_small_64"); }
        }

        /// <summary>
        /// Categories uses the plural in both name and key, so a singular "Category_32" would not
        /// match this entry.
        /// </summary>
        internal static System.Drawing.Bitmap Categories_128
        {
            get { return GetResourceBmp(@"Categories_128"); }
        }

        internal static System.Drawing.Bitmap Categories_16
        {
            get { return GetResourceBmp(@"Categories_16"); }
        }

        internal static System.Drawing.Bitmap Categories_20
        {
            get { return GetResourceBmp(@"Categories_20"); }
        }

        internal static System.Drawing.Bitmap Categories_24
        {
            get { return GetResourceBmp(@"Categories_24"); }
        }

        internal static System.Drawing.Bitmap Categories_32
        {
            get { return GetResourceBmp(@"Categories_32"); }
        }

        internal static System.Drawing.Bitmap Categories_48
        {
            get { return GetResourceBmp(@"Categories_48"); }
        }

        internal static System.Drawing.Bitmap Categories_64
        {
            get { return GetResourceBmp(@"Categories_64"); }
        }

        /// <summary>
        /// AddBcc and AddCc differ only by the B. A search by prefix "AddC" matches AddCc alone,
        /// while "Add" also matches AddTo, AddReplyTo and AddSubject.
        /// </summary>
        internal static System.Drawing.Bitmap AddBcc_128
        {
            get { return GetResourceBmp(@"AddBcc_128"); }
        }

        internal static System.Drawing.Bitmap AddBcc_16
        {
            get { return GetResourceBmp(@"AddBcc_16"); }
        }

        internal static System.Drawing.Bitmap AddBcc_20
        {
            get { return GetResourceBmp(@"AddBcc_20"); }
        }

        internal static System.Drawing.Bitmap AddBcc_24
        {
            get { return GetResourceBmp(@"AddBcc_24"); }
        }

        internal static System.Drawing.Bitmap AddBcc_32
        {
            get { return GetResourceBmp(@"AddBcc_32"); }
        }

        internal static System.Drawing.Bitmap AddBcc_48
        {
            get { return GetResourceBmp(@"AddBcc_48"); }
        }

        internal static System.Drawing.Bitmap AddBcc_64
        {
            get { return GetResourceBmp(@"AddBcc_64"); }
        }

        /// <summary>
        /// AddCc keeps the mixed-case "Cc" in the key. Comparing keys in a case-sensitive way would
        /// treat "AddCC_16" as a different string.
        /// </summary>
        internal static System.Drawing.Bitmap AddCc_128
        {
            get { return GetResourceBmp(@"AddCc_128"); }
        }

        internal static System.Drawing.Bitmap AddCc_16
        {
            get { return GetResourceBmp(@"AddCc_16"); }
        }

        internal static System.Drawing.Bitmap AddCc_20
        {
            get { return GetResourceBmp(@"AddCc_20"); }
        }

        internal static System.Drawing.Bitmap AddCc_24
        {
            get { return GetResourceBmp(@"AddCc_24"); }
        }

        internal static System.Drawing.Bitmap AddCc_32
        {
            get { return GetResourceBmp(@"AddCc_32"); }
        }

        internal static System.Drawing.Bitmap AddCc_48
        {
            get { return GetResourceBmp(@"AddCc_48"); }
        }

        internal static System.Drawing.Bitmap AddCc_64
        {
            get { return GetResourceBmp(@"AddCc_64"); }
        }

        /// <summary>
        /// MultiSelect is written as one word with no underscore between its parts, so its number
        /// comes right after the first underscore.
        /// </summary>
        internal static System.Drawing.Bitmap MultiSelect_128
        {
            get { return GetResourceBmp(@"MultiSelect_128"); }
        }

        internal static System.Drawing.Bitmap MultiSelect_16
        {
            get { return GetResourceBmp(@"MultiSelect_16"); }
        }

        internal static System.Drawing.Bitmap MultiSelect_20
        {
            get { return GetResourceBmp(@"MultiSelect_20"); }
        }

        internal static System.Drawing.Bitmap MultiSelect_24
        {
            get { return GetResourceBmp(@"MultiSelect_24"); }
        }

        internal static System.Drawing.Bitmap MultiSelect_32
        {
            get { return GetResourceBmp(@"MultiSelect_32"); }
        }

        internal static System.Drawing.Bitmap MultiSelect_48
        {
            get { return GetResourceBmp(@"MultiSelect_48"); }
        }

        internal static System.Drawing.Bitmap MultiSelect_64
        {
            get { return GetResourceBmp(@"MultiSelect_64"); }
        }

        /// <summary>
        /// WatchNotReplied is a single camel-case base, so splitting at the underscore gives the
        /// full base name and a number.
        /// </summary>
        internal static System.Drawing.Bitmap WatchNotReplied_128
        {
            get { return GetResourceBmp(@"WatchNotReplied_128"); }
        }

        internal static System.Drawing.Bitmap WatchNotReplied_16
        {
            get { return GetResourceBmp(@"WatchNotReplied_16"); }
        }

        internal static System.Drawing.Bitmap WatchNotReplied_20
        {
            get { return GetResourceBmp(@"WatchNotReplied_20"); }
        }

        internal static System.Drawing.Bitmap WatchNotReplied_24
        {
            get { return GetResourceBmp(@"WatchNotReplied_24"); }
        }

        internal static System.Drawing.Bitmap WatchNotReplied_32
        {
            get { return GetResourceBmp(@"WatchNotReplied_32"); }
        }

        internal static System.Drawing.Bitmap WatchNotReplied_48
        {
            get { return GetResourceBmp(@"WatchNotReplied_48"); }
        }

        internal static System.Drawing.Bitmap WatchNotReplied_64
        {
            get { return GetResourceBmp(@"WatchNotReplied_64"); }
        }

        /// <summary>
        /// UpcomingEvent follows the same seven-entry pattern, with each getter asking only for its
        /// own key.
        /// </summary>
        internal static System.Drawing.Bitmap UpcomingEvent_128
        {
            get { return GetResourceBmp(@"UpcomingEvent_128"); }
        }

        internal static System.Drawing.Bitmap UpcomingEvent_16
        {
            get { return GetResourceBmp(@"UpcomingEvent_16"); }
        }

        internal static System.Drawing.Bitmap UpcomingEvent_20
        {
            get { return GetResourceBmp(@"UpcomingEvent_20"); }
        }

        internal static System.Drawing.Bitmap UpcomingEvent_24
        {
            get { return GetResourceBmp(@"UpcomingEvent_24"); }
        }

        internal static System.Drawing.Bitmap UpcomingEvent_32
        {
            get { return GetResourceBmp(@"UpcomingEvent_32"); }
        }

        internal static System.Drawing.Bitmap UpcomingEvent_48
        {
            get { return GetResourceBmp(@"UpcomingEvent_48"); }
        }

        internal static System.Drawing.Bitmap UpcomingEvent_64
        {
            get { return GetResourceBmp(@"UpcomingEvent_64"); }
        }

        /// <summary>
        /// AddTo is a prefix of no other key here, but AddReplyTo, the next group, also starts with
        /// "Add".
        /// </summary>
        internal static System.Drawing.Bitmap AddTo_128
        {
            get { return GetResourceBmp(@"AddTo_128"); }
        }

        internal static System.Drawing.Bitmap AddTo_16
        {
            get { return GetResourceBmp(@"AddTo_16"); }
        }

        internal static System.Drawing.Bitmap AddTo_20
        {
            get { return GetResourceBmp(@"AddTo_20"); }
        }

        internal static System.Drawing.Bitmap AddTo_24
        {
            get { return GetResourceBmp(@"AddTo_24"); }
        }

        internal static System.Drawing.Bitmap AddTo_32
        {
            get { return GetResourceBmp(@"AddTo_32"); }
        }

        internal static System.Drawing.Bitmap AddTo_48
        {
            get { return GetResourceBmp(@"AddTo_48"); }
        }

        internal static System.Drawing.Bitmap AddTo_64
        {
            get { return GetResourceBmp(@"AddTo_64"); }
        }

        /// <summary>
        /// AddReplyTo holds "To" at its end like AddTo. A check for names ending in "To_" before
        /// the number would match both groups.
        /// </summary>
        internal static System.Drawing.Bitmap AddReplyTo_128
        {
            get { return GetResourceBmp(@"AddReplyTo_128"); }
        }

        internal static System.Drawing.Bitmap AddReplyTo_16
        {
            get { return GetResourceBmp(@"AddReplyTo_16"); }
        }

        internal static System.Drawing.Bitmap AddReplyTo_20
        {
            get { return GetResourceBmp(@"AddReplyTo_20"); }
        }

        internal static System.Drawing.Bitmap AddReplyTo_24
        {
            get { return GetResourceBmp(@"AddReplyTo_24"); }
        }

        internal static System.Drawing.Bitmap AddReplyTo_32
        {
            get { return GetResourceBmp(@"AddReplyTo_32"); }
        }

        internal static System.Drawing.Bitmap AddReplyTo_48
        {
            get { return GetResourceBmp(@"AddReplyTo_48"); }
        }

        internal static System.Drawing.Bitmap AddReplyTo_64
        {
            get { return GetResourceBmp(@"AddReplyTo_64"); }
        }

        /// <summary>
        /// Encryption is listed only at 16, 20 and 24, with no 128 entry first. This is also the
        /// only group here whose first entry is not 128.
        /// </summary>
        internal static System.Drawing.Bitmap Encryption_16
        {
            get { return GetResourceBmp(@"Encryption_16"); }
        }

        internal static System.Drawing.Bitmap Encryption_20
        {
            get { return GetResourceBmp(@"Encryption_20"); }
        }

        internal static System.Drawing.Bitmap Encryption_24
        {
            get { return GetResourceBmp(@"Encryption_24"); }
        }

        /// <summary>
        /// From Swipe onward, the groups return to the full 128-first set of seven entries.
        /// </summary>
        internal static System.Drawing.Bitmap Swipe_128
        {
            get { return GetResourceBmp(@"Swipe_128"); }
        }

        internal static System.Drawing.Bitmap Swipe_16
        {
            get { return GetResourceBmp(@"Swipe_16"); }
        }

        internal static System.Drawing.Bitmap Swipe_20
        {
            get { return GetResourceBmp(@"Swipe_20"); }
        }

        internal static System.Drawing.Bitmap Swipe_24
        {
            get { return GetResourceBmp(@"Swipe_24"); }
        }

        internal static System.Drawing.Bitmap Swipe_32
        {
            get { return GetResourceBmp(@"Swipe_32"); }
        }

        internal static System.Drawing.Bitmap Swipe_48
        {
            get { return GetResourceBmp(@"Swipe_48"); }
        }

        internal static System.Drawing.Bitmap Swipe_64
        {
            get { return GetResourceBmp(@"Swipe_64"); }
        }

        /// <summary>
        /// FlagOutline keeps "Outline" inside a single base name, unlike the underscore-separated
        /// variant names such as Tick_green.
        /// </summary>
        internal static System.Drawing.Bitmap FlagOutline_128
        {
            get { return GetResourceBmp(@"FlagOutline_128"); }
        }

        internal static System.Drawing.Bitmap FlagOutline_16
        {
            get { return GetResourceBmp(@"FlagOutline_16"); }
        }

        internal static System.Drawing.Bitmap FlagOutline_20
        {
            get { return GetResourceBmp(@"FlagOutline_20"); }
        }

        internal static System.Drawing.Bitmap FlagOutline_24
        {
            get { return GetResourceBmp(@"FlagOutline_24"); }
        }

        internal static System.Drawing.Bitmap FlagOutline_32
        {
            get { return GetResourceBmp(@"FlagOutline_32"); }
        }

        internal static System.Drawing.Bitmap FlagOutline_48
        {
            get { return GetResourceBmp(@"FlagOutline_48"); }
        }

        internal static System.Drawing.Bitmap FlagOutline_64
        {
            get { return GetResourceBmp(@"FlagOutline_64"); }
        }

        /// <summary>
        /// Avatar follows the same pattern; reading Avatar_48 calls GetResourceBmp once with
        /// "Avatar_48".
        /// </summary>
        internal static System.Drawing.Bitmap Avatar_128
        {
            get { return GetResourceBmp(@"Avatar_128"); }
        }

        internal static System.Drawing.Bitmap Avatar_16
        {
            get { return GetResourceBmp(@"Avatar_16"); }
        }

        internal static System.Drawing.Bitmap Avatar_20
        {
            get { return GetResourceBmp(@"Avatar_20"); }
        }

        internal static System.Drawing.Bitmap Avatar_24
        {
            get { return GetResourceBmp(@"Avatar_24"); }
        }

        internal static System.Drawing.Bitmap Avatar_32
        {
            get { return GetResourceBmp(@"Avatar_32"); }
        }

        internal static System.Drawing.Bitmap Avatar_48
        {
            get { return GetResourceBmp(@"Avatar_48"); }
        }

        internal static System.Drawing.Bitmap Avatar_64
        {
            get { return GetResourceBmp(@"Avatar_64"); }
        }

        /// <summary>
        /// Tick_green and Tick_gray below are separate sets of keys that differ only in the colour
        /// infix. Choosing between them means choosing the property, since no parameter here
        /// selects a colour.
        /// </summary>
        internal static System.Drawing.Bitmap Tick_green_128
        {
            get { return GetResourceBmp(@"Tick_green_128"); }
        }

        internal static System.Drawing.Bitmap Tick_green_16
        {
            get { return GetResourceBmp(@"Tick_green_16"); }
        }

        internal static System.Drawing.Bitmap Tick_green_20
        {
            get { return GetResourceBmp(@"Tick_green_20"); }
        }

        internal static System.Drawing.Bitmap Tick_green_24
        {
            get { return GetResourceBmp(@"Tick_green_24"); }
        }

        internal static System.Drawing.Bitmap Tick_green_32
        {
            get { return GetResourceBmp(@"Tick_green_32"); }
        }

        internal static System.Drawing.Bitmap Tick_green_48
        {
            get { return GetResourceBmp(@"Tick_green_48"); }
        }

        internal static System.Drawing.Bitmap Tick_green_64
        {
            get { return GetResourceBmp(@"Tick_green_64"); }
        }

        /// <summary>
        /// Tick_gray mirrors Tick_green suffix for suffix, so both have the same seven entries and
        /// the same order.
        /// </summary>
        internal static System.Drawing.Bitmap Tick_gray_128
        {
            get { return GetResourceBmp(@"Tick_gray_128"); }
        }

        internal static System.Drawing.Bitmap Tick_gray_16
        {
            get { return GetResourceBmp(@"Tick_gray_16"); }
        }

        internal static System.Drawing.Bitmap Tick_gray_20
        {
            get { return GetResourceBmp(@"Tick_gray_20"); }
        }

        internal static System.Drawing.Bitmap Tick_gray_24
        {
            get { return GetResourceBmp(@"Tick_gray_24"); }
        }

        internal static System.Drawing.Bitmap Tick_gray_32
        {
            get { return GetResourceBmp(@"Tick_gray_32"); }
        }

        internal static System.Drawing.Bitmap Tick_gray_48
        {
            get { return GetResourceBmp(@"Tick_gray_48"); }
        }

        internal static System.Drawing.Bitmap Tick_gray_64
        {
            get { return GetResourceBmp(@"Tick_gray_64"); }
        }

        /// <summary>
        /// Uploading is a single-word base with the usual seven suffixes.
        /// </summary>
        internal static System.Drawing.Bitmap Uploading_128
        {
            get { return GetResourceBmp(@"Uploading_128"); }
        }

        internal static System.Drawing.Bitmap Uploading_16
        {
            get { return GetResourceBmp(@"Uploading_16"); }
        }

        internal static System.Drawing.Bitmap Uploading_20
        {
            get { return GetResourceBmp(@"Uploading_20"); }
        }

        internal static System.Drawing.Bitmap Uploading_24
        {
            get { return GetResourceBmp(@"Uploading_24"); }
        }

        internal static System.Drawing.Bitmap Uploading_32
        {
            get { return GetResourceBmp(@"Uploading_32"); }
        }

        internal static System.Drawing.Bitmap Uploading_48
        {
            get { return GetResourceBmp(@"Uploading_48"); }
        }

        internal static System.Drawing.Bitmap Uploading_64
        {
            get { return GetResourceBmp(@"Uploading_64"); }
        }

        /// <summary>
        /// MoveMail keys keep both capitals. Any code that builds these names by hand has to
        /// preserve that casing to produce "MoveMail_32".
        /// </summary>
        internal static System.Drawing.Bitmap MoveMail_128
        {
            get { return GetResourceBmp(@"MoveMail_128"); }
        }

        internal static System.Drawing.Bitmap MoveMail_16
        {
            get { return GetResourceBmp(@"MoveMail_16"); }
        }

        internal static System.Drawing.Bitmap MoveMail_20
        {
            get { return GetResourceBmp(@"MoveMail_20"); }
        }

        internal static System.Drawing.Bitmap MoveMail_24
        {
            get { return GetResourceBmp(@"MoveMail_24"); }
        }

        internal static System.Drawing.Bitmap MoveMail_32
        {
            get { return GetResourceBmp(@"MoveMail_32"); }
        }

        internal static System.Drawing.Bitmap MoveMail_48
        {
            get { return GetResourceBmp(@"MoveMail_48"); }
        }

        internal static System.Drawing.Bitmap MoveMail_64
        {
            get { return GetResourceBmp(@"MoveMail_64"); }
        }

        /// <summary>
        /// Shortcut and Shorten share the prefix "Short". A prefix search on "Short" returns
        /// fourteen keys from these two groups, and "Shortcut" picks out only this one.
        /// </summary>
        internal static System.Drawing.Bitmap Shortcut_128
        {
            get { return GetResourceBmp(@"Shortcut_128"); }
        }

        internal static System.Drawing.Bitmap Shortcut_16
        {
            get { return GetResourceBmp(@"Shortcut_16"); }
        }

        internal static System.Drawing.Bitmap Shortcut_20
        {
            get { return GetResourceBmp(@"Shortcut_20"); }
        }

        internal static System.Drawing.Bitmap Shortcut_24
        {
            get { return GetResourceBmp(@"Shortcut_24"); }
        }

        internal static System.Drawing.Bitmap Shortcut_32
        {
            get { return GetResourceBmp(@"Shortcut_32"); }
        }

        internal static System.Drawing.Bitmap Shortcut_48
        {
            get { return GetResourceBmp(@"Shortcut_48"); }
        }

        internal static System.Drawing.Bitmap Shortcut_64
        {
            get { return GetResourceBmp(@"Shortcut_64"); }
        }

        /// <summary>
        /// AddSubject appears here at 128 and 16 only, still in the 128-before-16 order used by the
        /// other groups.
        /// </summary>
        internal static System.Drawing.Bitmap AddSubject_128
        {
            get { return GetResourceBmp(@"AddSubject_128"); }
        }

        internal static System.Drawing.Bitmap AddSubject_16
        {
            get { return GetResourceBmp(@"AddSubject_16"); }
        }
    }
}
