#pragma warning disable CA1852 // Seal internal types
#pragma warning disable CA2201 // Do not raise reserved exception types
#pragma warning disable S1066 // Mergeable if statements should be combined
#pragma warning disable S1226 // Function parameters, caught exceptions and foreach variables' initial values should not be ignored
#pragma warning disable S2188 // "for" loop increment clauses should modify the loops' counters
#pragma warning disable CA1307 // Specify StringComparison for correctness
#pragma warning disable CS1587 // XML comment is not placed on a valid language element
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
using RenriVel.Common.UI.ImageList;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

namespace RenriVel
{
    /// <summary>
    /// Provides multi resolution image resources.
    /// </summary>
    public static partial class MultiResImageResources
    {
        /// <summary>
        /// Gives the list for the MCP icon, held in _mCP. While _mCP is non-null, a read costs one
        /// comparison and returns the existing list. Creating the list and registering its sizes
        /// happens only on a read that finds the field null.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList MCP
        { 
            get 
            {
                
                // This test chooses between building and reusing. The first read finds _mCP null
                // and enters the block, and a read after that skips straight to the return.
                if( _mCP == null ) {
                    // The list is stored in the field before any image is added. If one of the
                    // AddImage calls below throws, _mCP is left holding a partly filled list. The
                    // next read returns it as it is, because the null test no longer passes. For
                    // example, a throw on the 24 pixel call leaves only the 128, 16 and 20 calls
                    // completed.
                    _mCP = new RenriVel.Common.UI.ImageList.ImageList();
                    // Each call hands over a lambda, not an image, so this line does not read
                    // Resources_MultiResImages.MCP_128. The resource property is read only when
                    // something invokes the delegate. The 128 entry is registered first, ahead of
                    // the run from 16 up to 64.
                    _mCP.AddImage(() => Resources_MultiResImages.MCP_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    // The number at the end of each resource name equals the side length in the
                    // size value it is paired with: MCP_16 goes with Size16x16, and MCP_20 with
                    // Size20x20. A new size needs both a resource and a line that pairs them in
                    // this way.
                    _mCP.AddImage(() => Resources_MultiResImages.MCP_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _mCP.AddImage(() => Resources_MultiResImages.MCP_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _mCP.AddImage(() => Resources_MultiResImages.MCP_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _mCP.AddImage(() => Resources_MultiResImages.MCP_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _mCP.AddImage(() => Resources_MultiResImages.MCP_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    // This is the seventh and last registration. A built MCP list has therefore
                    // been given one delegate for each of the sizes 128, 16, 20, 24, 32, 48 and
                    // 64.
                    _mCP.AddImage(() => Resources_MultiResImages.MCP_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);

                }
                    
                // Returns the object held in _mCP, not a copy, so every caller shares it. Anything
                // one caller changes on it is seen by later readers of MCP.
                return _mCP;
            }
        }

        /// <summary>
        /// Gives the list for the Mail icon, built from the Mail_ resources and cached in _mail by
        /// the same steps as MCP. Since _mail is used by no other property, building Mail builds no
        /// other icon.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Mail
        { 
            get 
            {
                
                // A first read finds _mail null and builds the list. Any read after that, while
                // _mail stays set, goes straight to the return.
                if( _mail == null ) {
                    _mail = new RenriVel.Common.UI.ImageList.ImageList();
                    // The getter's own code reads none of the Mail resource properties; each one
                    // is read when its delegate is invoked. The 128 entry again comes first.
                    _mail.AddImage(() => Resources_MultiResImages.Mail_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _mail.AddImage(() => Resources_MultiResImages.Mail_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _mail.AddImage(() => Resources_MultiResImages.Mail_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _mail.AddImage(() => Resources_MultiResImages.Mail_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _mail.AddImage(() => Resources_MultiResImages.Mail_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _mail.AddImage(() => Resources_MultiResImages.Mail_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    // The 64 entry closes the ascending run 16, 20, 24, 32, 48, 64 that follows
                    // the 128 entry.
                    _mail.AddImage(() => Resources_MultiResImages.Mail_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);

                }
                    
                // Returns the shared list held in _mail.
                return _mail;
            }
        }

        /// <summary>
        /// Backed by _marked, not _mark. The neighbouring properties Marked and Mark use separate
        /// fields and separate resource prefixes, Marked_ here and Mark_ below. An edit to either
        /// must keep the prefix consistent in all seven lines.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Marked
        { 
            get 
            {
                
                // Only a null _marked leads into the build block; a set field is returned as it
                // is.
                if( _marked == null ) {
                    _marked = new RenriVel.Common.UI.ImageList.ImageList();
                    // Marked_128 is paired with Size128x128, matching the suffix to the size as in
                    // every line of this block.
                    _marked.AddImage(() => Resources_MultiResImages.Marked_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _marked.AddImage(() => Resources_MultiResImages.Marked_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _marked.AddImage(() => Resources_MultiResImages.Marked_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _marked.AddImage(() => Resources_MultiResImages.Marked_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _marked.AddImage(() => Resources_MultiResImages.Marked_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _marked.AddImage(() => Resources_MultiResImages.Marked_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _marked.AddImage(() => Resources_MultiResImages.Marked_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);

                }
                    
                // Returns the list cached in _marked.
                return _marked;
            }
        }

        /// <summary>
        /// Gives the Mark icon's list, cached in _mark and filled from the Mark_ resources. Reading
        /// it neither reads nor sets _marked.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Mark
        { 
            get 
            {
                
                // A null _mark sends the read into the build block; a non-null one skips it.
                if( _mark == null ) {
                    // The list is assigned to _mark before any image is added. A throw part way
                    // through therefore leaves a partly filled list that later reads return.
                    _mark = new RenriVel.Common.UI.ImageList.ImageList();
                    _mark.AddImage(() => Resources_MultiResImages.Mark_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _mark.AddImage(() => Resources_MultiResImages.Mark_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _mark.AddImage(() => Resources_MultiResImages.Mark_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _mark.AddImage(() => Resources_MultiResImages.Mark_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _mark.AddImage(() => Resources_MultiResImages.Mark_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _mark.AddImage(() => Resources_MultiResImages.Mark_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _mark.AddImage(() => Resources_MultiResImages.Mark_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);

                }
                    
                // Returns the list cached in _mark.
                return _mark;
            }
        }

        /// <summary>
        /// Gives the Month icon's list, built once into _month from the seven Month_ resources.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Month
        { 
            get 
            {
                
                if( _month == null ) {
                    // The list is stored first and filled afterwards. This keeps the field
                    // non-null from this point on, even if a later AddImage call throws.
                    _month = new RenriVel.Common.UI.ImageList.ImageList();
                    _month.AddImage(() => Resources_MultiResImages.Month_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _month.AddImage(() => Resources_MultiResImages.Month_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _month.AddImage(() => Resources_MultiResImages.Month_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _month.AddImage(() => Resources_MultiResImages.Month_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _month.AddImage(() => Resources_MultiResImages.Month_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _month.AddImage(() => Resources_MultiResImages.Month_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    // The seventh call, Month_64 with Size64x64, ends the registration.
                    _month.AddImage(() => Resources_MultiResImages.Month_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);

                }
                    
                // Returns the list cached in _month.
                return _month;
            }
        }

        /// <summary>
        /// Gives the list for the icon named New, backed by the field _new and the New_ resources.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList New
        { 
            get 
            {
                
                // The build runs only while _new is null.
                if( _new == null ) {
                    _new = new RenriVel.Common.UI.ImageList.ImageList();
                    // Registers the New_128 delegate first, then the six smaller sizes in
                    // ascending order.
                    _new.AddImage(() => Resources_MultiResImages.New_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _new.AddImage(() => Resources_MultiResImages.New_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _new.AddImage(() => Resources_MultiResImages.New_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _new.AddImage(() => Resources_MultiResImages.New_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _new.AddImage(() => Resources_MultiResImages.New_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _new.AddImage(() => Resources_MultiResImages.New_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _new.AddImage(() => Resources_MultiResImages.New_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);

                }
                    
                // Returns the list cached in _new.
                return _new;
            }
        }

        /// <summary>
        /// Gives the Next icon's list, cached in _next. It follows the same seven-size pattern as
        /// Previous further down, but each uses its own field and resources.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Next
        { 
            get 
            {
                
                // The build happens on the first read that finds _next null.
                if( _next == null ) {
                    _next = new RenriVel.Common.UI.ImageList.ImageList();
                    _next.AddImage(() => Resources_MultiResImages.Next_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _next.AddImage(() => Resources_MultiResImages.Next_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _next.AddImage(() => Resources_MultiResImages.Next_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _next.AddImage(() => Resources_MultiResImages.Next_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _next.AddImage(() => Resources_MultiResImages.Next_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _next.AddImage(() => Resources_MultiResImages.Next_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    // Next_64 pairs with Size64x64 and completes the seven registrations.
                    _next.AddImage(() => Resources_MultiResImages.Next_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);

                }
                    
                // Returns the list cached in _next.
                return _next;
            }
        }

        /// <summary>
        /// Gives the NumberedList icon's list, cached in _numberedList and built from the
        /// NumberedList_ resources.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList NumberedList
        { 
            get 
            {
                
                // A null _numberedList triggers the one-time build; otherwise the stored list is
                // reused.
                if( _numberedList == null ) {
                    _numberedList = new RenriVel.Common.UI.ImageList.ImageList();
                    // The field in the condition, the field being filled and the resource prefix
                    // must all name the same icon. Copying this block for a new icon means
                    // changing all three.
                    _numberedList.AddImage(() => Resources_MultiResImages.NumberedList_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _numberedList.AddImage(() => Resources_MultiResImages.NumberedList_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _numberedList.AddImage(() => Resources_MultiResImages.NumberedList_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _numberedList.AddImage(() => Resources_MultiResImages.NumberedList_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _numberedList.AddImage(() => Resources_MultiResImages.NumberedList_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _numberedList.AddImage(() => Resources_MultiResImages.NumberedList_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _numberedList.AddImage(() => Resources_MultiResImages.NumberedList_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);

                }
                    
                // Returns the list cached in _numberedList.
                return _numberedList;
            }
        }

        /// <summary>
        /// Gives the Outdent icon's list, built into _outdent on first read.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Outdent
        { 
            get 
            {
                
                // Skips the build when _outdent already holds a list.
                if( _outdent == null ) {
                    _outdent = new RenriVel.Common.UI.ImageList.ImageList();
                    _outdent.AddImage(() => Resources_MultiResImages.Outdent_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    // Outdent_16 pairs with Size16x16, the smallest size registered here.
                    _outdent.AddImage(() => Resources_MultiResImages.Outdent_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _outdent.AddImage(() => Resources_MultiResImages.Outdent_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _outdent.AddImage(() => Resources_MultiResImages.Outdent_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _outdent.AddImage(() => Resources_MultiResImages.Outdent_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _outdent.AddImage(() => Resources_MultiResImages.Outdent_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _outdent.AddImage(() => Resources_MultiResImages.Outdent_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);

                }
                    
                // Returns the list cached in _outdent.
                return _outdent;
            }
        }

        /// <summary>
        /// Gives the Paste icon's list, cached in _paste and filled from the Paste_ resources.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Paste
        { 
            get 
            {
                
                // The build runs once, on the read that finds _paste null.
                if( _paste == null ) {
                    _paste = new RenriVel.Common.UI.ImageList.ImageList();
                    // Each lambda captures nothing but a static resource property, so it refers to
                    // no local state of this getter.
                    _paste.AddImage(() => Resources_MultiResImages.Paste_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _paste.AddImage(() => Resources_MultiResImages.Paste_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _paste.AddImage(() => Resources_MultiResImages.Paste_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _paste.AddImage(() => Resources_MultiResImages.Paste_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _paste.AddImage(() => Resources_MultiResImages.Paste_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _paste.AddImage(() => Resources_MultiResImages.Paste_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _paste.AddImage(() => Resources_MultiResImages.Paste_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);

                }
                    
                // Returns the list cached in _paste.
                return _paste;
            }
        }

        /// <summary>
        /// Gives the Picture icon's list, cached in _picture.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Picture
        { 
            get 
            {
                
                // A null _picture sends the read into the build block.
                if( _picture == null ) {
                    _picture = new RenriVel.Common.UI.ImageList.ImageList();
                    // Picture_128 is registered ahead of the ascending sizes, as in every other
                    // property here.
                    _picture.AddImage(() => Resources_MultiResImages.Picture_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _picture.AddImage(() => Resources_MultiResImages.Picture_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _picture.AddImage(() => Resources_MultiResImages.Picture_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _picture.AddImage(() => Resources_MultiResImages.Picture_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _picture.AddImage(() => Resources_MultiResImages.Picture_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _picture.AddImage(() => Resources_MultiResImages.Picture_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _picture.AddImage(() => Resources_MultiResImages.Picture_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);

                }
                    
                // Returns the list cached in _picture.
                return _picture;
            }
        }

        /// <summary>
        /// Gives the Previous icon's list, cached in _previous and built from the Previous_
        /// resources.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Previous
        { 
            get 
            {
                
                // The build runs only while _previous is null.
                if( _previous == null ) {
                    _previous = new RenriVel.Common.UI.ImageList.ImageList();
                    _previous.AddImage(() => Resources_MultiResImages.Previous_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _previous.AddImage(() => Resources_MultiResImages.Previous_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _previous.AddImage(() => Resources_MultiResImages.Previous_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _previous.AddImage(() => Resources_MultiResImages.Previous_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _previous.AddImage(() => Resources_MultiResImages.Previous_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _previous.AddImage(() => Resources_MultiResImages.Previous_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    // The last of the seven calls, pairing Previous_64 with Size64x64.
                    _previous.AddImage(() => Resources_MultiResImages.Previous_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);

                }
                    
                // Returns the list cached in _previous.
                return _previous;
            }
        }

        /// <summary>
        /// Gives the Redo icon's list, built into _redo on first read.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Redo
        { 
            get 
            {
                
                // Later reads find _redo set and return it without building again.
                if( _redo == null ) {
                    _redo = new RenriVel.Common.UI.ImageList.ImageList();
                    // The seven calls below run in order. A throw stops the rest, leaving _redo
                    // with only the delegates registered so far.
                    _redo.AddImage(() => Resources_MultiResImages.Redo_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _redo.AddImage(() => Resources_MultiResImages.Redo_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _redo.AddImage(() => Resources_MultiResImages.Redo_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _redo.AddImage(() => Resources_MultiResImages.Redo_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _redo.AddImage(() => Resources_MultiResImages.Redo_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _redo.AddImage(() => Resources_MultiResImages.Redo_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _redo.AddImage(() => Resources_MultiResImages.Redo_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);

                }
                    
                // Returns the list cached in _redo.
                return _redo;
            }
        }

        /// <summary>
        /// Gives the Refresh icon's list, cached in _refresh and built from the Refresh_ resources.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Refresh
        { 
            get 
            {
                
                // The one-time build is entered only when _refresh is null.
                if( _refresh == null ) {
                    _refresh = new RenriVel.Common.UI.ImageList.ImageList();
                    _refresh.AddImage(() => Resources_MultiResImages.Refresh_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _refresh.AddImage(() => Resources_MultiResImages.Refresh_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    // Refresh_20 pairs with Size20x20, following the suffix-to-size rule used
                    // throughout.
                    _refresh.AddImage(() => Resources_MultiResImages.Refresh_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _refresh.AddImage(() => Resources_MultiResImages.Refresh_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _refresh.AddImage(() => Resources_MultiResImages.Refresh_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _refresh.AddImage(() => Resources_MultiResImages.Refresh_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _refresh.AddImage(() => Resources_MultiResImages.Refresh_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);

                }
                    
                // Returns the list cached in _refresh.
                return _refresh;
            }
        }

        /// <summary>
        /// Gives the ReplyAll icon's list, cached in _replyAll. Reply, below it, has its own field,
        /// so neither one builds the other.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList ReplyAll
        { 
            get 
            {
                
                // The build runs while _replyAll is null.
                if( _replyAll == null ) {
                    _replyAll = new RenriVel.Common.UI.ImageList.ImageList();
                    // The ReplyAll_ prefix must not be confused with Reply_. A line pointing at
                    // the wrong prefix would register the other icon's picture under this list.
                    _replyAll.AddImage(() => Resources_MultiResImages.ReplyAll_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _replyAll.AddImage(() => Resources_MultiResImages.ReplyAll_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _replyAll.AddImage(() => Resources_MultiResImages.ReplyAll_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _replyAll.AddImage(() => Resources_MultiResImages.ReplyAll_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _replyAll.AddImage(() => Resources_MultiResImages.ReplyAll_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _replyAll.AddImage(() => Resources_MultiResImages.ReplyAll_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _replyAll.AddImage(() => Resources_MultiResImages.ReplyAll_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);

                }
                    
                // Returns the list cached in _replyAll.
                return _replyAll;
            }
        }

        /// <summary>
        /// Gives the Reply icon's list, cached in _reply and built from the Reply_ resources.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Reply
        { 
            get 
            {
                
                // A null _reply leads into the build block; a set field is returned directly.
                if( _reply == null ) {
                    _reply = new RenriVel.Common.UI.ImageList.ImageList();
                    _reply.AddImage(() => Resources_MultiResImages.Reply_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _reply.AddImage(() => Resources_MultiResImages.Reply_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _reply.AddImage(() => Resources_MultiResImages.Reply_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _reply.AddImage(() => Resources_MultiResImages.Reply_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _reply.AddImage(() => Resources_MultiResImages.Reply_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _reply.AddImage(() => Resources_MultiResImages.Reply_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _reply.AddImage(() => Resources_MultiResImages.Reply_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);

                }
                    
                // Returns the list cached in _reply.
                return _reply;
            }
        }

        /// <summary>
        /// Gives the RightAlign icon's list, built once into _rightAlign.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList RightAlign
        { 
            get 
            {
                
                // The stored list is reused on every read after the first that builds it, as long
                // as _rightAlign stays set.
                if( _rightAlign == null ) {
                    _rightAlign = new RenriVel.Common.UI.ImageList.ImageList();
                    _rightAlign.AddImage(() => Resources_MultiResImages.RightAlign_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _rightAlign.AddImage(() => Resources_MultiResImages.RightAlign_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _rightAlign.AddImage(() => Resources_MultiResImages.RightAlign_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    // RightAlign_24 pairs with Size24x24.
                    _rightAlign.AddImage(() => Resources_MultiResImages.RightAlign_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _rightAlign.AddImage(() => Resources_MultiResImages.RightAlign_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _rightAlign.AddImage(() => Resources_MultiResImages.RightAlign_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _rightAlign.AddImage(() => Resources_MultiResImages.RightAlign_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);

                }
                    
                // Returns the list cached in _rightAlign.
                return _rightAlign;
            }
        }

        /// <summary>
        /// Gives the Signature icon's list, cached in _signature. Sign, below, is a separate icon
        /// with its own field and Sign_ resources.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Signature
        { 
            get 
            {
                
                // The build runs only on a read that finds _signature null.
                if( _signature == null ) {
                    _signature = new RenriVel.Common.UI.ImageList.ImageList();
                    _signature.AddImage(() => Resources_MultiResImages.Signature_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _signature.AddImage(() => Resources_MultiResImages.Signature_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _signature.AddImage(() => Resources_MultiResImages.Signature_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _signature.AddImage(() => Resources_MultiResImages.Signature_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _signature.AddImage(() => Resources_MultiResImages.Signature_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _signature.AddImage(() => Resources_MultiResImages.Signature_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    _signature.AddImage(() => Resources_MultiResImages.Signature_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);

                }
                    
                // Returns the list cached in _signature.
                return _signature;
            }
        }

        /// <summary>
        /// Gives the Sign icon's list, cached in _sign and built from the Sign_ resources by the
        /// same seven steps as every property in this file.
        /// </summary>
        public static RenriVel.Common.UI.ImageList.ImageList Sign
        { 
            get 
            {
                
                // A null _sign triggers the build; otherwise the existing list is reused.
                if( _sign == null ) {
                    // The field is set before the images are added, so a throw below leaves a
                    // partly filled list in _sign.
                    _sign = new RenriVel.Common.UI.ImageList.ImageList();
                    _sign.AddImage(() => Resources_MultiResImages.Sign_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
                    _sign.AddImage(() => Resources_MultiResImages.Sign_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
                    _sign.AddImage(() => Resources_MultiResImages.Sign_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
                    _sign.AddImage(() => Resources_MultiResImages.Sign_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
                    _sign.AddImage(() => Resources_MultiResImages.Sign_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
                    _sign.AddImage(() => Resources_MultiResImages.Sign_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
                    // Sign_64 with Size64x64 completes the seven registrations for this icon.
                    _sign.AddImage(() => Resources_MultiResImages.Sign_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);

                }
                    
                // Returns the list cached in _sign, shared by every caller of Sign.
                return _sign;
            }
        }
    }
}
