/*
 * Exposes icons as lazily built, cached multi-size ImageList objects. Each static property checks
 * its own static field, and on the first read it creates an ImageList and registers one resource
 * delegate for each of seven square sizes: 16, 20, 24, 32, 48, 64 and 128 pixels. Later reads
 * return the stored list. No property touches another property's field, so they can be read in any
 * order. Images are handed over as lambdas, so building a list does not itself read any
 * Resources_MultiResImages member.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel
{
    public static partial class MultiResImageResources
    {
        /// <summary>
        /// Icon set built on first read and cached in _customView. Later reads return the same
        /// ImageList object for as long as the field stays non-null.
        /// </summary>
        public static ImageList CustomView
        {
            get
            {
                // Null marks "not yet built". Once the field is assigned, this branch is skipped
                // and the AddImage calls do not run again. So a read that finds the list already
                // built cannot add duplicate entries through this getter.
                if (_customView == null)
                {
                    // The new list is stored in the field before any image is added. If one of the
                    // following AddImage calls throws, the field already holds a partly filled
                    // list. The next read then returns that list instead of retrying.
                    _customView = new ImageList();
                    // Each call pairs a delegate with a size constant. The lambda body runs only
                    // when the ImageList invokes it, so Resources_MultiResImages.CustomView_128 is
                    // not read here. Entries are added 128 first, then 16 up to 64.
                    _customView.AddImage(() => Resources_MultiResImages.CustomView_128, ImageListSize.Size128x128);
                    _customView.AddImage(() => Resources_MultiResImages.CustomView_16, ImageListSize.Size16x16);
                    _customView.AddImage(() => Resources_MultiResImages.CustomView_20, ImageListSize.Size20x20);
                    _customView.AddImage(() => Resources_MultiResImages.CustomView_24, ImageListSize.Size24x24);
                    _customView.AddImage(() => Resources_MultiResImages.CustomView_32, ImageListSize.Size32x32);
                    _customView.AddImage(() => Resources_MultiResImages.CustomView_48, ImageListSize.Size48x48);
                    _customView.AddImage(() => Resources_MultiResImages.CustomView_64, ImageListSize.Size64x64);
                }
                // On the first read this is the list just filled with seven entries. On later
                // reads it is the cached object.
                return _customView;
            }
        }

        /// <summary>
        /// Cached icon set for Cut, backed by _cut, with the same seven sizes as CustomView. For
        /// example, reading Cut twice yields two references to one ImageList, and AddImage runs
        /// seven times in total.
        /// </summary>
        public static ImageList Cut
        {
            get
            {
                if (_cut == null)
                {
                    _cut = new ImageList();
                    // Only the delegate is stored here. Reading the resource property is deferred
                    // to whenever the list calls it.
                    _cut.AddImage(() => Resources_MultiResImages.Cut_128, ImageListSize.Size128x128);
                    _cut.AddImage(() => Resources_MultiResImages.Cut_16, ImageListSize.Size16x16);
                    _cut.AddImage(() => Resources_MultiResImages.Cut_20, ImageListSize.Size20x20);
                    _cut.AddImage(() => Resources_MultiResImages.Cut_24, ImageListSize.Size24x24);
                    _cut.AddImage(() => Resources_MultiResImages.Cut_32, ImageListSize.Size32x32);
                    _cut.AddImage(() => Resources_MultiResImages.Cut_48, ImageListSize.Size48x48);
                    _cut.AddImage(() => Resources_MultiResImages.Cut_64, ImageListSize.Size64x64);
                }
                return _cut;
            }
        }

        /// <summary>
        /// Cached icon set for Day in _day. It follows the same build-once pattern and the same
        /// size order, starting at 128.
        /// </summary>
        public static ImageList Day
        {
            get
            {
                if (_day == null)
                {
                    // Assigning before filling means a reentrant read of Day during the AddImage
                    // calls would see a non-null, partly filled list.
                    _day = new ImageList();
                    _day.AddImage(() => Resources_MultiResImages.Day_128, ImageListSize.Size128x128);
                    _day.AddImage(() => Resources_MultiResImages.Day_16, ImageListSize.Size16x16);
                    _day.AddImage(() => Resources_MultiResImages.Day_20, ImageListSize.Size20x20);
                    _day.AddImage(() => Resources_MultiResImages.Day_24, ImageListSize.Size24x24);
                    _day.AddImage(() => Resources_MultiResImages.Day_32, ImageListSize.Size32x32);
                    _day.AddImage(() => Resources_MultiResImages.Day_48, ImageListSize.Size48x48);
                    _day.AddImage(() => Resources_MultiResImages.Day_64, ImageListSize.Size64x64);
                }
                return _day;
            }
        }

        /// <summary>
        /// Cached icon set for DistributionList in _distributionList. It covers the same seven
        /// sizes as the others, but registers them smallest first.
        /// </summary>
        public static ImageList DistributionList
        {
            get
            {
                if (_distributionList == null)
                {
                    _distributionList = new ImageList();
                    // The order here runs from 16 up to 128, unlike the other getters in this
                    // class, which add 128 first. Each size constant is still used exactly once.
                    _distributionList.AddImage(() => Resources_MultiResImages.DistributionList_16, ImageListSize.Size16x16);
                    _distributionList.AddImage(() => Resources_MultiResImages.DistributionList_20, ImageListSize.Size20x20);
                    _distributionList.AddImage(() => Resources_MultiResImages.DistributionList_24, ImageListSize.Size24x24);
                    _distributionList.AddImage(() => Resources_MultiResImages.DistributionList_32, ImageListSize.Size32x32);
                    _distributionList.AddImage(() => Resources_MultiResImages.DistributionList_48, ImageListSize.Size48x48);
                    _distributionList.AddImage(() => Resources_MultiResImages.DistributionList_64, ImageListSize.Size64x64);
                    // The 128-pixel entry comes last in this list rather than first.
                    _distributionList.AddImage(() => Resources_MultiResImages.DistributionList_128, ImageListSize.Size128x128);
                }
                return _distributionList;
            }
        }

        /// <summary>
        /// Cached icon set for Down in _down, built on the first read with seven size entries.
        /// </summary>
        public static ImageList Down
        {
            get
            {
                if (_down == null)
                {
                    _down = new ImageList();
                    // The size argument is an ImageListSize constant that tags the entry. The
                    // number in the resource name matches it: 128 goes with Size128x128.
                    _down.AddImage(() => Resources_MultiResImages.Down_128, ImageListSize.Size128x128);
                    _down.AddImage(() => Resources_MultiResImages.Down_16, ImageListSize.Size16x16);
                    _down.AddImage(() => Resources_MultiResImages.Down_20, ImageListSize.Size20x20);
                    _down.AddImage(() => Resources_MultiResImages.Down_24, ImageListSize.Size24x24);
                    _down.AddImage(() => Resources_MultiResImages.Down_32, ImageListSize.Size32x32);
                    _down.AddImage(() => Resources_MultiResImages.Down_48, ImageListSize.Size48x48);
                    _down.AddImage(() => Resources_MultiResImages.Down_64, ImageListSize.Size64x64);
                }
                return _down;
            }
        }

        /// <summary>
        /// Cached icon set for Encrypt in _encrypt, built once with the same seven sizes.
        /// </summary>
        public static ImageList Encrypt
        {
            get
            {
                // The field stays null until this getter first runs. Code that reads _encrypt
                // directly, without going through this property, may therefore find null.
                if (_encrypt == null)
                {
                    _encrypt = new ImageList();
                    _encrypt.AddImage(() => Resources_MultiResImages.Encrypt_128, ImageListSize.Size128x128);
                    _encrypt.AddImage(() => Resources_MultiResImages.Encrypt_16, ImageListSize.Size16x16);
                    _encrypt.AddImage(() => Resources_MultiResImages.Encrypt_20, ImageListSize.Size20x20);
                    _encrypt.AddImage(() => Resources_MultiResImages.Encrypt_24, ImageListSize.Size24x24);
                    _encrypt.AddImage(() => Resources_MultiResImages.Encrypt_32, ImageListSize.Size32x32);
                    _encrypt.AddImage(() => Resources_MultiResImages.Encrypt_48, ImageListSize.Size48x48);
                    _encrypt.AddImage(() => Resources_MultiResImages.Encrypt_64, ImageListSize.Size64x64);
                }
                return _encrypt;
            }
        }

        /// <summary>
        /// Cached icon set for Flag in _flag. Its gray counterpart below is a separate list with
        /// its own field.
        /// </summary>
        public static ImageList Flag
        {
            get
            {
                if (_flag == null)
                {
                    _flag = new ImageList();
                    _flag.AddImage(() => Resources_MultiResImages.Flag_128, ImageListSize.Size128x128);
                    _flag.AddImage(() => Resources_MultiResImages.Flag_16, ImageListSize.Size16x16);
                    _flag.AddImage(() => Resources_MultiResImages.Flag_20, ImageListSize.Size20x20);
                    _flag.AddImage(() => Resources_MultiResImages.Flag_24, ImageListSize.Size24x24);
                    _flag.AddImage(() => Resources_MultiResImages.Flag_32, ImageListSize.Size32x32);
                    _flag.AddImage(() => Resources_MultiResImages.Flag_48, ImageListSize.Size48x48);
                    _flag.AddImage(() => Resources_MultiResImages.Flag_64, ImageListSize.Size64x64);
                }
                return _flag;
            }
        }

        /// <summary>
        /// The property name is FlagGray, but the backing field is _flag_gray and the resources are
        /// Flag_gray_*. The field and resources are not found through the property name, so
        /// renaming one of them means updating this getter by hand.
        /// </summary>
        public static ImageList FlagGray
        {
            get
            {
                if (_flag_gray == null)
                {
                    _flag_gray = new ImageList();
                    // The gray images are separate resources, one for each size, not derived at
                    // runtime from the Flag images.
                    _flag_gray.AddImage(() => Resources_MultiResImages.Flag_gray_128, ImageListSize.Size128x128);
                    _flag_gray.AddImage(() => Resources_MultiResImages.Flag_gray_16, ImageListSize.Size16x16);
                    _flag_gray.AddImage(() => Resources_MultiResImages.Flag_gray_20, ImageListSize.Size20x20);
                    _flag_gray.AddImage(() => Resources_MultiResImages.Flag_gray_24, ImageListSize.Size24x24);
                    _flag_gray.AddImage(() => Resources_MultiResImages.Flag_gray_32, ImageListSize.Size32x32);
                    _flag_gray.AddImage(() => Resources_MultiResImages.Flag_gray_48, ImageListSize.Size48x48);
                    _flag_gray.AddImage(() => Resources_MultiResImages.Flag_gray_64, ImageListSize.Size64x64);
                }
                return _flag_gray;
            }
        }

        /// <summary>
        /// Cached icon set for Font in _font, built once with seven size entries, 128 first.
        /// </summary>
        public static ImageList Font
        {
            get
            {
                if (_font == null)
                {
                    _font = new ImageList();
                    _font.AddImage(() => Resources_MultiResImages.Font_128, ImageListSize.Size128x128);
                    _font.AddImage(() => Resources_MultiResImages.Font_16, ImageListSize.Size16x16);
                    _font.AddImage(() => Resources_MultiResImages.Font_20, ImageListSize.Size20x20);
                    _font.AddImage(() => Resources_MultiResImages.Font_24, ImageListSize.Size24x24);
                    _font.AddImage(() => Resources_MultiResImages.Font_32, ImageListSize.Size32x32);
                    _font.AddImage(() => Resources_MultiResImages.Font_48, ImageListSize.Size48x48);
                    _font.AddImage(() => Resources_MultiResImages.Font_64, ImageListSize.Size64x64);
                }
                return _font;
            }
        }

        /// <summary>
        /// Cached icon set for Forward in _forward. Each read after the first is just a null check
        /// and a return.
        /// </summary>
        public static ImageList Forward
        {
            get
            {
                if (_forward == null)
                {
                    // One ImageList instance serves every size. A consumer picks a size from it
                    // rather than from separate lists.
                    _forward = new ImageList();
                    _forward.AddImage(() => Resources_MultiResImages.Forward_128, ImageListSize.Size128x128);
                    _forward.AddImage(() => Resources_MultiResImages.Forward_16, ImageListSize.Size16x16);
                    _forward.AddImage(() => Resources_MultiResImages.Forward_20, ImageListSize.Size20x20);
                    _forward.AddImage(() => Resources_MultiResImages.Forward_24, ImageListSize.Size24x24);
                    _forward.AddImage(() => Resources_MultiResImages.Forward_32, ImageListSize.Size32x32);
                    _forward.AddImage(() => Resources_MultiResImages.Forward_48, ImageListSize.Size48x48);
                    _forward.AddImage(() => Resources_MultiResImages.Forward_64, ImageListSize.Size64x64);
                }
                return _forward;
            }
        }

        /// <summary>
        /// Cached icon set for HidePast in _hidePast, following the same lazy pattern.
        /// </summary>
        public static ImageList HidePast
        {
            get
            {
                if (_hidePast == null)
                {
                    _hidePast = new ImageList();
                    _hidePast.AddImage(() => Resources_MultiResImages.HidePast_128, ImageListSize.Size128x128);
                    _hidePast.AddImage(() => Resources_MultiResImages.HidePast_16, ImageListSize.Size16x16);
                    _hidePast.AddImage(() => Resources_MultiResImages.HidePast_20, ImageListSize.Size20x20);
                    _hidePast.AddImage(() => Resources_MultiResImages.HidePast_24, ImageListSize.Size24x24);
                    _hidePast.AddImage(() => Resources_MultiResImages.HidePast_32, ImageListSize.Size32x32);
                    _hidePast.AddImage(() => Resources_MultiResImages.HidePast_48, ImageListSize.Size48x48);
                    _hidePast.AddImage(() => Resources_MultiResImages.HidePast_64, ImageListSize.Size64x64);
                }
                return _hidePast;
            }
        }

        /// <summary>
        /// Cached icon set for Importance in _importance, with seven delegates registered on the
        /// first read.
        /// </summary>
        public static ImageList Importance
        {
            get
            {
                if (_importance == null)
                {
                    _importance = new ImageList();
                    // As elsewhere, no image is decoded or copied here. The lambda is what the
                    // list keeps for Importance_128.
                    _importance.AddImage(() => Resources_MultiResImages.Importance_128, ImageListSize.Size128x128);
                    _importance.AddImage(() => Resources_MultiResImages.Importance_16, ImageListSize.Size16x16);
                    _importance.AddImage(() => Resources_MultiResImages.Importance_20, ImageListSize.Size20x20);
                    _importance.AddImage(() => Resources_MultiResImages.Importance_24, ImageListSize.Size24x24);
                    _importance.AddImage(() => Resources_MultiResImages.Importance_32, ImageListSize.Size32x32);
                    _importance.AddImage(() => Resources_MultiResImages.Importance_48, ImageListSize.Size48x48);
                    _importance.AddImage(() => Resources_MultiResImages.Importance_64, ImageListSize.Size64x64);
                }
                return _importance;
            }
        }

        /// <summary>
        /// Cached icon set for Indent in _indent, built once and then reused.
        /// </summary>
        public static ImageList Indent
        {
            get
            {
                if (_indent == null)
                {
                    _indent = new ImageList();
                    _indent.AddImage(() => Resources_MultiResImages.Indent_128, ImageListSize.Size128x128);
                    _indent.AddImage(() => Resources_MultiResImages.Indent_16, ImageListSize.Size16x16);
                    _indent.AddImage(() => Resources_MultiResImages.Indent_20, ImageListSize.Size20x20);
                    _indent.AddImage(() => Resources_MultiResImages.Indent_24, ImageListSize.Size24x24);
                    _indent.AddImage(() => Resources_MultiResImages.Indent_32, ImageListSize.Size32x32);
                    _indent.AddImage(() => Resources_MultiResImages.Indent_48, ImageListSize.Size48x48);
                    _indent.AddImage(() => Resources_MultiResImages.Indent_64, ImageListSize.Size64x64);
                }
                return _indent;
            }
        }

        /// <summary>
        /// Cached icon set for Info in _info. Its build order matches the other getters except
        /// DistributionList.
        /// </summary>
        public static ImageList Info
        {
            get
            {
                if (_info == null)
                {
                    _info = new ImageList();
                    _info.AddImage(() => Resources_MultiResImages.Info_128, ImageListSize.Size128x128);
                    _info.AddImage(() => Resources_MultiResImages.Info_16, ImageListSize.Size16x16);
                    _info.AddImage(() => Resources_MultiResImages.Info_20, ImageListSize.Size20x20);
                    _info.AddImage(() => Resources_MultiResImages.Info_24, ImageListSize.Size24x24);
                    _info.AddImage(() => Resources_MultiResImages.Info_32, ImageListSize.Size32x32);
                    _info.AddImage(() => Resources_MultiResImages.Info_48, ImageListSize.Size48x48);
                    _info.AddImage(() => Resources_MultiResImages.Info_64, ImageListSize.Size64x64);
                }
                return _info;
            }
        }

        /// <summary>
        /// Cached icon set for Italic in _italic, created on the first access.
        /// </summary>
        public static ImageList Italic
        {
            get
            {
                if (_italic == null)
                {
                    _italic = new ImageList();
                    _italic.AddImage(() => Resources_MultiResImages.Italic_128, ImageListSize.Size128x128);
                    _italic.AddImage(() => Resources_MultiResImages.Italic_16, ImageListSize.Size16x16);
                    _italic.AddImage(() => Resources_MultiResImages.Italic_20, ImageListSize.Size20x20);
                    _italic.AddImage(() => Resources_MultiResImages.Italic_24, ImageListSize.Size24x24);
                    _italic.AddImage(() => Resources_MultiResImages.Italic_32, ImageListSize.Size32x32);
                    _italic.AddImage(() => Resources_MultiResImages.Italic_48, ImageListSize.Size48x48);
                    _italic.AddImage(() => Resources_MultiResImages.Italic_64, ImageListSize.Size64x64);
                }
                return _italic;
            }
        }

        /// <summary>
        /// Cached icon set for Justify in _justify, with the same seven sizes from 16 to 128.
        /// </summary>
        public static ImageList Justify
        {
            get
            {
                if (_justify == null)
                {
                    _justify = new ImageList();
                    _justify.AddImage(() => Resources_MultiResImages.Justify_128, ImageListSize.Size128x128);
                    _justify.AddImage(() => Resources_MultiResImages.Justify_16, ImageListSize.Size16x16);
                    _justify.AddImage(() => Resources_MultiResImages.Justify_20, ImageListSize.Size20x20);
                    _justify.AddImage(() => Resources_MultiResImages.Justify_24, ImageListSize.Size24x24);
                    _justify.AddImage(() => Resources_MultiResImages.Justify_32, ImageListSize.Size32x32);
                    _justify.AddImage(() => Resources_MultiResImages.Justify_48, ImageListSize.Size48x48);
                    _justify.AddImage(() => Resources_MultiResImages.Justify_64, ImageListSize.Size64x64);
                }
                return _justify;
            }
        }

        /// <summary>
        /// Cached icon set for LeftAlign in _leftAlign. Only the first read pays for the seven
        /// AddImage calls.
        /// </summary>
        public static ImageList LeftAlign
        {
            get
            {
                if (_leftAlign == null)
                {
                    _leftAlign = new ImageList();
                    _leftAlign.AddImage(() => Resources_MultiResImages.LeftAlign_128, ImageListSize.Size128x128);
                    _leftAlign.AddImage(() => Resources_MultiResImages.LeftAlign_16, ImageListSize.Size16x16);
                    _leftAlign.AddImage(() => Resources_MultiResImages.LeftAlign_20, ImageListSize.Size20x20);
                    _leftAlign.AddImage(() => Resources_MultiResImages.LeftAlign_24, ImageListSize.Size24x24);
                    _leftAlign.AddImage(() => Resources_MultiResImages.LeftAlign_32, ImageListSize.Size32x32);
                    _leftAlign.AddImage(() => Resources_MultiResImages.LeftAlign_48, ImageListSize.Size48x48);
                    _leftAlign.AddImage(() => Resources_MultiResImages.LeftAlign_64, ImageListSize.Size64x64);
                }
                return _leftAlign;
            }
        }

        /// <summary>
        /// Cached icon set for Link in _link, built once with one delegate for each size.
        /// </summary>
        public static ImageList Link
        {
            get
            {
                if (_link == null)
                {
                    _link = new ImageList();
                    _link.AddImage(() => Resources_MultiResImages.Link_128, ImageListSize.Size128x128);
                    _link.AddImage(() => Resources_MultiResImages.Link_16, ImageListSize.Size16x16);
                    _link.AddImage(() => Resources_MultiResImages.Link_20, ImageListSize.Size20x20);
                    _link.AddImage(() => Resources_MultiResImages.Link_24, ImageListSize.Size24x24);
                    _link.AddImage(() => Resources_MultiResImages.Link_32, ImageListSize.Size32x32);
                    _link.AddImage(() => Resources_MultiResImages.Link_48, ImageListSize.Size48x48);
                    _link.AddImage(() => Resources_MultiResImages.Link_64, ImageListSize.Size64x64);
                }
                return _link;
            }
        }

        /// <summary>
        /// Cached icon set for List in _list. The property name List only shares a name with the
        /// field it caches; it returns an ImageList like every other property here.
        /// </summary>
        public static ImageList List
        {
            get
            {
                if (_list == null)
                {
                    // The field is checked and assigned without a lock, in the same way as in the
                    // other getters.
                    _list = new ImageList();
                    _list.AddImage(() => Resources_MultiResImages.List_128, ImageListSize.Size128x128);
                    _list.AddImage(() => Resources_MultiResImages.List_16, ImageListSize.Size16x16);
                    _list.AddImage(() => Resources_MultiResImages.List_20, ImageListSize.Size20x20);
                    _list.AddImage(() => Resources_MultiResImages.List_24, ImageListSize.Size24x24);
                    _list.AddImage(() => Resources_MultiResImages.List_32, ImageListSize.Size32x32);
                    _list.AddImage(() => Resources_MultiResImages.List_48, ImageListSize.Size48x48);
                    _list.AddImage(() => Resources_MultiResImages.List_64, ImageListSize.Size64x64);
                }
                // Returns the cached list for List, which holds seven entries after the first
                // successful build.
                return _list;
            }
        }
    }
}
