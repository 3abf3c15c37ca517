/*
 * Serves icons as lazily built, cached image lists, with one static getter per icon. Each getter
 * checks its own backing field. On the first read it creates an ImageList and registers seven
 * variants of one icon, from 16x16 through 128x128, each as a delegate that reads a
 * Resources_MultiResImages property. Later reads return that same instance, so every caller shares
 * one list per icon. The getters do not depend on one another and can be read in any order; each
 * backing field stays null until its getter first runs.
 */
namespace RenriVel.UI
{
    using RenriVel.Common.UI.ImageList;

    /// <summary>
    /// A static multi resolution image resource class.
    /// </summary>
    public static partial class MultiResImageResources
    {
        /// <summary>
        /// Gets the 'up' image list.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Up
        {
            // Builds the list on first access and keeps it in the up field. A second read skips
            // construction and returns the same object, so a change one caller makes to the
            // returned list is seen by every later caller of Up.
            get
            {
                // Null is the only test for "not built yet". A non-null field is returned as is,
                // without checking how many images it holds.
                if (up == null)
                {
                    // The field is assigned before images are added, so this is the object that
                    // later reads get, with the seven entries registered below.
                    up = new RenriVel.Common.UI.ImageList.ImageList();
                    // Passing a lambda instead of the bitmap means this line does not read the
                    // resource property. When, or whether, that resource is loaded depends on when
                    // the ImageList invokes the delegate.
                    up.AddImage(() => Resources_MultiResImages.Up_16, ImageListSize.Size16x16);
                    up.AddImage(() => Resources_MultiResImages.Up_20, ImageListSize.Size20x20);
                    up.AddImage(() => Resources_MultiResImages.Up_24, ImageListSize.Size24x24);
                    up.AddImage(() => Resources_MultiResImages.Up_32, ImageListSize.Size32x32);
                    up.AddImage(() => Resources_MultiResImages.Up_48, ImageListSize.Size48x48);
                    up.AddImage(() => Resources_MultiResImages.Up_64, ImageListSize.Size64x64);
                    // The sizes run 16, 20, 24, 32, 48, 64, 128, which gives seven entries added
                    // in ascending order. Adding another size needs a matching resource property
                    // and ImageListSize member, and it should be added to each getter that should
                    // offer it.
                    up.AddImage(() => Resources_MultiResImages.Up_128, ImageListSize.Size128x128);
                }

                // On the first read this returns the list just filled. On each later read it
                // returns the cached list, and no further AddImage calls are made.
                return up;
            }
        }

        /// <summary>
        /// Gets the 'warning' image list.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Warning
        {
            // Follows the same lazy pattern as Up, with its own cache in the warning field.
            get
            {
                if (warning == null)
                {
                    warning = new RenriVel.Common.UI.ImageList.ImageList();
                    // Each Warning_ resource is tied to the size named by its suffix. For example,
                    // a request for the 32x32 variant is linked to Warning_32, not to a scaled
                    // copy of another image.
                    warning.AddImage(() => Resources_MultiResImages.Warning_16, ImageListSize.Size16x16);
                    warning.AddImage(() => Resources_MultiResImages.Warning_20, ImageListSize.Size20x20);
                    warning.AddImage(() => Resources_MultiResImages.Warning_24, ImageListSize.Size24x24);
                    warning.AddImage(() => Resources_MultiResImages.Warning_32, ImageListSize.Size32x32);
                    warning.AddImage(() => Resources_MultiResImages.Warning_48, ImageListSize.Size48x48);
                    warning.AddImage(() => Resources_MultiResImages.Warning_64, ImageListSize.Size64x64);
                    warning.AddImage(() => Resources_MultiResImages.Warning_128, ImageListSize.Size128x128);
                }

                // Returns the list cached in warning. Reading Warning never touches the Warning2
                // cache.
                return warning;
            }
        }

        /// <summary>
        /// Gets the 'warning2' image list.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Warning2
        {
            // Kept apart from Warning: its own warning2 field and Warning2_ resources mean the two
            // lists are built and cached independently.
            get
            {
                if (warning2 == null)
                {
                    warning2 = new RenriVel.Common.UI.ImageList.ImageList();
                    // The resource names differ from Warning's only in the prefix, so the two
                    // lists must not be merged. Each holds its own seven delegates.
                    warning2.AddImage(() => Resources_MultiResImages.Warning2_16, ImageListSize.Size16x16);
                    warning2.AddImage(() => Resources_MultiResImages.Warning2_20, ImageListSize.Size20x20);
                    warning2.AddImage(() => Resources_MultiResImages.Warning2_24, ImageListSize.Size24x24);
                    warning2.AddImage(() => Resources_MultiResImages.Warning2_32, ImageListSize.Size32x32);
                    warning2.AddImage(() => Resources_MultiResImages.Warning2_48, ImageListSize.Size48x48);
                    warning2.AddImage(() => Resources_MultiResImages.Warning2_64, ImageListSize.Size64x64);
                    warning2.AddImage(() => Resources_MultiResImages.Warning2_128, ImageListSize.Size128x128);
                }

                // Returns the warning2 cache, built at most once by this getter.
                return warning2;
            }
        }

        /// <summary>
        /// Gets the 'sign' image list.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Sign
        {
            // Lazily builds the Sign list, cached in the sign field.
            get
            {
                if (sign == null)
                {
                    sign = new RenriVel.Common.UI.ImageList.ImageList();
                    // Seven Sign_ resources are registered, one per size from 16 through 128.
                    sign.AddImage(() => Resources_MultiResImages.Sign_16, ImageListSize.Size16x16);
                    sign.AddImage(() => Resources_MultiResImages.Sign_20, ImageListSize.Size20x20);
                    sign.AddImage(() => Resources_MultiResImages.Sign_24, ImageListSize.Size24x24);
                    sign.AddImage(() => Resources_MultiResImages.Sign_32, ImageListSize.Size32x32);
                    sign.AddImage(() => Resources_MultiResImages.Sign_48, ImageListSize.Size48x48);
                    sign.AddImage(() => Resources_MultiResImages.Sign_64, ImageListSize.Size64x64);
                    sign.AddImage(() => Resources_MultiResImages.Sign_128, ImageListSize.Size128x128);
                }

                // Returns the cached sign list.
                return sign;
            }
        }

        /// <summary>
        /// Gets the 'sign' gray image list.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList SignGray
        {
            // The gray variant has its own getter and its own signGray field. A control that
            // switches between Sign and SignGray therefore holds two distinct list objects.
            get
            {
                if (signGray == null)
                {
                    signGray = new RenriVel.Common.UI.ImageList.ImageList();
                    // Draws on the Sign_gray_ resources, which are separate from the Sign_ ones.
                    // Building SignGray does not build Sign.
                    signGray.AddImage(() => Resources_MultiResImages.Sign_gray_16, ImageListSize.Size16x16);
                    signGray.AddImage(() => Resources_MultiResImages.Sign_gray_20, ImageListSize.Size20x20);
                    signGray.AddImage(() => Resources_MultiResImages.Sign_gray_24, ImageListSize.Size24x24);
                    signGray.AddImage(() => Resources_MultiResImages.Sign_gray_32, ImageListSize.Size32x32);
                    signGray.AddImage(() => Resources_MultiResImages.Sign_gray_48, ImageListSize.Size48x48);
                    signGray.AddImage(() => Resources_MultiResImages.Sign_gray_64, ImageListSize.Size64x64);
                    signGray.AddImage(() => Resources_MultiResImages.Sign_gray_128, ImageListSize.Size128x128);
                }

                // Returns the signGray cache.
                return signGray;
            }
        }

        /// <summary>
        /// Gets the 'trash' image list.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Trash
        {
            // Lazily builds the Trash list in the trash field, following the same null check and
            // fill sequence as the getters above.
            get
            {
                if (trash == null)
                {
                    trash = new RenriVel.Common.UI.ImageList.ImageList();
                    // Registers the seven Trash_ resources in ascending size order.
                    trash.AddImage(() => Resources_MultiResImages.Trash_16, ImageListSize.Size16x16);
                    trash.AddImage(() => Resources_MultiResImages.Trash_20, ImageListSize.Size20x20);
                    trash.AddImage(() => Resources_MultiResImages.Trash_24, ImageListSize.Size24x24);
                    trash.AddImage(() => Resources_MultiResImages.Trash_32, ImageListSize.Size32x32);
                    trash.AddImage(() => Resources_MultiResImages.Trash_48, ImageListSize.Size48x48);
                    trash.AddImage(() => Resources_MultiResImages.Trash_64, ImageListSize.Size64x64);
                    trash.AddImage(() => Resources_MultiResImages.Trash_128, ImageListSize.Size128x128);
                }

                // Returns the cached trash list.
                return trash;
            }
        }

        /// <summary>
        /// Gets the 'trash' gray image list.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList TrashGray
        {
            // Gray counterpart of Trash, cached separately in trashGray.
            get
            {
                if (trashGray == null)
                {
                    trashGray = new RenriVel.Common.UI.ImageList.ImageList();
                    // Uses the Trash_gray_ resources. Each size is paired with the matching gray
                    // image, never with the colored one.
                    trashGray.AddImage(() => Resources_MultiResImages.Trash_gray_16, ImageListSize.Size16x16);
                    trashGray.AddImage(() => Resources_MultiResImages.Trash_gray_20, ImageListSize.Size20x20);
                    trashGray.AddImage(() => Resources_MultiResImages.Trash_gray_24, ImageListSize.Size24x24);
                    trashGray.AddImage(() => Resources_MultiResImages.Trash_gray_32, ImageListSize.Size32x32);
                    trashGray.AddImage(() => Resources_MultiResImages.Trash_gray_48, ImageListSize.Size48x48);
                    trashGray.AddImage(() => Resources_MultiResImages.Trash_gray_64, ImageListSize.Size64x64);
                    trashGray.AddImage(() => Resources_MultiResImages.Trash_gray_128, ImageListSize.Size128x128);
                }

                // Returns the trashGray cache.
                return trashGray;
            }
        }

        /// <summary>
        /// Gets the 'star' image list.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Star
        {
            // Lazily builds the Star list, cached in star.
            get
            {
                if (star == null)
                {
                    star = new RenriVel.Common.UI.ImageList.ImageList();
                    // The seven Star_ variants are added as delegates, so building the list does
                    // not read these resources here.
                    star.AddImage(() => Resources_MultiResImages.Star_16, ImageListSize.Size16x16);
                    star.AddImage(() => Resources_MultiResImages.Star_20, ImageListSize.Size20x20);
                    star.AddImage(() => Resources_MultiResImages.Star_24, ImageListSize.Size24x24);
                    star.AddImage(() => Resources_MultiResImages.Star_32, ImageListSize.Size32x32);
                    star.AddImage(() => Resources_MultiResImages.Star_48, ImageListSize.Size48x48);
                    star.AddImage(() => Resources_MultiResImages.Star_64, ImageListSize.Size64x64);
                    star.AddImage(() => Resources_MultiResImages.Star_128, ImageListSize.Size128x128);
                }

                // Returns the cached star list.
                return star;
            }
        }

        /// <summary>
        /// Gets the 'star' gray image list.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList StarGray
        {
            // Gray counterpart of Star, held in its own starGray field.
            get
            {
                if (starGray == null)
                {
                    starGray = new RenriVel.Common.UI.ImageList.ImageList();
                    // Registers the Star_gray_ resources for all seven sizes.
                    starGray.AddImage(() => Resources_MultiResImages.Star_gray_16, ImageListSize.Size16x16);
                    starGray.AddImage(() => Resources_MultiResImages.Star_gray_20, ImageListSize.Size20x20);
                    starGray.AddImage(() => Resources_MultiResImages.Star_gray_24, ImageListSize.Size24x24);
                    starGray.AddImage(() => Resources_MultiResImages.Star_gray_32, ImageListSize.Size32x32);
                    starGray.AddImage(() => Resources_MultiResImages.Star_gray_48, ImageListSize.Size48x48);
                    starGray.AddImage(() => Resources_MultiResImages.Star_gray_64, ImageListSize.Size64x64);
                    starGray.AddImage(() => Resources_MultiResImages.Star_gray_128, ImageListSize.Size128x128);
                }

                // Returns the starGray cache.
                return starGray;
            }
        }

        /// <summary>
        /// Gets the 'cross' image list.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Cross
        {
            // Cross is the base of three more variants (gray, white and red). Each variant has its
            // own getter and its own cache field.
            get
            {
                if (cross == null)
                {
                    cross = new RenriVel.Common.UI.ImageList.ImageList();
                    // Registers the plain Cross_ resources.
                    cross.AddImage(() => Resources_MultiResImages.Cross_16, ImageListSize.Size16x16);
                    cross.AddImage(() => Resources_MultiResImages.Cross_20, ImageListSize.Size20x20);
                    cross.AddImage(() => Resources_MultiResImages.Cross_24, ImageListSize.Size24x24);
                    cross.AddImage(() => Resources_MultiResImages.Cross_32, ImageListSize.Size32x32);
                    cross.AddImage(() => Resources_MultiResImages.Cross_48, ImageListSize.Size48x48);
                    cross.AddImage(() => Resources_MultiResImages.Cross_64, ImageListSize.Size64x64);
                    cross.AddImage(() => Resources_MultiResImages.Cross_128, ImageListSize.Size128x128);
                }

                // Returns the cached cross list.
                return cross;
            }
        }

        /// <summary>
        /// Gets the 'cross' gray image list.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList CrossGray
        {
            // Gray Cross variant, cached in crossGray and independent of the other Cross lists.
            get
            {
                if (crossGray == null)
                {
                    crossGray = new RenriVel.Common.UI.ImageList.ImageList();
                    // Uses the Cross_gray_ resources across all seven sizes.
                    crossGray.AddImage(() => Resources_MultiResImages.Cross_gray_16, ImageListSize.Size16x16);
                    crossGray.AddImage(() => Resources_MultiResImages.Cross_gray_20, ImageListSize.Size20x20);
                    crossGray.AddImage(() => Resources_MultiResImages.Cross_gray_24, ImageListSize.Size24x24);
                    crossGray.AddImage(() => Resources_MultiResImages.Cross_gray_32, ImageListSize.Size32x32);
                    crossGray.AddImage(() => Resources_MultiResImages.Cross_gray_48, ImageListSize.Size48x48);
                    crossGray.AddImage(() => Resources_MultiResImages.Cross_gray_64, ImageListSize.Size64x64);
                    crossGray.AddImage(() => Resources_MultiResImages.Cross_gray_128, ImageListSize.Size128x128);
                }

                // Returns the crossGray cache.
                return crossGray;
            }
        }

        /// <summary>
        /// Gets the 'cross' white image list.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList CrossWhite
        {
            // White Cross variant, cached in crossWhite.
            get
            {
                if (crossWhite == null)
                {
                    crossWhite = new RenriVel.Common.UI.ImageList.ImageList();
                    // Uses the Cross_white_ resources. Reading CrossWhite creates only this list,
                    // not the plain, gray or red ones.
                    crossWhite.AddImage(() => Resources_MultiResImages.Cross_white_16, ImageListSize.Size16x16);
                    crossWhite.AddImage(() => Resources_MultiResImages.Cross_white_20, ImageListSize.Size20x20);
                    crossWhite.AddImage(() => Resources_MultiResImages.Cross_white_24, ImageListSize.Size24x24);
                    crossWhite.AddImage(() => Resources_MultiResImages.Cross_white_32, ImageListSize.Size32x32);
                    crossWhite.AddImage(() => Resources_MultiResImages.Cross_white_48, ImageListSize.Size48x48);
                    crossWhite.AddImage(() => Resources_MultiResImages.Cross_white_64, ImageListSize.Size64x64);
                    crossWhite.AddImage(() => Resources_MultiResImages.Cross_white_128, ImageListSize.Size128x128);
                }

                // Returns the crossWhite cache.
                return crossWhite;
            }
        }

        /// <summary>
        /// Gets the 'cross' red image list.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList CrossRed
        {
            // Red Cross variant, cached in crossRed.
            get
            {
                if (crossRed == null)
                {
                    crossRed = new RenriVel.Common.UI.ImageList.ImageList();
                    // Uses the Cross_red_ resources at each size from 16 to 128.
                    crossRed.AddImage(() => Resources_MultiResImages.Cross_red_16, ImageListSize.Size16x16);
                    crossRed.AddImage(() => Resources_MultiResImages.Cross_red_20, ImageListSize.Size20x20);
                    crossRed.AddImage(() => Resources_MultiResImages.Cross_red_24, ImageListSize.Size24x24);
                    crossRed.AddImage(() => Resources_MultiResImages.Cross_red_32, ImageListSize.Size32x32);
                    crossRed.AddImage(() => Resources_MultiResImages.Cross_red_48, ImageListSize.Size48x48);
                    crossRed.AddImage(() => Resources_MultiResImages.Cross_red_64, ImageListSize.Size64x64);
                    crossRed.AddImage(() => Resources_MultiResImages.Cross_red_128, ImageListSize.Size128x128);
                }

                // Returns the crossRed cache.
                return crossRed;
            }
        }

        /// <summary>
        /// Gets the 'translate' image list.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Translate
        {
            // Lazily builds the Translate list, cached in translate.
            get
            {
                if (translate == null)
                {
                    translate = new RenriVel.Common.UI.ImageList.ImageList();
                    // Registers the seven Translate_ resources.
                    translate.AddImage(() => Resources_MultiResImages.Translate_16, ImageListSize.Size16x16);
                    translate.AddImage(() => Resources_MultiResImages.Translate_20, ImageListSize.Size20x20);
                    translate.AddImage(() => Resources_MultiResImages.Translate_24, ImageListSize.Size24x24);
                    translate.AddImage(() => Resources_MultiResImages.Translate_32, ImageListSize.Size32x32);
                    translate.AddImage(() => Resources_MultiResImages.Translate_48, ImageListSize.Size48x48);
                    translate.AddImage(() => Resources_MultiResImages.Translate_64, ImageListSize.Size64x64);
                    translate.AddImage(() => Resources_MultiResImages.Translate_128, ImageListSize.Size128x128);
                }

                // Returns the cached translate list.
                return translate;
            }
        }

        /// <summary>
        /// Gets the 'fb' required image list.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList FbRequired
        {
            // The cache field here is fb_required, with an underscore, unlike the camelCase fields
            // used above. Any code that resets or inspects this cache must use that exact name.
            get
            {
                if (fb_required == null)
                {
                    fb_required = new RenriVel.Common.UI.ImageList.ImageList();
                    // The entries come from the FB_arrow_ resources, one for each of the seven
                    // sizes.
                    fb_required.AddImage(() => Resources_MultiResImages.FB_arrow_16, ImageListSize.Size16x16);
                    fb_required.AddImage(() => Resources_MultiResImages.FB_arrow_20, ImageListSize.Size20x20);
                    fb_required.AddImage(() => Resources_MultiResImages.FB_arrow_24, ImageListSize.Size24x24);
                    fb_required.AddImage(() => Resources_MultiResImages.FB_arrow_32, ImageListSize.Size32x32);
                    fb_required.AddImage(() => Resources_MultiResImages.FB_arrow_48, ImageListSize.Size48x48);
                    fb_required.AddImage(() => Resources_MultiResImages.FB_arrow_64, ImageListSize.Size64x64);
                    fb_required.AddImage(() => Resources_MultiResImages.FB_arrow_128, ImageListSize.Size128x128);
                }

                // Returns the fb_required cache.
                return fb_required;
            }
        }

        /// <summary>
        /// Gets the 'fb' resource image list.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList FbResource
        {
            // Cached in fb_resource and filled separately from FbRequired. The two share only the
            // FB_ resource prefix.
            get
            {
                if (fb_resource == null)
                {
                    fb_resource = new RenriVel.Common.UI.ImageList.ImageList();
                    // The entries come from the FB_home_ resources, one for each of the seven
                    // sizes.
                    fb_resource.AddImage(() => Resources_MultiResImages.FB_home_16, ImageListSize.Size16x16);
                    fb_resource.AddImage(() => Resources_MultiResImages.FB_home_20, ImageListSize.Size20x20);
                    fb_resource.AddImage(() => Resources_MultiResImages.FB_home_24, ImageListSize.Size24x24);
                    fb_resource.AddImage(() => Resources_MultiResImages.FB_home_32, ImageListSize.Size32x32);
                    fb_resource.AddImage(() => Resources_MultiResImages.FB_home_48, ImageListSize.Size48x48);
                    fb_resource.AddImage(() => Resources_MultiResImages.FB_home_64, ImageListSize.Size64x64);
                    fb_resource.AddImage(() => Resources_MultiResImages.FB_home_128, ImageListSize.Size128x128);
                }

                // Returns the fb_resource cache.
                return fb_resource;
            }
        }

        /// <summary>
        /// Gets the 'dismiss' image list.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Dismiss
        {
            // Lazily builds the Dismiss list, cached in dismiss.
            get
            {
                if (dismiss == null)
                {
                    dismiss = new RenriVel.Common.UI.ImageList.ImageList();
                    // Registers the seven Dismiss_ resources in ascending size order.
                    dismiss.AddImage(() => Resources_MultiResImages.Dismiss_16, ImageListSize.Size16x16);
                    dismiss.AddImage(() => Resources_MultiResImages.Dismiss_20, ImageListSize.Size20x20);
                    dismiss.AddImage(() => Resources_MultiResImages.Dismiss_24, ImageListSize.Size24x24);
                    dismiss.AddImage(() => Resources_MultiResImages.Dismiss_32, ImageListSize.Size32x32);
                    dismiss.AddImage(() => Resources_MultiResImages.Dismiss_48, ImageListSize.Size48x48);
                    dismiss.AddImage(() => Resources_MultiResImages.Dismiss_64, ImageListSize.Size64x64);
                    dismiss.AddImage(() => Resources_MultiResImages.Dismiss_128, ImageListSize.Size128x128);
                }

                // Returns the cached dismiss list.
                return dismiss;
            }
        }

        /// <summary>
        /// Gets the 'dismiss' gray image list.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList DismissGray
        {
            // Gray counterpart of Dismiss, cached separately in dismissGray.
            get
            {
                if (dismissGray == null)
                {
                    dismissGray = new RenriVel.Common.UI.ImageList.ImageList();
                    // Uses the Dismiss_gray_ resources. Like every getter here, it registers 16,
                    // 20, 24, 32, 48, 64 and 128 pixel entries.
                    dismissGray.AddImage(() => Resources_MultiResImages.Dismiss_gray_16, ImageListSize.Size16x16);
                    dismissGray.AddImage(() => Resources_MultiResImages.Dismiss_gray_20, ImageListSize.Size20x20);
                    dismissGray.AddImage(() => Resources_MultiResImages.Dismiss_gray_24, ImageListSize.Size24x24);
                    dismissGray.AddImage(() => Resources_MultiResImages.Dismiss_gray_32, ImageListSize.Size32x32);
                    dismissGray.AddImage(() => Resources_MultiResImages.Dismiss_gray_48, ImageListSize.Size48x48);
                    dismissGray.AddImage(() => Resources_MultiResImages.Dismiss_gray_64, ImageListSize.Size64x64);
                    dismissGray.AddImage(() => Resources_MultiResImages.Dismiss_gray_128, ImageListSize.Size128x128);
                }

                // Returns the dismissGray cache, built at most once by this getter.
                return dismissGray;
            }
        }
    }
}
