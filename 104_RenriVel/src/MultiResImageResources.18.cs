/*
 * Exposes icons as static ImageList properties, each grouping seven pixel sizes of one picture
 * from Resources_MultiResImages under matching ImageListSize keys. Every getter follows the same
 * path: on first read it finds its backing field null, creates a new ImageList, registers one
 * loader per size, keeps the list in the field and returns it. Later reads skip straight to the
 * return. The loaders are lambdas, so filling a list reads none of the resource properties. No
 * getter here resets its field, so each property hands every caller the same instance once it is
 * built.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

#pragma warning disable

namespace RenriVel
{
	public static partial class MultiResImageResources
	{
		/// <summary>
		/// Unmount icon at seven sizes, built on first access and cached afterwards.
		/// </summary>
		public static ImageList Unmount
		{
			get
			{
				// A null field means the list has not been built yet. Once it is assigned, this
				// branch is skipped and every later read returns the stored instance.
				if (_unmount == null)
				{
					// The field is assigned before any image is added, so it already holds the
					// list object while the seven AddImage calls fill it.
					_unmount = new ImageList();
					// AddImage receives a delegate, not an image. This code reads no resource
					// itself; Unmount_128 is read only when the delegate is invoked.
					_unmount.AddImage(() => Resources_MultiResImages.Unmount_128, ImageListSize.Size128x128);
					// Each call pairs a resource with the ImageListSize of the same pixel size.
					// For example, the _16 suffix goes with Size16x16, and every call in this file
					// keeps that match.
					_unmount.AddImage(() => Resources_MultiResImages.Unmount_16, ImageListSize.Size16x16);
					_unmount.AddImage(() => Resources_MultiResImages.Unmount_20, ImageListSize.Size20x20);
					_unmount.AddImage(() => Resources_MultiResImages.Unmount_24, ImageListSize.Size24x24);
					_unmount.AddImage(() => Resources_MultiResImages.Unmount_32, ImageListSize.Size32x32);
					_unmount.AddImage(() => Resources_MultiResImages.Unmount_48, ImageListSize.Size48x48);
					// Seven sizes in all, added here as 128, then 16, 20, 24, 32, 48 and 64. This
					// is the order most lists in this file use.
					_unmount.AddImage(() => Resources_MultiResImages.Unmount_64, ImageListSize.Size64x64);
				}

				// Reached on every read. The first read gets here after building the list; later
				// reads come straight from the null test.
				return _unmount;
			}
		}
	
		/// <summary>
		/// Same lazy pattern and size order as Unmount, with its own field and the Unarchive
		/// resources.
		/// </summary>
		public static ImageList Unarchive
		{
			get
			{
				if (_unarchive == null)
				{
					_unarchive = new ImageList();
					// As with every entry here, only the lambda is stored; Unarchive_128 is not
					// read at this point.
					_unarchive.AddImage(() => Resources_MultiResImages.Unarchive_128, ImageListSize.Size128x128);
					_unarchive.AddImage(() => Resources_MultiResImages.Unarchive_16, ImageListSize.Size16x16);
					_unarchive.AddImage(() => Resources_MultiResImages.Unarchive_20, ImageListSize.Size20x20);
					_unarchive.AddImage(() => Resources_MultiResImages.Unarchive_24, ImageListSize.Size24x24);
					_unarchive.AddImage(() => Resources_MultiResImages.Unarchive_32, ImageListSize.Size32x32);
					_unarchive.AddImage(() => Resources_MultiResImages.Unarchive_48, ImageListSize.Size48x48);
					_unarchive.AddImage(() => Resources_MultiResImages.Unarchive_64, ImageListSize.Size64x64);
				}

				return _unarchive;
			}
		}
	
		/// <summary>
		/// The property name drops the underscore that the field _tagOutline_small and the
		/// TagOutline_small_N resources keep.
		/// </summary>
		public static ImageList TagOutlineSmall
		{
			get
			{
				if (_tagOutline_small == null)
				{
					// A fresh list per property, so TagOutlineSmall never shares an instance with
					// TagSmall or Tag.
					_tagOutline_small = new ImageList();
					_tagOutline_small.AddImage(() => Resources_MultiResImages.TagOutline_small_128, ImageListSize.Size128x128);
					_tagOutline_small.AddImage(() => Resources_MultiResImages.TagOutline_small_16, ImageListSize.Size16x16);
					_tagOutline_small.AddImage(() => Resources_MultiResImages.TagOutline_small_20, ImageListSize.Size20x20);
					_tagOutline_small.AddImage(() => Resources_MultiResImages.TagOutline_small_24, ImageListSize.Size24x24);
					_tagOutline_small.AddImage(() => Resources_MultiResImages.TagOutline_small_32, ImageListSize.Size32x32);
					_tagOutline_small.AddImage(() => Resources_MultiResImages.TagOutline_small_48, ImageListSize.Size48x48);
					_tagOutline_small.AddImage(() => Resources_MultiResImages.TagOutline_small_64, ImageListSize.Size64x64);
				}

				return _tagOutline_small;
			}
		}
	
		/// <summary>
		/// Same pattern for the Tag_small_N resources, cached in _tag_small.
		/// </summary>
		public static ImageList TagSmall
		{
			get
			{
				if (_tag_small == null)
				{
					_tag_small = new ImageList();
					_tag_small.AddImage(() => Resources_MultiResImages.Tag_small_128, ImageListSize.Size128x128);
					_tag_small.AddImage(() => Resources_MultiResImages.Tag_small_16, ImageListSize.Size16x16);
					_tag_small.AddImage(() => Resources_MultiResImages.Tag_small_20, ImageListSize.Size20x20);
					_tag_small.AddImage(() => Resources_MultiResImages.Tag_small_24, ImageListSize.Size24x24);
					_tag_small.AddImage(() => Resources_MultiResImages.Tag_small_32, ImageListSize.Size32x32);
					_tag_small.AddImage(() => Resources_MultiResImages.Tag_small_48, ImageListSize.Size48x48);
					_tag_small.AddImage(() => Resources_MultiResImages.Tag_small_64, ImageListSize.Size64x64);
				}

				return _tag_small;
			}
		}
	
		/// <summary>
		/// Independent of TagSmall. It has a separate field and separate Tag_N resources, so the
		/// two getters build two distinct lists.
		/// </summary>
		public static ImageList Tag
		{
			get
			{
				// Tag is built only the first time it is read, whatever order the other properties
				// are read in.
				if (_tag == null)
				{
					_tag = new ImageList();
					_tag.AddImage(() => Resources_MultiResImages.Tag_128, ImageListSize.Size128x128);
					_tag.AddImage(() => Resources_MultiResImages.Tag_16, ImageListSize.Size16x16);
					_tag.AddImage(() => Resources_MultiResImages.Tag_20, ImageListSize.Size20x20);
					_tag.AddImage(() => Resources_MultiResImages.Tag_24, ImageListSize.Size24x24);
					_tag.AddImage(() => Resources_MultiResImages.Tag_32, ImageListSize.Size32x32);
					_tag.AddImage(() => Resources_MultiResImages.Tag_48, ImageListSize.Size48x48);
					_tag.AddImage(() => Resources_MultiResImages.Tag_64, ImageListSize.Size64x64);
				}

				return _tag;
			}
		}
	
		/// <summary>
		/// TermsOfUse icon at the seven sizes, built once on first access.
		/// </summary>
		public static ImageList TermsOfUse
		{
			get
			{
				if (_termsOfUse == null)
				{
					_termsOfUse = new ImageList();
					_termsOfUse.AddImage(() => Resources_MultiResImages.TermsOfUse_128, ImageListSize.Size128x128);
					_termsOfUse.AddImage(() => Resources_MultiResImages.TermsOfUse_16, ImageListSize.Size16x16);
					_termsOfUse.AddImage(() => Resources_MultiResImages.TermsOfUse_20, ImageListSize.Size20x20);
					_termsOfUse.AddImage(() => Resources_MultiResImages.TermsOfUse_24, ImageListSize.Size24x24);
					_termsOfUse.AddImage(() => Resources_MultiResImages.TermsOfUse_32, ImageListSize.Size32x32);
					_termsOfUse.AddImage(() => Resources_MultiResImages.TermsOfUse_48, ImageListSize.Size48x48);
					_termsOfUse.AddImage(() => Resources_MultiResImages.TermsOfUse_64, ImageListSize.Size64x64);
				}

				return _termsOfUse;
			}
		}
	
		/// <summary>
		/// About icon, following the same null test, build and return sequence.
		/// </summary>
		public static ImageList About
		{
			get
			{
				if (_about == null)
				{
					_about = new ImageList();
					_about.AddImage(() => Resources_MultiResImages.About_128, ImageListSize.Size128x128);
					_about.AddImage(() => Resources_MultiResImages.About_16, ImageListSize.Size16x16);
					_about.AddImage(() => Resources_MultiResImages.About_20, ImageListSize.Size20x20);
					_about.AddImage(() => Resources_MultiResImages.About_24, ImageListSize.Size24x24);
					_about.AddImage(() => Resources_MultiResImages.About_32, ImageListSize.Size32x32);
					_about.AddImage(() => Resources_MultiResImages.About_48, ImageListSize.Size48x48);
					_about.AddImage(() => Resources_MultiResImages.About_64, ImageListSize.Size64x64);
				}

				return _about;
			}
		}
	
		/// <summary>
		/// QuickLook icon at the seven sizes, lazily built like the lists above.
		/// </summary>
		public static ImageList QuickLook
		{
			get
			{
				if (_quickLook == null)
				{
					_quickLook = new ImageList();
					_quickLook.AddImage(() => Resources_MultiResImages.QuickLook_128, ImageListSize.Size128x128);
					_quickLook.AddImage(() => Resources_MultiResImages.QuickLook_16, ImageListSize.Size16x16);
					_quickLook.AddImage(() => Resources_MultiResImages.QuickLook_20, ImageListSize.Size20x20);
					_quickLook.AddImage(() => Resources_MultiResImages.QuickLook_24, ImageListSize.Size24x24);
					_quickLook.AddImage(() => Resources_MultiResImages.QuickLook_32, ImageListSize.Size32x32);
					_quickLook.AddImage(() => Resources_MultiResImages.QuickLook_48, ImageListSize.Size48x48);
					_quickLook.AddImage(() => Resources_MultiResImages.QuickLook_64, ImageListSize.Size64x64);
				}

				return _quickLook;
			}
		}
	
		/// <summary>
		/// Variable icon, cached in _variable after the first read.
		/// </summary>
		public static ImageList Variable
		{
			get
			{
				if (_variable == null)
				{
					_variable = new ImageList();
					_variable.AddImage(() => Resources_MultiResImages.Variable_128, ImageListSize.Size128x128);
					_variable.AddImage(() => Resources_MultiResImages.Variable_16, ImageListSize.Size16x16);
					_variable.AddImage(() => Resources_MultiResImages.Variable_20, ImageListSize.Size20x20);
					_variable.AddImage(() => Resources_MultiResImages.Variable_24, ImageListSize.Size24x24);
					_variable.AddImage(() => Resources_MultiResImages.Variable_32, ImageListSize.Size32x32);
					_variable.AddImage(() => Resources_MultiResImages.Variable_48, ImageListSize.Size48x48);
					_variable.AddImage(() => Resources_MultiResImages.Variable_64, ImageListSize.Size64x64);
				}

				return _variable;
			}
		}
	
		/// <summary>
		/// Placeholder icon. Like every list here, its seven images are only registered as loaders
		/// when the list is built.
		/// </summary>
		public static ImageList Placeholder
		{
			get
			{
				if (_placeholder == null)
				{
					_placeholder = new ImageList();
					_placeholder.AddImage(() => Resources_MultiResImages.Placeholder_128, ImageListSize.Size128x128);
					_placeholder.AddImage(() => Resources_MultiResImages.Placeholder_16, ImageListSize.Size16x16);
					_placeholder.AddImage(() => Resources_MultiResImages.Placeholder_20, ImageListSize.Size20x20);
					_placeholder.AddImage(() => Resources_MultiResImages.Placeholder_24, ImageListSize.Size24x24);
					_placeholder.AddImage(() => Resources_MultiResImages.Placeholder_32, ImageListSize.Size32x32);
					_placeholder.AddImage(() => Resources_MultiResImages.Placeholder_48, ImageListSize.Size48x48);
					_placeholder.AddImage(() => Resources_MultiResImages.Placeholder_64, ImageListSize.Size64x64);
				}

				return _placeholder;
			}
		}
	
		/// <summary>
		/// Stop icon at the seven sizes, in the same 128-then-ascending order.
		/// </summary>
		public static ImageList Stop
		{
			get
			{
				if (_stop == null)
				{
					_stop = new ImageList();
					_stop.AddImage(() => Resources_MultiResImages.Stop_128, ImageListSize.Size128x128);
					_stop.AddImage(() => Resources_MultiResImages.Stop_16, ImageListSize.Size16x16);
					_stop.AddImage(() => Resources_MultiResImages.Stop_20, ImageListSize.Size20x20);
					_stop.AddImage(() => Resources_MultiResImages.Stop_24, ImageListSize.Size24x24);
					_stop.AddImage(() => Resources_MultiResImages.Stop_32, ImageListSize.Size32x32);
					_stop.AddImage(() => Resources_MultiResImages.Stop_48, ImageListSize.Size48x48);
					_stop.AddImage(() => Resources_MultiResImages.Stop_64, ImageListSize.Size64x64);
				}

				return _stop;
			}
		}
	
		/// <summary>
		/// Same seven sizes as above, but 32x32 is added last, after 64x64, rather than between 24
		/// and 48.
		/// </summary>
		public static ImageList MergeCells
		{
			get
			{
				if (_mergeCells == null)
				{
					_mergeCells = new ImageList();
					_mergeCells.AddImage(() => Resources_MultiResImages.MergeCells_128, ImageListSize.Size128x128);
					_mergeCells.AddImage(() => Resources_MultiResImages.MergeCells_16, ImageListSize.Size16x16);
					_mergeCells.AddImage(() => Resources_MultiResImages.MergeCells_20, ImageListSize.Size20x20);
					_mergeCells.AddImage(() => Resources_MultiResImages.MergeCells_24, ImageListSize.Size24x24);
					// In this list 48x48 follows 24x24 directly; the 32x32 entry comes at the end.
					_mergeCells.AddImage(() => Resources_MultiResImages.MergeCells_48, ImageListSize.Size48x48);
					_mergeCells.AddImage(() => Resources_MultiResImages.MergeCells_64, ImageListSize.Size64x64);
					// With this call the list again holds exactly one image for each of the seven
					// sizes.
					_mergeCells.AddImage(() => Resources_MultiResImages.MergeCells_32, ImageListSize.Size32x32);
				}

				return _mergeCells;
			}
		}
	
		/// <summary>
		/// Same order as MergeCells: 128, 16, 20, 24, 48, 64, then 32 last.
		/// </summary>
		public static ImageList RepeatOverridden
		{
			get
			{
				if (_repeatOverridden == null)
				{
					_repeatOverridden = new ImageList();
					_repeatOverridden.AddImage(() => Resources_MultiResImages.RepeatOverridden_128, ImageListSize.Size128x128);
					_repeatOverridden.AddImage(() => Resources_MultiResImages.RepeatOverridden_16, ImageListSize.Size16x16);
					_repeatOverridden.AddImage(() => Resources_MultiResImages.RepeatOverridden_20, ImageListSize.Size20x20);
					_repeatOverridden.AddImage(() => Resources_MultiResImages.RepeatOverridden_24, ImageListSize.Size24x24);
					_repeatOverridden.AddImage(() => Resources_MultiResImages.RepeatOverridden_48, ImageListSize.Size48x48);
					_repeatOverridden.AddImage(() => Resources_MultiResImages.RepeatOverridden_64, ImageListSize.Size64x64);
					// The final 32x32 entry completes the set of seven sizes for this icon.
					_repeatOverridden.AddImage(() => Resources_MultiResImages.RepeatOverridden_32, ImageListSize.Size32x32);
				}

				return _repeatOverridden;
			}
		}
	
		/// <summary>
		/// FontIncrease icon, with 32x32 registered after 64x64 like the two lists before it.
		/// </summary>
		public static ImageList FontIncrease
		{
			get
			{
				if (_fontIncrease == null)
				{
					_fontIncrease = new ImageList();
					_fontIncrease.AddImage(() => Resources_MultiResImages.FontIncrease_128, ImageListSize.Size128x128);
					_fontIncrease.AddImage(() => Resources_MultiResImages.FontIncrease_16, ImageListSize.Size16x16);
					_fontIncrease.AddImage(() => Resources_MultiResImages.FontIncrease_20, ImageListSize.Size20x20);
					_fontIncrease.AddImage(() => Resources_MultiResImages.FontIncrease_24, ImageListSize.Size24x24);
					_fontIncrease.AddImage(() => Resources_MultiResImages.FontIncrease_48, ImageListSize.Size48x48);
					_fontIncrease.AddImage(() => Resources_MultiResImages.FontIncrease_64, ImageListSize.Size64x64);
					_fontIncrease.AddImage(() => Resources_MultiResImages.FontIncrease_32, ImageListSize.Size32x32);
				}

				return _fontIncrease;
			}
		}
	
		/// <summary>
		/// FontDecrease icon in the same order as FontIncrease, using its own field and resources.
		/// </summary>
		public static ImageList FontDecrease
		{
			get
			{
				if (_fontDecrease == null)
				{
					_fontDecrease = new ImageList();
					_fontDecrease.AddImage(() => Resources_MultiResImages.FontDecrease_128, ImageListSize.Size128x128);
					_fontDecrease.AddImage(() => Resources_MultiResImages.FontDecrease_16, ImageListSize.Size16x16);
					_fontDecrease.AddImage(() => Resources_MultiResImages.FontDecrease_20, ImageListSize.Size20x20);
					_fontDecrease.AddImage(() => Resources_MultiResImages.FontDecrease_24, ImageListSize.Size24x24);
					_fontDecrease.AddImage(() => Resources_MultiResImages.FontDecrease_48, ImageListSize.Size48x48);
					_fontDecrease.AddImage(() => Resources_MultiResImages.FontDecrease_64, ImageListSize.Size64x64);
					_fontDecrease.AddImage(() => Resources_MultiResImages.FontDecrease_32, ImageListSize.Size32x32);
				}

				return _fontDecrease;
			}
		}
	
		/// <summary>
		/// KMeet icon, again adding 32x32 last. The property, field and resource names use the
		/// KMeet spelling as they stand.
		/// </summary>
		public static ImageList KMeet
		{
			get
			{
				if (_kMeet == null)
				{
					_kMeet = new ImageList();
					_kMeet.AddImage(() => Resources_MultiResImages.KMeet_128, ImageListSize.Size128x128);
					_kMeet.AddImage(() => Resources_MultiResImages.KMeet_16, ImageListSize.Size16x16);
					_kMeet.AddImage(() => Resources_MultiResImages.KMeet_20, ImageListSize.Size20x20);
					_kMeet.AddImage(() => Resources_MultiResImages.KMeet_24, ImageListSize.Size24x24);
					_kMeet.AddImage(() => Resources_MultiResImages.KMeet_48, ImageListSize.Size48x48);
					_kMeet.AddImage(() => Resources_MultiResImages.KMeet_64, ImageListSize.Size64x64);
					_kMeet.AddImage(() => Resources_MultiResImages.KMeet_32, ImageListSize.Size32x32);
				}

				return _kMeet;
			}
		}
	
		/// <summary>
		/// Adds the sizes from largest to smallest, 128 down to 16, unlike the lists above, which
		/// start at 128 and then climb from 16.
		/// </summary>
		public static ImageList Loading
		{
			get
			{
				if (_loading == null)
				{
					_loading = new ImageList();
					_loading.AddImage(() => Resources_MultiResImages.Loading_128, ImageListSize.Size128x128);
					// After 128, each call steps one size down: 64, 48, 32, 24, 20 and finally 16.
					_loading.AddImage(() => Resources_MultiResImages.Loading_64, ImageListSize.Size64x64);
					_loading.AddImage(() => Resources_MultiResImages.Loading_48, ImageListSize.Size48x48);
					_loading.AddImage(() => Resources_MultiResImages.Loading_32, ImageListSize.Size32x32);
					_loading.AddImage(() => Resources_MultiResImages.Loading_24, ImageListSize.Size24x24);
					_loading.AddImage(() => Resources_MultiResImages.Loading_20, ImageListSize.Size20x20);
					_loading.AddImage(() => Resources_MultiResImages.Loading_16, ImageListSize.Size16x16);
				}

				return _loading;
			}
		}
	
		/// <summary>
		/// ReplyAllFilled icon, registered in the same descending order as Loading.
		/// </summary>
		public static ImageList ReplyAllFilled
		{
			get
			{
				if (_replyAllFilled == null)
				{
					_replyAllFilled = new ImageList();
					// As in Loading, the first entry is the 128x128 image, followed by each
					// smaller size in turn.
					_replyAllFilled.AddImage(() => Resources_MultiResImages.ReplyAllFilled_128, ImageListSize.Size128x128);
					_replyAllFilled.AddImage(() => Resources_MultiResImages.ReplyAllFilled_64, ImageListSize.Size64x64);
					_replyAllFilled.AddImage(() => Resources_MultiResImages.ReplyAllFilled_48, ImageListSize.Size48x48);
					_replyAllFilled.AddImage(() => Resources_MultiResImages.ReplyAllFilled_32, ImageListSize.Size32x32);
					_replyAllFilled.AddImage(() => Resources_MultiResImages.ReplyAllFilled_24, ImageListSize.Size24x24);
					_replyAllFilled.AddImage(() => Resources_MultiResImages.ReplyAllFilled_20, ImageListSize.Size20x20);
					// The last call registers the smallest size, completing seven entries for this
					// icon.
					_replyAllFilled.AddImage(() => Resources_MultiResImages.ReplyAllFilled_16, ImageListSize.Size16x16);
				}

				// Later reads return the same cached ReplyAllFilled list without calling AddImage
				// again.
				return _replyAllFilled;
			}
		}
	
	}
}
