/*
 * Supplies named icons as lazily built, cached ImageList objects, one static property per icon.
 * Each getter checks its backing field and, only when that field is null, creates a new ImageList
 * and registers seven resource getters with it, one for each square size from 16 to 128 pixels.
 * The lambdas pass along a way to read each bitmap from Resources_MultiResImages rather than the
 * bitmap itself, so building a list does not read any resource in this code. Later reads return
 * the same instance, so all callers share one list per icon and see any change made to it.
 */
namespace RenriVel;

using RenriVel.Common.UI;
using RenriVel.Common.UI.ImageList;

public static partial class MultiResImageResources
{
	/// <summary>
	/// Returns the cached list for this icon and builds it on the first read. For example, the
	/// first read finds _doubleArrowUp null, creates a list and adds seven entries; a second read
	/// skips the block and returns that same object without adding anything.
	/// </summary>
	public static ImageList DoubleArrowUp {
		get {
			// The field is assigned before any image is added. If an AddImage call throws, the
			// field keeps a partly filled list, and later reads return that list without retrying
			// the missing sizes.
			if (_doubleArrowUp is null) {
				_doubleArrowUp = new ImageList();
				// Each call pairs a lambda with the ImageListSize that matches the resource name's
				// suffix, such as DoubleArrowUp_128 with Size128x128. This getter never invokes
				// the lambda, so it reads no bitmap itself.
				_doubleArrowUp.AddImage(() => Resources_MultiResImages.DoubleArrowUp_128, ImageListSize.Size128x128);
				_doubleArrowUp.AddImage(() => Resources_MultiResImages.DoubleArrowUp_16, ImageListSize.Size16x16);
				_doubleArrowUp.AddImage(() => Resources_MultiResImages.DoubleArrowUp_20, ImageListSize.Size20x20);
				_doubleArrowUp.AddImage(() => Resources_MultiResImages.DoubleArrowUp_24, ImageListSize.Size24x24);
				_doubleArrowUp.AddImage(() => Resources_MultiResImages.DoubleArrowUp_32, ImageListSize.Size32x32);
				_doubleArrowUp.AddImage(() => Resources_MultiResImages.DoubleArrowUp_48, ImageListSize.Size48x48);
				// That makes seven entries, added as 128, then 16, 20, 24, 32, 48 and 64. Most
				// properties below use this same order.
				_doubleArrowUp.AddImage(() => Resources_MultiResImages.DoubleArrowUp_64, ImageListSize.Size64x64);
			}
			// Both the building path and the cached path end here, so every read returns the
			// object stored in the field.
			return _doubleArrowUp;
		}
	}

	/// <summary>
	/// Follows the same pattern as DoubleArrowUp, using the Rules resources. To add another icon,
	/// copy a property together with its own field, and rename every resource and size pair
	/// together so that no suffix is left pointing at the wrong size.
	/// </summary>
	public static ImageList Rules {
		get {
			if (_rules is null) {
				_rules = new ImageList();
				// Pairs the 128-pixel Rules bitmap with Size128x128. Keep each name suffix and its
				// size argument in step when editing these lines.
				_rules.AddImage(() => Resources_MultiResImages.Rules_128, ImageListSize.Size128x128);
				_rules.AddImage(() => Resources_MultiResImages.Rules_16, ImageListSize.Size16x16);
				_rules.AddImage(() => Resources_MultiResImages.Rules_20, ImageListSize.Size20x20);
				_rules.AddImage(() => Resources_MultiResImages.Rules_24, ImageListSize.Size24x24);
				_rules.AddImage(() => Resources_MultiResImages.Rules_32, ImageListSize.Size32x32);
				_rules.AddImage(() => Resources_MultiResImages.Rules_48, ImageListSize.Size48x48);
				_rules.AddImage(() => Resources_MultiResImages.Rules_64, ImageListSize.Size64x64);
			}
			return _rules;
		}
	}

	/// <summary>
	/// BorderAll is the first of the Border icons. Each Border property has its own field, so
	/// reading one never builds or touches another's list.
	/// </summary>
	public static ImageList BorderAll {
		get {
			if (_borderAll is null) {
				_borderAll = new ImageList();
				// Follows the 128-first order, with one entry for each of the seven sizes.
				_borderAll.AddImage(() => Resources_MultiResImages.BorderAll_128, ImageListSize.Size128x128);
				_borderAll.AddImage(() => Resources_MultiResImages.BorderAll_16, ImageListSize.Size16x16);
				_borderAll.AddImage(() => Resources_MultiResImages.BorderAll_20, ImageListSize.Size20x20);
				_borderAll.AddImage(() => Resources_MultiResImages.BorderAll_24, ImageListSize.Size24x24);
				_borderAll.AddImage(() => Resources_MultiResImages.BorderAll_32, ImageListSize.Size32x32);
				_borderAll.AddImage(() => Resources_MultiResImages.BorderAll_48, ImageListSize.Size48x48);
				_borderAll.AddImage(() => Resources_MultiResImages.BorderAll_64, ImageListSize.Size64x64);
			}
			return _borderAll;
		}
	}

	/// <summary>
	/// Builds the BorderBottom list on first read, in the same way as the others.
	/// </summary>
	public static ImageList BorderBottom {
		get {
			if (_borderBottom is null) {
				_borderBottom = new ImageList();
				// In this property the 16-pixel entry is added before the 128-pixel one, unlike
				// most others. Each resource is still paired with the size named in its suffix,
				// and the set of seven sizes is the same.
				_borderBottom.AddImage(() => Resources_MultiResImages.BorderBottom_16, ImageListSize.Size16x16);
				// This is the 128-pixel entry, added second here rather than first.
				_borderBottom.AddImage(() => Resources_MultiResImages.BorderBottom_128, ImageListSize.Size128x128);
				_borderBottom.AddImage(() => Resources_MultiResImages.BorderBottom_20, ImageListSize.Size20x20);
				_borderBottom.AddImage(() => Resources_MultiResImages.BorderBottom_24, ImageListSize.Size24x24);
				_borderBottom.AddImage(() => Resources_MultiResImages.BorderBottom_32, ImageListSize.Size32x32);
				_borderBottom.AddImage(() => Resources_MultiResImages.BorderBottom_48, ImageListSize.Size48x48);
				_borderBottom.AddImage(() => Resources_MultiResImages.BorderBottom_64, ImageListSize.Size64x64);
			}
			return _borderBottom;
		}
	}

	/// <summary>
	/// Builds BorderInside with the usual seven sizes in the 128-first order.
	/// </summary>
	public static ImageList BorderInside {
		get {
			if (_borderInside is null) {
				_borderInside = new ImageList();
				_borderInside.AddImage(() => Resources_MultiResImages.BorderInside_128, ImageListSize.Size128x128);
				_borderInside.AddImage(() => Resources_MultiResImages.BorderInside_16, ImageListSize.Size16x16);
				_borderInside.AddImage(() => Resources_MultiResImages.BorderInside_20, ImageListSize.Size20x20);
				_borderInside.AddImage(() => Resources_MultiResImages.BorderInside_24, ImageListSize.Size24x24);
				_borderInside.AddImage(() => Resources_MultiResImages.BorderInside_32, ImageListSize.Size32x32);
				_borderInside.AddImage(() => Resources_MultiResImages.BorderInside_48, ImageListSize.Size48x48);
				_borderInside.AddImage(() => Resources_MultiResImages.BorderInside_64, ImageListSize.Size64x64);
			}
			return _borderInside;
		}
	}

	/// <summary>
	/// Builds BorderLeft, which mirrors BorderRight further down and uses the same seven size
	/// pairs.
	/// </summary>
	public static ImageList BorderLeft {
		get {
			if (_borderLeft is null) {
				_borderLeft = new ImageList();
				_borderLeft.AddImage(() => Resources_MultiResImages.BorderLeft_128, ImageListSize.Size128x128);
				_borderLeft.AddImage(() => Resources_MultiResImages.BorderLeft_16, ImageListSize.Size16x16);
				_borderLeft.AddImage(() => Resources_MultiResImages.BorderLeft_20, ImageListSize.Size20x20);
				_borderLeft.AddImage(() => Resources_MultiResImages.BorderLeft_24, ImageListSize.Size24x24);
				_borderLeft.AddImage(() => Resources_MultiResImages.BorderLeft_32, ImageListSize.Size32x32);
				_borderLeft.AddImage(() => Resources_MultiResImages.BorderLeft_48, ImageListSize.Size48x48);
				_borderLeft.AddImage(() => Resources_MultiResImages.BorderLeft_64, ImageListSize.Size64x64);
			}
			return _borderLeft;
		}
	}

	/// <summary>
	/// Builds BorderNone with the same seven sizes. Its name suggests "no border", but it is still
	/// a full icon list, not an empty one.
	/// </summary>
	public static ImageList BorderNone {
		get {
			if (_borderNone is null) {
				_borderNone = new ImageList();
				// This entry pairs BorderNone_128 with Size128x128. The remaining lines follow
				// from 16 up to 64.
				_borderNone.AddImage(() => Resources_MultiResImages.BorderNone_128, ImageListSize.Size128x128);
				_borderNone.AddImage(() => Resources_MultiResImages.BorderNone_16, ImageListSize.Size16x16);
				_borderNone.AddImage(() => Resources_MultiResImages.BorderNone_20, ImageListSize.Size20x20);
				_borderNone.AddImage(() => Resources_MultiResImages.BorderNone_24, ImageListSize.Size24x24);
				_borderNone.AddImage(() => Resources_MultiResImages.BorderNone_32, ImageListSize.Size32x32);
				_borderNone.AddImage(() => Resources_MultiResImages.BorderNone_48, ImageListSize.Size48x48);
				_borderNone.AddImage(() => Resources_MultiResImages.BorderNone_64, ImageListSize.Size64x64);
			}
			return _borderNone;
		}
	}

	/// <summary>
	/// Builds BorderOutside using the usual pattern and the same size order.
	/// </summary>
	public static ImageList BorderOutside {
		get {
			if (_borderOutside is null) {
				_borderOutside = new ImageList();
				_borderOutside.AddImage(() => Resources_MultiResImages.BorderOutside_128, ImageListSize.Size128x128);
				_borderOutside.AddImage(() => Resources_MultiResImages.BorderOutside_16, ImageListSize.Size16x16);
				_borderOutside.AddImage(() => Resources_MultiResImages.BorderOutside_20, ImageListSize.Size20x20);
				_borderOutside.AddImage(() => Resources_MultiResImages.BorderOutside_24, ImageListSize.Size24x24);
				_borderOutside.AddImage(() => Resources_MultiResImages.BorderOutside_32, ImageListSize.Size32x32);
				_borderOutside.AddImage(() => Resources_MultiResImages.BorderOutside_48, ImageListSize.Size48x48);
				_borderOutside.AddImage(() => Resources_MultiResImages.BorderOutside_64, ImageListSize.Size64x64);
			}
			return _borderOutside;
		}
	}

	/// <summary>
	/// Builds BorderRight, the counterpart of BorderLeft, using the same order and sizes.
	/// </summary>
	public static ImageList BorderRight {
		get {
			if (_borderRight is null) {
				_borderRight = new ImageList();
				_borderRight.AddImage(() => Resources_MultiResImages.BorderRight_128, ImageListSize.Size128x128);
				_borderRight.AddImage(() => Resources_MultiResImages.BorderRight_16, ImageListSize.Size16x16);
				_borderRight.AddImage(() => Resources_MultiResImages.BorderRight_20, ImageListSize.Size20x20);
				_borderRight.AddImage(() => Resources_MultiResImages.BorderRight_24, ImageListSize.Size24x24);
				_borderRight.AddImage(() => Resources_MultiResImages.BorderRight_32, ImageListSize.Size32x32);
				_borderRight.AddImage(() => Resources_MultiResImages.BorderRight_48, ImageListSize.Size48x48);
				_borderRight.AddImage(() => Resources_MultiResImages.BorderRight_64, ImageListSize.Size64x64);
			}
			return _borderRight;
		}
	}

	/// <summary>
	/// Builds BorderTop, the last of the Border icons, in the 128-first order.
	/// </summary>
	public static ImageList BorderTop {
		get {
			if (_borderTop is null) {
				_borderTop = new ImageList();
				_borderTop.AddImage(() => Resources_MultiResImages.BorderTop_128, ImageListSize.Size128x128);
				_borderTop.AddImage(() => Resources_MultiResImages.BorderTop_16, ImageListSize.Size16x16);
				_borderTop.AddImage(() => Resources_MultiResImages.BorderTop_20, ImageListSize.Size20x20);
				_borderTop.AddImage(() => Resources_MultiResImages.BorderTop_24, ImageListSize.Size24x24);
				_borderTop.AddImage(() => Resources_MultiResImages.BorderTop_32, ImageListSize.Size32x32);
				_borderTop.AddImage(() => Resources_MultiResImages.BorderTop_48, ImageListSize.Size48x48);
				_borderTop.AddImage(() => Resources_MultiResImages.BorderTop_64, ImageListSize.Size64x64);
			}
			// Returns the cached BorderTop list on every read after the first one.
			return _borderTop;
		}
	}

	/// <summary>
	/// AlignBottomCenter is the first of the Align icons, which name positions by row (Bottom, Mid,
	/// Top) and column (Left, Center, Right).
	/// </summary>
	public static ImageList AlignBottomCenter {
		get {
			if (_alignBottomCenter is null) {
				_alignBottomCenter = new ImageList();
				// Adds the same seven sizes as the Border icons, starting with 128.
				_alignBottomCenter.AddImage(() => Resources_MultiResImages.AlignBottomCenter_128, ImageListSize.Size128x128);
				_alignBottomCenter.AddImage(() => Resources_MultiResImages.AlignBottomCenter_16, ImageListSize.Size16x16);
				_alignBottomCenter.AddImage(() => Resources_MultiResImages.AlignBottomCenter_20, ImageListSize.Size20x20);
				_alignBottomCenter.AddImage(() => Resources_MultiResImages.AlignBottomCenter_24, ImageListSize.Size24x24);
				_alignBottomCenter.AddImage(() => Resources_MultiResImages.AlignBottomCenter_32, ImageListSize.Size32x32);
				_alignBottomCenter.AddImage(() => Resources_MultiResImages.AlignBottomCenter_48, ImageListSize.Size48x48);
				_alignBottomCenter.AddImage(() => Resources_MultiResImages.AlignBottomCenter_64, ImageListSize.Size64x64);
			}
			return _alignBottomCenter;
		}
	}

	/// <summary>
	/// Builds AlignBottomLeft with the usual pattern and sizes.
	/// </summary>
	public static ImageList AlignBottomLeft {
		get {
			if (_alignBottomLeft is null) {
				_alignBottomLeft = new ImageList();
				_alignBottomLeft.AddImage(() => Resources_MultiResImages.AlignBottomLeft_128, ImageListSize.Size128x128);
				_alignBottomLeft.AddImage(() => Resources_MultiResImages.AlignBottomLeft_16, ImageListSize.Size16x16);
				_alignBottomLeft.AddImage(() => Resources_MultiResImages.AlignBottomLeft_20, ImageListSize.Size20x20);
				_alignBottomLeft.AddImage(() => Resources_MultiResImages.AlignBottomLeft_24, ImageListSize.Size24x24);
				_alignBottomLeft.AddImage(() => Resources_MultiResImages.AlignBottomLeft_32, ImageListSize.Size32x32);
				_alignBottomLeft.AddImage(() => Resources_MultiResImages.AlignBottomLeft_48, ImageListSize.Size48x48);
				_alignBottomLeft.AddImage(() => Resources_MultiResImages.AlignBottomLeft_64, ImageListSize.Size64x64);
			}
			return _alignBottomLeft;
		}
	}

	/// <summary>
	/// Builds AlignBottomRight, which completes the bottom row.
	/// </summary>
	public static ImageList AlignBottomRight {
		get {
			if (_alignBottomRight is null) {
				_alignBottomRight = new ImageList();
				_alignBottomRight.AddImage(() => Resources_MultiResImages.AlignBottomRight_128, ImageListSize.Size128x128);
				_alignBottomRight.AddImage(() => Resources_MultiResImages.AlignBottomRight_16, ImageListSize.Size16x16);
				_alignBottomRight.AddImage(() => Resources_MultiResImages.AlignBottomRight_20, ImageListSize.Size20x20);
				_alignBottomRight.AddImage(() => Resources_MultiResImages.AlignBottomRight_24, ImageListSize.Size24x24);
				_alignBottomRight.AddImage(() => Resources_MultiResImages.AlignBottomRight_32, ImageListSize.Size32x32);
				_alignBottomRight.AddImage(() => Resources_MultiResImages.AlignBottomRight_48, ImageListSize.Size48x48);
				_alignBottomRight.AddImage(() => Resources_MultiResImages.AlignBottomRight_64, ImageListSize.Size64x64);
			}
			return _alignBottomRight;
		}
	}

	/// <summary>
	/// Builds AlignMidCenter, which starts the middle row. It keeps the same build-once,
	/// cache-after pattern.
	/// </summary>
	public static ImageList AlignMidCenter {
		get {
			if (_alignMidCenter is null) {
				_alignMidCenter = new ImageList();
				_alignMidCenter.AddImage(() => Resources_MultiResImages.AlignMidCenter_128, ImageListSize.Size128x128);
				_alignMidCenter.AddImage(() => Resources_MultiResImages.AlignMidCenter_16, ImageListSize.Size16x16);
				_alignMidCenter.AddImage(() => Resources_MultiResImages.AlignMidCenter_20, ImageListSize.Size20x20);
				_alignMidCenter.AddImage(() => Resources_MultiResImages.AlignMidCenter_24, ImageListSize.Size24x24);
				_alignMidCenter.AddImage(() => Resources_MultiResImages.AlignMidCenter_32, ImageListSize.Size32x32);
				_alignMidCenter.AddImage(() => Resources_MultiResImages.AlignMidCenter_48, ImageListSize.Size48x48);
				_alignMidCenter.AddImage(() => Resources_MultiResImages.AlignMidCenter_64, ImageListSize.Size64x64);
			}
			return _alignMidCenter;
		}
	}

	/// <summary>
	/// Builds AlignMidLeft using the same seven size pairs.
	/// </summary>
	public static ImageList AlignMidLeft {
		get {
			if (_alignMidLeft is null) {
				_alignMidLeft = new ImageList();
				_alignMidLeft.AddImage(() => Resources_MultiResImages.AlignMidLeft_128, ImageListSize.Size128x128);
				_alignMidLeft.AddImage(() => Resources_MultiResImages.AlignMidLeft_16, ImageListSize.Size16x16);
				_alignMidLeft.AddImage(() => Resources_MultiResImages.AlignMidLeft_20, ImageListSize.Size20x20);
				_alignMidLeft.AddImage(() => Resources_MultiResImages.AlignMidLeft_24, ImageListSize.Size24x24);
				_alignMidLeft.AddImage(() => Resources_MultiResImages.AlignMidLeft_32, ImageListSize.Size32x32);
				_alignMidLeft.AddImage(() => Resources_MultiResImages.AlignMidLeft_48, ImageListSize.Size48x48);
				_alignMidLeft.AddImage(() => Resources_MultiResImages.AlignMidLeft_64, ImageListSize.Size64x64);
			}
			return _alignMidLeft;
		}
	}

	/// <summary>
	/// Builds AlignMidRight, which completes the middle row.
	/// </summary>
	public static ImageList AlignMidRight {
		get {
			if (_alignMidRight is null) {
				_alignMidRight = new ImageList();
				_alignMidRight.AddImage(() => Resources_MultiResImages.AlignMidRight_128, ImageListSize.Size128x128);
				_alignMidRight.AddImage(() => Resources_MultiResImages.AlignMidRight_16, ImageListSize.Size16x16);
				_alignMidRight.AddImage(() => Resources_MultiResImages.AlignMidRight_20, ImageListSize.Size20x20);
				_alignMidRight.AddImage(() => Resources_MultiResImages.AlignMidRight_24, ImageListSize.Size24x24);
				_alignMidRight.AddImage(() => Resources_MultiResImages.AlignMidRight_32, ImageListSize.Size32x32);
				_alignMidRight.AddImage(() => Resources_MultiResImages.AlignMidRight_48, ImageListSize.Size48x48);
				_alignMidRight.AddImage(() => Resources_MultiResImages.AlignMidRight_64, ImageListSize.Size64x64);
			}
			return _alignMidRight;
		}
	}

	/// <summary>
	/// Builds AlignTopCenter, the only top-row property in this class.
	/// </summary>
	public static ImageList AlignTopCenter {
		get {
			if (_alignTopCenter is null) {
				_alignTopCenter = new ImageList();
				_alignTopCenter.AddImage(() => Resources_MultiResImages.AlignTopCenter_128, ImageListSize.Size128x128);
				// In this property the 64-pixel entry is added second, directly after 128, unlike
				// most other properties. The remaining sizes still run from 16 to 48, so all seven
				// sizes appear exactly once.
				_alignTopCenter.AddImage(() => Resources_MultiResImages.AlignTopCenter_64, ImageListSize.Size64x64);
				_alignTopCenter.AddImage(() => Resources_MultiResImages.AlignTopCenter_16, ImageListSize.Size16x16);
				_alignTopCenter.AddImage(() => Resources_MultiResImages.AlignTopCenter_20, ImageListSize.Size20x20);
				_alignTopCenter.AddImage(() => Resources_MultiResImages.AlignTopCenter_24, ImageListSize.Size24x24);
				_alignTopCenter.AddImage(() => Resources_MultiResImages.AlignTopCenter_32, ImageListSize.Size32x32);
				// Size48x48 is the last size added here, whereas most other properties end with
				// 64.
				_alignTopCenter.AddImage(() => Resources_MultiResImages.AlignTopCenter_48, ImageListSize.Size48x48);
			}
			// Returns the shared AlignTopCenter list, whether it was built on this read or on an
			// earlier one.
			return _alignTopCenter;
		}
	}
}
