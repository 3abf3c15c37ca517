/*
 * Exposes a fixed set of icons as static, lazily built ImageList instances, each holding one
 * resource per ImageListSize value. Each property getter checks its own private static field. On
 * the first read it creates an ImageList, registers seven delegates that each read one
 * Properties.Resources entry with the size paired to it, and stores the list. Later reads return
 * that same instance without adding anything. No getter touches another getter's field, so the
 * properties can be read in any order and none needs another to run first. The resources are named
 * only inside lambdas, so a getter loads no image itself; a resource is read only when the
 * ImageList invokes its delegate.
 */
using RenriVel.Common.UI.ImageList;

namespace RenriVel.Common.UI
{
    // The images are named through Properties, as this namespace holds a Resources namespace of its own (the texts).

    /// <summary>
    /// Represents a collection of image resources for icons in several sizes.
    /// </summary>
    public static class ImageResources
    {
        /// <summary>
        /// Each of these static fields caches one icon set and stays null until its property is
        /// first read; after that it holds the only instance that property returns. The type is
        /// written in full because, inside namespace RenriVel.Common.UI, the bare name ImageList
        /// binds to the child namespace RenriVel.Common.UI.ImageList rather than to the class
        /// imported by the using directive.
        /// </summary>
        private static RenriVel.Common.UI.ImageList.ImageList _close;
        private static RenriVel.Common.UI.ImageList.ImageList _maximize;
        private static RenriVel.Common.UI.ImageList.ImageList _minimize;
        private static RenriVel.Common.UI.ImageList.ImageList _indeterminate;
        private static RenriVel.Common.UI.ImageList.ImageList _restore;
        private static RenriVel.Common.UI.ImageList.ImageList _tick;
        private static RenriVel.Common.UI.ImageList.ImageList _arrowDown;
        /// <summary>
        /// The _gray, _white and _small fields are caches separate from their plain counterparts.
        /// Filling _arrowDown does not fill _arrowDown_gray. Each is built from its own resource
        /// names, such as ArrowDown_gray_16 rather than ArrowDown_16.
        /// </summary>
        private static RenriVel.Common.UI.ImageList.ImageList _arrowDown_gray;
        private static RenriVel.Common.UI.ImageList.ImageList _arrowUp;
        private static RenriVel.Common.UI.ImageList.ImageList _arrowUp_gray;
        private static RenriVel.Common.UI.ImageList.ImageList _vDots;
        private static RenriVel.Common.UI.ImageList.ImageList _vDots_gray;
        private static RenriVel.Common.UI.ImageList.ImageList _more_gray;
        private static RenriVel.Common.UI.ImageList.ImageList _arrowLeft;
        private static RenriVel.Common.UI.ImageList.ImageList _arrowLeft_gray;
        private static RenriVel.Common.UI.ImageList.ImageList _arrowRight;
        private static RenriVel.Common.UI.ImageList.ImageList _arrowRight_gray;
        private static RenriVel.Common.UI.ImageList.ImageList _arrowRight_white;
        private static RenriVel.Common.UI.ImageList.ImageList _more;
        private static RenriVel.Common.UI.ImageList.ImageList _search;
        /// <summary>
        /// _failed, _info, _unknown and _warning back the four sets whose sizes differ from the
        /// rest: they register a 256 entry and no 20 entry.
        /// </summary>
        private static RenriVel.Common.UI.ImageList.ImageList _failed;
        private static RenriVel.Common.UI.ImageList.ImageList _info;
        private static RenriVel.Common.UI.ImageList.ImageList _unknown;
        private static RenriVel.Common.UI.ImageList.ImageList _warning;
        private static RenriVel.Common.UI.ImageList.ImageList _cross_gray;
        private static RenriVel.Common.UI.ImageList.ImageList _filter;
        private static RenriVel.Common.UI.ImageList.ImageList _filter_gray;
        private static RenriVel.Common.UI.ImageList.ImageList _cross;
        private static RenriVel.Common.UI.ImageList.ImageList _arrowSmallDown_white;
        private static RenriVel.Common.UI.ImageList.ImageList _arrowSmallRight_white;
        private static RenriVel.Common.UI.ImageList.ImageList _search_small;
        private static RenriVel.Common.UI.ImageList.ImageList _dots;
        /// <summary>
        /// _pin is the last cache. Nothing enumerates these fields, so a new icon set needs both a
        /// field here and a property below that fills it.
        /// </summary>
        private static RenriVel.Common.UI.ImageList.ImageList _pin;

        /// <summary>
        /// Gets an icon that represents the close icon.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Close
        {
            // The first read finds _close null, so the getter builds and fills the list; every
            // later read goes straight to the return. For example, two reads of Close give the
            // same reference, and the second read adds nothing.
            get
            {
                // Only null triggers the build, and nothing in this class sets _close back to
                // null, so the list is built at most once per successful first read.
                if(_close == null)
                {
                    // The field is assigned before the seven adds. If one AddImage throws, _close
                    // stays set to a partly filled list, and later reads return that list as it is
                    // instead of building it again.
                    _close =  new RenriVel.Common.UI.ImageList.ImageList();

                    // The lambda only names Properties.Resources.Close_128, so the resource is
                    // read when the delegate runs, not here. The numeric suffix of each resource
                    // name matches the ImageListSize member it is paired with: here 128 goes with
                    // Size128x128.
                    _close.AddImage(() => { return Properties.Resources.Close_128; }, ImageListSize.Size128x128);
                    _close.AddImage(() => { return Properties.Resources.Close_16; }, ImageListSize.Size16x16);
                    // Close, like most sets here, covers 128, 16, 20, 24, 32, 48 and 64. The adds
                    // follow the text order of the resource names, which puts 128 before 16.
                    _close.AddImage(() => { return Properties.Resources.Close_20; }, ImageListSize.Size20x20);
                    _close.AddImage(() => { return Properties.Resources.Close_24; }, ImageListSize.Size24x24);
                    _close.AddImage(() => { return Properties.Resources.Close_32; }, ImageListSize.Size32x32);
                    _close.AddImage(() => { return Properties.Resources.Close_48; }, ImageListSize.Size48x48);
                    _close.AddImage(() => { return Properties.Resources.Close_64; }, ImageListSize.Size64x64);
                }

                // The cached instance is shared by all callers. Anything a caller adds through
                // AddImage on the returned list is therefore seen by every later reader of Close.
                return _close;
            }
        }

        /// <summary>
        /// Gets an icon that represents the maximize image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Maximize
        {
            // Follows the same lazy pattern as Close, keyed on _maximize alone; reading Maximize
            // never builds or touches any other set.
            get
            {
                if (_maximize == null)
                {
                    _maximize = new RenriVel.Common.UI.ImageList.ImageList();

                    // Seven entries run from Maximize_128 to Maximize_64, each paired with the
                    // size named by its suffix. Removing a line here only drops that size from the
                    // list; the other entries are unaffected.
                    _maximize.AddImage(() => { return Properties.Resources.Maximize_128; }, ImageListSize.Size128x128);
                    _maximize.AddImage(() => { return Properties.Resources.Maximize_16; }, ImageListSize.Size16x16);
                    _maximize.AddImage(() => { return Properties.Resources.Maximize_20; }, ImageListSize.Size20x20);
                    _maximize.AddImage(() => { return Properties.Resources.Maximize_24; }, ImageListSize.Size24x24);
                    _maximize.AddImage(() => { return Properties.Resources.Maximize_32; }, ImageListSize.Size32x32);
                    _maximize.AddImage(() => { return Properties.Resources.Maximize_48; }, ImageListSize.Size48x48);
                    _maximize.AddImage(() => { return Properties.Resources.Maximize_64; }, ImageListSize.Size64x64);
                }

                return _maximize;
            }
        }

        /// <summary>
        /// Gets an icon that represents the minimize image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Minimize
        {
            // A first read of Minimize creates one ImageList and registers seven delegates; no
            // Minimize resource is read while this getter runs.
            get
            {
                if (_minimize == null)
                {
                    _minimize = new RenriVel.Common.UI.ImageList.ImageList();

                    // Minimize_16 pairs with Size16x16, Minimize_20 with Size20x20, and so on. If
                    // a suffix changes, the ImageListSize argument must change with it, or the
                    // list receives an entry under a size that does not match the resource's name.
                    _minimize.AddImage(() => { return Properties.Resources.Minimize_128; }, ImageListSize.Size128x128);
                    _minimize.AddImage(() => { return Properties.Resources.Minimize_16; }, ImageListSize.Size16x16);
                    _minimize.AddImage(() => { return Properties.Resources.Minimize_20; }, ImageListSize.Size20x20);
                    _minimize.AddImage(() => { return Properties.Resources.Minimize_24; }, ImageListSize.Size24x24);
                    _minimize.AddImage(() => { return Properties.Resources.Minimize_32; }, ImageListSize.Size32x32);
                    _minimize.AddImage(() => { return Properties.Resources.Minimize_48; }, ImageListSize.Size48x48);
                    _minimize.AddImage(() => { return Properties.Resources.Minimize_64; }, ImageListSize.Size64x64);
                }

                // Returns the cached list on every read after the first, with no further adds.
                return _minimize;
            }
        }

        /// <summary>
        /// Gets an icon that representst the Indeterminate image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Indeterminate
        {
            // Builds the Indeterminate set on the first read from the seven Indeterminate_*
            // resources, then returns the cached list from then on.
            get
            {
                if (_indeterminate == null)
                {
                    _indeterminate = new RenriVel.Common.UI.ImageList.ImageList();

                    // The sizes match Close's set: 128, 16, 20, 24, 32, 48 and 64, in that order.
                    _indeterminate.AddImage(() => { return Properties.Resources.Indeterminate_128; }, ImageListSize.Size128x128);
                    _indeterminate.AddImage(() => { return Properties.Resources.Indeterminate_16; }, ImageListSize.Size16x16);
                    _indeterminate.AddImage(() => { return Properties.Resources.Indeterminate_20; }, ImageListSize.Size20x20);
                    _indeterminate.AddImage(() => { return Properties.Resources.Indeterminate_24; }, ImageListSize.Size24x24);
                    _indeterminate.AddImage(() => { return Properties.Resources.Indeterminate_32; }, ImageListSize.Size32x32);
                    _indeterminate.AddImage(() => { return Properties.Resources.Indeterminate_48; }, ImageListSize.Size48x48);
                    _indeterminate.AddImage(() => { return Properties.Resources.Indeterminate_64; }, ImageListSize.Size64x64);
                }

                return _indeterminate;
            }
        }

        /// <summary>
        /// Gets an icon that represents the restore image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Restore
        {
            // Restore keeps its own cache in _restore, so building Maximize or Minimize first has
            // no effect on when Restore is built.
            get
            {
                if (_restore == null)
                {
                    _restore = new RenriVel.Common.UI.ImageList.ImageList();

                    // The seven delegates read Restore_128 through Restore_64; each pairs one
                    // resource suffix with the ImageListSize member of the same number.
                    _restore.AddImage(() => { return Properties.Resources.Restore_128; }, ImageListSize.Size128x128);
                    _restore.AddImage(() => { return Properties.Resources.Restore_16; }, ImageListSize.Size16x16);
                    _restore.AddImage(() => { return Properties.Resources.Restore_20; }, ImageListSize.Size20x20);
                    _restore.AddImage(() => { return Properties.Resources.Restore_24; }, ImageListSize.Size24x24);
                    _restore.AddImage(() => { return Properties.Resources.Restore_32; }, ImageListSize.Size32x32);
                    _restore.AddImage(() => { return Properties.Resources.Restore_48; }, ImageListSize.Size48x48);
                    _restore.AddImage(() => { return Properties.Resources.Restore_64; }, ImageListSize.Size64x64);
                }

                return _restore;
            }
        }

        /// <summary>
        /// Gets an icon that representst the tick image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Tick
        {
            // The first read fills _tick; later reads only compare it with null and return it.
            get
            {
                if (_tick == null)
                {
                    _tick = new RenriVel.Common.UI.ImageList.ImageList();

                    // The seven Tick_* resources cover the same sizes as Close, from Size128x128
                    // down to Size16x16 and up to Size64x64.
                    _tick.AddImage(() => { return Properties.Resources.Tick_128; }, ImageListSize.Size128x128);
                    _tick.AddImage(() => { return Properties.Resources.Tick_16; }, ImageListSize.Size16x16);
                    _tick.AddImage(() => { return Properties.Resources.Tick_20; }, ImageListSize.Size20x20);
                    _tick.AddImage(() => { return Properties.Resources.Tick_24; }, ImageListSize.Size24x24);
                    _tick.AddImage(() => { return Properties.Resources.Tick_32; }, ImageListSize.Size32x32);
                    _tick.AddImage(() => { return Properties.Resources.Tick_48; }, ImageListSize.Size48x48);
                    _tick.AddImage(() => { return Properties.Resources.Tick_64; }, ImageListSize.Size64x64);
                }

                return _tick;
            }
        }

        /// <summary>
        /// Gets an icon that represents the arrow down image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList ArrowDown
        {
            // Builds the ArrowDown set from the ArrowDown_* resources. Its field is separate from
            // _arrowDown_gray and _arrowSmallDown_white, which hold sets read from different
            // resource names.
            get
            {
                if (_arrowDown == null)
                {
                    _arrowDown = new RenriVel.Common.UI.ImageList.ImageList();

                    // The seven adds pair ArrowDown_128, _16, _20, _24, _32, _48 and _64 with the
                    // matching ImageListSize members.
                    _arrowDown.AddImage(() => { return Properties.Resources.ArrowDown_128; }, ImageListSize.Size128x128);
                    _arrowDown.AddImage(() => { return Properties.Resources.ArrowDown_16; }, ImageListSize.Size16x16);
                    _arrowDown.AddImage(() => { return Properties.Resources.ArrowDown_20; }, ImageListSize.Size20x20);
                    _arrowDown.AddImage(() => { return Properties.Resources.ArrowDown_24; }, ImageListSize.Size24x24);
                    _arrowDown.AddImage(() => { return Properties.Resources.ArrowDown_32; }, ImageListSize.Size32x32);
                    _arrowDown.AddImage(() => { return Properties.Resources.ArrowDown_48; }, ImageListSize.Size48x48);
                    _arrowDown.AddImage(() => { return Properties.Resources.ArrowDown_64; }, ImageListSize.Size64x64);
                }

                return _arrowDown;
            }
        }

        /// <summary>
        /// Gets an icon that represents the arrow down image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList ArrowDownGray
        {
            // ArrowDownGray fills _arrowDown_gray from the ArrowDown_gray_* resources. The summary
            // names the arrow down image, but the resources read here are the _gray ones.
            get
            {
                // The null check reads _arrowDown_gray, not _arrowDown, so reading ArrowDown
                // earlier leaves this set unbuilt.
                if (_arrowDown_gray == null)
                {
                    _arrowDown_gray = new RenriVel.Common.UI.ImageList.ImageList();

                    // The resource names insert _gray before the size suffix, as in
                    // ArrowDown_gray_128, and each still ends in the number that matches its
                    // ImageListSize.
                    _arrowDown_gray.AddImage(() => { return Properties.Resources.ArrowDown_gray_128; }, ImageListSize.Size128x128);
                    _arrowDown_gray.AddImage(() => { return Properties.Resources.ArrowDown_gray_16; }, ImageListSize.Size16x16);
                    _arrowDown_gray.AddImage(() => { return Properties.Resources.ArrowDown_gray_20; }, ImageListSize.Size20x20);
                    _arrowDown_gray.AddImage(() => { return Properties.Resources.ArrowDown_gray_24; }, ImageListSize.Size24x24);
                    _arrowDown_gray.AddImage(() => { return Properties.Resources.ArrowDown_gray_32; }, ImageListSize.Size32x32);
                    _arrowDown_gray.AddImage(() => { return Properties.Resources.ArrowDown_gray_48; }, ImageListSize.Size48x48);
                    _arrowDown_gray.AddImage(() => { return Properties.Resources.ArrowDown_gray_64; }, ImageListSize.Size64x64);
                }

                return _arrowDown_gray;
            }
        }

        /// <summary>
        /// Gets an icon that represents the arrow up image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList ArrowUp
        {
            // Builds the ArrowUp set on first read from the seven ArrowUp_* resources and caches
            // it in _arrowUp.
            get
            {
                if (_arrowUp == null)
                {
                    _arrowUp = new RenriVel.Common.UI.ImageList.ImageList();

                    _arrowUp.AddImage(() => { return Properties.Resources.ArrowUp_128; }, ImageListSize.Size128x128);
                    _arrowUp.AddImage(() => { return Properties.Resources.ArrowUp_16; }, ImageListSize.Size16x16);
                    _arrowUp.AddImage(() => { return Properties.Resources.ArrowUp_20; }, ImageListSize.Size20x20);
                    _arrowUp.AddImage(() => { return Properties.Resources.ArrowUp_24; }, ImageListSize.Size24x24);
                    _arrowUp.AddImage(() => { return Properties.Resources.ArrowUp_32; }, ImageListSize.Size32x32);
                    _arrowUp.AddImage(() => { return Properties.Resources.ArrowUp_48; }, ImageListSize.Size48x48);
                    _arrowUp.AddImage(() => { return Properties.Resources.ArrowUp_64; }, ImageListSize.Size64x64);
                }

                return _arrowUp;
            }
        }

        /// <summary>
        /// Gets an icon that represents the arrow up image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList ArrowUpGray
        {
            // ArrowUpGray fills _arrowUp_gray from the ArrowUp_gray_* resources. It is independent
            // of ArrowUp, so the two can be built in either order or not at all.
            get
            {
                if (_arrowUp_gray == null)
                {
                    _arrowUp_gray = new RenriVel.Common.UI.ImageList.ImageList();

                    // Covers the same seven sizes as ArrowUp, each read from its _gray resource.
                    _arrowUp_gray.AddImage(() => { return Properties.Resources.ArrowUp_gray_128; }, ImageListSize.Size128x128);
                    _arrowUp_gray.AddImage(() => { return Properties.Resources.ArrowUp_gray_16; }, ImageListSize.Size16x16);
                    _arrowUp_gray.AddImage(() => { return Properties.Resources.ArrowUp_gray_20; }, ImageListSize.Size20x20);
                    _arrowUp_gray.AddImage(() => { return Properties.Resources.ArrowUp_gray_24; }, ImageListSize.Size24x24);
                    _arrowUp_gray.AddImage(() => { return Properties.Resources.ArrowUp_gray_32; }, ImageListSize.Size32x32);
                    _arrowUp_gray.AddImage(() => { return Properties.Resources.ArrowUp_gray_48; }, ImageListSize.Size48x48);
                    _arrowUp_gray.AddImage(() => { return Properties.Resources.ArrowUp_gray_64; }, ImageListSize.Size64x64);
                }

                return _arrowUp_gray;
            }
        }

        /// <summary>
        /// Gets an icon that represents the vertical dots image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList VDots
        {
            // Builds the VDots set from the VDots_* resources on first read; the same list is
            // returned afterwards.
            get
            {
                if (_vDots == null)
                {
                    _vDots = new RenriVel.Common.UI.ImageList.ImageList();

                    // The seven adds cover 128, 16, 20, 24, 32, 48 and 64, each as its own
                    // delegate.
                    _vDots.AddImage(() => { return Properties.Resources.VDots_128; }, ImageListSize.Size128x128);
                    _vDots.AddImage(() => { return Properties.Resources.VDots_16; }, ImageListSize.Size16x16);
                    _vDots.AddImage(() => { return Properties.Resources.VDots_20; }, ImageListSize.Size20x20);
                    _vDots.AddImage(() => { return Properties.Resources.VDots_24; }, ImageListSize.Size24x24);
                    _vDots.AddImage(() => { return Properties.Resources.VDots_32; }, ImageListSize.Size32x32);
                    _vDots.AddImage(() => { return Properties.Resources.VDots_48; }, ImageListSize.Size48x48);
                    _vDots.AddImage(() => { return Properties.Resources.VDots_64; }, ImageListSize.Size64x64);
                }

                return _vDots;
            }
        }

        /// <summary>
        /// Gets an icon that represents the vertical dots image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList VDotsGray
        {
            // VDotsGray reads the VDots_gray_* resources into _vDots_gray and shares no state with
            // VDots.
            get
            {
                if (_vDots_gray == null)
                {
                    _vDots_gray = new RenriVel.Common.UI.ImageList.ImageList();

                    _vDots_gray.AddImage(() => { return Properties.Resources.VDots_gray_128; }, ImageListSize.Size128x128);
                    _vDots_gray.AddImage(() => { return Properties.Resources.VDots_gray_16; }, ImageListSize.Size16x16);
                    _vDots_gray.AddImage(() => { return Properties.Resources.VDots_gray_20; }, ImageListSize.Size20x20);
                    _vDots_gray.AddImage(() => { return Properties.Resources.VDots_gray_24; }, ImageListSize.Size24x24);
                    _vDots_gray.AddImage(() => { return Properties.Resources.VDots_gray_32; }, ImageListSize.Size32x32);
                    _vDots_gray.AddImage(() => { return Properties.Resources.VDots_gray_48; }, ImageListSize.Size48x48);
                    _vDots_gray.AddImage(() => { return Properties.Resources.VDots_gray_64; }, ImageListSize.Size64x64);
                }

                return _vDots_gray;
            }
        }

        /// <summary>
        /// Gets an icon that represents the more dots image in gray.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList MoreGray
        {
            // MoreGray is cached in _more_gray and read from the More_gray_* resources. It is
            // separate from More, whose field _more is declared later in the list.
            get
            {
                if (_more_gray == null)
                {
                    _more_gray = new RenriVel.Common.UI.ImageList.ImageList();

                    // Each More_gray resource pairs with the ImageListSize member named by its
                    // suffix, from Size128x128 to Size64x64.
                    _more_gray.AddImage(() => { return Properties.Resources.More_gray_128; }, ImageListSize.Size128x128);
                    _more_gray.AddImage(() => { return Properties.Resources.More_gray_16; }, ImageListSize.Size16x16);
                    _more_gray.AddImage(() => { return Properties.Resources.More_gray_20; }, ImageListSize.Size20x20);
                    _more_gray.AddImage(() => { return Properties.Resources.More_gray_24; }, ImageListSize.Size24x24);
                    _more_gray.AddImage(() => { return Properties.Resources.More_gray_32; }, ImageListSize.Size32x32);
                    _more_gray.AddImage(() => { return Properties.Resources.More_gray_48; }, ImageListSize.Size48x48);
                    _more_gray.AddImage(() => { return Properties.Resources.More_gray_64; }, ImageListSize.Size64x64);
                }

                return _more_gray;
            }
        }

        /// <summary>
        /// Gets an icon that represents the arrow left image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList ArrowLeft
        {
            // Builds the ArrowLeft set from the ArrowLeft_* resources on the first read of this
            // property.
            get
            {
                if (_arrowLeft == null)
                {
                    _arrowLeft = new RenriVel.Common.UI.ImageList.ImageList();

                    _arrowLeft.AddImage(() => { return Properties.Resources.ArrowLeft_128; }, ImageListSize.Size128x128);
                    _arrowLeft.AddImage(() => { return Properties.Resources.ArrowLeft_16; }, ImageListSize.Size16x16);
                    _arrowLeft.AddImage(() => { return Properties.Resources.ArrowLeft_20; }, ImageListSize.Size20x20);
                    _arrowLeft.AddImage(() => { return Properties.Resources.ArrowLeft_24; }, ImageListSize.Size24x24);
                    _arrowLeft.AddImage(() => { return Properties.Resources.ArrowLeft_32; }, ImageListSize.Size32x32);
                    _arrowLeft.AddImage(() => { return Properties.Resources.ArrowLeft_48; }, ImageListSize.Size48x48);
                    _arrowLeft.AddImage(() => { return Properties.Resources.ArrowLeft_64; }, ImageListSize.Size64x64);
                }

                return _arrowLeft;
            }
        }

        /// <summary>
        /// Gets an icon that represents the arrow left gary image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList ArrowLeftGray
        {
            // ArrowLeftGray reads the ArrowLeft_gray_* resources into _arrowLeft_gray; ArrowLeft's
            // cache has no bearing on it.
            get
            {
                if (_arrowLeft_gray == null)
                {
                    _arrowLeft_gray = new RenriVel.Common.UI.ImageList.ImageList();

                    // All seven sizes used by the other _gray sets are registered here, with 128
                    // added first.
                    _arrowLeft_gray.AddImage(() => { return Properties.Resources.ArrowLeft_gray_128; }, ImageListSize.Size128x128);
                    _arrowLeft_gray.AddImage(() => { return Properties.Resources.ArrowLeft_gray_16; }, ImageListSize.Size16x16);
                    _arrowLeft_gray.AddImage(() => { return Properties.Resources.ArrowLeft_gray_20; }, ImageListSize.Size20x20);
                    _arrowLeft_gray.AddImage(() => { return Properties.Resources.ArrowLeft_gray_24; }, ImageListSize.Size24x24);
                    _arrowLeft_gray.AddImage(() => { return Properties.Resources.ArrowLeft_gray_32; }, ImageListSize.Size32x32);
                    _arrowLeft_gray.AddImage(() => { return Properties.Resources.ArrowLeft_gray_48; }, ImageListSize.Size48x48);
                    _arrowLeft_gray.AddImage(() => { return Properties.Resources.ArrowLeft_gray_64; }, ImageListSize.Size64x64);
                }

                return _arrowLeft_gray;
            }
        }

        /// <summary>
        /// Gets an icon that represnets the arrow right image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList ArrowRight
        {
            // Builds the ArrowRight set from the ArrowRight_* resources. ArrowRightGray,
            // ArrowRightWhite and ArrowSmallRightWhite each keep a separate cache and read their
            // own resources.
            get
            {
                if (_arrowRight == null)
                {
                    _arrowRight = new RenriVel.Common.UI.ImageList.ImageList();

                    _arrowRight.AddImage(() => { return Properties.Resources.ArrowRight_128; }, ImageListSize.Size128x128);
                    _arrowRight.AddImage(() => { return Properties.Resources.ArrowRight_16; }, ImageListSize.Size16x16);
                    _arrowRight.AddImage(() => { return Properties.Resources.ArrowRight_20; }, ImageListSize.Size20x20);
                    _arrowRight.AddImage(() => { return Properties.Resources.ArrowRight_24; }, ImageListSize.Size24x24);
                    _arrowRight.AddImage(() => { return Properties.Resources.ArrowRight_32; }, ImageListSize.Size32x32);
                    _arrowRight.AddImage(() => { return Properties.Resources.ArrowRight_48; }, ImageListSize.Size48x48);
                    _arrowRight.AddImage(() => { return Properties.Resources.ArrowRight_64; }, ImageListSize.Size64x64);
                }

                return _arrowRight;
            }
        }

        /// <summary>
        /// Gets an icon that represents the arrow right image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList ArrowRightGray
        {
            // ArrowRightGray fills _arrowRight_gray from the ArrowRight_gray_* resources on first
            // read.
            get
            {
                if (_arrowRight_gray == null)
                {
                    _arrowRight_gray = new RenriVel.Common.UI.ImageList.ImageList();

                    _arrowRight_gray.AddImage(() => { return Properties.Resources.ArrowRight_gray_128; }, ImageListSize.Size128x128);
                    _arrowRight_gray.AddImage(() => { return Properties.Resources.ArrowRight_gray_16; }, ImageListSize.Size16x16);
                    _arrowRight_gray.AddImage(() => { return Properties.Resources.ArrowRight_gray_20; }, ImageListSize.Size20x20);
                    _arrowRight_gray.AddImage(() => { return Properties.Resources.ArrowRight_gray_24; }, ImageListSize.Size24x24);
                    _arrowRight_gray.AddImage(() => { return Properties.Resources.ArrowRight_gray_32; }, ImageListSize.Size32x32);
                    _arrowRight_gray.AddImage(() => { return Properties.Resources.ArrowRight_gray_48; }, ImageListSize.Size48x48);
                    _arrowRight_gray.AddImage(() => { return Properties.Resources.ArrowRight_gray_64; }, ImageListSize.Size64x64);
                }

                return _arrowRight_gray;
            }
        }

        /// <summary>
        /// Gets an icon that represents the arrow right white image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList ArrowRightWhite
        {
            // ArrowRightWhite fills _arrowRight_white from the ArrowRight_white_* resources; the
            // _white sets follow the same pattern as the _gray ones.
            get
            {
                if (_arrowRight_white == null)
                {
                    _arrowRight_white = new RenriVel.Common.UI.ImageList.ImageList();

                    // The resource names insert _white before the size suffix, and each still
                    // pairs with the ImageListSize member of the same number.
                    _arrowRight_white.AddImage(() => { return Properties.Resources.ArrowRight_white_128; }, ImageListSize.Size128x128);
                    _arrowRight_white.AddImage(() => { return Properties.Resources.ArrowRight_white_16; }, ImageListSize.Size16x16);
                    _arrowRight_white.AddImage(() => { return Properties.Resources.ArrowRight_white_20; }, ImageListSize.Size20x20);
                    _arrowRight_white.AddImage(() => { return Properties.Resources.ArrowRight_white_24; }, ImageListSize.Size24x24);
                    _arrowRight_white.AddImage(() => { return Properties.Resources.ArrowRight_white_32; }, ImageListSize.Size32x32);
                    _arrowRight_white.AddImage(() => { return Properties.Resources.ArrowRight_white_48; }, ImageListSize.Size48x48);
                    _arrowRight_white.AddImage(() => { return Properties.Resources.ArrowRight_white_64; }, ImageListSize.Size64x64);
                }

                return _arrowRight_white;
            }
        }

        /// <summary>
        /// Gets an icon that represents the more dots image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList More
        {
            // Builds the More set from the More_* resources; MoreGray, above, keeps its own list.
            get
            {
                if (_more == null)
                {
                    _more = new RenriVel.Common.UI.ImageList.ImageList();

                    // The seven More_* delegates are registered with the sizes matching their
                    // suffixes, beginning with 128.
                    _more.AddImage(() => { return Properties.Resources.More_128; }, ImageListSize.Size128x128);
                    _more.AddImage(() => { return Properties.Resources.More_16; }, ImageListSize.Size16x16);
                    _more.AddImage(() => { return Properties.Resources.More_20; }, ImageListSize.Size20x20);
                    _more.AddImage(() => { return Properties.Resources.More_24; }, ImageListSize.Size24x24);
                    _more.AddImage(() => { return Properties.Resources.More_32; }, ImageListSize.Size32x32);
                    _more.AddImage(() => { return Properties.Resources.More_48; }, ImageListSize.Size48x48);
                    _more.AddImage(() => { return Properties.Resources.More_64; }, ImageListSize.Size64x64);
                }

                return _more;
            }
        }

        /// <summary>
        /// Gets an icon that represents the search image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Search
        {
            // Builds the Search set from the Search_* resources. SearchSmall, further down, reads
            // Search_small_* resources into a separate cache.
            get
            {
                if (_search == null)
                {
                    _search = new RenriVel.Common.UI.ImageList.ImageList();

                    _search.AddImage(() => { return Properties.Resources.Search_128; }, ImageListSize.Size128x128);
                    _search.AddImage(() => { return Properties.Resources.Search_16; }, ImageListSize.Size16x16);
                    _search.AddImage(() => { return Properties.Resources.Search_20; }, ImageListSize.Size20x20);
                    _search.AddImage(() => { return Properties.Resources.Search_24; }, ImageListSize.Size24x24);
                    _search.AddImage(() => { return Properties.Resources.Search_32; }, ImageListSize.Size32x32);
                    _search.AddImage(() => { return Properties.Resources.Search_48; }, ImageListSize.Size48x48);
                    _search.AddImage(() => { return Properties.Resources.Search_64; }, ImageListSize.Size64x64);
                }

                return _search;
            }
        }

        /// <summary>
        /// Gets an icon that represents the failed image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Failed
        {
            // Builds the Failed set, one of the four with a different size range: it registers 256
            // and has no 20 entry.
            get
            {
                if (_failed == null)
                {
                    _failed = new RenriVel.Common.UI.ImageList.ImageList();

                    // Failed still registers seven entries, the same count as every other set
                    // here, but the set of sizes differs.
                    _failed.AddImage(() => { return Properties.Resources.Failed_128; }, ImageListSize.Size128x128);
                    _failed.AddImage(() => { return Properties.Resources.Failed_16; }, ImageListSize.Size16x16);
                    // No Failed_20 resource is registered, so this list holds no Size20x20 entry;
                    // what a request for that size yields is decided inside ImageList, not here.
                    _failed.AddImage(() => { return Properties.Resources.Failed_24; }, ImageListSize.Size24x24);
                    // Failed_256 is paired with Size256x256, a size that only Failed, Info,
                    // Unknown and Warning register in this class. Failed_256 sits between 24 and
                    // 32 because the adds follow the text order of the names.
                    _failed.AddImage(() => { return Properties.Resources.Failed_256; }, ImageListSize.Size256x256);
                    _failed.AddImage(() => { return Properties.Resources.Failed_32; }, ImageListSize.Size32x32);
                    _failed.AddImage(() => { return Properties.Resources.Failed_48; }, ImageListSize.Size48x48);
                    _failed.AddImage(() => { return Properties.Resources.Failed_64; }, ImageListSize.Size64x64);
                }

                // Returns the cached Failed list; later reads never re-run the adds above.
                return _failed;
            }
        }

        /// <summary>
        /// Gets an icon that represents the info image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Info
        {
            // Builds the Info set with the same sizes as Failed: 128, 16, 24, 256, 32, 48 and 64.
            get
            {
                if (_info == null)
                {
                    _info = new RenriVel.Common.UI.ImageList.ImageList();

                    // As in Failed, there is no Info_20 entry, and Info_256 is registered with
                    // Size256x256.
                    _info.AddImage(() => { return Properties.Resources.Info_128; }, ImageListSize.Size128x128);
                    _info.AddImage(() => { return Properties.Resources.Info_16; }, ImageListSize.Size16x16);
                    _info.AddImage(() => { return Properties.Resources.Info_24; }, ImageListSize.Size24x24);
                    _info.AddImage(() => { return Properties.Resources.Info_256; }, ImageListSize.Size256x256);
                    _info.AddImage(() => { return Properties.Resources.Info_32; }, ImageListSize.Size32x32);
                    _info.AddImage(() => { return Properties.Resources.Info_48; }, ImageListSize.Size48x48);
                    _info.AddImage(() => { return Properties.Resources.Info_64; }, ImageListSize.Size64x64);
                }

                return _info;
            }
        }

        /// <summary>
        /// Gets an icon that represents the unknown image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Unknown
        {
            // Builds the Unknown set with the same size range and add order as Failed and Info.
            get
            {
                if (_unknown == null)
                {
                    _unknown = new RenriVel.Common.UI.ImageList.ImageList();

                    // Seven Unknown_* delegates are registered, including Unknown_256 and
                    // excluding a 20 entry.
                    _unknown.AddImage(() => { return Properties.Resources.Unknown_128; }, ImageListSize.Size128x128);
                    _unknown.AddImage(() => { return Properties.Resources.Unknown_16; }, ImageListSize.Size16x16);
                    _unknown.AddImage(() => { return Properties.Resources.Unknown_24; }, ImageListSize.Size24x24);
                    _unknown.AddImage(() => { return Properties.Resources.Unknown_256; }, ImageListSize.Size256x256);
                    _unknown.AddImage(() => { return Properties.Resources.Unknown_32; }, ImageListSize.Size32x32);
                    _unknown.AddImage(() => { return Properties.Resources.Unknown_48; }, ImageListSize.Size48x48);
                    _unknown.AddImage(() => { return Properties.Resources.Unknown_64; }, ImageListSize.Size64x64);
                }

                return _unknown;
            }
        }

        /// <summary>
        /// Gets an icon that represents the warning image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Warning
        {
            // Builds the Warning set. It covers the same seven sizes as Failed, Info and Unknown,
            // but registers them in a different order.
            get
            {
                if (_warning == null)
                {
                    _warning = new RenriVel.Common.UI.ImageList.ImageList();

                    // The adds run 128, 256, 32, 64, 16, 24, 48 rather than in the text order used
                    // elsewhere; nothing in this getter depends on the order of the adds.
                    _warning.AddImage(() => { return Properties.Resources.Warning_128; }, ImageListSize.Size128x128);
                    _warning.AddImage(() => { return Properties.Resources.Warning_256; }, ImageListSize.Size256x256);
                    _warning.AddImage(() => { return Properties.Resources.Warning_32; }, ImageListSize.Size32x32);
                    _warning.AddImage(() => { return Properties.Resources.Warning_64; }, ImageListSize.Size64x64);
                    // Warning_16 is added fifth here, not second as in the other sets. Warning
                    // registers no 20 entry, so the list still holds exactly seven sizes.
                    _warning.AddImage(() => { return Properties.Resources.Warning_16; }, ImageListSize.Size16x16);
                    _warning.AddImage(() => { return Properties.Resources.Warning_24; }, ImageListSize.Size24x24);
                    _warning.AddImage(() => { return Properties.Resources.Warning_48; }, ImageListSize.Size48x48);
                }

                // Returns the cached Warning list, shared by all callers after the first read.
                return _warning;
            }
        }

        /// <summary>
        /// Gets an icon that represents the cross gray image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList CrossGray
        {
            // CrossGray fills _cross_gray from the Cross_gray_* resources. It is independent of
            // Cross, which is declared later and keeps its own field.
            get
            {
                if (_cross_gray == null)
                {
                    _cross_gray = new RenriVel.Common.UI.ImageList.ImageList();

                    // The seven Cross_gray delegates cover 128, 16, 20, 24, 32, 48 and 64.
                    _cross_gray.AddImage(() => { return Properties.Resources.Cross_gray_128; }, ImageListSize.Size128x128);
                    _cross_gray.AddImage(() => { return Properties.Resources.Cross_gray_16; }, ImageListSize.Size16x16);
                    _cross_gray.AddImage(() => { return Properties.Resources.Cross_gray_20; }, ImageListSize.Size20x20);
                    _cross_gray.AddImage(() => { return Properties.Resources.Cross_gray_24; }, ImageListSize.Size24x24);
                    _cross_gray.AddImage(() => { return Properties.Resources.Cross_gray_32; }, ImageListSize.Size32x32);
                    _cross_gray.AddImage(() => { return Properties.Resources.Cross_gray_48; }, ImageListSize.Size48x48);
                    _cross_gray.AddImage(() => { return Properties.Resources.Cross_gray_64; }, ImageListSize.Size64x64);
                }

                return _cross_gray;
            }
        }
        /// <summary>
        /// Gets an icon that represents the filter image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Filter
        {
            // Builds the Filter set from the Filter_* resources on first read and caches it in
            // _filter.
            get
            {
                if (_filter == null)
                {
                    _filter = new RenriVel.Common.UI.ImageList.ImageList();

                    // Each Filter resource pairs with the ImageListSize member whose number
                    // matches its suffix.
                    _filter.AddImage(() => { return Properties.Resources.Filter_128; }, ImageListSize.Size128x128);
                    _filter.AddImage(() => { return Properties.Resources.Filter_16; }, ImageListSize.Size16x16);
                    _filter.AddImage(() => { return Properties.Resources.Filter_20; }, ImageListSize.Size20x20);
                    _filter.AddImage(() => { return Properties.Resources.Filter_24; }, ImageListSize.Size24x24);
                    _filter.AddImage(() => { return Properties.Resources.Filter_32; }, ImageListSize.Size32x32);
                    _filter.AddImage(() => { return Properties.Resources.Filter_48; }, ImageListSize.Size48x48);
                    _filter.AddImage(() => { return Properties.Resources.Filter_64; }, ImageListSize.Size64x64);
                }

                return _filter;
            }
        }

        /// <summary>
        /// Gets an icon that represents the filter gray image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList FilterGray
        {
            // FilterGray reads the Filter_gray_* resources into _filter_gray; reading Filter does
            // not build it.
            get
            {
                if (_filter_gray == null)
                {
                    _filter_gray = new RenriVel.Common.UI.ImageList.ImageList();

                    _filter_gray.AddImage(() => { return Properties.Resources.Filter_gray_128; }, ImageListSize.Size128x128);
                    _filter_gray.AddImage(() => { return Properties.Resources.Filter_gray_16; }, ImageListSize.Size16x16);
                    _filter_gray.AddImage(() => { return Properties.Resources.Filter_gray_20; }, ImageListSize.Size20x20);
                    _filter_gray.AddImage(() => { return Properties.Resources.Filter_gray_24; }, ImageListSize.Size24x24);
                    _filter_gray.AddImage(() => { return Properties.Resources.Filter_gray_32; }, ImageListSize.Size32x32);
                    _filter_gray.AddImage(() => { return Properties.Resources.Filter_gray_48; }, ImageListSize.Size48x48);
                    _filter_gray.AddImage(() => { return Properties.Resources.Filter_gray_64; }, ImageListSize.Size64x64);
                }

                return _filter_gray;
            }
        }

        /// <summary>
        /// Gets an icon that represents the cross image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Cross
        {
            // Builds the Cross set from the Cross_* resources; CrossGray keeps a separate list
            // read from the _gray resources.
            get
            {
                if (_cross == null)
                {
                    _cross = new RenriVel.Common.UI.ImageList.ImageList();

                    // The seven Cross_* entries follow the common size range, with 128 added
                    // first.
                    _cross.AddImage(() => { return Properties.Resources.Cross_128; }, ImageListSize.Size128x128);
                    _cross.AddImage(() => { return Properties.Resources.Cross_16; }, ImageListSize.Size16x16);
                    _cross.AddImage(() => { return Properties.Resources.Cross_20; }, ImageListSize.Size20x20);
                    _cross.AddImage(() => { return Properties.Resources.Cross_24; }, ImageListSize.Size24x24);
                    _cross.AddImage(() => { return Properties.Resources.Cross_32; }, ImageListSize.Size32x32);
                    _cross.AddImage(() => { return Properties.Resources.Cross_48; }, ImageListSize.Size48x48);
                    _cross.AddImage(() => { return Properties.Resources.Cross_64; }, ImageListSize.Size64x64);
                }

                return _cross;
            }
        }

        /// <summary>
        /// Gets an icon that represents the arrow down image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList ArrowSmallDownWhite
        {
            // ArrowSmallDownWhite fills _arrowSmallDown_white from the ArrowSmallDown_white_*
            // resources. Despite the summary, it shares nothing with the ArrowDown sets.
            get
            {
                if (_arrowSmallDown_white == null)
                {
                    _arrowSmallDown_white = new RenriVel.Common.UI.ImageList.ImageList();

                    // The names carry both the Small prefix and the _white part, as in
                    // ArrowSmallDown_white_128, and still pair 128 with Size128x128 through 64
                    // with Size64x64.
                    _arrowSmallDown_white.AddImage(() => { return Properties.Resources.ArrowSmallDown_white_128; }, ImageListSize.Size128x128);
                    _arrowSmallDown_white.AddImage(() => { return Properties.Resources.ArrowSmallDown_white_16; }, ImageListSize.Size16x16);
                    _arrowSmallDown_white.AddImage(() => { return Properties.Resources.ArrowSmallDown_white_20; }, ImageListSize.Size20x20);
                    _arrowSmallDown_white.AddImage(() => { return Properties.Resources.ArrowSmallDown_white_24; }, ImageListSize.Size24x24);
                    _arrowSmallDown_white.AddImage(() => { return Properties.Resources.ArrowSmallDown_white_32; }, ImageListSize.Size32x32);
                    _arrowSmallDown_white.AddImage(() => { return Properties.Resources.ArrowSmallDown_white_48; }, ImageListSize.Size48x48);
                    _arrowSmallDown_white.AddImage(() => { return Properties.Resources.ArrowSmallDown_white_64; }, ImageListSize.Size64x64);
                }

                return _arrowSmallDown_white;
            }
        }

        /// <summary>
        /// Gets an icon that represents an arrow small right image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList ArrowSmallRightWhite
        {
            // ArrowSmallRightWhite fills _arrowSmallRight_white from the ArrowSmallRight_white_*
            // resources, separate from ArrowRightWhite.
            get
            {
                if (_arrowSmallRight_white == null)
                {
                    _arrowSmallRight_white = new RenriVel.Common.UI.ImageList.ImageList();

                    // The seven delegates register all seven sizes shared by the _white sets.
                    _arrowSmallRight_white.AddImage(() => { return Properties.Resources.ArrowSmallRight_white_128; }, ImageListSize.Size128x128);
                    _arrowSmallRight_white.AddImage(() => { return Properties.Resources.ArrowSmallRight_white_16; }, ImageListSize.Size16x16);
                    _arrowSmallRight_white.AddImage(() => { return Properties.Resources.ArrowSmallRight_white_20; }, ImageListSize.Size20x20);
                    _arrowSmallRight_white.AddImage(() => { return Properties.Resources.ArrowSmallRight_white_24; }, ImageListSize.Size24x24);
                    _arrowSmallRight_white.AddImage(() => { return Properties.Resources.ArrowSmallRight_white_32; }, ImageListSize.Size32x32);
                    _arrowSmallRight_white.AddImage(() => { return Properties.Resources.ArrowSmallRight_white_48; }, ImageListSize.Size48x48);
                    _arrowSmallRight_white.AddImage(() => { return Properties.Resources.ArrowSmallRight_white_64; }, ImageListSize.Size64x64);
                }

                return _arrowSmallRight_white;
            }
        }

        /// <summary>
        /// Gets an icon that represents the search small image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList SearchSmall
        {
            // SearchSmall fills _search_small from the Search_small_* resources. Search keeps its
            // own cache, so either can be read without building the other.
            get
            {
                if (_search_small == null)
                {
                    _search_small = new RenriVel.Common.UI.ImageList.ImageList();

                    // The numeric suffix alone decides the ImageListSize; the _small part of the
                    // name has no effect on the sizes registered.
                    _search_small.AddImage(() => { return Properties.Resources.Search_small_128; }, ImageListSize.Size128x128);
                    _search_small.AddImage(() => { return Properties.Resources.Search_small_16; }, ImageListSize.Size16x16);
                    _search_small.AddImage(() => { return Properties.Resources.Search_small_20; }, ImageListSize.Size20x20);
                    _search_small.AddImage(() => { return Properties.Resources.Search_small_24; }, ImageListSize.Size24x24);
                    _search_small.AddImage(() => { return Properties.Resources.Search_small_32; }, ImageListSize.Size32x32);
                    _search_small.AddImage(() => { return Properties.Resources.Search_small_48; }, ImageListSize.Size48x48);
                    _search_small.AddImage(() => { return Properties.Resources.Search_small_64; }, ImageListSize.Size64x64);
                }

                return _search_small;
            }
        }

        /// <summary>
        /// Gets an icon that represents the dots image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Dots
        {
            // Builds the Dots set from the Dots_* resources. Its cache is separate from VDots,
            // More and their gray variants.
            get
            {
                if (_dots == null)
                {
                    _dots = new RenriVel.Common.UI.ImageList.ImageList();

                    // Seven Dots_* delegates are registered with the common sizes, starting at
                    // 128.
                    _dots.AddImage(() => { return Properties.Resources.Dots_128; }, ImageListSize.Size128x128);
                    _dots.AddImage(() => { return Properties.Resources.Dots_16; }, ImageListSize.Size16x16);
                    _dots.AddImage(() => { return Properties.Resources.Dots_20; }, ImageListSize.Size20x20);
                    _dots.AddImage(() => { return Properties.Resources.Dots_24; }, ImageListSize.Size24x24);
                    _dots.AddImage(() => { return Properties.Resources.Dots_32; }, ImageListSize.Size32x32);
                    _dots.AddImage(() => { return Properties.Resources.Dots_48; }, ImageListSize.Size48x48);
                    _dots.AddImage(() => { return Properties.Resources.Dots_64; }, ImageListSize.Size64x64);
                }

                return _dots;
            }
        }

        /// <summary>
        /// Gets an icon that represents the pin image.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Pin
        {
            // Builds the Pin set from the Pin_* resources on first read, following the same null
            // check and cache as every other property here.
            get
            {
                if (_pin == null)
                {
                    _pin = new RenriVel.Common.UI.ImageList.ImageList();

                    // The seven Pin_* entries pair 128, 16, 20, 24, 32, 48 and 64 with the
                    // matching ImageListSize members.
                    _pin.AddImage(() => { return Properties.Resources.Pin_128; }, ImageListSize.Size128x128);
                    _pin.AddImage(() => { return Properties.Resources.Pin_16; }, ImageListSize.Size16x16);
                    _pin.AddImage(() => { return Properties.Resources.Pin_20; }, ImageListSize.Size20x20);
                    _pin.AddImage(() => { return Properties.Resources.Pin_24; }, ImageListSize.Size24x24);
                    _pin.AddImage(() => { return Properties.Resources.Pin_32; }, ImageListSize.Size32x32);
                    _pin.AddImage(() => { return Properties.Resources.Pin_48; }, ImageListSize.Size48x48);
                    _pin.AddImage(() => { return Properties.Resources.Pin_64; }, ImageListSize.Size64x64);
                }

                // Returns the cached Pin list; like every set here, it lives for the rest of the
                // program once built, because nothing clears the field.
                return _pin;
            }
        }
    }
}
