/*
 * Supplies named multi-size icon sets as static properties, each one built on its first read and
 * then reused. Every getter checks its own backing field. When the field is null, the getter
 * creates an ImageList, registers seven resource getters paired with square sizes from 16 to 128
 * pixels, stores the list and returns it. Later reads return that same instance. The images are
 * passed as lambdas, so the resource properties are not read while a list is being filled. No
 * getter reads or writes another getter's field, so the properties can be read in any order.
 */
namespace RenriVel
{
    /// <summary>
    /// Contains multi-resolution images, which can be accessed by <see cref="Common.UI.ImageList.ImageList"/>.
    /// Each image resource is registered when accessed.
    /// </summary>
    public static partial class MultiResImageResources
    {
        /// <summary>
        /// Gets multi-res image.
        /// </summary>
        public static Common.UI.ImageList.ImageList GoToMeeting {
            // The first read builds the list and every later read only returns it, so creating the
            // list and registering its seven entries happens once unless the backing field is set
            // back to null.
            get {
                // The null test is the only guard. Because the field is assigned before any image
                // is added, an exception from one of the AddImage calls would leave a partly
                // filled list in the field, and later reads would return it without rebuilding.
                if (_goToMeeting is null) {
                    // The field is assigned first, so the list filled by the calls below is the
                    // same instance that every caller receives.
                    _goToMeeting = new Common.UI.ImageList.ImageList();
                    // A lambda is passed rather than the image itself, so
                    // Resources_MultiResImages.GoToMeeting_128 is not evaluated here. It is read
                    // only if and when the delegate is invoked, and each invocation reads the
                    // resource property again.
                    _goToMeeting.AddImage(() => Resources_MultiResImages.GoToMeeting_128, Common.UI.ImageList.ImageListSize.Size128x128);
                    // Each resource pairs with a size by its numeric suffix: GoToMeeting_16 goes
                    // with Size16x16. Nothing in this code compares the size argument with the
                    // image, so a mismatched pair would not be caught here.
                    _goToMeeting.AddImage(() => Resources_MultiResImages.GoToMeeting_16, Common.UI.ImageList.ImageListSize.Size16x16);
                    _goToMeeting.AddImage(() => Resources_MultiResImages.GoToMeeting_20, Common.UI.ImageList.ImageListSize.Size20x20);
                    _goToMeeting.AddImage(() => Resources_MultiResImages.GoToMeeting_24, Common.UI.ImageList.ImageListSize.Size24x24);
                    _goToMeeting.AddImage(() => Resources_MultiResImages.GoToMeeting_32, Common.UI.ImageList.ImageListSize.Size32x32);
                    _goToMeeting.AddImage(() => Resources_MultiResImages.GoToMeeting_48, Common.UI.ImageList.ImageListSize.Size48x48);
                    _goToMeeting.AddImage(() => Resources_MultiResImages.GoToMeeting_64, Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // The same reference is returned on every read, so any change a caller makes to
                // this list is seen by all later readers of GoToMeeting.
                return _goToMeeting;
            }
        }

        /// <summary>
        /// Gets multi-res image.
        /// </summary>
        public static Common.UI.ImageList.ImageList BrightState {
            // This getter uses the same pattern but its own backing field, so building this list
            // neither builds nor touches any other property's list.
            get {
                // Worked trace: on the first read the field is null, so a list is created, seven
                // entries are added and it is returned. On the second read the field is non-null,
                // the block is skipped, and the same reference comes back.
                if (_brightState is null) {
                    _brightState = new Common.UI.ImageList.ImageList();
                    // Registration starts with the 128-pixel entry and then runs upward through
                    // 16, 20, 24, 32, 48 and 64. Each of the seven sizes appears exactly once.
                    _brightState.AddImage(() => Resources_MultiResImages.BrightState_128, Common.UI.ImageList.ImageListSize.Size128x128);
                    _brightState.AddImage(() => Resources_MultiResImages.BrightState_16, Common.UI.ImageList.ImageListSize.Size16x16);
                    _brightState.AddImage(() => Resources_MultiResImages.BrightState_20, Common.UI.ImageList.ImageListSize.Size20x20);
                    _brightState.AddImage(() => Resources_MultiResImages.BrightState_24, Common.UI.ImageList.ImageListSize.Size24x24);
                    _brightState.AddImage(() => Resources_MultiResImages.BrightState_32, Common.UI.ImageList.ImageListSize.Size32x32);
                    _brightState.AddImage(() => Resources_MultiResImages.BrightState_48, Common.UI.ImageList.ImageListSize.Size48x48);
                    _brightState.AddImage(() => Resources_MultiResImages.BrightState_64, Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Returns the cached list whether it was built on this read or on an earlier one.
                return _brightState;
            }
        }

        /// <summary>
        /// Gets multi-res image.
        /// </summary>
        public static Common.UI.ImageList.ImageList NightState {
            // The result depends only on the backing field. The getter takes no arguments and
            // reads no other state, so its contents are the same seven entries on every build.
            get {
                if (_nightState is null) {
                    _nightState = new Common.UI.ImageList.ImageList();
                    // The 128 entry is registered first here, as in most properties in this class.
                    // KeysOpenPGPOrg, TrackingPixel, Server and Meetn instead register it fifth,
                    // after 32.
                    _nightState.AddImage(() => Resources_MultiResImages.NightState_128, Common.UI.ImageList.ImageListSize.Size128x128);
                    _nightState.AddImage(() => Resources_MultiResImages.NightState_16, Common.UI.ImageList.ImageListSize.Size16x16);
                    _nightState.AddImage(() => Resources_MultiResImages.NightState_20, Common.UI.ImageList.ImageListSize.Size20x20);
                    _nightState.AddImage(() => Resources_MultiResImages.NightState_24, Common.UI.ImageList.ImageListSize.Size24x24);
                    _nightState.AddImage(() => Resources_MultiResImages.NightState_32, Common.UI.ImageList.ImageListSize.Size32x32);
                    _nightState.AddImage(() => Resources_MultiResImages.NightState_48, Common.UI.ImageList.ImageListSize.Size48x48);
                    // The 64-pixel entry is the last of the seven. Adding or removing a size means
                    // editing this call list and keeping the resource suffix and the size argument
                    // in step.
                    _nightState.AddImage(() => Resources_MultiResImages.NightState_64, Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Hands back the instance stored in the field, never a copy built for this call.
                return _nightState;
            }
        }

        /// <summary>
        /// Gets multi-res image.
        /// </summary>
        public static Common.UI.ImageList.ImageList KeysOpenPGPOrg {
            // This getter is built like the others but registers its sizes in a different order,
            // shown below.
            get {
                if (_keysOpenPGPOrg is null) {
                    _keysOpenPGPOrg = new Common.UI.ImageList.ImageList();
                    // Registration begins at 16 and climbs through 20, 24 and 32, then 128 comes
                    // fifth, before 48 and 64. All seven sizes are still given once each.
                    _keysOpenPGPOrg.AddImage(() => Resources_MultiResImages.KeysOpenPGPOrg_16, Common.UI.ImageList.ImageListSize.Size16x16);
                    _keysOpenPGPOrg.AddImage(() => Resources_MultiResImages.KeysOpenPGPOrg_20, Common.UI.ImageList.ImageListSize.Size20x20);
                    _keysOpenPGPOrg.AddImage(() => Resources_MultiResImages.KeysOpenPGPOrg_24, Common.UI.ImageList.ImageListSize.Size24x24);
                    _keysOpenPGPOrg.AddImage(() => Resources_MultiResImages.KeysOpenPGPOrg_32, Common.UI.ImageList.ImageListSize.Size32x32);
                    // This 128-pixel entry sits between the 32 and 48 entries. Only the position
                    // differs; the resource suffix and the size argument still match.
                    _keysOpenPGPOrg.AddImage(() => Resources_MultiResImages.KeysOpenPGPOrg_128, Common.UI.ImageList.ImageListSize.Size128x128);
                    _keysOpenPGPOrg.AddImage(() => Resources_MultiResImages.KeysOpenPGPOrg_48, Common.UI.ImageList.ImageListSize.Size48x48);
                    _keysOpenPGPOrg.AddImage(() => Resources_MultiResImages.KeysOpenPGPOrg_64, Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Later reads skip the block above and return this list straight away.
                return _keysOpenPGPOrg;
            }
        }

        /// <summary>
        /// Gets multi-res image.
        /// </summary>
        public static Common.UI.ImageList.ImageList TaskInProgress {
            // Lazily builds and caches the TaskInProgress icon set under its own field.
            get {
                if (_taskInProgress is null) {
                    _taskInProgress = new Common.UI.ImageList.ImageList();
                    // Evaluating this lambda reads Resources_MultiResImages.TaskInProgress_128 at
                    // call time, so the resource is looked up each time the delegate runs, not
                    // once here.
                    _taskInProgress.AddImage(() => Resources_MultiResImages.TaskInProgress_128, Common.UI.ImageList.ImageListSize.Size128x128);
                    _taskInProgress.AddImage(() => Resources_MultiResImages.TaskInProgress_16, Common.UI.ImageList.ImageListSize.Size16x16);
                    _taskInProgress.AddImage(() => Resources_MultiResImages.TaskInProgress_20, Common.UI.ImageList.ImageListSize.Size20x20);
                    _taskInProgress.AddImage(() => Resources_MultiResImages.TaskInProgress_24, Common.UI.ImageList.ImageListSize.Size24x24);
                    _taskInProgress.AddImage(() => Resources_MultiResImages.TaskInProgress_32, Common.UI.ImageList.ImageListSize.Size32x32);
                    _taskInProgress.AddImage(() => Resources_MultiResImages.TaskInProgress_48, Common.UI.ImageList.ImageListSize.Size48x48);
                    _taskInProgress.AddImage(() => Resources_MultiResImages.TaskInProgress_64, Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Returns the shared instance, so every caller gets the same object.
                return _taskInProgress;
            }
        }

        /// <summary>
        /// Gets multi-res image.
        /// </summary>
        public static Common.UI.ImageList.ImageList TaskOverdue {
            // Uses the same null-check, create, fill and store sequence as the other getters, with
            // a separate field.
            get {
                if (_taskOverdue is null) {
                    _taskOverdue = new Common.UI.ImageList.ImageList();
                    // The seven entries follow the 128-first order: 128, then 16 up to 64.
                    _taskOverdue.AddImage(() => Resources_MultiResImages.TaskOverdue_128, Common.UI.ImageList.ImageListSize.Size128x128);
                    _taskOverdue.AddImage(() => Resources_MultiResImages.TaskOverdue_16, Common.UI.ImageList.ImageListSize.Size16x16);
                    _taskOverdue.AddImage(() => Resources_MultiResImages.TaskOverdue_20, Common.UI.ImageList.ImageListSize.Size20x20);
                    _taskOverdue.AddImage(() => Resources_MultiResImages.TaskOverdue_24, Common.UI.ImageList.ImageListSize.Size24x24);
                    _taskOverdue.AddImage(() => Resources_MultiResImages.TaskOverdue_32, Common.UI.ImageList.ImageListSize.Size32x32);
                    _taskOverdue.AddImage(() => Resources_MultiResImages.TaskOverdue_48, Common.UI.ImageList.ImageListSize.Size48x48);
                    _taskOverdue.AddImage(() => Resources_MultiResImages.TaskOverdue_64, Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // If building failed part way, this still returns the partly filled list on later
                // reads, because the field was already set.
                return _taskOverdue;
            }
        }

        /// <summary>
        /// Gets multi-res image.
        /// </summary>
        public static Common.UI.ImageList.ImageList TaskUpcoming {
            // First access fills the list; after that the getter only returns the field.
            get {
                if (_taskUpcoming is null) {
                    _taskUpcoming = new Common.UI.ImageList.ImageList();
                    // Each entry pairs a deferred resource read with its size. The list receives
                    // the delegate, not a loaded image.
                    _taskUpcoming.AddImage(() => Resources_MultiResImages.TaskUpcoming_128, Common.UI.ImageList.ImageListSize.Size128x128);
                    _taskUpcoming.AddImage(() => Resources_MultiResImages.TaskUpcoming_16, Common.UI.ImageList.ImageListSize.Size16x16);
                    _taskUpcoming.AddImage(() => Resources_MultiResImages.TaskUpcoming_20, Common.UI.ImageList.ImageListSize.Size20x20);
                    _taskUpcoming.AddImage(() => Resources_MultiResImages.TaskUpcoming_24, Common.UI.ImageList.ImageListSize.Size24x24);
                    _taskUpcoming.AddImage(() => Resources_MultiResImages.TaskUpcoming_32, Common.UI.ImageList.ImageListSize.Size32x32);
                    _taskUpcoming.AddImage(() => Resources_MultiResImages.TaskUpcoming_48, Common.UI.ImageList.ImageListSize.Size48x48);
                    _taskUpcoming.AddImage(() => Resources_MultiResImages.TaskUpcoming_64, Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Returns the stored list to every caller of TaskUpcoming.
                return _taskUpcoming;
            }
        }

        /// <summary>
        /// Gets multi-res image.
        /// </summary>
        public static Common.UI.ImageList.ImageList TrackingPixel {
            // This getter uses the 16-first registration order described under KeysOpenPGPOrg.
            get {
                if (_trackingPixel is null) {
                    _trackingPixel = new Common.UI.ImageList.ImageList();
                    // Registration starts at 16 here, and the 128 entry follows the 32 entry
                    // further down.
                    _trackingPixel.AddImage(() => Resources_MultiResImages.TrackingPixel_16, Common.UI.ImageList.ImageListSize.Size16x16);
                    _trackingPixel.AddImage(() => Resources_MultiResImages.TrackingPixel_20, Common.UI.ImageList.ImageListSize.Size20x20);
                    _trackingPixel.AddImage(() => Resources_MultiResImages.TrackingPixel_24, Common.UI.ImageList.ImageListSize.Size24x24);
                    _trackingPixel.AddImage(() => Resources_MultiResImages.TrackingPixel_32, Common.UI.ImageList.ImageListSize.Size32x32);
                    // The 128-pixel resource is added fifth in this property, between 32 and 48.
                    _trackingPixel.AddImage(() => Resources_MultiResImages.TrackingPixel_128, Common.UI.ImageList.ImageListSize.Size128x128);
                    _trackingPixel.AddImage(() => Resources_MultiResImages.TrackingPixel_48, Common.UI.ImageList.ImageListSize.Size48x48);
                    _trackingPixel.AddImage(() => Resources_MultiResImages.TrackingPixel_64, Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Returns the cached TrackingPixel list.
                return _trackingPixel;
            }
        }

        /// <summary>
        /// Gets multi-res image.
        /// </summary>
        public static Common.UI.ImageList.ImageList Server {
            // Builds the Server list once on first read, using the 16-first order.
            get {
                if (_server is null) {
                    _server = new Common.UI.ImageList.ImageList();
                    // The first registration is the smallest size. The remaining six follow as 20,
                    // 24, 32, 128, 48 and 64.
                    _server.AddImage(() => Resources_MultiResImages.Server_16, Common.UI.ImageList.ImageListSize.Size16x16);
                    _server.AddImage(() => Resources_MultiResImages.Server_20, Common.UI.ImageList.ImageListSize.Size20x20);
                    _server.AddImage(() => Resources_MultiResImages.Server_24, Common.UI.ImageList.ImageListSize.Size24x24);
                    _server.AddImage(() => Resources_MultiResImages.Server_32, Common.UI.ImageList.ImageListSize.Size32x32);
                    // The 128 entry is placed after 32 here. The resource suffix still matches the
                    // size argument.
                    _server.AddImage(() => Resources_MultiResImages.Server_128, Common.UI.ImageList.ImageListSize.Size128x128);
                    _server.AddImage(() => Resources_MultiResImages.Server_48, Common.UI.ImageList.ImageListSize.Size48x48);
                    _server.AddImage(() => Resources_MultiResImages.Server_64, Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Later calls return this same instance without re-adding entries.
                return _server;
            }
        }

        /// <summary>
        /// Gets multi-res image.
        /// </summary>
        public static Common.UI.ImageList.ImageList Meetn {
            // Same lazy build as Server, including the 16-first order with 128 fifth.
            get {
                if (_meetn is null) {
                    _meetn = new Common.UI.ImageList.ImageList();
                    // A delegate is stored for each size, so none of the Meetn resources is read
                    // by this getter itself.
                    _meetn.AddImage(() => Resources_MultiResImages.Meetn_16, Common.UI.ImageList.ImageListSize.Size16x16);
                    _meetn.AddImage(() => Resources_MultiResImages.Meetn_20, Common.UI.ImageList.ImageListSize.Size20x20);
                    _meetn.AddImage(() => Resources_MultiResImages.Meetn_24, Common.UI.ImageList.ImageListSize.Size24x24);
                    _meetn.AddImage(() => Resources_MultiResImages.Meetn_32, Common.UI.ImageList.ImageListSize.Size32x32);
                    // The 128 entry is fifth, after the four smallest sizes.
                    _meetn.AddImage(() => Resources_MultiResImages.Meetn_128, Common.UI.ImageList.ImageListSize.Size128x128);
                    _meetn.AddImage(() => Resources_MultiResImages.Meetn_48, Common.UI.ImageList.ImageListSize.Size48x48);
                    _meetn.AddImage(() => Resources_MultiResImages.Meetn_64, Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Returns the stored Meetn list.
                return _meetn;
            }
        }

        /// <summary>
        /// Gets multi-res image.
        /// </summary>
        public static Common.UI.ImageList.ImageList AdvancedSearch {
            // Returns the AdvancedSearch icon set, creating and filling it only while its field is
            // still null.
            get {
                // A second read finds the field non-null and goes straight to the return, so the
                // seven AddImage calls run once per build.
                if (_advancedSearch is null) {
                    _advancedSearch = new Common.UI.ImageList.ImageList();
                    // Uses the 128-first order, followed by the six smaller sizes in ascending
                    // order.
                    _advancedSearch.AddImage(() => Resources_MultiResImages.AdvancedSearch_128, Common.UI.ImageList.ImageListSize.Size128x128);
                    _advancedSearch.AddImage(() => Resources_MultiResImages.AdvancedSearch_16, Common.UI.ImageList.ImageListSize.Size16x16);
                    _advancedSearch.AddImage(() => Resources_MultiResImages.AdvancedSearch_20, Common.UI.ImageList.ImageListSize.Size20x20);
                    _advancedSearch.AddImage(() => Resources_MultiResImages.AdvancedSearch_24, Common.UI.ImageList.ImageListSize.Size24x24);
                    _advancedSearch.AddImage(() => Resources_MultiResImages.AdvancedSearch_32, Common.UI.ImageList.ImageListSize.Size32x32);
                    _advancedSearch.AddImage(() => Resources_MultiResImages.AdvancedSearch_48, Common.UI.ImageList.ImageListSize.Size48x48);
                    _advancedSearch.AddImage(() => Resources_MultiResImages.AdvancedSearch_64, Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Always the instance held in the field at the time of the read.
                return _advancedSearch;
            }
        }

        /// <summary>
        /// Gets multi-res image.
        /// </summary>
        public static Common.UI.ImageList.ImageList PublicKey {
            // Lazily builds the PublicKey set under a field of its own.
            get {
                if (_publicKey is null) {
                    _publicKey = new Common.UI.ImageList.ImageList();
                    // Each lambda closes over nothing but a static resource property, so it
                    // captures no local state and can be invoked at any later time.
                    _publicKey.AddImage(() => Resources_MultiResImages.PublicKey_128, Common.UI.ImageList.ImageListSize.Size128x128);
                    _publicKey.AddImage(() => Resources_MultiResImages.PublicKey_16, Common.UI.ImageList.ImageListSize.Size16x16);
                    _publicKey.AddImage(() => Resources_MultiResImages.PublicKey_20, Common.UI.ImageList.ImageListSize.Size20x20);
                    _publicKey.AddImage(() => Resources_MultiResImages.PublicKey_24, Common.UI.ImageList.ImageListSize.Size24x24);
                    _publicKey.AddImage(() => Resources_MultiResImages.PublicKey_32, Common.UI.ImageList.ImageListSize.Size32x32);
                    _publicKey.AddImage(() => Resources_MultiResImages.PublicKey_48, Common.UI.ImageList.ImageListSize.Size48x48);
                    _publicKey.AddImage(() => Resources_MultiResImages.PublicKey_64, Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Returns the cached PublicKey list.
                return _publicKey;
            }
        }

        /// <summary>
        /// Gets multi-res image.
        /// </summary>
        public static Common.UI.ImageList.ImageList PrivatePublicKey {
            // Built separately from PublicKey. The two properties share no field and no list
            // instance.
            get {
                if (_privatePublicKey is null) {
                    _privatePublicKey = new Common.UI.ImageList.ImageList();
                    // Registration order is 128 first, then 16 through 64.
                    _privatePublicKey.AddImage(() => Resources_MultiResImages.PrivatePublicKey_128, Common.UI.ImageList.ImageListSize.Size128x128);
                    _privatePublicKey.AddImage(() => Resources_MultiResImages.PrivatePublicKey_16, Common.UI.ImageList.ImageListSize.Size16x16);
                    _privatePublicKey.AddImage(() => Resources_MultiResImages.PrivatePublicKey_20, Common.UI.ImageList.ImageListSize.Size20x20);
                    _privatePublicKey.AddImage(() => Resources_MultiResImages.PrivatePublicKey_24, Common.UI.ImageList.ImageListSize.Size24x24);
                    _privatePublicKey.AddImage(() => Resources_MultiResImages.PrivatePublicKey_32, Common.UI.ImageList.ImageListSize.Size32x32);
                    _privatePublicKey.AddImage(() => Resources_MultiResImages.PrivatePublicKey_48, Common.UI.ImageList.ImageListSize.Size48x48);
                    _privatePublicKey.AddImage(() => Resources_MultiResImages.PrivatePublicKey_64, Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Returns the stored PrivatePublicKey list.
                return _privatePublicKey;
            }
        }

        /// <summary>
        /// Gets multi-res image.
        /// </summary>
        public static Common.UI.ImageList.ImageList Export {
            // The Export set is created on first read and stored before any entries are added.
            get {
                if (_export is null) {
                    _export = new Common.UI.ImageList.ImageList();
                    // Seven entries cover the sizes 16, 20, 24, 32, 48, 64 and 128, with 128
                    // registered first.
                    _export.AddImage(() => Resources_MultiResImages.Export_128, Common.UI.ImageList.ImageListSize.Size128x128);
                    _export.AddImage(() => Resources_MultiResImages.Export_16, Common.UI.ImageList.ImageListSize.Size16x16);
                    _export.AddImage(() => Resources_MultiResImages.Export_20, Common.UI.ImageList.ImageListSize.Size20x20);
                    _export.AddImage(() => Resources_MultiResImages.Export_24, Common.UI.ImageList.ImageListSize.Size24x24);
                    _export.AddImage(() => Resources_MultiResImages.Export_32, Common.UI.ImageList.ImageListSize.Size32x32);
                    _export.AddImage(() => Resources_MultiResImages.Export_48, Common.UI.ImageList.ImageListSize.Size48x48);
                    _export.AddImage(() => Resources_MultiResImages.Export_64, Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Returns the shared Export list.
                return _export;
            }
        }

        /// <summary>
        /// Gets multi-res image.
        /// </summary>
        public static Common.UI.ImageList.ImageList Import {
            // Builds the Import set on first access, in the same way as Export but with its own
            // field and resources.
            get {
                if (_import is null) {
                    _import = new Common.UI.ImageList.ImageList();
                    // Each delegate defers reading its Import resource until it is invoked.
                    _import.AddImage(() => Resources_MultiResImages.Import_128, Common.UI.ImageList.ImageListSize.Size128x128);
                    _import.AddImage(() => Resources_MultiResImages.Import_16, Common.UI.ImageList.ImageListSize.Size16x16);
                    _import.AddImage(() => Resources_MultiResImages.Import_20, Common.UI.ImageList.ImageListSize.Size20x20);
                    _import.AddImage(() => Resources_MultiResImages.Import_24, Common.UI.ImageList.ImageListSize.Size24x24);
                    _import.AddImage(() => Resources_MultiResImages.Import_32, Common.UI.ImageList.ImageListSize.Size32x32);
                    _import.AddImage(() => Resources_MultiResImages.Import_48, Common.UI.ImageList.ImageListSize.Size48x48);
                    _import.AddImage(() => Resources_MultiResImages.Import_64, Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Returns the cached Import list.
                return _import;
            }
        }

        /// <summary>
        /// Gets multi-res image.
        /// </summary>
        public static Common.UI.ImageList.ImageList Resend {
            // Fills the Resend list once and reuses it on every later read.
            get {
                if (_resend is null) {
                    _resend = new Common.UI.ImageList.ImageList();
                    // Follows the 128-first registration order used by most properties here.
                    _resend.AddImage(() => Resources_MultiResImages.Resend_128, Common.UI.ImageList.ImageListSize.Size128x128);
                    _resend.AddImage(() => Resources_MultiResImages.Resend_16, Common.UI.ImageList.ImageListSize.Size16x16);
                    _resend.AddImage(() => Resources_MultiResImages.Resend_20, Common.UI.ImageList.ImageListSize.Size20x20);
                    _resend.AddImage(() => Resources_MultiResImages.Resend_24, Common.UI.ImageList.ImageListSize.Size24x24);
                    _resend.AddImage(() => Resources_MultiResImages.Resend_32, Common.UI.ImageList.ImageListSize.Size32x32);
                    _resend.AddImage(() => Resources_MultiResImages.Resend_48, Common.UI.ImageList.ImageListSize.Size48x48);
                    _resend.AddImage(() => Resources_MultiResImages.Resend_64, Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Returns the stored Resend list.
                return _resend;
            }
        }

        /// <summary>
        /// Gets multi-res image.
        /// </summary>
        public static Common.UI.ImageList.ImageList LabelImportant {
            // The LabelImportant set is built lazily and kept in its own static field.
            get {
                if (_labelImportant is null) {
                    _labelImportant = new Common.UI.ImageList.ImageList();
                    // Size arguments are fixed in the code, so the 128 resource is always
                    // registered as Size128x128 whatever its actual pixel dimensions.
                    _labelImportant.AddImage(() => Resources_MultiResImages.LabelImportant_128, Common.UI.ImageList.ImageListSize.Size128x128);
                    _labelImportant.AddImage(() => Resources_MultiResImages.LabelImportant_16, Common.UI.ImageList.ImageListSize.Size16x16);
                    _labelImportant.AddImage(() => Resources_MultiResImages.LabelImportant_20, Common.UI.ImageList.ImageListSize.Size20x20);
                    _labelImportant.AddImage(() => Resources_MultiResImages.LabelImportant_24, Common.UI.ImageList.ImageListSize.Size24x24);
                    _labelImportant.AddImage(() => Resources_MultiResImages.LabelImportant_32, Common.UI.ImageList.ImageListSize.Size32x32);
                    _labelImportant.AddImage(() => Resources_MultiResImages.LabelImportant_48, Common.UI.ImageList.ImageListSize.Size48x48);
                    _labelImportant.AddImage(() => Resources_MultiResImages.LabelImportant_64, Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Returns the cached LabelImportant list.
                return _labelImportant;
            }
        }

        /// <summary>
        /// Gets multi-res image.
        /// </summary>
        public static Common.UI.ImageList.ImageList PlayOutlined {
            // Builds the PlayOutlined set on first read. This is the last property in the class
            // and follows the same pattern.
            get {
                if (_playOutlined is null) {
                    _playOutlined = new Common.UI.ImageList.ImageList();
                    // Registration starts with 128, then 16 through 64, giving seven entries with
                    // no repeated size.
                    _playOutlined.AddImage(() => Resources_MultiResImages.PlayOutlined_128, Common.UI.ImageList.ImageListSize.Size128x128);
                    _playOutlined.AddImage(() => Resources_MultiResImages.PlayOutlined_16, Common.UI.ImageList.ImageListSize.Size16x16);
                    _playOutlined.AddImage(() => Resources_MultiResImages.PlayOutlined_20, Common.UI.ImageList.ImageListSize.Size20x20);
                    _playOutlined.AddImage(() => Resources_MultiResImages.PlayOutlined_24, Common.UI.ImageList.ImageListSize.Size24x24);
                    _playOutlined.AddImage(() => Resources_MultiResImages.PlayOutlined_32, Common.UI.ImageList.ImageListSize.Size32x32);
                    _playOutlined.AddImage(() => Resources_MultiResImages.PlayOutlined_48, Common.UI.ImageList.ImageListSize.Size48x48);
                    // The final call registers 64. After it the list holds all seven deferred
                    // entries.
                    _playOutlined.AddImage(() => Resources_MultiResImages.PlayOutlined_64, Common.UI.ImageList.ImageListSize.Size64x64);
                }
                // Returns the stored PlayOutlined list, the same reference on every read.
                return _playOutlined;
            }
        }
    }
}
