/*
 * Lazily builds and caches one ImageList per icon, each filled with seven resolutions of the same
 * artwork taken from MultiResImages. Every static property follows the same path: on its first
 * read it finds its backing field null, creates an empty ImageList, stores it in that field, then
 * registers one delegate per size from 16x16 up to 128x128, each paired with the matching
 * ImageListSize value. Later reads skip that block and return the stored instance, so all callers
 * share one list per icon. The getters only pass lambdas along and never run them; when a resource
 * is actually read is up to ImageList.
 */
namespace RenriVel.UI
{
    using RenriVel.Common.UI.ImageList;
    using RenriVel.Resources;

    /// <summary>
    /// Multiresolution images.
    /// </summary>
    public static partial class MultiResImageResources
    {
        /// <summary>
        /// Backing cache for MailOutgoing. It is null until that getter first runs and then keeps
        /// the same list, because nothing in these members resets it.
        /// </summary>
        private static ImageList mailOutgoing;

        /// <summary>
        /// Each of the seventeen fields pairs with exactly one property below and is written only
        /// by that property's getter.
        /// </summary>
        private static ImageList agendaForward;

        private static ImageList agendaReply;

        /// <summary>
        /// Backs AgendaReplyForward, which is filled from the AgendaBoth_ resources rather than
        /// resources named after the property.
        /// </summary>
        private static ImageList agendaReplyForward;

        private static ImageList agendaUnread;

        private static ImageList task;

        private static ImageList taskGray;

        private static ImageList taskWhite;

        /// <summary>
        /// Backs EmptyDayGray, which is filled from the AgendaNoDay_ resources.
        /// </summary>
        private static ImageList emptyDayGray;

        private static ImageList agendaMail;

        private static ImageList repeat;

        private static ImageList repeatGray;

        private static ImageList repeatSmall;

        /// <summary>
        /// Backs RepeatOverriddenSmall, filled from the RepeatOverridden_small_ resources.
        /// </summary>
        private static ImageList repeatOverriddenSmall;

        private static ImageList next;

        private static ImageList previous;

        /// <summary>
        /// Last cache field; like the others it starts null, which the matching getter reads as
        /// "not built yet".
        /// </summary>
        private static ImageList down;

        /// <summary>
        /// Gets a multiresolution mail_outgoing image.
        /// </summary>
        public static ImageList MailOutgoing
        {
            // Returns the cached list, building and filling it on the first call only.
            get
            {
                // A null field is the only sign that the list has not been built. A non-null field
                // is returned as it is, even if it was never filled with all seven sizes.
                if (mailOutgoing == null)
                {
                    // The new list goes into the field before any image is added. If an AddImage
                    // call throws, the field already holds the partly filled list, and the next
                    // read returns it without retrying the missing sizes.
                    mailOutgoing = new ImageList();
                    // A lambda is passed instead of the image itself, so this getter never reads
                    // MultiResImages.MailOutgoing_16. The size argument tells ImageList which slot
                    // the delegate serves.
                    mailOutgoing.AddImage(() => MultiResImages.MailOutgoing_16, ImageListSize.Size16x16);
                    mailOutgoing.AddImage(() => MultiResImages.MailOutgoing_20, ImageListSize.Size20x20);
                    mailOutgoing.AddImage(() => MultiResImages.MailOutgoing_24, ImageListSize.Size24x24);
                    mailOutgoing.AddImage(() => MultiResImages.MailOutgoing_32, ImageListSize.Size32x32);
                    mailOutgoing.AddImage(() => MultiResImages.MailOutgoing_48, ImageListSize.Size48x48);
                    mailOutgoing.AddImage(() => MultiResImages.MailOutgoing_64, ImageListSize.Size64x64);
                    // 128x128 is the largest size. In every property here the order runs upward
                    // through 16, 20, 24, 32, 48, 64 and 128.
                    mailOutgoing.AddImage(() => MultiResImages.MailOutgoing_128, ImageListSize.Size128x128);
                }

                // Every read after the first returns this same instance. A caller that adds to or
                // changes the list therefore changes it for every other user of MailOutgoing.
                return mailOutgoing;
            }
        }

        /// <summary>
        /// Gets a multiresolution AgendaForward image.
        /// </summary>
        public static ImageList AgendaForward
        {
            get
            {
                // Same lazy pattern as MailOutgoing: only the first read of AgendaForward creates
                // the list and makes its seven registrations.
                if (agendaForward == null)
                {
                    agendaForward = new ImageList();
                    // The resource suffix is the pixel edge length, so AgendaForward_16 pairs with
                    // Size16x16. A mismatched pair would hand ImageList a delegate for the wrong
                    // size.
                    agendaForward.AddImage(() => MultiResImages.AgendaForward_16, ImageListSize.Size16x16);
                    agendaForward.AddImage(() => MultiResImages.AgendaForward_20, ImageListSize.Size20x20);
                    agendaForward.AddImage(() => MultiResImages.AgendaForward_24, ImageListSize.Size24x24);
                    agendaForward.AddImage(() => MultiResImages.AgendaForward_32, ImageListSize.Size32x32);
                    agendaForward.AddImage(() => MultiResImages.AgendaForward_48, ImageListSize.Size48x48);
                    agendaForward.AddImage(() => MultiResImages.AgendaForward_64, ImageListSize.Size64x64);
                    agendaForward.AddImage(() => MultiResImages.AgendaForward_128, ImageListSize.Size128x128);
                }

                // Returns the shared AgendaForward list, whether it was built on this call or an
                // earlier one.
                return agendaForward;
            }
        }

        /// <summary>
        /// Gets a multiresolution AgendaReply image.
        /// </summary>
        public static ImageList AgendaReply
        {
            get
            {
                // The first read of AgendaReply takes this branch; later reads go straight to the
                // return.
                if (agendaReply == null)
                {
                    agendaReply = new ImageList();
                    // Registers the delegates for the AgendaReply_ resources, from 16 up to 128
                    // pixels.
                    agendaReply.AddImage(() => MultiResImages.AgendaReply_16, ImageListSize.Size16x16);
                    agendaReply.AddImage(() => MultiResImages.AgendaReply_20, ImageListSize.Size20x20);
                    agendaReply.AddImage(() => MultiResImages.AgendaReply_24, ImageListSize.Size24x24);
                    agendaReply.AddImage(() => MultiResImages.AgendaReply_32, ImageListSize.Size32x32);
                    agendaReply.AddImage(() => MultiResImages.AgendaReply_48, ImageListSize.Size48x48);
                    agendaReply.AddImage(() => MultiResImages.AgendaReply_64, ImageListSize.Size64x64);
                    agendaReply.AddImage(() => MultiResImages.AgendaReply_128, ImageListSize.Size128x128);
                }

                // Returns the cached AgendaReply list.
                return agendaReply;
            }
        }

        /// <summary>
        /// Gets a multiresolution AgendaReplyForward image.
        /// </summary>
        public static ImageList AgendaReplyForward
        {
            get
            {
                // Built on the first read only, like the other properties.
                if (agendaReplyForward == null)
                {
                    agendaReplyForward = new ImageList();
                    // Draws on the AgendaBoth_ resources. To find the artwork behind this
                    // property, search for that prefix rather than the property name.
                    agendaReplyForward.AddImage(() => MultiResImages.AgendaBoth_16, ImageListSize.Size16x16);
                    agendaReplyForward.AddImage(() => MultiResImages.AgendaBoth_20, ImageListSize.Size20x20);
                    agendaReplyForward.AddImage(() => MultiResImages.AgendaBoth_24, ImageListSize.Size24x24);
                    agendaReplyForward.AddImage(() => MultiResImages.AgendaBoth_32, ImageListSize.Size32x32);
                    agendaReplyForward.AddImage(() => MultiResImages.AgendaBoth_48, ImageListSize.Size48x48);
                    agendaReplyForward.AddImage(() => MultiResImages.AgendaBoth_64, ImageListSize.Size64x64);
                    agendaReplyForward.AddImage(() => MultiResImages.AgendaBoth_128, ImageListSize.Size128x128);
                }

                // Returns the one shared AgendaReplyForward list.
                return agendaReplyForward;
            }
        }

        /// <summary>
        /// Gets a multiresolution AgendaUnread image.
        /// </summary>
        public static ImageList AgendaUnread
        {
            get
            {
                // The AgendaUnread list is built once, on the first read.
                if (agendaUnread == null)
                {
                    agendaUnread = new ImageList();
                    // Each size maps to the AgendaUnread_ resource with the same number, from 16
                    // up to 128.
                    agendaUnread.AddImage(() => MultiResImages.AgendaUnread_16, ImageListSize.Size16x16);
                    agendaUnread.AddImage(() => MultiResImages.AgendaUnread_20, ImageListSize.Size20x20);
                    agendaUnread.AddImage(() => MultiResImages.AgendaUnread_24, ImageListSize.Size24x24);
                    agendaUnread.AddImage(() => MultiResImages.AgendaUnread_32, ImageListSize.Size32x32);
                    agendaUnread.AddImage(() => MultiResImages.AgendaUnread_48, ImageListSize.Size48x48);
                    agendaUnread.AddImage(() => MultiResImages.AgendaUnread_64, ImageListSize.Size64x64);
                    agendaUnread.AddImage(() => MultiResImages.AgendaUnread_128, ImageListSize.Size128x128);
                }

                // Returns the cached AgendaUnread list.
                return agendaUnread;
            }
        }

        /// <summary>
        /// Gets a multiresolution Task image.
        /// </summary>
        public static ImageList Task
        {
            get
            {
                // The field task and the property Task differ only in case. Inside this getter the
                // lowercase name always refers to the field.
                if (task == null)
                {
                    task = new ImageList();
                    // Registers the Task_ resources for the seven sizes, each delegate paired with
                    // its matching size value.
                    task.AddImage(() => MultiResImages.Task_16, ImageListSize.Size16x16);
                    task.AddImage(() => MultiResImages.Task_20, ImageListSize.Size20x20);
                    task.AddImage(() => MultiResImages.Task_24, ImageListSize.Size24x24);
                    task.AddImage(() => MultiResImages.Task_32, ImageListSize.Size32x32);
                    task.AddImage(() => MultiResImages.Task_48, ImageListSize.Size48x48);
                    task.AddImage(() => MultiResImages.Task_64, ImageListSize.Size64x64);
                    task.AddImage(() => MultiResImages.Task_128, ImageListSize.Size128x128);
                }

                // Returns the shared Task list.
                return task;
            }
        }

        /// <summary>
        /// Gets a multiresolution TaskGray image.
        /// </summary>
        public static ImageList TaskGray
        {
            get
            {
                // The gray Task list has its own cache and is built on its own, separate from
                // Task.
                if (taskGray == null)
                {
                    taskGray = new ImageList();
                    // Uses the Task_gray_ resources with the same seven sizes as Task, so swapping
                    // one list for the other leaves the available sizes unchanged.
                    taskGray.AddImage(() => MultiResImages.Task_gray_16, ImageListSize.Size16x16);
                    taskGray.AddImage(() => MultiResImages.Task_gray_20, ImageListSize.Size20x20);
                    taskGray.AddImage(() => MultiResImages.Task_gray_24, ImageListSize.Size24x24);
                    taskGray.AddImage(() => MultiResImages.Task_gray_32, ImageListSize.Size32x32);
                    taskGray.AddImage(() => MultiResImages.Task_gray_48, ImageListSize.Size48x48);
                    taskGray.AddImage(() => MultiResImages.Task_gray_64, ImageListSize.Size64x64);
                    taskGray.AddImage(() => MultiResImages.Task_gray_128, ImageListSize.Size128x128);
                }

                // Returns the cached TaskGray list.
                return taskGray;
            }
        }

        /// <summary>
        /// Gets a multiresolution TaskWhite image.
        /// </summary>
        public static ImageList TaskWhite
        {
            get
            {
                // TaskWhite has its own cache; building it does not touch Task or TaskGray.
                if (taskWhite == null)
                {
                    taskWhite = new ImageList();
                    // Uses the Task_white_ resources for the seven sizes, 16 to 128.
                    taskWhite.AddImage(() => MultiResImages.Task_white_16, ImageListSize.Size16x16);
                    taskWhite.AddImage(() => MultiResImages.Task_white_20, ImageListSize.Size20x20);
                    taskWhite.AddImage(() => MultiResImages.Task_white_24, ImageListSize.Size24x24);
                    taskWhite.AddImage(() => MultiResImages.Task_white_32, ImageListSize.Size32x32);
                    taskWhite.AddImage(() => MultiResImages.Task_white_48, ImageListSize.Size48x48);
                    taskWhite.AddImage(() => MultiResImages.Task_white_64, ImageListSize.Size64x64);
                    taskWhite.AddImage(() => MultiResImages.Task_white_128, ImageListSize.Size128x128);
                }

                // Returns the shared TaskWhite list.
                return taskWhite;
            }
        }

        /// <summary>
        /// Gets a multiresolution EmptyDayGray image.
        /// </summary>
        public static ImageList EmptyDayGray
        {
            get
            {
                // The first read of EmptyDayGray builds the list; later reads return it at once.
                if (emptyDayGray == null)
                {
                    emptyDayGray = new ImageList();
                    // The images come from the AgendaNoDay_ resources; the property name does not
                    // match this resource prefix.
                    emptyDayGray.AddImage(() => MultiResImages.AgendaNoDay_16, ImageListSize.Size16x16);
                    emptyDayGray.AddImage(() => MultiResImages.AgendaNoDay_20, ImageListSize.Size20x20);
                    emptyDayGray.AddImage(() => MultiResImages.AgendaNoDay_24, ImageListSize.Size24x24);
                    emptyDayGray.AddImage(() => MultiResImages.AgendaNoDay_32, ImageListSize.Size32x32);
                    emptyDayGray.AddImage(() => MultiResImages.AgendaNoDay_48, ImageListSize.Size48x48);
                    emptyDayGray.AddImage(() => MultiResImages.AgendaNoDay_64, ImageListSize.Size64x64);
                    emptyDayGray.AddImage(() => MultiResImages.AgendaNoDay_128, ImageListSize.Size128x128);
                }

                // Returns the cached EmptyDayGray list.
                return emptyDayGray;
            }
        }

        /// <summary>
        /// Gets a multiresolution AgendaMail image.
        /// </summary>
        public static ImageList AgendaMail
        {
            get
            {
                // The AgendaMail list is built once, on the first read.
                if (agendaMail == null)
                {
                    agendaMail = new ImageList();
                    // Registers the AgendaMail_ resources for the seven sizes.
                    agendaMail.AddImage(() => MultiResImages.AgendaMail_16, ImageListSize.Size16x16);
                    agendaMail.AddImage(() => MultiResImages.AgendaMail_20, ImageListSize.Size20x20);
                    agendaMail.AddImage(() => MultiResImages.AgendaMail_24, ImageListSize.Size24x24);
                    agendaMail.AddImage(() => MultiResImages.AgendaMail_32, ImageListSize.Size32x32);
                    agendaMail.AddImage(() => MultiResImages.AgendaMail_48, ImageListSize.Size48x48);
                    agendaMail.AddImage(() => MultiResImages.AgendaMail_64, ImageListSize.Size64x64);
                    agendaMail.AddImage(() => MultiResImages.AgendaMail_128, ImageListSize.Size128x128);
                }

                // Returns the shared AgendaMail list.
                return agendaMail;
            }
        }

        /// <summary>
        /// Gets a multiresolution Repeat image.
        /// </summary>
        public static ImageList Repeat
        {
            get
            {
                // Repeat, RepeatGray, RepeatSmall and RepeatOverriddenSmall each keep their own
                // list. Building one of them builds none of the others.
                if (repeat == null)
                {
                    repeat = new ImageList();
                    // Uses the Repeat_ resources, 16 to 128 pixels.
                    repeat.AddImage(() => MultiResImages.Repeat_16, ImageListSize.Size16x16);
                    repeat.AddImage(() => MultiResImages.Repeat_20, ImageListSize.Size20x20);
                    repeat.AddImage(() => MultiResImages.Repeat_24, ImageListSize.Size24x24);
                    repeat.AddImage(() => MultiResImages.Repeat_32, ImageListSize.Size32x32);
                    repeat.AddImage(() => MultiResImages.Repeat_48, ImageListSize.Size48x48);
                    repeat.AddImage(() => MultiResImages.Repeat_64, ImageListSize.Size64x64);
                    repeat.AddImage(() => MultiResImages.Repeat_128, ImageListSize.Size128x128);
                }

                // Returns the cached Repeat list.
                return repeat;
            }
        }

        /// <summary>
        /// Gets a multiresolution RepeatGray image.
        /// </summary>
        public static ImageList RepeatGray
        {
            get
            {
                // The gray Repeat list is built on its first read only.
                if (repeatGray == null)
                {
                    repeatGray = new ImageList();
                    // Uses the Repeat_gray_ resources, with the same size set as Repeat.
                    repeatGray.AddImage(() => MultiResImages.Repeat_gray_16, ImageListSize.Size16x16);
                    repeatGray.AddImage(() => MultiResImages.Repeat_gray_20, ImageListSize.Size20x20);
                    repeatGray.AddImage(() => MultiResImages.Repeat_gray_24, ImageListSize.Size24x24);
                    repeatGray.AddImage(() => MultiResImages.Repeat_gray_32, ImageListSize.Size32x32);
                    repeatGray.AddImage(() => MultiResImages.Repeat_gray_48, ImageListSize.Size48x48);
                    repeatGray.AddImage(() => MultiResImages.Repeat_gray_64, ImageListSize.Size64x64);
                    repeatGray.AddImage(() => MultiResImages.Repeat_gray_128, ImageListSize.Size128x128);
                }

                // Returns the shared RepeatGray list.
                return repeatGray;
            }
        }

        /// <summary>
        /// Gets a multiresolution RepeatSmall image.
        /// </summary>
        public static ImageList RepeatSmall
        {
            get
            {
                // The RepeatSmall list is built on its first read only.
                if (repeatSmall == null)
                {
                    repeatSmall = new ImageList();
                    // The small variant still registers all seven sizes up to 128x128. "small" is
                    // part of the resource name, not a limit on which sizes exist.
                    repeatSmall.AddImage(() => MultiResImages.Repeat_small_16, ImageListSize.Size16x16);
                    repeatSmall.AddImage(() => MultiResImages.Repeat_small_20, ImageListSize.Size20x20);
                    repeatSmall.AddImage(() => MultiResImages.Repeat_small_24, ImageListSize.Size24x24);
                    repeatSmall.AddImage(() => MultiResImages.Repeat_small_32, ImageListSize.Size32x32);
                    repeatSmall.AddImage(() => MultiResImages.Repeat_small_48, ImageListSize.Size48x48);
                    repeatSmall.AddImage(() => MultiResImages.Repeat_small_64, ImageListSize.Size64x64);
                    repeatSmall.AddImage(() => MultiResImages.Repeat_small_128, ImageListSize.Size128x128);
                }

                // Returns the cached RepeatSmall list.
                return repeatSmall;
            }
        }

        /// <summary>
        /// Gets a multiresolution RepeatOverriddenSmall image.
        /// </summary>
        public static ImageList RepeatOverriddenSmall
        {
            get
            {
                // RepeatOverriddenSmall is built on its first read, like the other Repeat
                // variants.
                if (repeatOverriddenSmall == null)
                {
                    repeatOverriddenSmall = new ImageList();
                    // Uses the RepeatOverridden_small_ resources, again in all seven sizes.
                    repeatOverriddenSmall.AddImage(() => MultiResImages.RepeatOverridden_small_16, ImageListSize.Size16x16);
                    repeatOverriddenSmall.AddImage(() => MultiResImages.RepeatOverridden_small_20, ImageListSize.Size20x20);
                    repeatOverriddenSmall.AddImage(() => MultiResImages.RepeatOverridden_small_24, ImageListSize.Size24x24);
                    repeatOverriddenSmall.AddImage(() => MultiResImages.RepeatOverridden_small_32, ImageListSize.Size32x32);
                    repeatOverriddenSmall.AddImage(() => MultiResImages.RepeatOverridden_small_48, ImageListSize.Size48x48);
                    repeatOverriddenSmall.AddImage(() => MultiResImages.RepeatOverridden_small_64, ImageListSize.Size64x64);
                    repeatOverriddenSmall.AddImage(() => MultiResImages.RepeatOverridden_small_128, ImageListSize.Size128x128);
                }

                // Returns the shared RepeatOverriddenSmall list.
                return repeatOverriddenSmall;
            }
        }

        /// <summary>
        /// Gets a multiresolution Next image.
        /// </summary>
        public static ImageList Next
        {
            get
            {
                // The Next list is built once, on the first read.
                if (next == null)
                {
                    next = new ImageList();
                    // Registers the Next_ resources for the seven sizes, 16 to 128.
                    next.AddImage(() => MultiResImages.Next_16, ImageListSize.Size16x16);
                    next.AddImage(() => MultiResImages.Next_20, ImageListSize.Size20x20);
                    next.AddImage(() => MultiResImages.Next_24, ImageListSize.Size24x24);
                    next.AddImage(() => MultiResImages.Next_32, ImageListSize.Size32x32);
                    next.AddImage(() => MultiResImages.Next_48, ImageListSize.Size48x48);
                    next.AddImage(() => MultiResImages.Next_64, ImageListSize.Size64x64);
                    next.AddImage(() => MultiResImages.Next_128, ImageListSize.Size128x128);
                }

                // Returns the cached Next list.
                return next;
            }
        }

        /// <summary>
        /// Gets a multiresolution Previous image.
        /// </summary>
        public static ImageList Previous
        {
            get
            {
                // Previous follows the same lazy pattern with its own field.
                if (previous == null)
                {
                    previous = new ImageList();
                    // Uses the Previous_ resources, 16 to 128 pixels.
                    previous.AddImage(() => MultiResImages.Previous_16, ImageListSize.Size16x16);
                    previous.AddImage(() => MultiResImages.Previous_20, ImageListSize.Size20x20);
                    previous.AddImage(() => MultiResImages.Previous_24, ImageListSize.Size24x24);
                    previous.AddImage(() => MultiResImages.Previous_32, ImageListSize.Size32x32);
                    previous.AddImage(() => MultiResImages.Previous_48, ImageListSize.Size48x48);
                    previous.AddImage(() => MultiResImages.Previous_64, ImageListSize.Size64x64);
                    previous.AddImage(() => MultiResImages.Previous_128, ImageListSize.Size128x128);
                }

                // Returns the shared Previous list.
                return previous;
            }
        }

        /// <summary>
        /// Gets a multiresolution Down image.
        /// </summary>
        public static ImageList Down
        {
            get
            {
                // The Down list is built once, on the first read.
                if (down == null)
                {
                    down = new ImageList();
                    // Registers the Down_ resources in the same ascending order as every other
                    // property here.
                    down.AddImage(() => MultiResImages.Down_16, ImageListSize.Size16x16);
                    down.AddImage(() => MultiResImages.Down_20, ImageListSize.Size20x20);
                    down.AddImage(() => MultiResImages.Down_24, ImageListSize.Size24x24);
                    down.AddImage(() => MultiResImages.Down_32, ImageListSize.Size32x32);
                    down.AddImage(() => MultiResImages.Down_48, ImageListSize.Size48x48);
                    down.AddImage(() => MultiResImages.Down_64, ImageListSize.Size64x64);
                    down.AddImage(() => MultiResImages.Down_128, ImageListSize.Size128x128);
                }

                // Returns the cached Down list; every later read gets this same instance.
                return down;
            }
        }
    }
}
