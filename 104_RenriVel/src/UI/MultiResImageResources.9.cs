/*
 * Exposes a set of icons, each as an ImageList holding the same artwork at seven pixel sizes from
 * 16 to 128, built the first time it is read and reused after that. Every public property follows
 * one pattern: it checks its private static field for null, creates an ImageList, registers one
 * delegate per size that reads the matching Resources_MultiResImages entry, stores the list in the
 * field and returns it. Later reads return that same object, so all callers share one instance per
 * icon. The properties share no state with each other and can be read in any order.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.UI
{
	public static partial class MultiResImageResources
	{
		/// <summary>
		/// Each private field here backs the public property of similar name. It stays null until
		/// that property is first read, and the getter's null check alone decides whether a new
		/// list gets built.
		/// </summary>
		private static ImageList keypair;

		private static ImageList add;

		private static ImageList colorPicker;

		private static ImageList redo;

		private static ImageList undo;

		private static ImageList incoming;

		private static ImageList smile;

		/// <summary>
		/// These cloud storage icon fields follow the same rule as the ones above: null until first
		/// read, then holding the one shared list.
		/// </summary>
		private static ImageList oneDriveIcon;

		private static ImageList googleDriveIcon;

		private static ImageList nextCloudIcon;

		private static ImageList ownCloudIcon;

		private static ImageList dropboxIcon;

		private static ImageList copy;

		private static ImageList cut;

		private static ImageList paste;

		/// <summary>
		/// The Zoom and IceWarp meeting fields are independent of onlineMeeting below, so filling
		/// one leaves the others null.
		/// </summary>
		private static ImageList zoomOnlineMeetingProviderIcon;
		private static ImageList iceWarpOnlineMeeting;

		private static ImageList onlineMeeting;

		/// <summary>
		/// On first read this builds a list of seven entries, one per size step 16, 20, 24, 32, 48,
		/// 64 and 128. Each entry is paired with its ImageListSize value, so the list knows which
		/// image belongs to which size.
		/// </summary>
		public static ImageList Keypair {
			get {
				// Only the first read finds null. A second read of Keypair skips straight to the
				// return and gets the same object as the first.
				if (keypair is null) {
					// The field is assigned before any image is added, so until the seven calls
					// below finish, the list it holds is still incomplete.
					keypair = new ImageList();
					// The lambda is stored, not run here. Resources_MultiResImages.Keypair_16 is
					// read only when the ImageList invokes the delegate, so building the list does
					// not itself load any image.
					keypair.AddImage(() => Resources_MultiResImages.Keypair_16, ImageListSize.Size16x16);
					keypair.AddImage(() => Resources_MultiResImages.Keypair_20, ImageListSize.Size20x20);
					keypair.AddImage(() => Resources_MultiResImages.Keypair_24, ImageListSize.Size24x24);
					keypair.AddImage(() => Resources_MultiResImages.Keypair_32, ImageListSize.Size32x32);
					keypair.AddImage(() => Resources_MultiResImages.Keypair_48, ImageListSize.Size48x48);
					keypair.AddImage(() => Resources_MultiResImages.Keypair_64, ImageListSize.Size64x64);
					keypair.AddImage(() => Resources_MultiResImages.Keypair_128, ImageListSize.Size128x128);
				}
				// On every read after the first, only the null check and this return run.
				return keypair;
			}
		}

		/// <summary>
		/// Despite the property name, the images come from the resources named New_, registered at
		/// the same seven sizes as every other icon here.
		/// </summary>
		public static ImageList Add {
			get {
				if (add is null) {
					add = new ImageList();
					add.AddImage(() => Resources_MultiResImages.New_16, ImageListSize.Size16x16);
					add.AddImage(() => Resources_MultiResImages.New_20, ImageListSize.Size20x20);
					add.AddImage(() => Resources_MultiResImages.New_24, ImageListSize.Size24x24);
					add.AddImage(() => Resources_MultiResImages.New_32, ImageListSize.Size32x32);
					add.AddImage(() => Resources_MultiResImages.New_48, ImageListSize.Size48x48);
					add.AddImage(() => Resources_MultiResImages.New_64, ImageListSize.Size64x64);
					// 128 is the largest size registered for any icon in this class; a request for
					// a larger size has no exact entry of its own.
					add.AddImage(() => Resources_MultiResImages.New_128, ImageListSize.Size128x128);
				}
				return add;
			}
		}

		/// <summary>
		/// The resource names here use the Color_picker_ prefix with the pixel size as suffix. The
		/// suffix and the ImageListSize argument must agree, or an image is filed under the wrong
		/// size.
		/// </summary>
		public static ImageList ColorPicker {
			get {
				if (colorPicker is null) {
					colorPicker = new ImageList();
					colorPicker.AddImage(() => Resources_MultiResImages.Color_picker_16, ImageListSize.Size16x16);
					colorPicker.AddImage(() => Resources_MultiResImages.Color_picker_20, ImageListSize.Size20x20);
					colorPicker.AddImage(() => Resources_MultiResImages.Color_picker_24, ImageListSize.Size24x24);
					colorPicker.AddImage(() => Resources_MultiResImages.Color_picker_32, ImageListSize.Size32x32);
					colorPicker.AddImage(() => Resources_MultiResImages.Color_picker_48, ImageListSize.Size48x48);
					colorPicker.AddImage(() => Resources_MultiResImages.Color_picker_64, ImageListSize.Size64x64);
					colorPicker.AddImage(() => Resources_MultiResImages.Color_picker_128, ImageListSize.Size128x128);
				}
				return colorPicker;
			}
		}

		/// <summary>
		/// Redo and Undo keep separate fields and separate lists, so reading one never builds the
		/// other.
		/// </summary>
		public static ImageList Redo {
			get {
				if (redo is null) {
					redo = new ImageList();
					redo.AddImage(() => Resources_MultiResImages.Redo_16, ImageListSize.Size16x16);
					redo.AddImage(() => Resources_MultiResImages.Redo_20, ImageListSize.Size20x20);
					redo.AddImage(() => Resources_MultiResImages.Redo_24, ImageListSize.Size24x24);
					redo.AddImage(() => Resources_MultiResImages.Redo_32, ImageListSize.Size32x32);
					redo.AddImage(() => Resources_MultiResImages.Redo_48, ImageListSize.Size48x48);
					redo.AddImage(() => Resources_MultiResImages.Redo_64, ImageListSize.Size64x64);
					redo.AddImage(() => Resources_MultiResImages.Redo_128, ImageListSize.Size128x128);
				}
				return redo;
			}
		}

		/// <summary>
		/// Same seven-step pattern as Redo, reading the Undo_ entries.
		/// </summary>
		public static ImageList Undo {
			get {
				if (undo is null) {
					undo = new ImageList();
					undo.AddImage(() => Resources_MultiResImages.Undo_16, ImageListSize.Size16x16);
					undo.AddImage(() => Resources_MultiResImages.Undo_20, ImageListSize.Size20x20);
					undo.AddImage(() => Resources_MultiResImages.Undo_24, ImageListSize.Size24x24);
					undo.AddImage(() => Resources_MultiResImages.Undo_32, ImageListSize.Size32x32);
					undo.AddImage(() => Resources_MultiResImages.Undo_48, ImageListSize.Size48x48);
					undo.AddImage(() => Resources_MultiResImages.Undo_64, ImageListSize.Size64x64);
					undo.AddImage(() => Resources_MultiResImages.Undo_128, ImageListSize.Size128x128);
				}
				return undo;
			}
		}

		/// <summary>
		/// The property name and the resource names differ here: the images come from the
		/// Incoming_file_ entries.
		/// </summary>
		public static ImageList Incoming {
			get {
				if (incoming is null) {
					incoming = new ImageList();
					incoming.AddImage(() => Resources_MultiResImages.Incoming_file_16, ImageListSize.Size16x16);
					incoming.AddImage(() => Resources_MultiResImages.Incoming_file_20, ImageListSize.Size20x20);
					incoming.AddImage(() => Resources_MultiResImages.Incoming_file_24, ImageListSize.Size24x24);
					incoming.AddImage(() => Resources_MultiResImages.Incoming_file_32, ImageListSize.Size32x32);
					incoming.AddImage(() => Resources_MultiResImages.Incoming_file_48, ImageListSize.Size48x48);
					incoming.AddImage(() => Resources_MultiResImages.Incoming_file_64, ImageListSize.Size64x64);
					incoming.AddImage(() => Resources_MultiResImages.Incoming_file_128, ImageListSize.Size128x128);
				}
				return incoming;
			}
		}

		/// <summary>
		/// Built the same way from the Smile_ entries, 16 through 128.
		/// </summary>
		public static ImageList Smile {
			get {
				if (smile is null) {
					smile = new ImageList();
					smile.AddImage(() => Resources_MultiResImages.Smile_16, ImageListSize.Size16x16);
					smile.AddImage(() => Resources_MultiResImages.Smile_20, ImageListSize.Size20x20);
					smile.AddImage(() => Resources_MultiResImages.Smile_24, ImageListSize.Size24x24);
					smile.AddImage(() => Resources_MultiResImages.Smile_32, ImageListSize.Size32x32);
					smile.AddImage(() => Resources_MultiResImages.Smile_48, ImageListSize.Size48x48);
					smile.AddImage(() => Resources_MultiResImages.Smile_64, ImageListSize.Size64x64);
					smile.AddImage(() => Resources_MultiResImages.Smile_128, ImageListSize.Size128x128);
				}
				return smile;
			}
		}

		/// <summary>
		/// The storage service icons from here through DropboxIcon all use the identical pattern.
		/// Each reads its own family of resource entries, named after the service with a size
		/// suffix.
		/// </summary>
		public static ImageList OneDriveIcon {
			get {
				if (oneDriveIcon is null) {
					oneDriveIcon = new ImageList();
					oneDriveIcon.AddImage(() => Resources_MultiResImages.OneDrive_16, ImageListSize.Size16x16);
					oneDriveIcon.AddImage(() => Resources_MultiResImages.OneDrive_20, ImageListSize.Size20x20);
					oneDriveIcon.AddImage(() => Resources_MultiResImages.OneDrive_24, ImageListSize.Size24x24);
					oneDriveIcon.AddImage(() => Resources_MultiResImages.OneDrive_32, ImageListSize.Size32x32);
					oneDriveIcon.AddImage(() => Resources_MultiResImages.OneDrive_48, ImageListSize.Size48x48);
					oneDriveIcon.AddImage(() => Resources_MultiResImages.OneDrive_64, ImageListSize.Size64x64);
					oneDriveIcon.AddImage(() => Resources_MultiResImages.OneDrive_128, ImageListSize.Size128x128);
				}
				return oneDriveIcon;
			}
		}

		/// <summary>
		/// Reads the GoogleDrive_ entries; the property adds an Icon suffix that the resource names
		/// lack.
		/// </summary>
		public static ImageList GoogleDriveIcon {
			get {
				if (googleDriveIcon is null) {
					googleDriveIcon = new ImageList();
					googleDriveIcon.AddImage(() => Resources_MultiResImages.GoogleDrive_16, ImageListSize.Size16x16);
					googleDriveIcon.AddImage(() => Resources_MultiResImages.GoogleDrive_20, ImageListSize.Size20x20);
					googleDriveIcon.AddImage(() => Resources_MultiResImages.GoogleDrive_24, ImageListSize.Size24x24);
					googleDriveIcon.AddImage(() => Resources_MultiResImages.GoogleDrive_32, ImageListSize.Size32x32);
					googleDriveIcon.AddImage(() => Resources_MultiResImages.GoogleDrive_48, ImageListSize.Size48x48);
					googleDriveIcon.AddImage(() => Resources_MultiResImages.GoogleDrive_64, ImageListSize.Size64x64);
					googleDriveIcon.AddImage(() => Resources_MultiResImages.GoogleDrive_128, ImageListSize.Size128x128);
				}
				return googleDriveIcon;
			}
		}

		/// <summary>
		/// Reads the NextCloud_ entries at the seven standard sizes.
		/// </summary>
		public static ImageList NextCloudIcon {
			get {
				if (nextCloudIcon is null) {
					nextCloudIcon = new ImageList();
					nextCloudIcon.AddImage(() => Resources_MultiResImages.NextCloud_16, ImageListSize.Size16x16);
					nextCloudIcon.AddImage(() => Resources_MultiResImages.NextCloud_20, ImageListSize.Size20x20);
					nextCloudIcon.AddImage(() => Resources_MultiResImages.NextCloud_24, ImageListSize.Size24x24);
					nextCloudIcon.AddImage(() => Resources_MultiResImages.NextCloud_32, ImageListSize.Size32x32);
					nextCloudIcon.AddImage(() => Resources_MultiResImages.NextCloud_48, ImageListSize.Size48x48);
					nextCloudIcon.AddImage(() => Resources_MultiResImages.NextCloud_64, ImageListSize.Size64x64);
					nextCloudIcon.AddImage(() => Resources_MultiResImages.NextCloud_128, ImageListSize.Size128x128);
				}
				return nextCloudIcon;
			}
		}

		/// <summary>
		/// Reads the OwnCloud_ entries. Its list is kept apart from NextCloudIcon even though both
		/// are built the same way.
		/// </summary>
		public static ImageList OwnCloudIcon {
			get {
				if (ownCloudIcon is null) {
					ownCloudIcon = new ImageList();
					ownCloudIcon.AddImage(() => Resources_MultiResImages.OwnCloud_16, ImageListSize.Size16x16);
					ownCloudIcon.AddImage(() => Resources_MultiResImages.OwnCloud_20, ImageListSize.Size20x20);
					ownCloudIcon.AddImage(() => Resources_MultiResImages.OwnCloud_24, ImageListSize.Size24x24);
					ownCloudIcon.AddImage(() => Resources_MultiResImages.OwnCloud_32, ImageListSize.Size32x32);
					ownCloudIcon.AddImage(() => Resources_MultiResImages.OwnCloud_48, ImageListSize.Size48x48);
					ownCloudIcon.AddImage(() => Resources_MultiResImages.OwnCloud_64, ImageListSize.Size64x64);
					ownCloudIcon.AddImage(() => Resources_MultiResImages.OwnCloud_128, ImageListSize.Size128x128);
				}
				return ownCloudIcon;
			}
		}

		/// <summary>
		/// Last of the storage service icons, reading the Dropbox_ entries.
		/// </summary>
		public static ImageList DropboxIcon {
			get {
				if (dropboxIcon is null) {
					dropboxIcon = new ImageList();
					dropboxIcon.AddImage(() => Resources_MultiResImages.Dropbox_16, ImageListSize.Size16x16);
					dropboxIcon.AddImage(() => Resources_MultiResImages.Dropbox_20, ImageListSize.Size20x20);
					dropboxIcon.AddImage(() => Resources_MultiResImages.Dropbox_24, ImageListSize.Size24x24);
					dropboxIcon.AddImage(() => Resources_MultiResImages.Dropbox_32, ImageListSize.Size32x32);
					dropboxIcon.AddImage(() => Resources_MultiResImages.Dropbox_48, ImageListSize.Size48x48);
					dropboxIcon.AddImage(() => Resources_MultiResImages.Dropbox_64, ImageListSize.Size64x64);
					dropboxIcon.AddImage(() => Resources_MultiResImages.Dropbox_128, ImageListSize.Size128x128);
				}
				return dropboxIcon;
			}
		}

		/// <summary>
		/// Copy, Cut and Paste each cache their own list. First reading Copy builds only the Copy
		/// list and leaves the cut and paste fields null.
		/// </summary>
		public static ImageList Copy {
			get {
				if (copy is null) {
					copy = new ImageList();
					copy.AddImage(() => Resources_MultiResImages.Copy_16, ImageListSize.Size16x16);
					copy.AddImage(() => Resources_MultiResImages.Copy_20, ImageListSize.Size20x20);
					copy.AddImage(() => Resources_MultiResImages.Copy_24, ImageListSize.Size24x24);
					copy.AddImage(() => Resources_MultiResImages.Copy_32, ImageListSize.Size32x32);
					copy.AddImage(() => Resources_MultiResImages.Copy_48, ImageListSize.Size48x48);
					copy.AddImage(() => Resources_MultiResImages.Copy_64, ImageListSize.Size64x64);
					copy.AddImage(() => Resources_MultiResImages.Copy_128, ImageListSize.Size128x128);
				}
				return copy;
			}
		}

		/// <summary>
		/// Reads the Cut_ entries. As elsewhere, the field holds a partly filled list until the
		/// last call below finishes.
		/// </summary>
		public static ImageList Cut {
			get {
				if (cut is null) {
					cut = new ImageList();
					cut.AddImage(() => Resources_MultiResImages.Cut_16, ImageListSize.Size16x16);
					cut.AddImage(() => Resources_MultiResImages.Cut_20, ImageListSize.Size20x20);
					cut.AddImage(() => Resources_MultiResImages.Cut_24, ImageListSize.Size24x24);
					cut.AddImage(() => Resources_MultiResImages.Cut_32, ImageListSize.Size32x32);
					cut.AddImage(() => Resources_MultiResImages.Cut_48, ImageListSize.Size48x48);
					cut.AddImage(() => Resources_MultiResImages.Cut_64, ImageListSize.Size64x64);
					cut.AddImage(() => Resources_MultiResImages.Cut_128, ImageListSize.Size128x128);
				}
				return cut;
			}
		}

		/// <summary>
		/// Reads the Paste_ entries at the same seven sizes.
		/// </summary>
		public static ImageList Paste {
			get {
				if (paste is null) {
					paste = new ImageList();
					paste.AddImage(() => Resources_MultiResImages.Paste_16, ImageListSize.Size16x16);
					paste.AddImage(() => Resources_MultiResImages.Paste_20, ImageListSize.Size20x20);
					paste.AddImage(() => Resources_MultiResImages.Paste_24, ImageListSize.Size24x24);
					paste.AddImage(() => Resources_MultiResImages.Paste_32, ImageListSize.Size32x32);
					paste.AddImage(() => Resources_MultiResImages.Paste_48, ImageListSize.Size48x48);
					paste.AddImage(() => Resources_MultiResImages.Paste_64, ImageListSize.Size64x64);
					paste.AddImage(() => Resources_MultiResImages.Paste_128, ImageListSize.Size128x128);
				}
				return paste;
			}
		}

		/// <summary>
		/// Unlike most icons here, the resource names match the full property name,
		/// ZoomOnlineMeetingProviderIcon_ followed by the size.
		/// </summary>
		public static ImageList ZoomOnlineMeetingProviderIcon {
			get {
				if (zoomOnlineMeetingProviderIcon is null) {
					zoomOnlineMeetingProviderIcon = new ImageList();
					zoomOnlineMeetingProviderIcon.AddImage(() => Resources_MultiResImages.ZoomOnlineMeetingProviderIcon_16, ImageListSize.Size16x16);
					zoomOnlineMeetingProviderIcon.AddImage(() => Resources_MultiResImages.ZoomOnlineMeetingProviderIcon_20, ImageListSize.Size20x20);
					zoomOnlineMeetingProviderIcon.AddImage(() => Resources_MultiResImages.ZoomOnlineMeetingProviderIcon_24, ImageListSize.Size24x24);
					zoomOnlineMeetingProviderIcon.AddImage(() => Resources_MultiResImages.ZoomOnlineMeetingProviderIcon_32, ImageListSize.Size32x32);
					zoomOnlineMeetingProviderIcon.AddImage(() => Resources_MultiResImages.ZoomOnlineMeetingProviderIcon_48, ImageListSize.Size48x48);
					zoomOnlineMeetingProviderIcon.AddImage(() => Resources_MultiResImages.ZoomOnlineMeetingProviderIcon_64, ImageListSize.Size64x64);
					zoomOnlineMeetingProviderIcon.AddImage(() => Resources_MultiResImages.ZoomOnlineMeetingProviderIcon_128, ImageListSize.Size128x128);
				}
				// Returns the one shared instance, so a caller that changes this list changes it
				// for every other caller.
				return zoomOnlineMeetingProviderIcon;
			}
		}

		/// <summary>
		/// The icon set of the online meetings of the IceWarp chat (CalDAV accounts).
		/// </summary>
		public static ImageList IceWarpOnlineMeeting {
			// Built like the others, from the IceWarpOnlineMeeting_ entries at sizes 16 through
			// 128.
			get {
				if (iceWarpOnlineMeeting is null) {
					iceWarpOnlineMeeting = new ImageList();
					iceWarpOnlineMeeting.AddImage(() => Resources_MultiResImages.IceWarpOnlineMeeting_16, ImageListSize.Size16x16);
					iceWarpOnlineMeeting.AddImage(() => Resources_MultiResImages.IceWarpOnlineMeeting_20, ImageListSize.Size20x20);
					iceWarpOnlineMeeting.AddImage(() => Resources_MultiResImages.IceWarpOnlineMeeting_24, ImageListSize.Size24x24);
					iceWarpOnlineMeeting.AddImage(() => Resources_MultiResImages.IceWarpOnlineMeeting_32, ImageListSize.Size32x32);
					iceWarpOnlineMeeting.AddImage(() => Resources_MultiResImages.IceWarpOnlineMeeting_48, ImageListSize.Size48x48);
					iceWarpOnlineMeeting.AddImage(() => Resources_MultiResImages.IceWarpOnlineMeeting_64, ImageListSize.Size64x64);
					iceWarpOnlineMeeting.AddImage(() => Resources_MultiResImages.IceWarpOnlineMeeting_128, ImageListSize.Size128x128);
				}
				// The first read caches the list here, and later reads return that same object.
				return iceWarpOnlineMeeting;
			}
		}

		/// <summary>
		/// A separate list from IceWarpOnlineMeeting and ZoomOnlineMeetingProviderIcon, built from
		/// the OnlineMeeting_ entries. Reading it builds neither of those two lists.
		/// </summary>
		public static ImageList OnlineMeeting {
			get {
				if (onlineMeeting is null) {
					onlineMeeting = new ImageList();
					onlineMeeting.AddImage(() => Resources_MultiResImages.OnlineMeeting_16, ImageListSize.Size16x16);
					onlineMeeting.AddImage(() => Resources_MultiResImages.OnlineMeeting_20, ImageListSize.Size20x20);
					onlineMeeting.AddImage(() => Resources_MultiResImages.OnlineMeeting_24, ImageListSize.Size24x24);
					onlineMeeting.AddImage(() => Resources_MultiResImages.OnlineMeeting_32, ImageListSize.Size32x32);
					onlineMeeting.AddImage(() => Resources_MultiResImages.OnlineMeeting_48, ImageListSize.Size48x48);
					onlineMeeting.AddImage(() => Resources_MultiResImages.OnlineMeeting_64, ImageListSize.Size64x64);
					onlineMeeting.AddImage(() => Resources_MultiResImages.OnlineMeeting_128, ImageListSize.Size128x128);
				}
				// As in every getter here, once the list is built, later reads do only the null
				// check and this return.
				return onlineMeeting;
			}
		}
	}
}
