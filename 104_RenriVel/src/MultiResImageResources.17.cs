/*
 * Provides twenty static icon families, each an ImageList that holds one picture at several sizes,
 * every entry tagged with an ImageListSize value. Each property getter builds its list lazily. It
 * checks its own backing field for null, creates an empty ImageList, stores it in the field,
 * registers one lambda per size through AddImage, and returns the field. While the field stays
 * non-null, later calls return that same instance. The lambdas read the Resources_MultiResImages
 * properties only when something invokes them, so building a list loads no image. Ten families
 * carry seven square sizes from 16 to 128, six carry five sizes from 64 to 256, two carry six
 * sizes from 48 to 256, and the two logo families carry three entries tagged Custom.
 */
using System.Drawing.Drawing2D;
using RenriVel.Common.UI.ImageList;

namespace RenriVel
{
    public static partial class MultiResImageResources
    {
        /// <summary>
        /// Shared ImageList for the AlignTopLeft resources, with seven entries tagged 16, 20, 24,
        /// 32, 48, 64 and 128 pixels; the getter is its only member and does all the work.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList AlignTopLeft
        {
            get
            {
                // Null means the list has not been built yet. The first caller fills the field and
                // every later caller skips straight to the return, so the AddImage calls below run
                // at most once per non-null lifetime of the field.
                if(_alignTopLeft == null)
                {
                    // The field is assigned before any AddImage call runs. If one of those calls
                    // throws, the field already holds a partly filled list, and later calls return
                    // that list without rebuilding it.
                    _alignTopLeft = new RenriVel.Common.UI.ImageList.ImageList();
                    // AddImage receives a lambda rather than an image. Nothing here invokes the
                    // lambda, so the getter reads no resource. The 128 entry comes first because
                    // the calls follow the text order of the resource names, in which "128" sorts
                    // before "16".
                    _alignTopLeft.AddImage(() =>
                    {
                        // Runs only when the lambda is invoked. The tag passed beside this lambda
                        // must carry the same number as the resource suffix, here 128 with
                        // Size128x128.
                        return Resources_MultiResImages.AlignTopLeft_128;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    // Pairs AlignTopLeft_16 with Size16x16. When adding or removing a size, change
                    // the resource suffix and the tag together, because a mismatch would label a
                    // 16-pixel picture as some other size.
                    _alignTopLeft.AddImage(() =>
                    {
                        return Resources_MultiResImages.AlignTopLeft_16;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _alignTopLeft.AddImage(() =>
                    {
                        return Resources_MultiResImages.AlignTopLeft_20;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    // Entries 20, 24 and 32 fill the steps between 16 and 48, giving the
                    // seven-step ladder 16, 20, 24, 32, 48, 64, 128 that nine other families
                    // repeat.
                    _alignTopLeft.AddImage(() =>
                    {
                        return Resources_MultiResImages.AlignTopLeft_24;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _alignTopLeft.AddImage(() =>
                    {
                        return Resources_MultiResImages.AlignTopLeft_32;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _alignTopLeft.AddImage(() =>
                    {
                        return Resources_MultiResImages.AlignTopLeft_48;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _alignTopLeft.AddImage(() =>
                    {
                        return Resources_MultiResImages.AlignTopLeft_64;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // On the first access this returns the list that was just filled with seven
                // entries. On every later access it returns the same object, so callers share one
                // instance.
                return _alignTopLeft;
            }
        }
        /// <summary>
        /// Same seven-size layout as AlignTopLeft, but over the AlignTopRight resources and its own
        /// field. Each family needs a separate field; if two getters shared one, the first getter
        /// called would fix the icons that both return.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList AlignTopRight
        {
            get
            {
                // The null test and the assignment below both use _alignTopRight, so the list
                // built here is the one every later call receives.
                if(_alignTopRight == null)
                {
                    _alignTopRight = new RenriVel.Common.UI.ImageList.ImageList();
                    // Registered in the same text order as AlignTopLeft: 128, 16, 20, 24, 32, 48,
                    // 64.
                    _alignTopRight.AddImage(() =>
                    {
                        return Resources_MultiResImages.AlignTopRight_128;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _alignTopRight.AddImage(() =>
                    {
                        return Resources_MultiResImages.AlignTopRight_16;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _alignTopRight.AddImage(() =>
                    {
                        return Resources_MultiResImages.AlignTopRight_20;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _alignTopRight.AddImage(() =>
                    {
                        return Resources_MultiResImages.AlignTopRight_24;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _alignTopRight.AddImage(() =>
                    {
                        return Resources_MultiResImages.AlignTopRight_32;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _alignTopRight.AddImage(() =>
                    {
                        return Resources_MultiResImages.AlignTopRight_48;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _alignTopRight.AddImage(() =>
                    {
                        return Resources_MultiResImages.AlignTopRight_64;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Returns the cached list holding seven lambdas; none of them has run yet unless a
                // consumer has already asked for an image.
                return _alignTopRight;
            }
        }
        /// <summary>
        /// Seven-entry list over the AIReply resources. Note the field name _aIReply, with a
        /// lower-case a, when searching for where the cache is held.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList AIReply
        {
            get
            {
                // Null triggers the one-time build; a non-null field, even one holding a partly
                // filled list, is returned as is.
                if(_aIReply == null)
                {
                    _aIReply = new RenriVel.Common.UI.ImageList.ImageList();
                    // Each lambda captures nothing but a static property read, so the list holds
                    // no reference to this class beyond the delegates themselves.
                    _aIReply.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIReply_128;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _aIReply.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIReply_16;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _aIReply.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIReply_20;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _aIReply.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIReply_24;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _aIReply.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIReply_32;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _aIReply.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIReply_48;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _aIReply.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIReply_64;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Returns the shared AIReply list.
                return _aIReply;
            }
        }
        /// <summary>
        /// Seven-entry list over the AIReplyAll resources, with the same tags and call order as
        /// AIReply, so both reply icons offer matching sizes.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList AIReplyAll
        {
            get
            {
                // The _aIReplyAll field is separate from _aIReply. The build here does not touch
                // the AIReply list, and the order in which the two properties are first read does
                // not matter.
                if(_aIReplyAll == null)
                {
                    _aIReplyAll = new RenriVel.Common.UI.ImageList.ImageList();
                    // As in the other seven-size families, the 128 entry is registered first,
                    // ahead of the ascending run from 16 to 64.
                    _aIReplyAll.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIReplyAll_128;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _aIReplyAll.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIReplyAll_16;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _aIReplyAll.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIReplyAll_20;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _aIReplyAll.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIReplyAll_24;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _aIReplyAll.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIReplyAll_32;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _aIReplyAll.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIReplyAll_48;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _aIReplyAll.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIReplyAll_64;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Returns the cached AIReplyAll list.
                return _aIReplyAll;
            }
        }
        /// <summary>
        /// The property is named FlagBlack, while its field and resources use the spelling
        /// Flag_black. A rename has to be searched under both spellings.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList FlagBlack
        {
            get
            {
                // First access builds the list into _flag_black; later accesses skip the block.
                if(_flag_black == null)
                {
                    _flag_black = new RenriVel.Common.UI.ImageList.ImageList();
                    // Pairs Flag_black_128 with Size128x128, then continues with the usual 16 to
                    // 64 run below.
                    _flag_black.AddImage(() =>
                    {
                        return Resources_MultiResImages.Flag_black_128;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _flag_black.AddImage(() =>
                    {
                        return Resources_MultiResImages.Flag_black_16;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _flag_black.AddImage(() =>
                    {
                        return Resources_MultiResImages.Flag_black_20;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _flag_black.AddImage(() =>
                    {
                        return Resources_MultiResImages.Flag_black_24;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _flag_black.AddImage(() =>
                    {
                        return Resources_MultiResImages.Flag_black_32;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _flag_black.AddImage(() =>
                    {
                        return Resources_MultiResImages.Flag_black_48;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _flag_black.AddImage(() =>
                    {
                        return Resources_MultiResImages.Flag_black_64;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Returns the cached Flag_black list of seven entries.
                return _flag_black;
            }
        }
        /// <summary>
        /// Three-entry list over the AccuWeather_black resources. It is the only shape in this
        /// class besides its white counterpart that uses no square size tags.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList AccuWeatherBlack
        {
            get
            {
                // The same lazy-build rule applies: the first access fills _accuWeather_black and
                // later accesses reuse it.
                if(_accuWeather_black == null)
                {
                    // The list starts empty, and the three AddImage calls below are its only
                    // entries.
                    _accuWeather_black = new RenriVel.Common.UI.ImageList.ImageList();
                    _accuWeather_black.AddImage(() =>
                    {
                        // All three logo images are tagged ImageListSize.Custom rather than a square
                        // size, so the size tag alone does not tell them apart. Only the resource
                        // names carry 15, 30 and 60, which double at each step.
                        return Resources_MultiResImages.AccuWeather_black_15;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Custom);
                    // Second entry, the 30 variant. The calls run in ascending order of the name
                    // suffix: 15, 30, 60.
                    _accuWeather_black.AddImage(() =>
                    {
                        return Resources_MultiResImages.AccuWeather_black_30;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Custom);
                    // Last of the three logo entries. A fourth variant would need a new resource
                    // and another Custom-tagged call here.
                    _accuWeather_black.AddImage(() =>
                    {
                        return Resources_MultiResImages.AccuWeather_black_60;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Custom);
                }
                // Returns the cached black logo list.
                return _accuWeather_black;
            }
        }
        /// <summary>
        /// White counterpart of AccuWeatherBlack, held in its own field _accuWeather_white, so the
        /// two lists are built and cached independently.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList AccuWeatherWhite
        {
            get
            {
                // Null triggers the build. Reading AccuWeatherBlack first has no effect on this
                // field.
                if(_accuWeather_white == null)
                {
                    _accuWeather_white = new RenriVel.Common.UI.ImageList.ImageList();
                    _accuWeather_white.AddImage(() =>
                    {
                        // Same pattern as AccuWeatherBlack: three images tagged
                        // ImageListSize.Custom, with 15, 30 and 60 appearing only in the resource
                        // names. Keep the two sets alike so that swapping black for white on a
                        // light or dark background finds the same entries.
                        return Resources_MultiResImages.AccuWeather_white_15;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Custom);
                    // Middle entry, the 30 variant, tagged Custom like its neighbours.
                    _accuWeather_white.AddImage(() =>
                    {
                        return Resources_MultiResImages.AccuWeather_white_30;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Custom);
                    // Final entry, the 60 variant. The white list ends with the same suffix as the
                    // black one.
                    _accuWeather_white.AddImage(() =>
                    {
                        return Resources_MultiResImages.AccuWeather_white_60;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Custom);
                }
                // Returns the cached white logo list.
                return _accuWeather_white;
            }
        }
        /// <summary>
        /// Five-entry list over the AIDisable resources, tagged 64, 80, 96, 128 and 256. It has no
        /// entry tagged below 64, unlike the seven-size families.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList AIDisable
        {
            get
            {
                // One-time build guarded by the null test on _aIDisable.
                if(_aIDisable == null)
                {
                    _aIDisable = new RenriVel.Common.UI.ImageList.ImageList();
                    // Calls follow the text order of the suffixes: 128, 256, 64, 80, 96. "128" and
                    // "256" sort before "64" as text, though not as numbers.
                    _aIDisable.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIDisable_128;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _aIDisable.AddImage(() =>
                    {
                        // Size256x256 appears only in the large-icon families (AIDisable,
                        // AIEnable, AIUserAction, the three Setup lists and the two Categories
                        // lists).
                        return Resources_MultiResImages.AIDisable_256;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size256x256);
                    _aIDisable.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIDisable_64;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
                    _aIDisable.AddImage(() =>
                    {
                        // Size80x80 and Size96x96 sit between 64 and 128, steps that the
                        // seven-size families lack.
                        return Resources_MultiResImages.AIDisable_80;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size80x80);
                    _aIDisable.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIDisable_96;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size96x96);
                }
                // Returns the cached AIDisable list.
                return _aIDisable;
            }
        }
        /// <summary>
        /// Five-entry list over the AIEnable resources, with the same tags and call order as
        /// AIDisable, so the enabled and disabled pictures cover the same sizes.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList AIEnable
        {
            get
            {
                // Uses its own field _aIEnable. Sharing _aIDisable would make both properties
                // return whichever set was built first.
                if(_aIEnable == null)
                {
                    _aIEnable = new RenriVel.Common.UI.ImageList.ImageList();
                    // Starts with 128, then 256, then 64, 80 and 96, matching AIDisable call for
                    // call.
                    _aIEnable.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIEnable_128;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _aIEnable.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIEnable_256;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size256x256);
                    _aIEnable.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIEnable_64;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
                    _aIEnable.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIEnable_80;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size80x80);
                    _aIEnable.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIEnable_96;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size96x96);
                }
                // Returns the cached AIEnable list.
                return _aIEnable;
            }
        }
        /// <summary>
        /// Third member of the five-size group, over the AIUserAction resources, with the same tags
        /// 64, 80, 96, 128 and 256.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList AIUserAction
        {
            get
            {
                // First access builds the list into _aIUserAction, and later accesses reuse it.
                if(_aIUserAction == null)
                {
                    _aIUserAction = new RenriVel.Common.UI.ImageList.ImageList();
                    // Same text-sorted call order as AIDisable and AIEnable: 128, 256, 64, 80, 96.
                    _aIUserAction.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIUserAction_128;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _aIUserAction.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIUserAction_256;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size256x256);
                    _aIUserAction.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIUserAction_64;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
                    _aIUserAction.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIUserAction_80;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size80x80);
                    _aIUserAction.AddImage(() =>
                    {
                        return Resources_MultiResImages.AIUserAction_96;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size96x96);
                }
                // Returns the cached AIUserAction list.
                return _aIUserAction;
            }
        }
        /// <summary>
        /// Seven-entry list over the EmSyncLogo resources, with the same tags and call order as
        /// AlignTopLeft: 128 first, then 16 through 64.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList EmSyncLogo
        {
            get
            {
                // Null test on _emSyncLogo guards the one-time build.
                if(_emSyncLogo == null)
                {
                    _emSyncLogo = new RenriVel.Common.UI.ImageList.ImageList();
                    // Example pairing: EmSyncLogo_128 with Size128x128. Each later call pairs the
                    // next suffix with its matching tag.
                    _emSyncLogo.AddImage(() =>
                    {
                        return Resources_MultiResImages.EmSyncLogo_128;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _emSyncLogo.AddImage(() =>
                    {
                        return Resources_MultiResImages.EmSyncLogo_16;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _emSyncLogo.AddImage(() =>
                    {
                        return Resources_MultiResImages.EmSyncLogo_20;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _emSyncLogo.AddImage(() =>
                    {
                        return Resources_MultiResImages.EmSyncLogo_24;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _emSyncLogo.AddImage(() =>
                    {
                        return Resources_MultiResImages.EmSyncLogo_32;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _emSyncLogo.AddImage(() =>
                    {
                        return Resources_MultiResImages.EmSyncLogo_48;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _emSyncLogo.AddImage(() =>
                    {
                        return Resources_MultiResImages.EmSyncLogo_64;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Returns the cached EmSyncLogo list.
                return _emSyncLogo;
            }
        }
        /// <summary>
        /// Seven-entry list over the EmSyncLocalDesktop resources. It carries the same tags as
        /// EmSyncLogo but registers them in descending numeric order: 128, 64, 48, 32, 24, 20, 16.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList EmSyncLocalDesktop
        {
            get
            {
                // One-time build into _emSyncLocalDesktop.
                if(_emSyncLocalDesktop == null)
                {
                    _emSyncLocalDesktop = new RenriVel.Common.UI.ImageList.ImageList();
                    // The call order differs from the text-sorted families, but each call still
                    // pairs a suffix with its matching tag. For example, EmSyncLocalDesktop_64
                    // goes with Size64x64.
                    _emSyncLocalDesktop.AddImage(() =>
                    {
                        return Resources_MultiResImages.EmSyncLocalDesktop_128;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _emSyncLocalDesktop.AddImage(() =>
                    {
                        return Resources_MultiResImages.EmSyncLocalDesktop_64;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
                    _emSyncLocalDesktop.AddImage(() =>
                    {
                        return Resources_MultiResImages.EmSyncLocalDesktop_48;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _emSyncLocalDesktop.AddImage(() =>
                    {
                        return Resources_MultiResImages.EmSyncLocalDesktop_32;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _emSyncLocalDesktop.AddImage(() =>
                    {
                        return Resources_MultiResImages.EmSyncLocalDesktop_24;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _emSyncLocalDesktop.AddImage(() =>
                    {
                        return Resources_MultiResImages.EmSyncLocalDesktop_20;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _emSyncLocalDesktop.AddImage(() =>
                    {
                        // The smallest size comes last here, whereas the text-sorted families
                        // register it second.
                        return Resources_MultiResImages.EmSyncLocalDesktop_16;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                }
                // Returns the cached EmSyncLocalDesktop list.
                return _emSyncLocalDesktop;
            }
        }
        /// <summary>
        /// Five-entry list over the SetupAuto resources, with tags 64, 80, 96, 128 and 256, the
        /// same set as the AI five-size group.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList SetupAuto
        {
            get
            {
                // Null test on _setupAuto guards the build.
                if(_setupAuto == null)
                {
                    _setupAuto = new RenriVel.Common.UI.ImageList.ImageList();
                    // The order here is 128, then 64, 80, 96 ascending, with 256 last. This
                    // differs from the AI group, which puts 256 second.
                    _setupAuto.AddImage(() =>
                    {
                        return Resources_MultiResImages.SetupAuto_128;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _setupAuto.AddImage(() =>
                    {
                        return Resources_MultiResImages.SetupAuto_64;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
                    _setupAuto.AddImage(() =>
                    {
                        return Resources_MultiResImages.SetupAuto_80;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size80x80);
                    _setupAuto.AddImage(() =>
                    {
                        return Resources_MultiResImages.SetupAuto_96;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size96x96);
                    // The 256 entry is added last in all three Setup lists.
                    _setupAuto.AddImage(() =>
                    {
                        return Resources_MultiResImages.SetupAuto_256;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size256x256);
                }
                // Returns the cached SetupAuto list.
                return _setupAuto;
            }
        }
        /// <summary>
        /// Five-entry list over the SetupBasic resources, with the same tags and call order as
        /// SetupAuto.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList SetupBasic
        {
            get
            {
                // Uses its own field _setupBasic, so each Setup family is cached independently of
                // the other two.
                if(_setupBasic == null)
                {
                    _setupBasic = new RenriVel.Common.UI.ImageList.ImageList();
                    // Order: 128, 64, 80, 96, 256, matching SetupAuto and SetupCustom.
                    _setupBasic.AddImage(() =>
                    {
                        return Resources_MultiResImages.SetupBasic_128;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _setupBasic.AddImage(() =>
                    {
                        return Resources_MultiResImages.SetupBasic_64;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
                    _setupBasic.AddImage(() =>
                    {
                        return Resources_MultiResImages.SetupBasic_80;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size80x80);
                    _setupBasic.AddImage(() =>
                    {
                        return Resources_MultiResImages.SetupBasic_96;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size96x96);
                    _setupBasic.AddImage(() =>
                    {
                        return Resources_MultiResImages.SetupBasic_256;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size256x256);
                }
                // Returns the cached SetupBasic list.
                return _setupBasic;
            }
        }
        /// <summary>
        /// Third Setup family, over the SetupCustom resources, with the same five tags and order as
        /// SetupAuto and SetupBasic.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList SetupCustom
        {
            get
            {
                // One-time build into _setupCustom.
                if(_setupCustom == null)
                {
                    _setupCustom = new RenriVel.Common.UI.ImageList.ImageList();
                    // Pairs SetupCustom_128 with Size128x128. The remaining calls add 64, 80, 96
                    // and then 256.
                    _setupCustom.AddImage(() =>
                    {
                        return Resources_MultiResImages.SetupCustom_128;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _setupCustom.AddImage(() =>
                    {
                        return Resources_MultiResImages.SetupCustom_64;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
                    _setupCustom.AddImage(() =>
                    {
                        return Resources_MultiResImages.SetupCustom_80;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size80x80);
                    _setupCustom.AddImage(() =>
                    {
                        return Resources_MultiResImages.SetupCustom_96;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size96x96);
                    _setupCustom.AddImage(() =>
                    {
                        return Resources_MultiResImages.SetupCustom_256;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size256x256);
                }
                // Returns the cached SetupCustom list.
                return _setupCustom;
            }
        }
        /// <summary>
        /// Six-entry list over the CategoriesGoogle resources, tagged 48, 64, 80, 96, 128 and 256.
        /// It has one more step than the five-size group, reaching down to 48.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList CategoriesGoogle
        {
            get
            {
                // Null test on _categoriesGoogle guards the build.
                if(_categoriesGoogle == null)
                {
                    _categoriesGoogle = new RenriVel.Common.UI.ImageList.ImageList();
                    // Order: 128 first, then 48, 64, 80, 96 ascending, and 256 last.
                    _categoriesGoogle.AddImage(() =>
                    {
                        return Resources_MultiResImages.CategoriesGoogle_128;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _categoriesGoogle.AddImage(() =>
                    {
                        // Size48x48 is the smallest tag here. No entry exists for 16 through 32.
                        return Resources_MultiResImages.CategoriesGoogle_48;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _categoriesGoogle.AddImage(() =>
                    {
                        return Resources_MultiResImages.CategoriesGoogle_64;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
                    _categoriesGoogle.AddImage(() =>
                    {
                        return Resources_MultiResImages.CategoriesGoogle_80;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size80x80);
                    _categoriesGoogle.AddImage(() =>
                    {
                        return Resources_MultiResImages.CategoriesGoogle_96;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size96x96);
                    _categoriesGoogle.AddImage(() =>
                    {
                        return Resources_MultiResImages.CategoriesGoogle_256;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size256x256);
                }
                // Returns the cached CategoriesGoogle list.
                return _categoriesGoogle;
            }
        }
        /// <summary>
        /// Six-entry list over the CategoriesPrimary resources, with the same tags and order as
        /// CategoriesGoogle, so the two category pictures offer matching sizes.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList CategoriesPrimary
        {
            get
            {
                // One-time build into _categoriesPrimary.
                if(_categoriesPrimary == null)
                {
                    _categoriesPrimary = new RenriVel.Common.UI.ImageList.ImageList();
                    // Begins with 128, then 48, 64, 80, 96, and ends with 256.
                    _categoriesPrimary.AddImage(() =>
                    {
                        return Resources_MultiResImages.CategoriesPrimary_128;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _categoriesPrimary.AddImage(() =>
                    {
                        return Resources_MultiResImages.CategoriesPrimary_48;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _categoriesPrimary.AddImage(() =>
                    {
                        return Resources_MultiResImages.CategoriesPrimary_64;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
                    _categoriesPrimary.AddImage(() =>
                    {
                        return Resources_MultiResImages.CategoriesPrimary_80;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size80x80);
                    _categoriesPrimary.AddImage(() =>
                    {
                        return Resources_MultiResImages.CategoriesPrimary_96;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size96x96);
                    _categoriesPrimary.AddImage(() =>
                    {
                        return Resources_MultiResImages.CategoriesPrimary_256;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size256x256);
                }
                // Returns the cached CategoriesPrimary list.
                return _categoriesPrimary;
            }
        }
        /// <summary>
        /// Seven-entry list over the LayoutBottom resources, with the same tags as AlignTopLeft but
        /// registered in ascending numeric order from 16 to 128.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList LayoutBottom
        {
            get
            {
                // Null test on _layoutBottom guards the build.
                if(_layoutBottom == null)
                {
                    _layoutBottom = new RenriVel.Common.UI.ImageList.ImageList();
                    // The smallest size is registered first here, whereas the text-sorted families
                    // put 128 first. The tag set is still 16, 20, 24, 32, 48, 64, 128.
                    _layoutBottom.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutBottom_16;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _layoutBottom.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutBottom_20;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _layoutBottom.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutBottom_24;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _layoutBottom.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutBottom_32;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _layoutBottom.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutBottom_48;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _layoutBottom.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutBottom_64;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
                    // The 128 entry closes the ascending run in all three Layout families.
                    _layoutBottom.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutBottom_128;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                }
                // Returns the cached LayoutBottom list.
                return _layoutBottom;
            }
        }
        /// <summary>
        /// Seven-entry list over the LayoutDetailRight resources, with the same tags and ascending
        /// order as LayoutBottom.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList LayoutDetailRight
        {
            get
            {
                // One-time build into _layoutDetailRight.
                if(_layoutDetailRight == null)
                {
                    _layoutDetailRight = new RenriVel.Common.UI.ImageList.ImageList();
                    // Pairs LayoutDetailRight_16 with Size16x16. Each following call steps up to
                    // the next size.
                    _layoutDetailRight.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutDetailRight_16;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _layoutDetailRight.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutDetailRight_20;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _layoutDetailRight.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutDetailRight_24;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _layoutDetailRight.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutDetailRight_32;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _layoutDetailRight.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutDetailRight_48;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _layoutDetailRight.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutDetailRight_64;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
                    _layoutDetailRight.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutDetailRight_128;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                }
                // Returns the cached LayoutDetailRight list.
                return _layoutDetailRight;
            }
        }
        /// <summary>
        /// Seven-entry list over the LayoutNoDetail resources. It is the third Layout family, with
        /// the same tags and ascending order as the other two.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList LayoutNoDetail
        {
            get
            {
                // Null test on _layoutNoDetail guards the one-time build.
                if(_layoutNoDetail == null)
                {
                    _layoutNoDetail = new RenriVel.Common.UI.ImageList.ImageList();
                    // Starts at 16 and climbs through 20, 24, 32, 48 and 64 to 128, each resource
                    // matched to the tag of the same number.
                    _layoutNoDetail.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutNoDetail_16;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _layoutNoDetail.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutNoDetail_20;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _layoutNoDetail.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutNoDetail_24;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _layoutNoDetail.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutNoDetail_32;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _layoutNoDetail.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutNoDetail_48;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _layoutNoDetail.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutNoDetail_64;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
                    _layoutNoDetail.AddImage(() =>
                    {
                        return Resources_MultiResImages.LayoutNoDetail_128;
                    }, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                }
                // Returns the cached LayoutNoDetail list, the same instance on every call while
                // the field stays non-null.
                return _layoutNoDetail;
            }
        }
    }
}
