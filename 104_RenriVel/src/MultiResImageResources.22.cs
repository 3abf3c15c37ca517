/*
 * Lazily builds the UpdateCheck image list on first read, holding one resource image for each size
 * from 16 to 128 pixels, and returns that same cached list afterwards.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel {
	public static partial class MultiResImageResources {

		public static ImageList UpdateCheck {
			get {
				// The list is built only while the cached field is null.
				if(_updateCheck == null) {
					_updateCheck = new ImageList();
					// Each image is wrapped in a lambda, so its resource getter runs only when
					// that lambda is invoked.
					_updateCheck.AddImage(() => Resources_MultiResImages.UpdateCheck_128, ImageListSize.Size128x128);
					_updateCheck.AddImage(() => Resources_MultiResImages.UpdateCheck_16, ImageListSize.Size16x16);
					_updateCheck.AddImage(() => Resources_MultiResImages.UpdateCheck_20, ImageListSize.Size20x20);
					_updateCheck.AddImage(() => Resources_MultiResImages.UpdateCheck_24, ImageListSize.Size24x24);
					_updateCheck.AddImage(() => Resources_MultiResImages.UpdateCheck_32, ImageListSize.Size32x32);
					_updateCheck.AddImage(() => Resources_MultiResImages.UpdateCheck_48, ImageListSize.Size48x48);
					_updateCheck.AddImage(() => Resources_MultiResImages.UpdateCheck_64, ImageListSize.Size64x64);
				}
				return _updateCheck;
			}
		}
	}
}
