/*
 * Lazily builds and caches one shared multi-resolution ImageList per icon, each filled with
 * loaders for the pixel sizes the resource class provides for that icon. Each static property
 * reads its own static backing field. On the first get it creates an ImageList and calls AddImage
 * once per size, pairing a Resources_MultiResImages member with the matching ImageListSize value.
 * Later gets skip that block and return the cached instance, so all callers share one object per
 * icon. The properties share no state with each other and can be read in any order.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel
{
    /// <summary>
    /// Provides access to multi-resolution images from the Resources_MultiResImages class.
    /// </summary>
    public static partial class MultiResImageResources
    {
        /// <summary>
        /// Gives the forward icon as a seven-entry list covering 16, 20, 24, 32, 48, 64 and 128
        /// pixels, registered from the largest size down to the smallest.
        /// </summary>
        public static ImageList ForwardFilled
        {
            get
            {
                // The null test is the only thing that decides whether to build the list, and
                // nothing in this class sets the field back to null. So after the first successful
                // get, every later get returns the same object without touching the resource class
                // again.
                if (_forwardFilled == null)
                {
                    // The new list is stored in the field before any image is added. If one of the
                    // AddImage calls below throws, the field already holds a partly filled list,
                    // and later gets return that list as it is instead of retrying.
                    _forwardFilled = new ImageList();
                    // The image is passed as a lambda, not as a value, so this getter reads no
                    // resource property itself. When Resources_MultiResImages.ForwardFilled_128 is
                    // actually read, and how often, is left to ImageList.AddImage and the code
                    // that later asks for an image.
                    _forwardFilled.AddImage(() => Resources_MultiResImages.ForwardFilled_128, ImageListSize.Size128x128);
                    _forwardFilled.AddImage(() => Resources_MultiResImages.ForwardFilled_64, ImageListSize.Size64x64);
                    _forwardFilled.AddImage(() => Resources_MultiResImages.ForwardFilled_48, ImageListSize.Size48x48);
                    _forwardFilled.AddImage(() => Resources_MultiResImages.ForwardFilled_32, ImageListSize.Size32x32);
                    _forwardFilled.AddImage(() => Resources_MultiResImages.ForwardFilled_24, ImageListSize.Size24x24);
                    _forwardFilled.AddImage(() => Resources_MultiResImages.ForwardFilled_20, ImageListSize.Size20x20);
                    _forwardFilled.AddImage(() => Resources_MultiResImages.ForwardFilled_16, ImageListSize.Size16x16);
                }

                // The returned list is the shared cached instance, not a copy. A caller that adds
                // images to it changes what every later caller of ForwardFilled receives.
                return _forwardFilled;
            }
        }
        /// <summary>
        /// Uses the same seven sizes as ForwardFilled but registers them smallest first. Each call
        /// names its ImageListSize explicitly, so every image is tied to its size by the second
        /// argument rather than by its position in the sequence.
        /// </summary>
        public static ImageList FlagBlack2
        {
            get
            {
                // The same lazy pattern as ForwardFilled, guarded by its own field, _flagBlack2.
                // Reading FlagBlack2 never builds or touches any other property's list.
                if (_flagBlack2 == null)
                {
                    _flagBlack2 = new ImageList();
                    _flagBlack2.AddImage(() => Resources_MultiResImages.FlagBlack2_16, ImageListSize.Size16x16);
                    _flagBlack2.AddImage(() => Resources_MultiResImages.FlagBlack2_20, ImageListSize.Size20x20);
                    _flagBlack2.AddImage(() => Resources_MultiResImages.FlagBlack2_24, ImageListSize.Size24x24);
                    _flagBlack2.AddImage(() => Resources_MultiResImages.FlagBlack2_32, ImageListSize.Size32x32);
                    _flagBlack2.AddImage(() => Resources_MultiResImages.FlagBlack2_48, ImageListSize.Size48x48);
                    _flagBlack2.AddImage(() => Resources_MultiResImages.FlagBlack2_64, ImageListSize.Size64x64);
                    _flagBlack2.AddImage(() => Resources_MultiResImages.FlagBlack2_128, ImageListSize.Size128x128);
                }

                return _flagBlack2;
            }
        }
        /// <summary>
        /// Seven sizes from 16 to 128. The 128-pixel image is added first and the rest follow in
        /// ascending order, 16, 20, 24, 32, 48, 64.
        /// </summary>
        public static ImageList AISummaryStar
        {
            get
            {
                // Builds the list only when _aISummaryStar is still null. After the first build
                // this getter only reads the field and returns it.
                if (_aISummaryStar == null)
                {
                    _aISummaryStar = new ImageList();
                    _aISummaryStar.AddImage(() => Resources_MultiResImages.AISummaryStar_128, ImageListSize.Size128x128);
                    _aISummaryStar.AddImage(() => Resources_MultiResImages.AISummaryStar_16, ImageListSize.Size16x16);
                    _aISummaryStar.AddImage(() => Resources_MultiResImages.AISummaryStar_20, ImageListSize.Size20x20);
                    _aISummaryStar.AddImage(() => Resources_MultiResImages.AISummaryStar_24, ImageListSize.Size24x24);
                    _aISummaryStar.AddImage(() => Resources_MultiResImages.AISummaryStar_32, ImageListSize.Size32x32);
                    _aISummaryStar.AddImage(() => Resources_MultiResImages.AISummaryStar_48, ImageListSize.Size48x48);
                    _aISummaryStar.AddImage(() => Resources_MultiResImages.AISummaryStar_64, ImageListSize.Size64x64);
                }

                return _aISummaryStar;
            }
        }
        /// <summary>
        /// Seven sizes from 16 to 128, added in ascending order. The structure matches
        /// MessageSource line for line, and only the resource members differ.
        /// </summary>
        public static ImageList MessageHeader
        {
            get
            {
                // The guard on _messageHeader means the seven delegates below are registered once.
                // Repeated reads never add duplicate entries for the same size.
                if (_messageHeader == null)
                {
                    _messageHeader = new ImageList();
                    _messageHeader.AddImage(() => Resources_MultiResImages.MessageHeader_16, ImageListSize.Size16x16);
                    _messageHeader.AddImage(() => Resources_MultiResImages.MessageHeader_20, ImageListSize.Size20x20);
                    _messageHeader.AddImage(() => Resources_MultiResImages.MessageHeader_24, ImageListSize.Size24x24);
                    _messageHeader.AddImage(() => Resources_MultiResImages.MessageHeader_32, ImageListSize.Size32x32);
                    _messageHeader.AddImage(() => Resources_MultiResImages.MessageHeader_48, ImageListSize.Size48x48);
                    _messageHeader.AddImage(() => Resources_MultiResImages.MessageHeader_64, ImageListSize.Size64x64);
                    _messageHeader.AddImage(() => Resources_MultiResImages.MessageHeader_128, ImageListSize.Size128x128);
                }

                return _messageHeader;
            }
        }
        /// <summary>
        /// Seven sizes from 16 to 128, added in ascending order, each paired with the ImageListSize
        /// of the same pixel count as the resource's suffix.
        /// </summary>
        public static ImageList MessageSource
        {
            get
            {
                // Builds the list only when _messageSource is still null. Later calls return the
                // cached list unchanged.
                if (_messageSource == null)
                {
                    _messageSource = new ImageList();
                    _messageSource.AddImage(() => Resources_MultiResImages.MessageSource_16, ImageListSize.Size16x16);
                    _messageSource.AddImage(() => Resources_MultiResImages.MessageSource_20, ImageListSize.Size20x20);
                    _messageSource.AddImage(() => Resources_MultiResImages.MessageSource_24, ImageListSize.Size24x24);
                    _messageSource.AddImage(() => Resources_MultiResImages.MessageSource_32, ImageListSize.Size32x32);
                    _messageSource.AddImage(() => Resources_MultiResImages.MessageSource_48, ImageListSize.Size48x48);
                    _messageSource.AddImage(() => Resources_MultiResImages.MessageSource_64, ImageListSize.Size64x64);
                    _messageSource.AddImage(() => Resources_MultiResImages.MessageSource_128, ImageListSize.Size128x128);
                }

                return _messageSource;
            }
        }
        /// <summary>
        /// Seven sizes from 16 to 128. As in AISummaryStar, the 128-pixel entry comes first and the
        /// smaller sizes follow from 16 upward.
        /// </summary>
        public static ImageList Cloud
        {
            get
            {
                // The guard on _cloud makes the seven AddImage calls below run only on the first
                // read. From then on the getter only reads and returns the field.
                if (_cloud == null)
                {
                    _cloud = new ImageList();
                    _cloud.AddImage(() => Resources_MultiResImages.Cloud_128, ImageListSize.Size128x128);
                    _cloud.AddImage(() => Resources_MultiResImages.Cloud_16, ImageListSize.Size16x16);
                    _cloud.AddImage(() => Resources_MultiResImages.Cloud_20, ImageListSize.Size20x20);
                    _cloud.AddImage(() => Resources_MultiResImages.Cloud_24, ImageListSize.Size24x24);
                    _cloud.AddImage(() => Resources_MultiResImages.Cloud_32, ImageListSize.Size32x32);
                    _cloud.AddImage(() => Resources_MultiResImages.Cloud_48, ImageListSize.Size48x48);
                    _cloud.AddImage(() => Resources_MultiResImages.Cloud_64, ImageListSize.Size64x64);
                }

                return _cloud;
            }
        }
        /// <summary>
        /// Registers a single 128 by 128 image, so the list holds exactly one entry. Which image is
        /// served when a caller asks this list for another size is decided inside ImageList, not
        /// here.
        /// </summary>
        public static ImageList SpotlightAttachment
        {
            get
            {
                // The build happens once, when _spotlightAttachment is null. After that the
                // one-entry list is returned as cached.
                if (_spotlightAttachment == null)
                {
                    _spotlightAttachment = new ImageList();
                    _spotlightAttachment.AddImage(() => Resources_MultiResImages.SpotlightAttachment_128, ImageListSize.Size128x128);
                }

                return _spotlightAttachment;
            }
        }
        /// <summary>
        /// One entry only, at 128 by 128, following the same single-size pattern as the other
        /// Spotlight properties in this class.
        /// </summary>
        public static ImageList SpotlightDay
        {
            get
            {
                if (_spotlightDay == null)
                {
                    // Created on first access and kept in _spotlightDay, so later reads return the
                    // same one-entry list.
                    _spotlightDay = new ImageList();
                    _spotlightDay.AddImage(() => Resources_MultiResImages.SpotlightDay_128, ImageListSize.Size128x128);
                }

                return _spotlightDay;
            }
        }
        /// <summary>
        /// One entry only, at 128 by 128, from Resources_MultiResImages.SpotlightMail_128.
        /// </summary>
        public static ImageList SpotlightMail
        {
            get
            {
                if (_spotlightMail == null)
                {
                    // Created on first access and kept in _spotlightMail, so later reads return
                    // the same one-entry list.
                    _spotlightMail = new ImageList();
                    _spotlightMail.AddImage(() => Resources_MultiResImages.SpotlightMail_128, ImageListSize.Size128x128);
                }

                return _spotlightMail;
            }
        }
        /// <summary>
        /// One entry only, at 128 by 128, from Resources_MultiResImages.SpotlightNote_128.
        /// </summary>
        public static ImageList SpotlightNote
        {
            get
            {
                if (_spotlightNote == null)
                {
                    // Created on first access and kept in _spotlightNote, so later reads return
                    // the same one-entry list.
                    _spotlightNote = new ImageList();
                    _spotlightNote.AddImage(() => Resources_MultiResImages.SpotlightNote_128, ImageListSize.Size128x128);
                }

                return _spotlightNote;
            }
        }
        /// <summary>
        /// One entry only, at 128 by 128, from Resources_MultiResImages.SpotlightTask_128.
        /// </summary>
        public static ImageList SpotlightTask
        {
            get
            {
                if (_spotlightTask == null)
                {
                    // Created on first access and kept in _spotlightTask, so later reads return
                    // the same one-entry list.
                    _spotlightTask = new ImageList();
                    _spotlightTask.AddImage(() => Resources_MultiResImages.SpotlightTask_128, ImageListSize.Size128x128);
                }

                return _spotlightTask;
            }
        }
        /// <summary>
        /// One entry only, at 128 by 128, from Resources_MultiResImages.SpotlightUser_128.
        /// </summary>
        public static ImageList SpotlightUser
        {
            get
            {
                if (_spotlightUser == null)
                {
                    // Created on first access and kept in _spotlightUser, so later reads return
                    // the same one-entry list.
                    _spotlightUser = new ImageList();
                    _spotlightUser.AddImage(() => Resources_MultiResImages.SpotlightUser_128, ImageListSize.Size128x128);
                }

                return _spotlightUser;
            }
        }
        /// <summary>
        /// Back to the seven small sizes from 16 to 128, added in ascending order like
        /// MessageHeader.
        /// </summary>
        public static ImageList InsertBelow
        {
            get
            {
                // The guard on _insertBelow means the seven delegates are registered once per
                // process. Later reads return the cached list.
                if (_insertBelow == null)
                {
                    _insertBelow = new ImageList();
                    _insertBelow.AddImage(() => Resources_MultiResImages.InsertBelow_16, ImageListSize.Size16x16);
                    _insertBelow.AddImage(() => Resources_MultiResImages.InsertBelow_20, ImageListSize.Size20x20);
                    _insertBelow.AddImage(() => Resources_MultiResImages.InsertBelow_24, ImageListSize.Size24x24);
                    _insertBelow.AddImage(() => Resources_MultiResImages.InsertBelow_32, ImageListSize.Size32x32);
                    _insertBelow.AddImage(() => Resources_MultiResImages.InsertBelow_48, ImageListSize.Size48x48);
                    _insertBelow.AddImage(() => Resources_MultiResImages.InsertBelow_64, ImageListSize.Size64x64);
                    _insertBelow.AddImage(() => Resources_MultiResImages.InsertBelow_128, ImageListSize.Size128x128);
                }

                return _insertBelow;
            }
        }
        /// <summary>
        /// Uses a different, larger size set: five entries at 64, 80, 96, 128 and 256 pixels. That
        /// set includes 80, 96 and 256, which the small-icon lists lack, and it has nothing below
        /// 64.
        /// </summary>
        public static ImageList CategoriesAuto
        {
            get
            {
                // Builds the five-entry list only when _categoriesAuto is null, then returns the
                // cached instance on every later read.
                if (_categoriesAuto == null)
                {
                    _categoriesAuto = new ImageList();
                    _categoriesAuto.AddImage(() => Resources_MultiResImages.CategoriesAuto_64, ImageListSize.Size64x64);
                    _categoriesAuto.AddImage(() => Resources_MultiResImages.CategoriesAuto_80, ImageListSize.Size80x80);
                    _categoriesAuto.AddImage(() => Resources_MultiResImages.CategoriesAuto_96, ImageListSize.Size96x96);
                    _categoriesAuto.AddImage(() => Resources_MultiResImages.CategoriesAuto_128, ImageListSize.Size128x128);
                    _categoriesAuto.AddImage(() => Resources_MultiResImages.CategoriesAuto_256, ImageListSize.Size256x256);
                }

                return _categoriesAuto;
            }
        }
        /// <summary>
        /// Same five sizes as CategoriesAuto, 64, 80, 96, 128 and 256, added in ascending order.
        /// </summary>
        public static ImageList CategoriesDisabled
        {
            get
            {
                // Built once and cached in _categoriesDisabled. It is independent of
                // _categoriesAuto even though the size sets match.
                if (_categoriesDisabled == null)
                {
                    _categoriesDisabled = new ImageList();
                    _categoriesDisabled.AddImage(() => Resources_MultiResImages.CategoriesDisabled_64, ImageListSize.Size64x64);
                    _categoriesDisabled.AddImage(() => Resources_MultiResImages.CategoriesDisabled_80, ImageListSize.Size80x80);
                    _categoriesDisabled.AddImage(() => Resources_MultiResImages.CategoriesDisabled_96, ImageListSize.Size96x96);
                    _categoriesDisabled.AddImage(() => Resources_MultiResImages.CategoriesDisabled_128, ImageListSize.Size128x128);
                    _categoriesDisabled.AddImage(() => Resources_MultiResImages.CategoriesDisabled_256, ImageListSize.Size256x256);
                }

                return _categoriesDisabled;
            }
        }
        /// <summary>
        /// Five sizes from 64 to 256, added in ascending order. The same layout is repeated by
        /// PrivacyBalanced and PrivacyMaximum with their own resources.
        /// </summary>
        public static ImageList PrivacyConvenience
        {
            get
            {
                // Built once and cached in _privacyConvenience.
                if (_privacyConvenience == null)
                {
                    _privacyConvenience = new ImageList();
                    _privacyConvenience.AddImage(() => Resources_MultiResImages.PrivacyConvenience_64, ImageListSize.Size64x64);
                    _privacyConvenience.AddImage(() => Resources_MultiResImages.PrivacyConvenience_80, ImageListSize.Size80x80);
                    _privacyConvenience.AddImage(() => Resources_MultiResImages.PrivacyConvenience_96, ImageListSize.Size96x96);
                    _privacyConvenience.AddImage(() => Resources_MultiResImages.PrivacyConvenience_128, ImageListSize.Size128x128);
                    _privacyConvenience.AddImage(() => Resources_MultiResImages.PrivacyConvenience_256, ImageListSize.Size256x256);
                }

                return _privacyConvenience;
            }
        }
        /// <summary>
        /// Five sizes from 64 to 256, added in ascending order from the PrivacyBalanced resources.
        /// </summary>
        public static ImageList PrivacyBalanced
        {
            get
            {
                // Built once and cached in _privacyBalanced.
                if (_privacyBalanced == null)
                {
                    _privacyBalanced = new ImageList();
                    _privacyBalanced.AddImage(() => Resources_MultiResImages.PrivacyBalanced_64, ImageListSize.Size64x64);
                    _privacyBalanced.AddImage(() => Resources_MultiResImages.PrivacyBalanced_80, ImageListSize.Size80x80);
                    _privacyBalanced.AddImage(() => Resources_MultiResImages.PrivacyBalanced_96, ImageListSize.Size96x96);
                    _privacyBalanced.AddImage(() => Resources_MultiResImages.PrivacyBalanced_128, ImageListSize.Size128x128);
                    _privacyBalanced.AddImage(() => Resources_MultiResImages.PrivacyBalanced_256, ImageListSize.Size256x256);
                }

                return _privacyBalanced;
            }
        }
        /// <summary>
        /// Five sizes from 64 to 256, added in ascending order from the PrivacyMaximum resources.
        /// </summary>
        public static ImageList PrivacyMaximum
        {
            get
            {
                // Built once and cached in _privacyMaximum.
                if (_privacyMaximum == null)
                {
                    _privacyMaximum = new ImageList();
                    _privacyMaximum.AddImage(() => Resources_MultiResImages.PrivacyMaximum_64, ImageListSize.Size64x64);
                    _privacyMaximum.AddImage(() => Resources_MultiResImages.PrivacyMaximum_80, ImageListSize.Size80x80);
                    _privacyMaximum.AddImage(() => Resources_MultiResImages.PrivacyMaximum_96, ImageListSize.Size96x96);
                    _privacyMaximum.AddImage(() => Resources_MultiResImages.PrivacyMaximum_128, ImageListSize.Size128x128);
                    _privacyMaximum.AddImage(() => Resources_MultiResImages.PrivacyMaximum_256, ImageListSize.Size256x256);
                }

                return _privacyMaximum;
            }
        }
        /// <summary>
        /// Five sizes from 64 to 256, added in ascending order from the WizardSkip resources.
        /// </summary>
        public static ImageList WizardSkip
        {
            get
            {
                // Built once and cached in _wizardSkip.
                if (_wizardSkip == null)
                {
                    _wizardSkip = new ImageList();
                    _wizardSkip.AddImage(() => Resources_MultiResImages.WizardSkip_64, ImageListSize.Size64x64);
                    _wizardSkip.AddImage(() => Resources_MultiResImages.WizardSkip_80, ImageListSize.Size80x80);
                    _wizardSkip.AddImage(() => Resources_MultiResImages.WizardSkip_96, ImageListSize.Size96x96);
                    _wizardSkip.AddImage(() => Resources_MultiResImages.WizardSkip_128, ImageListSize.Size128x128);
                    _wizardSkip.AddImage(() => Resources_MultiResImages.WizardSkip_256, ImageListSize.Size256x256);
                }

                return _wizardSkip;
            }
        }
        /// <summary>
        /// Five sizes from 64 to 256, but the 256-pixel entry is added first and 64, 80, 96, 128
        /// follow. The set of sizes is the same as in SetupEmSync; only the order of the calls
        /// differs.
        /// </summary>
        public static ImageList EmSyncNew
        {
            get
            {
                // Built once and cached in _emSyncNew.
                if (_emSyncNew == null)
                {
                    _emSyncNew = new ImageList();
                    _emSyncNew.AddImage(() => Resources_MultiResImages.EmSyncNew_256, ImageListSize.Size256x256);
                    _emSyncNew.AddImage(() => Resources_MultiResImages.EmSyncNew_64, ImageListSize.Size64x64);
                    _emSyncNew.AddImage(() => Resources_MultiResImages.EmSyncNew_80, ImageListSize.Size80x80);
                    _emSyncNew.AddImage(() => Resources_MultiResImages.EmSyncNew_96, ImageListSize.Size96x96);
                    _emSyncNew.AddImage(() => Resources_MultiResImages.EmSyncNew_128, ImageListSize.Size128x128);
                }

                return _emSyncNew;
            }
        }
        /// <summary>
        /// Five sizes from 64 to 256, added in ascending order from the SetupEmSync resources.
        /// </summary>
        public static ImageList SetupEmSync
        {
            get
            {
                // Built once and cached in _setupEmSync.
                if (_setupEmSync == null)
                {
                    _setupEmSync = new ImageList();
                    _setupEmSync.AddImage(() => Resources_MultiResImages.SetupEmSync_64, ImageListSize.Size64x64);
                    _setupEmSync.AddImage(() => Resources_MultiResImages.SetupEmSync_80, ImageListSize.Size80x80);
                    _setupEmSync.AddImage(() => Resources_MultiResImages.SetupEmSync_96, ImageListSize.Size96x96);
                    _setupEmSync.AddImage(() => Resources_MultiResImages.SetupEmSync_128, ImageListSize.Size128x128);
                    _setupEmSync.AddImage(() => Resources_MultiResImages.SetupEmSync_256, ImageListSize.Size256x256);
                }

                return _setupEmSync;
            }
        }
        /// <summary>
        /// Five sizes added in the order 128, 256, 64, 80, 96. Each call still passes the
        /// ImageListSize that matches its resource suffix, so every image stays paired with its own
        /// size.
        /// </summary>
        public static ImageList PGPImport
        {
            get
            {
                // Built once and cached in _pGPImport.
                if (_pGPImport == null)
                {
                    _pGPImport = new ImageList();
                    _pGPImport.AddImage(() => Resources_MultiResImages.PGPImport_128, ImageListSize.Size128x128);
                    _pGPImport.AddImage(() => Resources_MultiResImages.PGPImport_256, ImageListSize.Size256x256);
                    _pGPImport.AddImage(() => Resources_MultiResImages.PGPImport_64, ImageListSize.Size64x64);
                    _pGPImport.AddImage(() => Resources_MultiResImages.PGPImport_80, ImageListSize.Size80x80);
                    _pGPImport.AddImage(() => Resources_MultiResImages.PGPImport_96, ImageListSize.Size96x96);
                }

                return _pGPImport;
            }
        }
        /// <summary>
        /// Five sizes from 64 to 256, added in ascending order from the PGPCreate resources.
        /// </summary>
        public static ImageList PGPCreate
        {
            get
            {
                // Built once and cached in _pGPCreate.
                if (_pGPCreate == null)
                {
                    _pGPCreate = new ImageList();
                    _pGPCreate.AddImage(() => Resources_MultiResImages.PGPCreate_64, ImageListSize.Size64x64);
                    _pGPCreate.AddImage(() => Resources_MultiResImages.PGPCreate_80, ImageListSize.Size80x80);
                    _pGPCreate.AddImage(() => Resources_MultiResImages.PGPCreate_96, ImageListSize.Size96x96);
                    _pGPCreate.AddImage(() => Resources_MultiResImages.PGPCreate_128, ImageListSize.Size128x128);
                    _pGPCreate.AddImage(() => Resources_MultiResImages.PGPCreate_256, ImageListSize.Size256x256);
                }

                return _pGPCreate;
            }
        }
        /// <summary>
        /// The public name AIDisableDark differs from both its backing field, _aIDisable_dark, and
        /// the resource members, AIDisable_dark_*. Renaming any one of them means updating the
        /// matching references in this getter.
        /// </summary>
        public static ImageList AIDisableDark
        {
            get
            {
                // Built once and cached in _aIDisable_dark. Like PGPImport, it adds 128 and 256
                // first and then 64, 80, 96.
                if (_aIDisable_dark == null)
                {
                    _aIDisable_dark = new ImageList();
                    _aIDisable_dark.AddImage(() => Resources_MultiResImages.AIDisable_dark_128, ImageListSize.Size128x128);
                    _aIDisable_dark.AddImage(() => Resources_MultiResImages.AIDisable_dark_256, ImageListSize.Size256x256);
                    _aIDisable_dark.AddImage(() => Resources_MultiResImages.AIDisable_dark_64, ImageListSize.Size64x64);
                    _aIDisable_dark.AddImage(() => Resources_MultiResImages.AIDisable_dark_80, ImageListSize.Size80x80);
                    _aIDisable_dark.AddImage(() => Resources_MultiResImages.AIDisable_dark_96, ImageListSize.Size96x96);
                }

                return _aIDisable_dark;
            }
        }
    }
}
