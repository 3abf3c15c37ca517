/*
 * Builds one ImageList per icon the first time it is requested and keeps it in a static field for
 * reuse. Each public getter checks its own backing field for null. If the field is empty, the
 * getter creates an ImageList and registers seven delegates that read the matching
 * Resources_MultiResImages property for the 16, 20, 24, 32, 48, 64 and 128 pixel square sizes. It
 * then returns the cached list. The getters share no state, since each touches only its own field,
 * and no call order between properties is needed because the first read of a property triggers its
 * own setup.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;
using System;

namespace RenriVel
{
#pragma warning disable
	/// <summary>
	/// Class represents multi resolution image lists.
	/// </summary>
	public static partial class MultiResImageResources
	{
		#region Lazy loaded properties
		/// <summary>
		///Mark_gray multi resolution image list.
		/// </summary> 
		public static ImageList MarkGray
		{
			// The first read fills the list, and later reads skip straight to the return and hand
			// back the same instance.
			get
			{
				// A null field means the list has not been built yet. Nothing in these getters
				// sets it back to null, so the block below runs on the first call only.
				if (_mark_gray == null)
				{
				// The new list is stored in the field before any image is added, so the field
				// already holds a list, still empty, while the AddImage calls below run.
				_mark_gray = new ImageList();
				// The lambda delays reading the resource property. The bitmap is fetched when the
				// ImageList invokes the delegate, not by this getter, and the ImageListSize tag
				// travels with each delegate instead of being implied by its position.
				_mark_gray.AddImage(()=> { return Resources_MultiResImages.Mark_gray_128; }, ImageListSize.Size128x128);
				_mark_gray.AddImage(()=> { return Resources_MultiResImages.Mark_gray_16; }, ImageListSize.Size16x16);
				_mark_gray.AddImage(()=> { return Resources_MultiResImages.Mark_gray_20; }, ImageListSize.Size20x20);
				_mark_gray.AddImage(()=> { return Resources_MultiResImages.Mark_gray_24; }, ImageListSize.Size24x24);
				_mark_gray.AddImage(()=> { return Resources_MultiResImages.Mark_gray_32; }, ImageListSize.Size32x32);
				_mark_gray.AddImage(()=> { return Resources_MultiResImages.Mark_gray_48; }, ImageListSize.Size48x48);
				// This is the seventh entry, so the list now covers 128 and every size from 16 up
				// to 64.
				_mark_gray.AddImage(()=> { return Resources_MultiResImages.Mark_gray_64; }, ImageListSize.Size64x64);
				}
				// For example, a first call builds the list with seven entries, and a second call
				// returns that same object without adding more.
				return _mark_gray;
			}
		}
		/// <summary>
		///Keybook multi resolution image list.
		/// </summary> 
		public static ImageList Keybook
		{
			// Uses the same build-once pattern as MarkGray, backed by _keybook.
			get
			{
				// The block below runs only while _keybook is still null.
				if (_keybook == null)
				{
				_keybook = new ImageList();
				// The 16 pixel image comes first in this list, and the 128 pixel image is added
				// between 32 and 48. Each call names its own ImageListSize, so the size given to
				// each image does not follow from this order.
				_keybook.AddImage(()=> { return Resources_MultiResImages.Keybook_16; }, ImageListSize.Size16x16);
				_keybook.AddImage(()=> { return Resources_MultiResImages.Keybook_20; }, ImageListSize.Size20x20);
				_keybook.AddImage(()=> { return Resources_MultiResImages.Keybook_24; }, ImageListSize.Size24x24);
				_keybook.AddImage(()=> { return Resources_MultiResImages.Keybook_32; }, ImageListSize.Size32x32);
				// The 128 pixel entry sits mid-list here, but its Size128x128 tag still marks it
				// as the largest image.
				_keybook.AddImage(()=> { return Resources_MultiResImages.Keybook_128; }, ImageListSize.Size128x128);
				_keybook.AddImage(()=> { return Resources_MultiResImages.Keybook_48; }, ImageListSize.Size48x48);
				_keybook.AddImage(()=> { return Resources_MultiResImages.Keybook_64; }, ImageListSize.Size64x64);
				}
				// Every caller receives this one shared _keybook instance.
				return _keybook;
			}
		}
		/// <summary>
		///ColorPicker multi resolution image list.
		/// </summary> 
		public static ImageList ColorPicker
		{
			// Builds the list on first access, then serves it from _colorPicker.
			get
			{
				// A non-null field skips the seven registrations entirely.
				if (_colorPicker == null)
				{
				_colorPicker = new ImageList();
				// Only the delegate is stored. Resources_MultiResImages.ColorPicker_128 is not
				// read at this point.
				_colorPicker.AddImage(()=> { return Resources_MultiResImages.ColorPicker_128; }, ImageListSize.Size128x128);
				_colorPicker.AddImage(()=> { return Resources_MultiResImages.ColorPicker_16; }, ImageListSize.Size16x16);
				_colorPicker.AddImage(()=> { return Resources_MultiResImages.ColorPicker_20; }, ImageListSize.Size20x20);
				_colorPicker.AddImage(()=> { return Resources_MultiResImages.ColorPicker_24; }, ImageListSize.Size24x24);
				_colorPicker.AddImage(()=> { return Resources_MultiResImages.ColorPicker_32; }, ImageListSize.Size32x32);
				_colorPicker.AddImage(()=> { return Resources_MultiResImages.ColorPicker_48; }, ImageListSize.Size48x48);
				_colorPicker.AddImage(()=> { return Resources_MultiResImages.ColorPicker_64; }, ImageListSize.Size64x64);
				}
				// Returns the shared list, whether it was built just now or earlier.
				return _colorPicker;
			}
		}
		/// <summary>
		///OneDrive multi resolution image list.
		/// </summary> 
		public static ImageList OneDrive
		{
			// Follows the same pattern, with _oneDrive as the cache.
			get
			{
				// Null here means this getter has not run before.
				if (_oneDrive == null)
				{
				// The field is assigned before its entries are added.
				_oneDrive = new ImageList();
				_oneDrive.AddImage(()=> { return Resources_MultiResImages.OneDrive_128; }, ImageListSize.Size128x128);
				_oneDrive.AddImage(()=> { return Resources_MultiResImages.OneDrive_16; }, ImageListSize.Size16x16);
				_oneDrive.AddImage(()=> { return Resources_MultiResImages.OneDrive_20; }, ImageListSize.Size20x20);
				_oneDrive.AddImage(()=> { return Resources_MultiResImages.OneDrive_24; }, ImageListSize.Size24x24);
				_oneDrive.AddImage(()=> { return Resources_MultiResImages.OneDrive_32; }, ImageListSize.Size32x32);
				_oneDrive.AddImage(()=> { return Resources_MultiResImages.OneDrive_48; }, ImageListSize.Size48x48);
				// The 64 pixel image closes the set of seven.
				_oneDrive.AddImage(()=> { return Resources_MultiResImages.OneDrive_64; }, ImageListSize.Size64x64);
				}
				// Later reads return this same object.
				return _oneDrive;
			}
		}
		/// <summary>
		///GoogleDrive multi resolution image list.
		/// </summary> 
		public static ImageList GoogleDrive
		{
			// Builds the list lazily into _googleDrive.
			get
			{
				// The construction block is skipped once the field holds a list.
				if (_googleDrive == null)
				{
				_googleDrive = new ImageList();
				// The largest size is registered first, followed by the rest in ascending order.
				_googleDrive.AddImage(()=> { return Resources_MultiResImages.GoogleDrive_128; }, ImageListSize.Size128x128);
				_googleDrive.AddImage(()=> { return Resources_MultiResImages.GoogleDrive_16; }, ImageListSize.Size16x16);
				_googleDrive.AddImage(()=> { return Resources_MultiResImages.GoogleDrive_20; }, ImageListSize.Size20x20);
				_googleDrive.AddImage(()=> { return Resources_MultiResImages.GoogleDrive_24; }, ImageListSize.Size24x24);
				_googleDrive.AddImage(()=> { return Resources_MultiResImages.GoogleDrive_32; }, ImageListSize.Size32x32);
				_googleDrive.AddImage(()=> { return Resources_MultiResImages.GoogleDrive_48; }, ImageListSize.Size48x48);
				_googleDrive.AddImage(()=> { return Resources_MultiResImages.GoogleDrive_64; }, ImageListSize.Size64x64);
				}
				// Hands back the cached instance.
				return _googleDrive;
			}
		}
		/// <summary>
		///NextCloud multi resolution image list.
		/// </summary> 
		public static ImageList NextCloud
		{
			// Builds the list lazily into _nextCloud.
			get
			{
				// The list is created only while the field is null.
				if (_nextCloud == null)
				{
				_nextCloud = new ImageList();
				// Each delegate pairs one resource property with an explicit size tag.
				_nextCloud.AddImage(()=> { return Resources_MultiResImages.NextCloud_128; }, ImageListSize.Size128x128);
				_nextCloud.AddImage(()=> { return Resources_MultiResImages.NextCloud_16; }, ImageListSize.Size16x16);
				_nextCloud.AddImage(()=> { return Resources_MultiResImages.NextCloud_20; }, ImageListSize.Size20x20);
				_nextCloud.AddImage(()=> { return Resources_MultiResImages.NextCloud_24; }, ImageListSize.Size24x24);
				_nextCloud.AddImage(()=> { return Resources_MultiResImages.NextCloud_32; }, ImageListSize.Size32x32);
				_nextCloud.AddImage(()=> { return Resources_MultiResImages.NextCloud_48; }, ImageListSize.Size48x48);
				_nextCloud.AddImage(()=> { return Resources_MultiResImages.NextCloud_64; }, ImageListSize.Size64x64);
				}
				// Every caller after the first gets the list built on that first call.
				return _nextCloud;
			}
		}
		/// <summary>
		///OwnCloud multi resolution image list.
		/// </summary> 
		public static ImageList OwnCloud
		{
			// Builds the list lazily into _ownCloud.
			get
			{
				// This check guards the one-time setup below.
				if (_ownCloud == null)
				{
				_ownCloud = new ImageList();
				// Registration order is 128, then 16 through 64.
				_ownCloud.AddImage(()=> { return Resources_MultiResImages.OwnCloud_128; }, ImageListSize.Size128x128);
				_ownCloud.AddImage(()=> { return Resources_MultiResImages.OwnCloud_16; }, ImageListSize.Size16x16);
				_ownCloud.AddImage(()=> { return Resources_MultiResImages.OwnCloud_20; }, ImageListSize.Size20x20);
				_ownCloud.AddImage(()=> { return Resources_MultiResImages.OwnCloud_24; }, ImageListSize.Size24x24);
				_ownCloud.AddImage(()=> { return Resources_MultiResImages.OwnCloud_32; }, ImageListSize.Size32x32);
				_ownCloud.AddImage(()=> { return Resources_MultiResImages.OwnCloud_48; }, ImageListSize.Size48x48);
				_ownCloud.AddImage(()=> { return Resources_MultiResImages.OwnCloud_64; }, ImageListSize.Size64x64);
				}
				// Returns the shared _ownCloud list.
				return _ownCloud;
			}
		}
		/// <summary>
		///Dropbox multi resolution image list.
		/// </summary> 
		public static ImageList Dropbox
		{
			// Builds the list lazily into _dropbox.
			get
			{
				// A null field triggers the setup.
				if (_dropbox == null)
				{
				_dropbox = new ImageList();
				// Deferred loaders are used here, so no image is read while the list is being
				// built.
				_dropbox.AddImage(()=> { return Resources_MultiResImages.Dropbox_128; }, ImageListSize.Size128x128);
				_dropbox.AddImage(()=> { return Resources_MultiResImages.Dropbox_16; }, ImageListSize.Size16x16);
				_dropbox.AddImage(()=> { return Resources_MultiResImages.Dropbox_20; }, ImageListSize.Size20x20);
				_dropbox.AddImage(()=> { return Resources_MultiResImages.Dropbox_24; }, ImageListSize.Size24x24);
				_dropbox.AddImage(()=> { return Resources_MultiResImages.Dropbox_32; }, ImageListSize.Size32x32);
				_dropbox.AddImage(()=> { return Resources_MultiResImages.Dropbox_48; }, ImageListSize.Size48x48);
				_dropbox.AddImage(()=> { return Resources_MultiResImages.Dropbox_64; }, ImageListSize.Size64x64);
				}
				// Returns the cached _dropbox list.
				return _dropbox;
			}
		}
		/// <summary>
		///ZoomOnlineMeetingProviderIcon multi resolution image list.
		/// </summary> 
		public static ImageList ZoomOnlineMeetingProviderIcon
		{
			// Builds the list lazily into _zoomOnlineMeetingProviderIcon.
			get
			{
				// The list is built only once, on the first read.
				if (_zoomOnlineMeetingProviderIcon == null)
				{
				_zoomOnlineMeetingProviderIcon = new ImageList();
				// The lambda returns ZoomOnlineMeetingProviderIcon_128 only when invoked, and the
				// size is supplied here explicitly.
				_zoomOnlineMeetingProviderIcon.AddImage(()=> { return Resources_MultiResImages.ZoomOnlineMeetingProviderIcon_128; }, ImageListSize.Size128x128);
				_zoomOnlineMeetingProviderIcon.AddImage(()=> { return Resources_MultiResImages.ZoomOnlineMeetingProviderIcon_16; }, ImageListSize.Size16x16);
				_zoomOnlineMeetingProviderIcon.AddImage(()=> { return Resources_MultiResImages.ZoomOnlineMeetingProviderIcon_20; }, ImageListSize.Size20x20);
				_zoomOnlineMeetingProviderIcon.AddImage(()=> { return Resources_MultiResImages.ZoomOnlineMeetingProviderIcon_24; }, ImageListSize.Size24x24);
				_zoomOnlineMeetingProviderIcon.AddImage(()=> { return Resources_MultiResImages.ZoomOnlineMeetingProviderIcon_32; }, ImageListSize.Size32x32);
				_zoomOnlineMeetingProviderIcon.AddImage(()=> { return Resources_MultiResImages.ZoomOnlineMeetingProviderIcon_48; }, ImageListSize.Size48x48);
				_zoomOnlineMeetingProviderIcon.AddImage(()=> { return Resources_MultiResImages.ZoomOnlineMeetingProviderIcon_64; }, ImageListSize.Size64x64);
				}
				// Returns the same list on every call after setup.
				return _zoomOnlineMeetingProviderIcon;
			}
		}
		/// <summary>
		///OnlineMeeting multi resolution image list.
		/// </summary> 
		public static ImageList OnlineMeeting
		{
			// Builds the list lazily into _onlineMeeting.
			get
			{
				// The setup runs only while _onlineMeeting is null.
				if (_onlineMeeting == null)
				{
				_onlineMeeting = new ImageList();
				// The 128 pixel entry is first, followed by the ascending sizes.
				_onlineMeeting.AddImage(()=> { return Resources_MultiResImages.OnlineMeeting_128; }, ImageListSize.Size128x128);
				_onlineMeeting.AddImage(()=> { return Resources_MultiResImages.OnlineMeeting_16; }, ImageListSize.Size16x16);
				_onlineMeeting.AddImage(()=> { return Resources_MultiResImages.OnlineMeeting_20; }, ImageListSize.Size20x20);
				_onlineMeeting.AddImage(()=> { return Resources_MultiResImages.OnlineMeeting_24; }, ImageListSize.Size24x24);
				_onlineMeeting.AddImage(()=> { return Resources_MultiResImages.OnlineMeeting_32; }, ImageListSize.Size32x32);
				_onlineMeeting.AddImage(()=> { return Resources_MultiResImages.OnlineMeeting_48; }, ImageListSize.Size48x48);
				_onlineMeeting.AddImage(()=> { return Resources_MultiResImages.OnlineMeeting_64; }, ImageListSize.Size64x64);
				}
				// Returns the cached _onlineMeeting list.
				return _onlineMeeting;
			}
		}
		/// <summary>
		///MSTeamsIcon multi resolution image list.
		/// </summary> 
		public static ImageList MSTeamsIcon
		{
			// Builds the list lazily into _mSTeamsIcon.
			get
			{
				// A null check guards the one-time construction.
				if (_mSTeamsIcon == null)
				{
				_mSTeamsIcon = new ImageList();
				// Each AddImage call adds one size variant, seven in total.
				_mSTeamsIcon.AddImage(()=> { return Resources_MultiResImages.MSTeamsIcon_128; }, ImageListSize.Size128x128);
				_mSTeamsIcon.AddImage(()=> { return Resources_MultiResImages.MSTeamsIcon_16; }, ImageListSize.Size16x16);
				_mSTeamsIcon.AddImage(()=> { return Resources_MultiResImages.MSTeamsIcon_20; }, ImageListSize.Size20x20);
				_mSTeamsIcon.AddImage(()=> { return Resources_MultiResImages.MSTeamsIcon_24; }, ImageListSize.Size24x24);
				_mSTeamsIcon.AddImage(()=> { return Resources_MultiResImages.MSTeamsIcon_32; }, ImageListSize.Size32x32);
				_mSTeamsIcon.AddImage(()=> { return Resources_MultiResImages.MSTeamsIcon_48; }, ImageListSize.Size48x48);
				_mSTeamsIcon.AddImage(()=> { return Resources_MultiResImages.MSTeamsIcon_64; }, ImageListSize.Size64x64);
				}
				// Returns the shared _mSTeamsIcon list.
				return _mSTeamsIcon;
			}
		}
		/// <summary>
		///SpellcheckLanguage multi resolution image list.
		/// </summary> 
		public static ImageList SpellcheckLanguage
		{
			// Builds the list lazily into _spellcheckLanguage.
			get
			{
				// The setup runs on the first access only.
				if (_spellcheckLanguage == null)
				{
				_spellcheckLanguage = new ImageList();
				// The order starts as in the other lists, with 128 then 16, but skips 20 until the
				// end.
				_spellcheckLanguage.AddImage(()=> { return Resources_MultiResImages.SpellcheckLanguage_128; }, ImageListSize.Size128x128);
				_spellcheckLanguage.AddImage(()=> { return Resources_MultiResImages.SpellcheckLanguage_16; }, ImageListSize.Size16x16);
				_spellcheckLanguage.AddImage(()=> { return Resources_MultiResImages.SpellcheckLanguage_24; }, ImageListSize.Size24x24);
				_spellcheckLanguage.AddImage(()=> { return Resources_MultiResImages.SpellcheckLanguage_32; }, ImageListSize.Size32x32);
				_spellcheckLanguage.AddImage(()=> { return Resources_MultiResImages.SpellcheckLanguage_48; }, ImageListSize.Size48x48);
				_spellcheckLanguage.AddImage(()=> { return Resources_MultiResImages.SpellcheckLanguage_64; }, ImageListSize.Size64x64);
				// The 20 pixel image is registered last here rather than after 16, and its size
				// still comes from the explicit Size20x20 tag.
				_spellcheckLanguage.AddImage(()=> { return Resources_MultiResImages.SpellcheckLanguage_20; }, ImageListSize.Size20x20);
				}
				// Returns the cached _spellcheckLanguage list.
				return _spellcheckLanguage;
			}
		}
		/// <summary>
		///GoogleMeet multi resolution image list.
		/// </summary> 
		public static ImageList GoogleMeet
		{
			// Builds the list lazily into _googleMeet.
			get
			{
				// Construction is skipped once a list exists.
				if (_googleMeet == null)
				{
				_googleMeet = new ImageList();
				// Seven deferred loaders follow, with the largest size first.
				_googleMeet.AddImage(()=> { return Resources_MultiResImages.GoogleMeet_128; }, ImageListSize.Size128x128);
				_googleMeet.AddImage(()=> { return Resources_MultiResImages.GoogleMeet_16; }, ImageListSize.Size16x16);
				_googleMeet.AddImage(()=> { return Resources_MultiResImages.GoogleMeet_20; }, ImageListSize.Size20x20);
				_googleMeet.AddImage(()=> { return Resources_MultiResImages.GoogleMeet_24; }, ImageListSize.Size24x24);
				_googleMeet.AddImage(()=> { return Resources_MultiResImages.GoogleMeet_32; }, ImageListSize.Size32x32);
				_googleMeet.AddImage(()=> { return Resources_MultiResImages.GoogleMeet_48; }, ImageListSize.Size48x48);
				_googleMeet.AddImage(()=> { return Resources_MultiResImages.GoogleMeet_64; }, ImageListSize.Size64x64);
				}
				// Returns the shared _googleMeet list.
				return _googleMeet;
			}
		}
		/// <summary>
		/// Backing field for ZaltaVexFileSync. It is null until that getter first runs and holds
		/// the built list afterwards.
		/// </summary>
		private static ImageList _zaltaVexFileSync;
		/// <summary>
		/// Backing field for ZaltaVexOnlineMeeting, filled the same way on its getter's first call.
		/// </summary>
		private static ImageList _zaltaVexOnlineMeeting;
		/// <summary>
		///ZaltaVexFileSync multi resolution image list.
		/// </summary> 
		public static ImageList ZaltaVexFileSync
		{
			// Builds the list into _zaltaVexFileSync, the field declared just above.
			get
			{
				// A null field means the list has not been built yet.
				if (_zaltaVexFileSync == null)
				{
				_zaltaVexFileSync = new ImageList();
				// The delegate reads ZaltaVexFileSync_128 only when the ImageList invokes it.
				_zaltaVexFileSync.AddImage(()=> { return Resources_MultiResImages.ZaltaVexFileSync_128; }, ImageListSize.Size128x128);
				_zaltaVexFileSync.AddImage(()=> { return Resources_MultiResImages.ZaltaVexFileSync_16; }, ImageListSize.Size16x16);
				_zaltaVexFileSync.AddImage(()=> { return Resources_MultiResImages.ZaltaVexFileSync_20; }, ImageListSize.Size20x20);
				_zaltaVexFileSync.AddImage(()=> { return Resources_MultiResImages.ZaltaVexFileSync_24; }, ImageListSize.Size24x24);
				_zaltaVexFileSync.AddImage(()=> { return Resources_MultiResImages.ZaltaVexFileSync_32; }, ImageListSize.Size32x32);
				_zaltaVexFileSync.AddImage(()=> { return Resources_MultiResImages.ZaltaVexFileSync_48; }, ImageListSize.Size48x48);
				_zaltaVexFileSync.AddImage(()=> { return Resources_MultiResImages.ZaltaVexFileSync_64; }, ImageListSize.Size64x64);
				}
				// Returns the cached _zaltaVexFileSync list.
				return _zaltaVexFileSync;
			}
		}
		/// <summary>
		///ZaltaVexOnlineMeeting multi resolution image list.
		/// </summary> 
		public static ImageList ZaltaVexOnlineMeeting
		{
			// Builds the list into _zaltaVexOnlineMeeting, declared above next to
			// _zaltaVexFileSync.
			get
			{
				// The block below runs on the first read only.
				if (_zaltaVexOnlineMeeting == null)
				{
				_zaltaVexOnlineMeeting = new ImageList();
				// The seven size variants are registered with 128 first.
				_zaltaVexOnlineMeeting.AddImage(()=> { return Resources_MultiResImages.ZaltaVexOnlineMeeting_128; }, ImageListSize.Size128x128);
				_zaltaVexOnlineMeeting.AddImage(()=> { return Resources_MultiResImages.ZaltaVexOnlineMeeting_16; }, ImageListSize.Size16x16);
				_zaltaVexOnlineMeeting.AddImage(()=> { return Resources_MultiResImages.ZaltaVexOnlineMeeting_20; }, ImageListSize.Size20x20);
				_zaltaVexOnlineMeeting.AddImage(()=> { return Resources_MultiResImages.ZaltaVexOnlineMeeting_24; }, ImageListSize.Size24x24);
				_zaltaVexOnlineMeeting.AddImage(()=> { return Resources_MultiResImages.ZaltaVexOnlineMeeting_32; }, ImageListSize.Size32x32);
				_zaltaVexOnlineMeeting.AddImage(()=> { return Resources_MultiResImages.ZaltaVexOnlineMeeting_48; }, ImageListSize.Size48x48);
				_zaltaVexOnlineMeeting.AddImage(()=> { return Resources_MultiResImages.ZaltaVexOnlineMeeting_64; }, ImageListSize.Size64x64);
				}
				// Returns the same _zaltaVexOnlineMeeting instance on each call.
				return _zaltaVexOnlineMeeting;
			}
		}
		/// <summary>
		///QRCode_transparent multi resolution image list.
		/// </summary> 
		public static ImageList QRCodeTransparent
		{
			// The property name drops the underscore, but the field and resource names keep
			// QRCode_transparent as written.
			get
			{
				// The list is built only while _qRCode_transparent is null.
				if (_qRCode_transparent == null)
				{
				_qRCode_transparent = new ImageList();
				// Each resource property name ends with the pixel size it is tagged with, 128
				// here.
				_qRCode_transparent.AddImage(()=> { return Resources_MultiResImages.QRCode_transparent_128; }, ImageListSize.Size128x128);
				_qRCode_transparent.AddImage(()=> { return Resources_MultiResImages.QRCode_transparent_16; }, ImageListSize.Size16x16);
				_qRCode_transparent.AddImage(()=> { return Resources_MultiResImages.QRCode_transparent_20; }, ImageListSize.Size20x20);
				_qRCode_transparent.AddImage(()=> { return Resources_MultiResImages.QRCode_transparent_24; }, ImageListSize.Size24x24);
				_qRCode_transparent.AddImage(()=> { return Resources_MultiResImages.QRCode_transparent_32; }, ImageListSize.Size32x32);
				_qRCode_transparent.AddImage(()=> { return Resources_MultiResImages.QRCode_transparent_48; }, ImageListSize.Size48x48);
				_qRCode_transparent.AddImage(()=> { return Resources_MultiResImages.QRCode_transparent_64; }, ImageListSize.Size64x64);
				}
				// Returns the cached _qRCode_transparent list.
				return _qRCode_transparent;
			}
		}
		/// <summary>
		///Webex multi resolution image list.
		/// </summary> 
		public static ImageList Webex
		{
			// Builds the list lazily into _webex.
			get
			{
				// A null field triggers the one-time setup.
				if (_webex == null)
				{
				_webex = new ImageList();
				// Only the delegate is stored here, and the bitmap is read later.
				_webex.AddImage(()=> { return Resources_MultiResImages.Webex_128; }, ImageListSize.Size128x128);
				_webex.AddImage(()=> { return Resources_MultiResImages.Webex_16; }, ImageListSize.Size16x16);
				_webex.AddImage(()=> { return Resources_MultiResImages.Webex_20; }, ImageListSize.Size20x20);
				_webex.AddImage(()=> { return Resources_MultiResImages.Webex_24; }, ImageListSize.Size24x24);
				_webex.AddImage(()=> { return Resources_MultiResImages.Webex_32; }, ImageListSize.Size32x32);
				_webex.AddImage(()=> { return Resources_MultiResImages.Webex_48; }, ImageListSize.Size48x48);
				// The 64 pixel entry completes the seven sizes for this list.
				_webex.AddImage(()=> { return Resources_MultiResImages.Webex_64; }, ImageListSize.Size64x64);
				}
				// Returns the shared _webex list.
				return _webex;
			}
		}
		#endregion
	}
	#pragma warning restore
}
