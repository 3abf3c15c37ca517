/*
 * Exposes a set of named icons, each as a shared ImageList holding one image per square size from
 * 16 to 128 pixels. Every property follows the same pattern: on first read it creates the list,
 * registers seven delegates that return the matching size-suffixed member of
 * Resources_MultiResImages, stores the list in its backing field, and from then on returns that
 * same instance. Because delegates are passed instead of images, no resource member is read while
 * a list is filled; each is read only when the ImageList invokes its delegate. The properties
 * share no state with one another, so they can be read in any order.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel
{
    public static partial class MultiResImageResources
    {
        /// <summary>
        /// Returns the one list for this icon, building it on the first read. Trace: the first read
        /// finds _junk null, builds and stores the list, and returns it; a second read skips the
        /// block and returns the same reference, so both callers hold one object.
        /// </summary>
        public static ImageList Junk
        {
            get
            {
                // The null test is the only guard. Nothing in these getters sets a field back to
                // null, so once _junk is assigned this branch is skipped for the rest of the run.
                if (_junk == null)
                {
                    // The new list is stored in the field before any image is added, so every
                    // AddImage call below works on the instance that later reads will return.
                    _junk = new ImageList();
                    // The lambda captures nothing and only names a resource member, so that member
                    // is read each time the delegate is invoked, not here. The 128 entry is
                    // registered first, followed by the sizes from 16 up to 64.
                    _junk.AddImage(() => Resources_MultiResImages.Junk_128, ImageListSize.Size128x128);
                    _junk.AddImage(() => Resources_MultiResImages.Junk_16, ImageListSize.Size16x16);
                    _junk.AddImage(() => Resources_MultiResImages.Junk_20, ImageListSize.Size20x20);
                    _junk.AddImage(() => Resources_MultiResImages.Junk_24, ImageListSize.Size24x24);
                    _junk.AddImage(() => Resources_MultiResImages.Junk_32, ImageListSize.Size32x32);
                    _junk.AddImage(() => Resources_MultiResImages.Junk_48, ImageListSize.Size48x48);
                    // Seven registrations in total, and each resource suffix has to match its size
                    // value: _64 goes with Size64x64. If the two disagree, the picture is filed
                    // under the wrong size, and nothing in this getter checks it.
                    _junk.AddImage(() => Resources_MultiResImages.Junk_64, ImageListSize.Size64x64);
                }
                // The caller receives the cached instance, not a copy, so any change a caller
                // makes to it, such as adding images, is seen by every later reader of Junk.
                return _junk;
            }
        }

        /// <summary>
        /// Built the same way as Junk, with the MessageCount resources and its own backing field.
        /// The two lists are separate objects, so filling one does not touch the other.
        /// </summary>
        public static ImageList MessageCount
        {
            get
            {
                // A null _messageCount means this getter has not yet completed a build. After
                // that, every read is a single field check followed by a return.
                if (_messageCount == null)
                {
                    _messageCount = new ImageList();
                    // Only the delegate is stored at this point. A failure inside the
                    // MessageCount_128 member would surface later, when the ImageList invokes the
                    // delegate, not during this registration.
                    _messageCount.AddImage(() => Resources_MultiResImages.MessageCount_128, ImageListSize.Size128x128);
                    _messageCount.AddImage(() => Resources_MultiResImages.MessageCount_16, ImageListSize.Size16x16);
                    _messageCount.AddImage(() => Resources_MultiResImages.MessageCount_20, ImageListSize.Size20x20);
                    _messageCount.AddImage(() => Resources_MultiResImages.MessageCount_24, ImageListSize.Size24x24);
                    _messageCount.AddImage(() => Resources_MultiResImages.MessageCount_32, ImageListSize.Size32x32);
                    _messageCount.AddImage(() => Resources_MultiResImages.MessageCount_48, ImageListSize.Size48x48);
                    _messageCount.AddImage(() => Resources_MultiResImages.MessageCount_64, ImageListSize.Size64x64);
                }
                // Hands out the same list on every call after the first.
                return _messageCount;
            }
        }

        /// <summary>
        /// Same lazy pattern as the properties above, backed by _moveToFolder and the seven
        /// MoveToFolder resources.
        /// </summary>
        public static ImageList MoveToFolder
        {
            get
            {
                // Because the check runs on every read, only the first read pays for creating the
                // list and its seven registrations.
                if (_moveToFolder == null)
                {
                    _moveToFolder = new ImageList();
                    // To add a size, register another delegate with the matching ImageListSize
                    // value here and in every sibling property, so that all icons keep the same
                    // set of sizes.
                    _moveToFolder.AddImage(() => Resources_MultiResImages.MoveToFolder_128, ImageListSize.Size128x128);
                    _moveToFolder.AddImage(() => Resources_MultiResImages.MoveToFolder_16, ImageListSize.Size16x16);
                    _moveToFolder.AddImage(() => Resources_MultiResImages.MoveToFolder_20, ImageListSize.Size20x20);
                    _moveToFolder.AddImage(() => Resources_MultiResImages.MoveToFolder_24, ImageListSize.Size24x24);
                    _moveToFolder.AddImage(() => Resources_MultiResImages.MoveToFolder_32, ImageListSize.Size32x32);
                    _moveToFolder.AddImage(() => Resources_MultiResImages.MoveToFolder_48, ImageListSize.Size48x48);
                    _moveToFolder.AddImage(() => Resources_MultiResImages.MoveToFolder_64, ImageListSize.Size64x64);
                }
                // Returns the cached list.
                return _moveToFolder;
            }
        }

        /// <summary>
        /// Lazily built list for the Print icon set, backed by _print.
        /// </summary>
        public static ImageList Print
        {
            get
            {
                // The list is built only on the first read that finds _print null; earlier and
                // later reads of other icons have no effect on it.
                if (_print == null)
                {
                    _print = new ImageList();
                    // Each entry pairs a resource member with the size it is filed under. Here the
                    // 128-pixel picture goes under Size128x128.
                    _print.AddImage(() => Resources_MultiResImages.Print_128, ImageListSize.Size128x128);
                    _print.AddImage(() => Resources_MultiResImages.Print_16, ImageListSize.Size16x16);
                    _print.AddImage(() => Resources_MultiResImages.Print_20, ImageListSize.Size20x20);
                    _print.AddImage(() => Resources_MultiResImages.Print_24, ImageListSize.Size24x24);
                    _print.AddImage(() => Resources_MultiResImages.Print_32, ImageListSize.Size32x32);
                    _print.AddImage(() => Resources_MultiResImages.Print_48, ImageListSize.Size48x48);
                    _print.AddImage(() => Resources_MultiResImages.Print_64, ImageListSize.Size64x64);
                }
                // Returns the shared instance.
                return _print;
            }
        }

        /// <summary>
        /// Read icon set, built on first access and cached in _read.
        /// </summary>
        public static ImageList Read
        {
            get
            {
                // As in every getter here, the null check is what keeps each later call from
                // creating a second list.
                if (_read == null)
                {
                    _read = new ImageList();
                    // The delegate defers reading Read_128 until the ImageList invokes it, so
                    // merely building this list reads no image data.
                    _read.AddImage(() => Resources_MultiResImages.Read_128, ImageListSize.Size128x128);
                    _read.AddImage(() => Resources_MultiResImages.Read_16, ImageListSize.Size16x16);
                    _read.AddImage(() => Resources_MultiResImages.Read_20, ImageListSize.Size20x20);
                    _read.AddImage(() => Resources_MultiResImages.Read_24, ImageListSize.Size24x24);
                    _read.AddImage(() => Resources_MultiResImages.Read_32, ImageListSize.Size32x32);
                    _read.AddImage(() => Resources_MultiResImages.Read_48, ImageListSize.Size48x48);
                    _read.AddImage(() => Resources_MultiResImages.Read_64, ImageListSize.Size64x64);
                }
                // Returns the cached list.
                return _read;
            }
        }

        /// <summary>
        /// Unread icon set. It has its own field, so it is built independently of Read even though
        /// the two icons may be shown side by side.
        /// </summary>
        public static ImageList Unread
        {
            get
            {
                // A null _unread triggers a one-time build; after that the stored list is reused.
                if (_unread == null)
                {
                    _unread = new ImageList();
                    // The same seven sizes are registered as for every other icon in this file, so
                    // a caller asking any of them for a given size finds an entry for it.
                    _unread.AddImage(() => Resources_MultiResImages.Unread_128, ImageListSize.Size128x128);
                    _unread.AddImage(() => Resources_MultiResImages.Unread_16, ImageListSize.Size16x16);
                    _unread.AddImage(() => Resources_MultiResImages.Unread_20, ImageListSize.Size20x20);
                    _unread.AddImage(() => Resources_MultiResImages.Unread_24, ImageListSize.Size24x24);
                    _unread.AddImage(() => Resources_MultiResImages.Unread_32, ImageListSize.Size32x32);
                    _unread.AddImage(() => Resources_MultiResImages.Unread_48, ImageListSize.Size48x48);
                    _unread.AddImage(() => Resources_MultiResImages.Unread_64, ImageListSize.Size64x64);
                }
                // Returns the cached list.
                return _unread;
            }
        }

        /// <summary>
        /// List for the ForwardAsAttachment icons, lazily built and cached in _forwardAsAttachment.
        /// </summary>
        public static ImageList ForwardAsAttachment
        {
            get
            {
                // The list is created only when the property is first read, not when the class is
                // first used.
                if (_forwardAsAttachment == null)
                {
                    _forwardAsAttachment = new ImageList();
                    // Each size suffix is paired with its ImageListSize value: _128 with
                    // Size128x128, _16 with Size16x16, and so on down the block.
                    _forwardAsAttachment.AddImage(() => Resources_MultiResImages.ForwardAsAttachment_128, ImageListSize.Size128x128);
                    _forwardAsAttachment.AddImage(() => Resources_MultiResImages.ForwardAsAttachment_16, ImageListSize.Size16x16);
                    _forwardAsAttachment.AddImage(() => Resources_MultiResImages.ForwardAsAttachment_20, ImageListSize.Size20x20);
                    _forwardAsAttachment.AddImage(() => Resources_MultiResImages.ForwardAsAttachment_24, ImageListSize.Size24x24);
                    _forwardAsAttachment.AddImage(() => Resources_MultiResImages.ForwardAsAttachment_32, ImageListSize.Size32x32);
                    _forwardAsAttachment.AddImage(() => Resources_MultiResImages.ForwardAsAttachment_48, ImageListSize.Size48x48);
                    _forwardAsAttachment.AddImage(() => Resources_MultiResImages.ForwardAsAttachment_64, ImageListSize.Size64x64);
                }
                // Returns the cached list.
                return _forwardAsAttachment;
            }
        }

        /// <summary>
        /// List for the ForwardAsOriginal icons, with its own backing field, kept separate from
        /// ForwardAsAttachment.
        /// </summary>
        public static ImageList ForwardAsOriginal
        {
            get
            {
                // A one-time build is guarded by this null test.
                if (_forwardAsOriginal == null)
                {
                    _forwardAsOriginal = new ImageList();
                    // Only a delegate is stored; the ForwardAsOriginal_128 member is read when the
                    // ImageList invokes it.
                    _forwardAsOriginal.AddImage(() => Resources_MultiResImages.ForwardAsOriginal_128, ImageListSize.Size128x128);
                    _forwardAsOriginal.AddImage(() => Resources_MultiResImages.ForwardAsOriginal_16, ImageListSize.Size16x16);
                    _forwardAsOriginal.AddImage(() => Resources_MultiResImages.ForwardAsOriginal_20, ImageListSize.Size20x20);
                    _forwardAsOriginal.AddImage(() => Resources_MultiResImages.ForwardAsOriginal_24, ImageListSize.Size24x24);
                    _forwardAsOriginal.AddImage(() => Resources_MultiResImages.ForwardAsOriginal_32, ImageListSize.Size32x32);
                    _forwardAsOriginal.AddImage(() => Resources_MultiResImages.ForwardAsOriginal_48, ImageListSize.Size48x48);
                    _forwardAsOriginal.AddImage(() => Resources_MultiResImages.ForwardAsOriginal_64, ImageListSize.Size64x64);
                }
                // Returns the cached list.
                return _forwardAsOriginal;
            }
        }

        /// <summary>
        /// MoveToInbox icon set, lazily created and cached in _moveToInbox.
        /// </summary>
        public static ImageList MoveToInbox
        {
            get
            {
                // Once this check has passed a single time, the field stays set and later reads
                // skip the build.
                if (_moveToInbox == null)
                {
                    _moveToInbox = new ImageList();
                    // The seven entries below match the layout used by every other icon in this
                    // file.
                    _moveToInbox.AddImage(() => Resources_MultiResImages.MoveToInbox_128, ImageListSize.Size128x128);
                    _moveToInbox.AddImage(() => Resources_MultiResImages.MoveToInbox_16, ImageListSize.Size16x16);
                    _moveToInbox.AddImage(() => Resources_MultiResImages.MoveToInbox_20, ImageListSize.Size20x20);
                    _moveToInbox.AddImage(() => Resources_MultiResImages.MoveToInbox_24, ImageListSize.Size24x24);
                    _moveToInbox.AddImage(() => Resources_MultiResImages.MoveToInbox_32, ImageListSize.Size32x32);
                    _moveToInbox.AddImage(() => Resources_MultiResImages.MoveToInbox_48, ImageListSize.Size48x48);
                    _moveToInbox.AddImage(() => Resources_MultiResImages.MoveToInbox_64, ImageListSize.Size64x64);
                }
                // Returns the cached list.
                return _moveToInbox;
            }
        }

        /// <summary>
        /// OpenFile icon set, lazily created and cached in _openFile.
        /// </summary>
        public static ImageList OpenFile
        {
            get
            {
                // Every later read goes straight to the return.
                if (_openFile == null)
                {
                    _openFile = new ImageList();
                    // The 128-pixel entry is registered first here as well, so all icons in the
                    // file share the same registration order.
                    _openFile.AddImage(() => Resources_MultiResImages.OpenFile_128, ImageListSize.Size128x128);
                    _openFile.AddImage(() => Resources_MultiResImages.OpenFile_16, ImageListSize.Size16x16);
                    _openFile.AddImage(() => Resources_MultiResImages.OpenFile_20, ImageListSize.Size20x20);
                    _openFile.AddImage(() => Resources_MultiResImages.OpenFile_24, ImageListSize.Size24x24);
                    _openFile.AddImage(() => Resources_MultiResImages.OpenFile_32, ImageListSize.Size32x32);
                    _openFile.AddImage(() => Resources_MultiResImages.OpenFile_48, ImageListSize.Size48x48);
                    _openFile.AddImage(() => Resources_MultiResImages.OpenFile_64, ImageListSize.Size64x64);
                }
                // Returns the cached list.
                return _openFile;
            }
        }

        /// <summary>
        /// Failed icon set, built on first access and cached in _failed.
        /// </summary>
        public static ImageList Failed
        {
            get
            {
                // The null test decides between building the list and reusing it.
                if (_failed == null)
                {
                    _failed = new ImageList();
                    // The delegate is stored unevaluated, so the Failed resources are not read at
                    // this point.
                    _failed.AddImage(() => Resources_MultiResImages.Failed_128, ImageListSize.Size128x128);
                    _failed.AddImage(() => Resources_MultiResImages.Failed_16, ImageListSize.Size16x16);
                    _failed.AddImage(() => Resources_MultiResImages.Failed_20, ImageListSize.Size20x20);
                    _failed.AddImage(() => Resources_MultiResImages.Failed_24, ImageListSize.Size24x24);
                    _failed.AddImage(() => Resources_MultiResImages.Failed_32, ImageListSize.Size32x32);
                    _failed.AddImage(() => Resources_MultiResImages.Failed_48, ImageListSize.Size48x48);
                    _failed.AddImage(() => Resources_MultiResImages.Failed_64, ImageListSize.Size64x64);
                }
                // Returns the cached list.
                return _failed;
            }
        }

        /// <summary>
        /// Ok icon set, built on first access and cached in _ok.
        /// </summary>
        public static ImageList Ok
        {
            get
            {
                // Built at most once while _ok stays assigned.
                if (_ok == null)
                {
                    _ok = new ImageList();
                    // The size suffixes and enum values match pairwise throughout this block.
                    _ok.AddImage(() => Resources_MultiResImages.Ok_128, ImageListSize.Size128x128);
                    _ok.AddImage(() => Resources_MultiResImages.Ok_16, ImageListSize.Size16x16);
                    _ok.AddImage(() => Resources_MultiResImages.Ok_20, ImageListSize.Size20x20);
                    _ok.AddImage(() => Resources_MultiResImages.Ok_24, ImageListSize.Size24x24);
                    _ok.AddImage(() => Resources_MultiResImages.Ok_32, ImageListSize.Size32x32);
                    _ok.AddImage(() => Resources_MultiResImages.Ok_48, ImageListSize.Size48x48);
                    _ok.AddImage(() => Resources_MultiResImages.Ok_64, ImageListSize.Size64x64);
                }
                // Returns the cached list.
                return _ok;
            }
        }

        /// <summary>
        /// Unknown icon set, built on first access and cached in _unknown.
        /// </summary>
        public static ImageList Unknown
        {
            get
            {
                // The first read that finds _unknown null performs the build.
                if (_unknown == null)
                {
                    _unknown = new ImageList();
                    // Each delegate names a different Unknown_ member, and each is registered
                    // under its own size.
                    _unknown.AddImage(() => Resources_MultiResImages.Unknown_128, ImageListSize.Size128x128);
                    _unknown.AddImage(() => Resources_MultiResImages.Unknown_16, ImageListSize.Size16x16);
                    _unknown.AddImage(() => Resources_MultiResImages.Unknown_20, ImageListSize.Size20x20);
                    _unknown.AddImage(() => Resources_MultiResImages.Unknown_24, ImageListSize.Size24x24);
                    _unknown.AddImage(() => Resources_MultiResImages.Unknown_32, ImageListSize.Size32x32);
                    _unknown.AddImage(() => Resources_MultiResImages.Unknown_48, ImageListSize.Size48x48);
                    _unknown.AddImage(() => Resources_MultiResImages.Unknown_64, ImageListSize.Size64x64);
                }
                // Returns the cached list.
                return _unknown;
            }
        }

        /// <summary>
        /// Tick icon set, lazily built and cached in _tick. It is kept separate from Ok even though
        /// both names suggest confirmation.
        /// </summary>
        public static ImageList Tick
        {
            get
            {
                // Null means the list has not yet been created.
                if (_tick == null)
                {
                    _tick = new ImageList();
                    // The Tick resources are registered in the same seven sizes as the other
                    // icons.
                    _tick.AddImage(() => Resources_MultiResImages.Tick_128, ImageListSize.Size128x128);
                    _tick.AddImage(() => Resources_MultiResImages.Tick_16, ImageListSize.Size16x16);
                    _tick.AddImage(() => Resources_MultiResImages.Tick_20, ImageListSize.Size20x20);
                    _tick.AddImage(() => Resources_MultiResImages.Tick_24, ImageListSize.Size24x24);
                    _tick.AddImage(() => Resources_MultiResImages.Tick_32, ImageListSize.Size32x32);
                    _tick.AddImage(() => Resources_MultiResImages.Tick_48, ImageListSize.Size48x48);
                    _tick.AddImage(() => Resources_MultiResImages.Tick_64, ImageListSize.Size64x64);
                }
                // Returns the cached list.
                return _tick;
            }
        }

        /// <summary>
        /// Birthday icon set, lazily built and cached in _birthday.
        /// </summary>
        public static ImageList Birthday
        {
            get
            {
                // The list is built once, on the first read.
                if (_birthday == null)
                {
                    _birthday = new ImageList();
                    // The delegate reads Birthday_128 only when it is invoked.
                    _birthday.AddImage(() => Resources_MultiResImages.Birthday_128, ImageListSize.Size128x128);
                    _birthday.AddImage(() => Resources_MultiResImages.Birthday_16, ImageListSize.Size16x16);
                    _birthday.AddImage(() => Resources_MultiResImages.Birthday_20, ImageListSize.Size20x20);
                    _birthday.AddImage(() => Resources_MultiResImages.Birthday_24, ImageListSize.Size24x24);
                    _birthday.AddImage(() => Resources_MultiResImages.Birthday_32, ImageListSize.Size32x32);
                    _birthday.AddImage(() => Resources_MultiResImages.Birthday_48, ImageListSize.Size48x48);
                    _birthday.AddImage(() => Resources_MultiResImages.Birthday_64, ImageListSize.Size64x64);
                }
                // Returns the cached list.
                return _birthday;
            }
        }

        /// <summary>
        /// FormTouch icon set, lazily built and cached in _formTouch.
        /// </summary>
        public static ImageList FormTouch
        {
            get
            {
                // Skips the build when a list is already stored.
                if (_formTouch == null)
                {
                    _formTouch = new ImageList();
                    // The seven FormTouch sizes are registered in the same order as everywhere
                    // else in this file.
                    _formTouch.AddImage(() => Resources_MultiResImages.FormTouch_128, ImageListSize.Size128x128);
                    _formTouch.AddImage(() => Resources_MultiResImages.FormTouch_16, ImageListSize.Size16x16);
                    _formTouch.AddImage(() => Resources_MultiResImages.FormTouch_20, ImageListSize.Size20x20);
                    _formTouch.AddImage(() => Resources_MultiResImages.FormTouch_24, ImageListSize.Size24x24);
                    _formTouch.AddImage(() => Resources_MultiResImages.FormTouch_32, ImageListSize.Size32x32);
                    _formTouch.AddImage(() => Resources_MultiResImages.FormTouch_48, ImageListSize.Size48x48);
                    _formTouch.AddImage(() => Resources_MultiResImages.FormTouch_64, ImageListSize.Size64x64);
                }
                // Returns the cached list.
                return _formTouch;
            }
        }

        /// <summary>
        /// Spellcheck icon set, lazily built and cached in _spellcheck.
        /// </summary>
        public static ImageList Spellcheck
        {
            get
            {
                // Spellcheck and SpellcheckAddItem are guarded by separate fields, so reading one
                // does not build the other.
                if (_spellcheck == null)
                {
                    _spellcheck = new ImageList();
                    // Each entry follows the size-suffix to ImageListSize pairing used throughout
                    // the file.
                    _spellcheck.AddImage(() => Resources_MultiResImages.Spellcheck_128, ImageListSize.Size128x128);
                    _spellcheck.AddImage(() => Resources_MultiResImages.Spellcheck_16, ImageListSize.Size16x16);
                    _spellcheck.AddImage(() => Resources_MultiResImages.Spellcheck_20, ImageListSize.Size20x20);
                    _spellcheck.AddImage(() => Resources_MultiResImages.Spellcheck_24, ImageListSize.Size24x24);
                    _spellcheck.AddImage(() => Resources_MultiResImages.Spellcheck_32, ImageListSize.Size32x32);
                    _spellcheck.AddImage(() => Resources_MultiResImages.Spellcheck_48, ImageListSize.Size48x48);
                    _spellcheck.AddImage(() => Resources_MultiResImages.Spellcheck_64, ImageListSize.Size64x64);
                }
                // Returns the cached list.
                return _spellcheck;
            }
        }

        /// <summary>
        /// SpellcheckAddItem icon set, the last lazily built list here, cached in
        /// _spellcheckAddItem.
        /// </summary>
        public static ImageList SpellcheckAddItem
        {
            get
            {
                // The null check allows a single build; every later read reuses the stored list.
                if (_spellcheckAddItem == null)
                {
                    _spellcheckAddItem = new ImageList();
                    // The registrations mirror the Spellcheck block, with the SpellcheckAddItem
                    // resource members in place of the Spellcheck ones.
                    _spellcheckAddItem.AddImage(() => Resources_MultiResImages.SpellcheckAddItem_128, ImageListSize.Size128x128);
                    _spellcheckAddItem.AddImage(() => Resources_MultiResImages.SpellcheckAddItem_16, ImageListSize.Size16x16);
                    _spellcheckAddItem.AddImage(() => Resources_MultiResImages.SpellcheckAddItem_20, ImageListSize.Size20x20);
                    _spellcheckAddItem.AddImage(() => Resources_MultiResImages.SpellcheckAddItem_24, ImageListSize.Size24x24);
                    _spellcheckAddItem.AddImage(() => Resources_MultiResImages.SpellcheckAddItem_32, ImageListSize.Size32x32);
                    _spellcheckAddItem.AddImage(() => Resources_MultiResImages.SpellcheckAddItem_48, ImageListSize.Size48x48);
                    _spellcheckAddItem.AddImage(() => Resources_MultiResImages.SpellcheckAddItem_64, ImageListSize.Size64x64);
                }
                // Returns the cached list to every caller.
                return _spellcheckAddItem;
            }
        }
    }
}
