/*
 * Builds, on first request, one multi-resolution image set per icon and keeps it in a static
 * field, so later requests get the same object. Each getter takes the same three steps: it tests
 * its backing field for null, creates an ImageList and registers seven resource delegates keyed by
 * ImageListSize, then returns the field. The sizes are 16, 20, 24, 32, 48, 64 and 128 pixels
 * square, and each delegate reads the resource whose numeric suffix matches its size. The using
 * alias fixes the name ImageList to the type in RenriVel.Common.UI.ImageList, so every return type
 * and constructor call here binds to that type.
 */
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel
{
	public static partial class MultiResImageResources
	{
		/// <summary>
		/// After the first call, every call is a single null test and a return of the stored list;
		/// only the first call creates the list and its seven delegates.
		/// </summary>
		public static ImageList SpellcheckIgnore
		{
			get
			{
				// A null field is the only trigger for building, so if anything sets the field
				// back to null, the next read builds a fresh list.
				if (_spellcheckIgnore == null)
				{
					// The field is assigned before any AddImage call runs, so if one of those
					// calls throws, the partly filled list stays stored and later reads return it
					// without adding the remaining sizes.
					_spellcheckIgnore = new ImageList();
					// The lambda is created here but not run, so this line does not read the
					// resource; the read happens only when the ImageList calls the delegate.
					_spellcheckIgnore.AddImage(() => Resources_MultiResImages.SpellcheckIgnore_128, ImageListSize.Size128x128);
					// Suffix and size must agree: SpellcheckIgnore_16 goes with Size16x16, and a
					// mismatched pair would file that image under the wrong ImageListSize.
					_spellcheckIgnore.AddImage(() => Resources_MultiResImages.SpellcheckIgnore_16, ImageListSize.Size16x16);
					_spellcheckIgnore.AddImage(() => Resources_MultiResImages.SpellcheckIgnore_20, ImageListSize.Size20x20);
					_spellcheckIgnore.AddImage(() => Resources_MultiResImages.SpellcheckIgnore_24, ImageListSize.Size24x24);
					_spellcheckIgnore.AddImage(() => Resources_MultiResImages.SpellcheckIgnore_32, ImageListSize.Size32x32);
					_spellcheckIgnore.AddImage(() => Resources_MultiResImages.SpellcheckIgnore_48, ImageListSize.Size48x48);
					_spellcheckIgnore.AddImage(() => Resources_MultiResImages.SpellcheckIgnore_64, ImageListSize.Size64x64);
				}
				// Every call after the first returns this same instance, so all callers share one
				// list and see any change made to it.
				return _spellcheckIgnore;
			}
		}
		/// <summary>
		/// SpellcheckIgnoreAll uses the same lazy build with its own field, so reading it never
		/// builds or touches SpellcheckIgnore's list.
		/// </summary>
		public static ImageList SpellcheckIgnoreAll
		{
			get
			{
				if (_spellcheckIgnoreAll == null)
				{
					_spellcheckIgnoreAll = new ImageList();
					// In this getter and all the others except MessageFormat, registration starts
					// with the 128 resource and then goes up from 16 through 64.
					_spellcheckIgnoreAll.AddImage(() => Resources_MultiResImages.SpellcheckIgnoreAll_128, ImageListSize.Size128x128);
					_spellcheckIgnoreAll.AddImage(() => Resources_MultiResImages.SpellcheckIgnoreAll_16, ImageListSize.Size16x16);
					_spellcheckIgnoreAll.AddImage(() => Resources_MultiResImages.SpellcheckIgnoreAll_20, ImageListSize.Size20x20);
					_spellcheckIgnoreAll.AddImage(() => Resources_MultiResImages.SpellcheckIgnoreAll_24, ImageListSize.Size24x24);
					_spellcheckIgnoreAll.AddImage(() => Resources_MultiResImages.SpellcheckIgnoreAll_32, ImageListSize.Size32x32);
					_spellcheckIgnoreAll.AddImage(() => Resources_MultiResImages.SpellcheckIgnoreAll_48, ImageListSize.Size48x48);
					_spellcheckIgnoreAll.AddImage(() => Resources_MultiResImages.SpellcheckIgnoreAll_64, ImageListSize.Size64x64);
				}
				// Returns the list built on the first read, or null has been replaced by it by the
				// time this line runs, because the branch above always assigns the field.
				return _spellcheckIgnoreAll;
			}
		}
		/// <summary>
		/// SpellcheckReplace touches only its own field, so the properties can be read in any order
		/// and each list is built independently of the others.
		/// </summary>
		public static ImageList SpellcheckReplace
		{
			get
			{
				if (_spellcheckReplace == null)
				{
					// The only place a list is created is inside the null branch, so while the
					// field stays set, repeated reads allocate nothing.
					_spellcheckReplace = new ImageList();
					_spellcheckReplace.AddImage(() => Resources_MultiResImages.SpellcheckReplace_128, ImageListSize.Size128x128);
					_spellcheckReplace.AddImage(() => Resources_MultiResImages.SpellcheckReplace_16, ImageListSize.Size16x16);
					_spellcheckReplace.AddImage(() => Resources_MultiResImages.SpellcheckReplace_20, ImageListSize.Size20x20);
					_spellcheckReplace.AddImage(() => Resources_MultiResImages.SpellcheckReplace_24, ImageListSize.Size24x24);
					_spellcheckReplace.AddImage(() => Resources_MultiResImages.SpellcheckReplace_32, ImageListSize.Size32x32);
					_spellcheckReplace.AddImage(() => Resources_MultiResImages.SpellcheckReplace_48, ImageListSize.Size48x48);
					_spellcheckReplace.AddImage(() => Resources_MultiResImages.SpellcheckReplace_64, ImageListSize.Size64x64);
				}
				// Callers get the stored list itself, not a copy made here.
				return _spellcheckReplace;
			}
		}
		/// <summary>
		/// Registers SpellcheckReplaceAll_N under SizeNxN for N of 128, 16, 20, 24, 32, 48 and 64:
		/// seven entries, one per size.
		/// </summary>
		public static ImageList SpellcheckReplaceAll
		{
			get
			{
				if (_spellcheckReplaceAll == null)
				{
					_spellcheckReplaceAll = new ImageList();
					// Each delegate refers to one fixed resource property, so calling it again
					// reads that same property again.
					_spellcheckReplaceAll.AddImage(() => Resources_MultiResImages.SpellcheckReplaceAll_128, ImageListSize.Size128x128);
					_spellcheckReplaceAll.AddImage(() => Resources_MultiResImages.SpellcheckReplaceAll_16, ImageListSize.Size16x16);
					_spellcheckReplaceAll.AddImage(() => Resources_MultiResImages.SpellcheckReplaceAll_20, ImageListSize.Size20x20);
					_spellcheckReplaceAll.AddImage(() => Resources_MultiResImages.SpellcheckReplaceAll_24, ImageListSize.Size24x24);
					_spellcheckReplaceAll.AddImage(() => Resources_MultiResImages.SpellcheckReplaceAll_32, ImageListSize.Size32x32);
					_spellcheckReplaceAll.AddImage(() => Resources_MultiResImages.SpellcheckReplaceAll_48, ImageListSize.Size48x48);
					_spellcheckReplaceAll.AddImage(() => Resources_MultiResImages.SpellcheckReplaceAll_64, ImageListSize.Size64x64);
				}
				return _spellcheckReplaceAll;
			}
		}
		/// <summary>
		/// Registration order differs here: 16 and 32 come first, then 128, then 20, 24, 48 and 64.
		/// The set of seven sizes, and the pairing of each suffix with its size, is the same as in
		/// the other getters.
		/// </summary>
		public static ImageList MessageFormat
		{
			get
			{
				if (_messageFormat == null)
				{
					_messageFormat = new ImageList();
					// Every MessageFormat_N resource still goes with SizeNxN; only the order of
					// the AddImage calls differs.
					_messageFormat.AddImage(() => Resources_MultiResImages.MessageFormat_16, ImageListSize.Size16x16);
					_messageFormat.AddImage(() => Resources_MultiResImages.MessageFormat_32, ImageListSize.Size32x32);
					_messageFormat.AddImage(() => Resources_MultiResImages.MessageFormat_128, ImageListSize.Size128x128);
					_messageFormat.AddImage(() => Resources_MultiResImages.MessageFormat_20, ImageListSize.Size20x20);
					_messageFormat.AddImage(() => Resources_MultiResImages.MessageFormat_24, ImageListSize.Size24x24);
					_messageFormat.AddImage(() => Resources_MultiResImages.MessageFormat_48, ImageListSize.Size48x48);
					_messageFormat.AddImage(() => Resources_MultiResImages.MessageFormat_64, ImageListSize.Size64x64);
				}
				return _messageFormat;
			}
		}
		/// <summary>
		/// Style follows the common order with 128 first and then 16 through 64.
		/// </summary>
		public static ImageList Style
		{
			get
			{
				if (_style == null)
				{
					// As elsewhere, the list exists in the field before its images are added, so
					// it can be read while half filled only if an AddImage call fails.
					_style = new ImageList();
					_style.AddImage(() => Resources_MultiResImages.Style_128, ImageListSize.Size128x128);
					_style.AddImage(() => Resources_MultiResImages.Style_16, ImageListSize.Size16x16);
					_style.AddImage(() => Resources_MultiResImages.Style_20, ImageListSize.Size20x20);
					_style.AddImage(() => Resources_MultiResImages.Style_24, ImageListSize.Size24x24);
					_style.AddImage(() => Resources_MultiResImages.Style_32, ImageListSize.Size32x32);
					_style.AddImage(() => Resources_MultiResImages.Style_48, ImageListSize.Size48x48);
					_style.AddImage(() => Resources_MultiResImages.Style_64, ImageListSize.Size64x64);
				}
				return _style;
			}
		}
		/// <summary>
		/// Building this list stores seven delegates without invoking them, so the getter itself
		/// reads none of the Password resources.
		/// </summary>
		public static ImageList Password
		{
			get
			{
				if (_password == null)
				{
					// A fresh ImageList starts empty, and the seven calls below are what fill it.
					_password = new ImageList();
					_password.AddImage(() => Resources_MultiResImages.Password_128, ImageListSize.Size128x128);
					_password.AddImage(() => Resources_MultiResImages.Password_16, ImageListSize.Size16x16);
					_password.AddImage(() => Resources_MultiResImages.Password_20, ImageListSize.Size20x20);
					_password.AddImage(() => Resources_MultiResImages.Password_24, ImageListSize.Size24x24);
					_password.AddImage(() => Resources_MultiResImages.Password_32, ImageListSize.Size32x32);
					_password.AddImage(() => Resources_MultiResImages.Password_48, ImageListSize.Size48x48);
					_password.AddImage(() => Resources_MultiResImages.Password_64, ImageListSize.Size64x64);
				}
				return _password;
			}
		}
		/// <summary>
		/// ListCircle begins a run of list-marker getters that share the same seven sizes and
		/// order, each with its own field.
		/// </summary>
		public static ImageList ListCircle
		{
			get
			{
				if (_listCircle == null)
				{
					// Created once; while the field stays set, later reads skip this branch
					// entirely.
					_listCircle = new ImageList();
					_listCircle.AddImage(() => Resources_MultiResImages.ListCircle_128, ImageListSize.Size128x128);
					_listCircle.AddImage(() => Resources_MultiResImages.ListCircle_16, ImageListSize.Size16x16);
					_listCircle.AddImage(() => Resources_MultiResImages.ListCircle_20, ImageListSize.Size20x20);
					_listCircle.AddImage(() => Resources_MultiResImages.ListCircle_24, ImageListSize.Size24x24);
					_listCircle.AddImage(() => Resources_MultiResImages.ListCircle_32, ImageListSize.Size32x32);
					_listCircle.AddImage(() => Resources_MultiResImages.ListCircle_48, ImageListSize.Size48x48);
					_listCircle.AddImage(() => Resources_MultiResImages.ListCircle_64, ImageListSize.Size64x64);
				}
				return _listCircle;
			}
		}
		/// <summary>
		/// ListDisc pairs ListDisc_N with SizeNxN for the same seven values of N as the getters
		/// above.
		/// </summary>
		public static ImageList ListDisc
		{
			get
			{
				if (_listDisc == null)
				{
					_listDisc = new ImageList();
					_listDisc.AddImage(() => Resources_MultiResImages.ListDisc_128, ImageListSize.Size128x128);
					_listDisc.AddImage(() => Resources_MultiResImages.ListDisc_16, ImageListSize.Size16x16);
					_listDisc.AddImage(() => Resources_MultiResImages.ListDisc_20, ImageListSize.Size20x20);
					_listDisc.AddImage(() => Resources_MultiResImages.ListDisc_24, ImageListSize.Size24x24);
					_listDisc.AddImage(() => Resources_MultiResImages.ListDisc_32, ImageListSize.Size32x32);
					_listDisc.AddImage(() => Resources_MultiResImages.ListDisc_48, ImageListSize.Size48x48);
					_listDisc.AddImage(() => Resources_MultiResImages.ListDisc_64, ImageListSize.Size64x64);
				}
				return _listDisc;
			}
		}
		/// <summary>
		/// ListSquare is built the same way and stays independent of ListCircle and ListDisc.
		/// </summary>
		public static ImageList ListSquare
		{
			get
			{
				if (_listSquare == null)
				{
					_listSquare = new ImageList();
					_listSquare.AddImage(() => Resources_MultiResImages.ListSquare_128, ImageListSize.Size128x128);
					_listSquare.AddImage(() => Resources_MultiResImages.ListSquare_16, ImageListSize.Size16x16);
					_listSquare.AddImage(() => Resources_MultiResImages.ListSquare_20, ImageListSize.Size20x20);
					_listSquare.AddImage(() => Resources_MultiResImages.ListSquare_24, ImageListSize.Size24x24);
					_listSquare.AddImage(() => Resources_MultiResImages.ListSquare_32, ImageListSize.Size32x32);
					_listSquare.AddImage(() => Resources_MultiResImages.ListSquare_48, ImageListSize.Size48x48);
					_listSquare.AddImage(() => Resources_MultiResImages.ListSquare_64, ImageListSize.Size64x64);
				}
				return _listSquare;
			}
		}
		/// <summary>
		/// ListDecimal: a request for the 48 size is served from the delegate registered with
		/// Size48x48, which reads ListDecimal_48.
		/// </summary>
		public static ImageList ListDecimal
		{
			get
			{
				if (_listDecimal == null)
				{
					_listDecimal = new ImageList();
					_listDecimal.AddImage(() => Resources_MultiResImages.ListDecimal_128, ImageListSize.Size128x128);
					_listDecimal.AddImage(() => Resources_MultiResImages.ListDecimal_16, ImageListSize.Size16x16);
					_listDecimal.AddImage(() => Resources_MultiResImages.ListDecimal_20, ImageListSize.Size20x20);
					_listDecimal.AddImage(() => Resources_MultiResImages.ListDecimal_24, ImageListSize.Size24x24);
					_listDecimal.AddImage(() => Resources_MultiResImages.ListDecimal_32, ImageListSize.Size32x32);
					_listDecimal.AddImage(() => Resources_MultiResImages.ListDecimal_48, ImageListSize.Size48x48);
					_listDecimal.AddImage(() => Resources_MultiResImages.ListDecimal_64, ImageListSize.Size64x64);
				}
				return _listDecimal;
			}
		}
		/// <summary>
		/// ListLowerLatin follows the same lazy pattern; its field is assigned exactly once unless
		/// something resets it to null.
		/// </summary>
		public static ImageList ListLowerLatin
		{
			get
			{
				if (_listLowerLatin == null)
				{
					_listLowerLatin = new ImageList();
					_listLowerLatin.AddImage(() => Resources_MultiResImages.ListLowerLatin_128, ImageListSize.Size128x128);
					_listLowerLatin.AddImage(() => Resources_MultiResImages.ListLowerLatin_16, ImageListSize.Size16x16);
					_listLowerLatin.AddImage(() => Resources_MultiResImages.ListLowerLatin_20, ImageListSize.Size20x20);
					_listLowerLatin.AddImage(() => Resources_MultiResImages.ListLowerLatin_24, ImageListSize.Size24x24);
					_listLowerLatin.AddImage(() => Resources_MultiResImages.ListLowerLatin_32, ImageListSize.Size32x32);
					_listLowerLatin.AddImage(() => Resources_MultiResImages.ListLowerLatin_48, ImageListSize.Size48x48);
					_listLowerLatin.AddImage(() => Resources_MultiResImages.ListLowerLatin_64, ImageListSize.Size64x64);
				}
				return _listLowerLatin;
			}
		}
		/// <summary>
		/// ListLowerRoman is built on its first read and returned unchanged on every later read.
		/// </summary>
		public static ImageList ListLowerRoman
		{
			get
			{
				if (_listLowerRoman == null)
				{
					_listLowerRoman = new ImageList();
					_listLowerRoman.AddImage(() => Resources_MultiResImages.ListLowerRoman_128, ImageListSize.Size128x128);
					_listLowerRoman.AddImage(() => Resources_MultiResImages.ListLowerRoman_16, ImageListSize.Size16x16);
					_listLowerRoman.AddImage(() => Resources_MultiResImages.ListLowerRoman_20, ImageListSize.Size20x20);
					_listLowerRoman.AddImage(() => Resources_MultiResImages.ListLowerRoman_24, ImageListSize.Size24x24);
					_listLowerRoman.AddImage(() => Resources_MultiResImages.ListLowerRoman_32, ImageListSize.Size32x32);
					_listLowerRoman.AddImage(() => Resources_MultiResImages.ListLowerRoman_48, ImageListSize.Size48x48);
					_listLowerRoman.AddImage(() => Resources_MultiResImages.ListLowerRoman_64, ImageListSize.Size64x64);
				}
				return _listLowerRoman;
			}
		}
		/// <summary>
		/// ListUpperLatin registers seven delegates, one for each ImageListSize used in this class.
		/// </summary>
		public static ImageList ListUpperLatin
		{
			get
			{
				if (_listUpperLatin == null)
				{
					_listUpperLatin = new ImageList();
					_listUpperLatin.AddImage(() => Resources_MultiResImages.ListUpperLatin_128, ImageListSize.Size128x128);
					_listUpperLatin.AddImage(() => Resources_MultiResImages.ListUpperLatin_16, ImageListSize.Size16x16);
					_listUpperLatin.AddImage(() => Resources_MultiResImages.ListUpperLatin_20, ImageListSize.Size20x20);
					_listUpperLatin.AddImage(() => Resources_MultiResImages.ListUpperLatin_24, ImageListSize.Size24x24);
					_listUpperLatin.AddImage(() => Resources_MultiResImages.ListUpperLatin_32, ImageListSize.Size32x32);
					_listUpperLatin.AddImage(() => Resources_MultiResImages.ListUpperLatin_48, ImageListSize.Size48x48);
					_listUpperLatin.AddImage(() => Resources_MultiResImages.ListUpperLatin_64, ImageListSize.Size64x64);
				}
				return _listUpperLatin;
			}
		}
		/// <summary>
		/// ListUpperRoman mirrors ListLowerRoman, but uses its own field and its own resources.
		/// </summary>
		public static ImageList ListUpperRoman
		{
			get
			{
				if (_listUpperRoman == null)
				{
					_listUpperRoman = new ImageList();
					_listUpperRoman.AddImage(() => Resources_MultiResImages.ListUpperRoman_128, ImageListSize.Size128x128);
					_listUpperRoman.AddImage(() => Resources_MultiResImages.ListUpperRoman_16, ImageListSize.Size16x16);
					_listUpperRoman.AddImage(() => Resources_MultiResImages.ListUpperRoman_20, ImageListSize.Size20x20);
					_listUpperRoman.AddImage(() => Resources_MultiResImages.ListUpperRoman_24, ImageListSize.Size24x24);
					_listUpperRoman.AddImage(() => Resources_MultiResImages.ListUpperRoman_32, ImageListSize.Size32x32);
					_listUpperRoman.AddImage(() => Resources_MultiResImages.ListUpperRoman_48, ImageListSize.Size48x48);
					_listUpperRoman.AddImage(() => Resources_MultiResImages.ListUpperRoman_64, ImageListSize.Size64x64);
				}
				return _listUpperRoman;
			}
		}
		/// <summary>
		/// LeftToRight and RightToLeft are separate lazily built lists with no state in common.
		/// </summary>
		public static ImageList LeftToRight
		{
			get
			{
				if (_leftToRight == null)
				{
					_leftToRight = new ImageList();
					_leftToRight.AddImage(() => Resources_MultiResImages.LeftToRight_128, ImageListSize.Size128x128);
					_leftToRight.AddImage(() => Resources_MultiResImages.LeftToRight_16, ImageListSize.Size16x16);
					_leftToRight.AddImage(() => Resources_MultiResImages.LeftToRight_20, ImageListSize.Size20x20);
					_leftToRight.AddImage(() => Resources_MultiResImages.LeftToRight_24, ImageListSize.Size24x24);
					_leftToRight.AddImage(() => Resources_MultiResImages.LeftToRight_32, ImageListSize.Size32x32);
					_leftToRight.AddImage(() => Resources_MultiResImages.LeftToRight_48, ImageListSize.Size48x48);
					_leftToRight.AddImage(() => Resources_MultiResImages.LeftToRight_64, ImageListSize.Size64x64);
				}
				return _leftToRight;
			}
		}
		/// <summary>
		/// RightToLeft uses the common order: 128 first, then ascending from 16 to 64.
		/// </summary>
		public static ImageList RightToLeft
		{
			get
			{
				if (_rightToLeft == null)
				{
					_rightToLeft = new ImageList();
					_rightToLeft.AddImage(() => Resources_MultiResImages.RightToLeft_128, ImageListSize.Size128x128);
					_rightToLeft.AddImage(() => Resources_MultiResImages.RightToLeft_16, ImageListSize.Size16x16);
					_rightToLeft.AddImage(() => Resources_MultiResImages.RightToLeft_20, ImageListSize.Size20x20);
					_rightToLeft.AddImage(() => Resources_MultiResImages.RightToLeft_24, ImageListSize.Size24x24);
					_rightToLeft.AddImage(() => Resources_MultiResImages.RightToLeft_32, ImageListSize.Size32x32);
					_rightToLeft.AddImage(() => Resources_MultiResImages.RightToLeft_48, ImageListSize.Size48x48);
					_rightToLeft.AddImage(() => Resources_MultiResImages.RightToLeft_64, ImageListSize.Size64x64);
				}
				// Returns the stored RightToLeft list; once it has been built, later calls do not
				// touch the resources again.
				return _rightToLeft;
			}
		}
	}
}
