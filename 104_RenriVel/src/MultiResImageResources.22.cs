using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel {
	public static partial class MultiResImageResources {

		public static ImageList UpdateCheck {
			get {
				// Built on first read and then cached, so every caller shares one list; the check
				// is unsynchronized, so two threads reading at once could each build a list.
				if(_updateCheck == null) {
					_updateCheck = new ImageList();
					// Each image is passed as a lambda, so the resource itself is read only when
					// the list asks for it.
					_updateCheck.AddImage(() => Resources_MultiResImages.UpdateCheck_128, ImageListSize.Large128);
					_updateCheck.AddImage(() => Resources_MultiResImages.UpdateCheck_16, ImageListSize.Small16);
					_updateCheck.AddImage(() => Resources_MultiResImages.UpdateCheck_20, ImageListSize.Small20);
					_updateCheck.AddImage(() => Resources_MultiResImages.UpdateCheck_24, ImageListSize.Small24);
					_updateCheck.AddImage(() => Resources_MultiResImages.UpdateCheck_32, ImageListSize.Medium32);
					_updateCheck.AddImage(() => Resources_MultiResImages.UpdateCheck_48, ImageListSize.Large48);
					_updateCheck.AddImage(() => Resources_MultiResImages.UpdateCheck_64, ImageListSize.Large64);
				}
				return _updateCheck;
			}
		}
	}
}
