/*
 * Builds and caches one multi-resolution ImageList per icon, each exposed as a static property of
 * the partial class MultiResImageResources. Every getter follows the same steps. On first access
 * it finds its backing field null, creates an ImageList, and registers seven delegates, each
 * reading one Resources_MultiResImages property paired with an ImageListSize from 16x16 to
 * 128x128. It then returns the list from the field. Later accesses skip construction and return
 * the stored list, so all callers share one instance per icon. Because images are passed as
 * lambdas, no resource property is read while a getter runs.
 */
namespace RenriVel
{
    using RenriVel.Common.UI.ImageList;

    public static partial class MultiResImageResources
    {
        /// <summary>
        /// Callers share the single Smile list, so anything added to it through AddImage by one
        /// caller is seen by every later caller of this property.
        /// </summary>
        public static ImageList Smile
        {
            get
            {
                // The null test is the only guard, and this getter never sets the field back to
                // null, so on a second call the whole block is skipped and no AddImage call
                // repeats.
                if (_smile == null)
                {
                    // The field is assigned before it is filled. If an AddImage call throws, the
                    // field keeps a partly filled list, and later calls return that list without
                    // retrying the remaining sizes.
                    _smile = new ImageList();
                    // A lambda is passed, not an image, so Smile_128 is read only when the
                    // ImageList invokes the delegate. Each resource suffix matches its size
                    // argument: Smile_16 goes with Size16x16, and so on up to 128.
                    _smile.AddImage(() => Resources_MultiResImages.Smile_128, ImageListSize.Size128x128);
                    _smile.AddImage(() => Resources_MultiResImages.Smile_16, ImageListSize.Size16x16);
                    _smile.AddImage(() => Resources_MultiResImages.Smile_20, ImageListSize.Size20x20);
                    _smile.AddImage(() => Resources_MultiResImages.Smile_24, ImageListSize.Size24x24);
                    _smile.AddImage(() => Resources_MultiResImages.Smile_32, ImageListSize.Size32x32);
                    _smile.AddImage(() => Resources_MultiResImages.Smile_48, ImageListSize.Size48x48);
                    _smile.AddImage(() => Resources_MultiResImages.Smile_64, ImageListSize.Size64x64);
                }
                // Trace: the first call finds _smile null, builds a list holding seven entries and
                // returns it. A second call finds it non-null and returns the same reference
                // without touching any resource.
                return _smile;
            }
        }

        /// <summary>
        /// Symbol has its own field, so building this list builds no other icon's list, and
        /// building another icon's list leaves _symbol null.
        /// </summary>
        public static ImageList Symbol
        {
            get
            {
                // Only _symbol is tested here. Each property checks and fills exactly one field,
                // so the property and its field must change together when an icon is renamed.
                if (_symbol == null)
                {
                    _symbol = new ImageList();
                    // As in most getters, 128x128 is registered first, followed by the sizes from
                    // 16 upward to 64.
                    _symbol.AddImage(() => Resources_MultiResImages.Symbol_128, ImageListSize.Size128x128);
                    _symbol.AddImage(() => Resources_MultiResImages.Symbol_16, ImageListSize.Size16x16);
                    _symbol.AddImage(() => Resources_MultiResImages.Symbol_20, ImageListSize.Size20x20);
                    _symbol.AddImage(() => Resources_MultiResImages.Symbol_24, ImageListSize.Size24x24);
                    _symbol.AddImage(() => Resources_MultiResImages.Symbol_32, ImageListSize.Size32x32);
                    _symbol.AddImage(() => Resources_MultiResImages.Symbol_48, ImageListSize.Size48x48);
                    _symbol.AddImage(() => Resources_MultiResImages.Symbol_64, ImageListSize.Size64x64);
                }
                return _symbol;
            }
        }

        /// <summary>
        /// Returns the shared Table list, creating it on the first read.
        /// </summary>
        public static ImageList Table
        {
            get
            {
                // Example: reading Table three times runs the seven AddImage calls once and
                // returns one list three times.
                if (_table == null)
                {
                    _table = new ImageList();
                    // The 128 variant is paired with Size128x128; a wrong pairing here would hand
                    // out an image at the wrong size label without any error from this code.
                    _table.AddImage(() => Resources_MultiResImages.Table_128, ImageListSize.Size128x128);
                    _table.AddImage(() => Resources_MultiResImages.Table_16, ImageListSize.Size16x16);
                    _table.AddImage(() => Resources_MultiResImages.Table_20, ImageListSize.Size20x20);
                    _table.AddImage(() => Resources_MultiResImages.Table_24, ImageListSize.Size24x24);
                    _table.AddImage(() => Resources_MultiResImages.Table_32, ImageListSize.Size32x32);
                    _table.AddImage(() => Resources_MultiResImages.Table_48, ImageListSize.Size48x48);
                    _table.AddImage(() => Resources_MultiResImages.Table_64, ImageListSize.Size64x64);
                }
                return _table;
            }
        }

        /// <summary>
        /// Inside MultiResImageResources, the simple name Task binds to this property before any
        /// imported type. Code added to this class must qualify System.Threading.Tasks.Task to use
        /// that type.
        /// </summary>
        public static ImageList Task
        {
            get
            {
                // As with the other icons, construction happens only while _task is null.
                if (_task == null)
                {
                    _task = new ImageList();
                    // Seven sizes are registered here, matching every other getter: 16, 20, 24,
                    // 32, 48, 64 and 128.
                    _task.AddImage(() => Resources_MultiResImages.Task_128, ImageListSize.Size128x128);
                    _task.AddImage(() => Resources_MultiResImages.Task_16, ImageListSize.Size16x16);
                    _task.AddImage(() => Resources_MultiResImages.Task_20, ImageListSize.Size20x20);
                    _task.AddImage(() => Resources_MultiResImages.Task_24, ImageListSize.Size24x24);
                    _task.AddImage(() => Resources_MultiResImages.Task_32, ImageListSize.Size32x32);
                    _task.AddImage(() => Resources_MultiResImages.Task_48, ImageListSize.Size48x48);
                    _task.AddImage(() => Resources_MultiResImages.Task_64, ImageListSize.Size64x64);
                }
                return _task;
            }
        }

        /// <summary>
        /// Inside this class, the simple name TimeZone resolves to this property, so the System
        /// type of the same name needs a full qualifier here.
        /// </summary>
        public static ImageList TimeZone
        {
            get
            {
                // The list is built on first access and reused afterwards.
                if (_timeZone == null)
                {
                    _timeZone = new ImageList();
                    // The resource property is read lazily through the delegate, not at
                    // registration time.
                    _timeZone.AddImage(() => Resources_MultiResImages.TimeZone_128, ImageListSize.Size128x128);
                    _timeZone.AddImage(() => Resources_MultiResImages.TimeZone_16, ImageListSize.Size16x16);
                    _timeZone.AddImage(() => Resources_MultiResImages.TimeZone_20, ImageListSize.Size20x20);
                    _timeZone.AddImage(() => Resources_MultiResImages.TimeZone_24, ImageListSize.Size24x24);
                    _timeZone.AddImage(() => Resources_MultiResImages.TimeZone_32, ImageListSize.Size32x32);
                    _timeZone.AddImage(() => Resources_MultiResImages.TimeZone_48, ImageListSize.Size48x48);
                    _timeZone.AddImage(() => Resources_MultiResImages.TimeZone_64, ImageListSize.Size64x64);
                }
                return _timeZone;
            }
        }

        /// <summary>
        /// Returns the Trash list, filled with seven sizes on first access.
        /// </summary>
        public static ImageList Trash
        {
            get
            {
                // A non-null _trash means construction has already started; the list is not
                // rebuilt.
                if (_trash == null)
                {
                    _trash = new ImageList();
                    _trash.AddImage(() => Resources_MultiResImages.Trash_128, ImageListSize.Size128x128);
                    _trash.AddImage(() => Resources_MultiResImages.Trash_16, ImageListSize.Size16x16);
                    _trash.AddImage(() => Resources_MultiResImages.Trash_20, ImageListSize.Size20x20);
                    _trash.AddImage(() => Resources_MultiResImages.Trash_24, ImageListSize.Size24x24);
                    _trash.AddImage(() => Resources_MultiResImages.Trash_32, ImageListSize.Size32x32);
                    _trash.AddImage(() => Resources_MultiResImages.Trash_48, ImageListSize.Size48x48);
                    _trash.AddImage(() => Resources_MultiResImages.Trash_64, ImageListSize.Size64x64);
                }
                return _trash;
            }
        }

        /// <summary>
        /// Returns the Underline list; every caller receives the same instance.
        /// </summary>
        public static ImageList Underline
        {
            get
            {
                // Construction runs only when _underline is null.
                if (_underline == null)
                {
                    _underline = new ImageList();
                    _underline.AddImage(() => Resources_MultiResImages.Underline_128, ImageListSize.Size128x128);
                    _underline.AddImage(() => Resources_MultiResImages.Underline_16, ImageListSize.Size16x16);
                    _underline.AddImage(() => Resources_MultiResImages.Underline_20, ImageListSize.Size20x20);
                    _underline.AddImage(() => Resources_MultiResImages.Underline_24, ImageListSize.Size24x24);
                    _underline.AddImage(() => Resources_MultiResImages.Underline_32, ImageListSize.Size32x32);
                    _underline.AddImage(() => Resources_MultiResImages.Underline_48, ImageListSize.Size48x48);
                    _underline.AddImage(() => Resources_MultiResImages.Underline_64, ImageListSize.Size64x64);
                }
                return _underline;
            }
        }

        /// <summary>
        /// Returns the Undo list, built once on first access.
        /// </summary>
        public static ImageList Undo
        {
            get
            {
                // Undo shares no state with other getters apart from the class itself.
                if (_undo == null)
                {
                    _undo = new ImageList();
                    _undo.AddImage(() => Resources_MultiResImages.Undo_128, ImageListSize.Size128x128);
                    _undo.AddImage(() => Resources_MultiResImages.Undo_16, ImageListSize.Size16x16);
                    _undo.AddImage(() => Resources_MultiResImages.Undo_20, ImageListSize.Size20x20);
                    _undo.AddImage(() => Resources_MultiResImages.Undo_24, ImageListSize.Size24x24);
                    _undo.AddImage(() => Resources_MultiResImages.Undo_32, ImageListSize.Size32x32);
                    _undo.AddImage(() => Resources_MultiResImages.Undo_48, ImageListSize.Size48x48);
                    _undo.AddImage(() => Resources_MultiResImages.Undo_64, ImageListSize.Size64x64);
                }
                return _undo;
            }
        }

        /// <summary>
        /// Returns the Up list, built once on first access.
        /// </summary>
        public static ImageList Up
        {
            get
            {
                // The first read pays the cost of seven AddImage calls; later reads pay none.
                if (_up == null)
                {
                    _up = new ImageList();
                    _up.AddImage(() => Resources_MultiResImages.Up_128, ImageListSize.Size128x128);
                    _up.AddImage(() => Resources_MultiResImages.Up_16, ImageListSize.Size16x16);
                    _up.AddImage(() => Resources_MultiResImages.Up_20, ImageListSize.Size20x20);
                    _up.AddImage(() => Resources_MultiResImages.Up_24, ImageListSize.Size24x24);
                    _up.AddImage(() => Resources_MultiResImages.Up_32, ImageListSize.Size32x32);
                    _up.AddImage(() => Resources_MultiResImages.Up_48, ImageListSize.Size48x48);
                    _up.AddImage(() => Resources_MultiResImages.Up_64, ImageListSize.Size64x64);
                }
                return _up;
            }
        }

        /// <summary>
        /// Returns the Week list, created on first access.
        /// </summary>
        public static ImageList Week
        {
            get
            {
                // Reuses the stored list once _week is set.
                if (_week == null)
                {
                    _week = new ImageList();
                    _week.AddImage(() => Resources_MultiResImages.Week_128, ImageListSize.Size128x128);
                    _week.AddImage(() => Resources_MultiResImages.Week_16, ImageListSize.Size16x16);
                    _week.AddImage(() => Resources_MultiResImages.Week_20, ImageListSize.Size20x20);
                    _week.AddImage(() => Resources_MultiResImages.Week_24, ImageListSize.Size24x24);
                    _week.AddImage(() => Resources_MultiResImages.Week_32, ImageListSize.Size32x32);
                    _week.AddImage(() => Resources_MultiResImages.Week_48, ImageListSize.Size48x48);
                    _week.AddImage(() => Resources_MultiResImages.Week_64, ImageListSize.Size64x64);
                }
                return _week;
            }
        }

        /// <summary>
        /// Holds the same seven sizes as the other icons, but registers them in a different
        /// sequence.
        /// </summary>
        public static ImageList WorkWeek
        {
            get
            {
                // Built only while _workWeek is null.
                if (_workWeek == null)
                {
                    _workWeek = new ImageList();
                    _workWeek.AddImage(() => Resources_MultiResImages.WorkWeek_128, ImageListSize.Size128x128);
                    _workWeek.AddImage(() => Resources_MultiResImages.WorkWeek_16, ImageListSize.Size16x16);
                    _workWeek.AddImage(() => Resources_MultiResImages.WorkWeek_24, ImageListSize.Size24x24);
                    _workWeek.AddImage(() => Resources_MultiResImages.WorkWeek_32, ImageListSize.Size32x32);
                    _workWeek.AddImage(() => Resources_MultiResImages.WorkWeek_48, ImageListSize.Size48x48);
                    _workWeek.AddImage(() => Resources_MultiResImages.WorkWeek_64, ImageListSize.Size64x64);
                    // Unlike most getters, 20x20 is registered last, after 64x64. Code that relies
                    // on registration order for this list sees a different sequence than for Week.
                    _workWeek.AddImage(() => Resources_MultiResImages.WorkWeek_20, ImageListSize.Size20x20);
                }
                return _workWeek;
            }
        }

        /// <summary>
        /// Registers the same seven sizes as the other icons, but in ascending order.
        /// </summary>
        public static ImageList Warning
        {
            get
            {
                // Built only while _warning is null.
                if (_warning == null)
                {
                    _warning = new ImageList();
                    // Warning starts at 16x16 and climbs through 64x64.
                    _warning.AddImage(() => Resources_MultiResImages.Warning_16, ImageListSize.Size16x16);
                    _warning.AddImage(() => Resources_MultiResImages.Warning_20, ImageListSize.Size20x20);
                    _warning.AddImage(() => Resources_MultiResImages.Warning_24, ImageListSize.Size24x24);
                    _warning.AddImage(() => Resources_MultiResImages.Warning_32, ImageListSize.Size32x32);
                    _warning.AddImage(() => Resources_MultiResImages.Warning_48, ImageListSize.Size48x48);
                    _warning.AddImage(() => Resources_MultiResImages.Warning_64, ImageListSize.Size64x64);
                    // 128x128 is registered last here, whereas most other getters register it
                    // first.
                    _warning.AddImage(() => Resources_MultiResImages.Warning_128, ImageListSize.Size128x128);
                }
                return _warning;
            }
        }

        /// <summary>
        /// Returns the Chat list, built once and then reused.
        /// </summary>
        public static ImageList Chat
        {
            get
            {
                // Only an unset _chat triggers construction.
                if (_chat == null)
                {
                    _chat = new ImageList();
                    _chat.AddImage(() => Resources_MultiResImages.Chat_128, ImageListSize.Size128x128);
                    _chat.AddImage(() => Resources_MultiResImages.Chat_16, ImageListSize.Size16x16);
                    _chat.AddImage(() => Resources_MultiResImages.Chat_20, ImageListSize.Size20x20);
                    _chat.AddImage(() => Resources_MultiResImages.Chat_24, ImageListSize.Size24x24);
                    _chat.AddImage(() => Resources_MultiResImages.Chat_32, ImageListSize.Size32x32);
                    _chat.AddImage(() => Resources_MultiResImages.Chat_48, ImageListSize.Size48x48);
                    _chat.AddImage(() => Resources_MultiResImages.Chat_64, ImageListSize.Size64x64);
                }
                return _chat;
            }
        }

        /// <summary>
        /// Returns the Star list, built once and then reused.
        /// </summary>
        public static ImageList Star
        {
            get
            {
                // Only an unset _star triggers construction.
                if (_star == null)
                {
                    _star = new ImageList();
                    _star.AddImage(() => Resources_MultiResImages.Star_128, ImageListSize.Size128x128);
                    _star.AddImage(() => Resources_MultiResImages.Star_16, ImageListSize.Size16x16);
                    _star.AddImage(() => Resources_MultiResImages.Star_20, ImageListSize.Size20x20);
                    _star.AddImage(() => Resources_MultiResImages.Star_24, ImageListSize.Size24x24);
                    _star.AddImage(() => Resources_MultiResImages.Star_32, ImageListSize.Size32x32);
                    _star.AddImage(() => Resources_MultiResImages.Star_48, ImageListSize.Size48x48);
                    _star.AddImage(() => Resources_MultiResImages.Star_64, ImageListSize.Size64x64);
                }
                return _star;
            }
        }

        /// <summary>
        /// Returns the Details list, built once and then reused.
        /// </summary>
        public static ImageList Details
        {
            get
            {
                // Construction runs only while _details is null.
                if (_details == null)
                {
                    _details = new ImageList();
                    _details.AddImage(() => Resources_MultiResImages.Details_128, ImageListSize.Size128x128);
                    _details.AddImage(() => Resources_MultiResImages.Details_16, ImageListSize.Size16x16);
                    _details.AddImage(() => Resources_MultiResImages.Details_20, ImageListSize.Size20x20);
                    _details.AddImage(() => Resources_MultiResImages.Details_24, ImageListSize.Size24x24);
                    _details.AddImage(() => Resources_MultiResImages.Details_32, ImageListSize.Size32x32);
                    _details.AddImage(() => Resources_MultiResImages.Details_48, ImageListSize.Size48x48);
                    _details.AddImage(() => Resources_MultiResImages.Details_64, ImageListSize.Size64x64);
                }
                return _details;
            }
        }

        /// <summary>
        /// Returns the ZoomIn list, built once and then reused.
        /// </summary>
        public static ImageList ZoomIn
        {
            get
            {
                // Construction runs only while _zoomIn is null.
                if (_zoomIn == null)
                {
                    _zoomIn = new ImageList();
                    _zoomIn.AddImage(() => Resources_MultiResImages.ZoomIn_128, ImageListSize.Size128x128);
                    _zoomIn.AddImage(() => Resources_MultiResImages.ZoomIn_16, ImageListSize.Size16x16);
                    _zoomIn.AddImage(() => Resources_MultiResImages.ZoomIn_20, ImageListSize.Size20x20);
                    _zoomIn.AddImage(() => Resources_MultiResImages.ZoomIn_24, ImageListSize.Size24x24);
                    _zoomIn.AddImage(() => Resources_MultiResImages.ZoomIn_32, ImageListSize.Size32x32);
                    _zoomIn.AddImage(() => Resources_MultiResImages.ZoomIn_48, ImageListSize.Size48x48);
                    _zoomIn.AddImage(() => Resources_MultiResImages.ZoomIn_64, ImageListSize.Size64x64);
                }
                return _zoomIn;
            }
        }

        /// <summary>
        /// Returns the Open list, built once and then reused.
        /// </summary>
        public static ImageList Open
        {
            get
            {
                // Construction runs only while _open is null.
                if (_open == null)
                {
                    _open = new ImageList();
                    _open.AddImage(() => Resources_MultiResImages.Open_128, ImageListSize.Size128x128);
                    _open.AddImage(() => Resources_MultiResImages.Open_16, ImageListSize.Size16x16);
                    _open.AddImage(() => Resources_MultiResImages.Open_20, ImageListSize.Size20x20);
                    _open.AddImage(() => Resources_MultiResImages.Open_24, ImageListSize.Size24x24);
                    _open.AddImage(() => Resources_MultiResImages.Open_32, ImageListSize.Size32x32);
                    _open.AddImage(() => Resources_MultiResImages.Open_48, ImageListSize.Size48x48);
                    _open.AddImage(() => Resources_MultiResImages.Open_64, ImageListSize.Size64x64);
                }
                return _open;
            }
        }

        /// <summary>
        /// Returns the Save list, built once and then reused.
        /// </summary>
        public static ImageList Save
        {
            get
            {
                // Construction runs only while _save is null.
                if (_save == null)
                {
                    _save = new ImageList();
                    _save.AddImage(() => Resources_MultiResImages.Save_128, ImageListSize.Size128x128);
                    _save.AddImage(() => Resources_MultiResImages.Save_16, ImageListSize.Size16x16);
                    _save.AddImage(() => Resources_MultiResImages.Save_20, ImageListSize.Size20x20);
                    _save.AddImage(() => Resources_MultiResImages.Save_24, ImageListSize.Size24x24);
                    _save.AddImage(() => Resources_MultiResImages.Save_32, ImageListSize.Size32x32);
                    _save.AddImage(() => Resources_MultiResImages.Save_48, ImageListSize.Size48x48);
                    _save.AddImage(() => Resources_MultiResImages.Save_64, ImageListSize.Size64x64);
                }
                return _save;
            }
        }

        /// <summary>
        /// Returns the Translate list, built once and then reused; it follows the usual order of
        /// 128 first, then 16 up to 64.
        /// </summary>
        public static ImageList Translate
        {
            get
            {
                // Construction runs only while _translate is null.
                if (_translate == null)
                {
                    _translate = new ImageList();
                    _translate.AddImage(() => Resources_MultiResImages.Translate_128, ImageListSize.Size128x128);
                    _translate.AddImage(() => Resources_MultiResImages.Translate_16, ImageListSize.Size16x16);
                    _translate.AddImage(() => Resources_MultiResImages.Translate_20, ImageListSize.Size20x20);
                    _translate.AddImage(() => Resources_MultiResImages.Translate_24, ImageListSize.Size24x24);
                    _translate.AddImage(() => Resources_MultiResImages.Translate_32, ImageListSize.Size32x32);
                    _translate.AddImage(() => Resources_MultiResImages.Translate_48, ImageListSize.Size48x48);
                    _translate.AddImage(() => Resources_MultiResImages.Translate_64, ImageListSize.Size64x64);
                }
                // The same Translate instance is returned on every call after the first.
                return _translate;
            }
        }
    }
}
