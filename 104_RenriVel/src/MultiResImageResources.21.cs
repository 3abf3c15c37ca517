using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel;

public static partial class MultiResImageResources
{
	/// <summary>
	/// Returns the Image List for the multi-resolution image 'PrivacyMaximum_dark'.
	/// This image is a part of the embedded resource 'Resources/MultiResImages.resx'.
	/// </summary>
	public static ImageList PrivacyMaximumDark
	{
		get
		{
			// The null check and the assignment below are not locked, so two threads reading this
			// property for the first time can each build a list, and callers may end up holding
			// different instances; only the last one written is kept in the field. Keep first
			// access on the UI thread if one shared instance matters.
			if (_privacyMaximum_dark == null)
			{
				// The new list is stored in the field before any image is added, so a second read
				// made while this block is still running would already see a non-null list and
				// could get it with fewer than five sizes.
				_privacyMaximum_dark = new ImageList();
				// Each image is passed as a lambda, not as a bitmap, so the resource property is
				// not read here; when it is read depends on ImageList.AddImage, and a missing or
				// broken resource surfaces then rather than at this point.
				_privacyMaximum_dark.AddImage(() => Resources_MultiResImages.PrivacyMaximum_dark_128, ImageListSize.Size128x128);
				_privacyMaximum_dark.AddImage(() => Resources_MultiResImages.PrivacyMaximum_dark_256, ImageListSize.Size256x256);
				// The sizes are added in the order 128, 256, 64, 80, 96, not by size. Keep this
				// order as it stands unless AddImage is known to index entries by ImageListSize
				// rather than by position.
				_privacyMaximum_dark.AddImage(() => Resources_MultiResImages.PrivacyMaximum_dark_64, ImageListSize.Size64x64);
				_privacyMaximum_dark.AddImage(() => Resources_MultiResImages.PrivacyMaximum_dark_80, ImageListSize.Size80x80);
				_privacyMaximum_dark.AddImage(() => Resources_MultiResImages.PrivacyMaximum_dark_96, ImageListSize.Size96x96);
			}
			// Every later read returns this same cached list, so changes a caller makes to it are
			// seen by every other caller for the rest of the process.
			return _privacyMaximum_dark;
		}
	}

	/// <summary>
	/// Returns the Image List for the multi-resolution image 'SavePublicKey_dark'.
	/// This image is a part of the embedded resource 'Resources/MultiResImages.resx'.
	/// </summary>
	public static ImageList SavePublicKeyDark
	{
		get
		{
			// Like the other dark-theme wizard sets, this one holds only the large sizes 64, 80,
			// 96, 128 and 256, so it cannot serve a 16 to 48 pixel slot unless ImageList scales a
			// larger image down.
			if (_savePublicKey_dark == null)
			{
				_savePublicKey_dark = new ImageList();
				_savePublicKey_dark.AddImage(() => Resources_MultiResImages.SavePublicKey_dark_128, ImageListSize.Size128x128);
				_savePublicKey_dark.AddImage(() => Resources_MultiResImages.SavePublicKey_dark_256, ImageListSize.Size256x256);
				_savePublicKey_dark.AddImage(() => Resources_MultiResImages.SavePublicKey_dark_64, ImageListSize.Size64x64);
				_savePublicKey_dark.AddImage(() => Resources_MultiResImages.SavePublicKey_dark_80, ImageListSize.Size80x80);
				_savePublicKey_dark.AddImage(() => Resources_MultiResImages.SavePublicKey_dark_96, ImageListSize.Size96x96);
			}
			return _savePublicKey_dark;
		}
	}

	/// <summary>
	/// Returns the Image List for the multi-resolution image 'SetupAuto_dark'.
	/// This image is a part of the embedded resource 'Resources/MultiResImages.resx'.
	/// </summary>
	public static ImageList SetupAutoDark
	{
		get
		{
			// Same unlocked lazy build as the sets above; a race on first use costs an extra list,
			// and that list may be missing sizes.
			if (_setupAuto_dark == null)
			{
				_setupAuto_dark = new ImageList();
				_setupAuto_dark.AddImage(() => Resources_MultiResImages.SetupAuto_dark_128, ImageListSize.Size128x128);
				_setupAuto_dark.AddImage(() => Resources_MultiResImages.SetupAuto_dark_256, ImageListSize.Size256x256);
				_setupAuto_dark.AddImage(() => Resources_MultiResImages.SetupAuto_dark_64, ImageListSize.Size64x64);
				_setupAuto_dark.AddImage(() => Resources_MultiResImages.SetupAuto_dark_80, ImageListSize.Size80x80);
				_setupAuto_dark.AddImage(() => Resources_MultiResImages.SetupAuto_dark_96, ImageListSize.Size96x96);
			}
			return _setupAuto_dark;
		}
	}

	/// <summary>
	/// Returns the Image List for the multi-resolution image 'SetupBasic_dark'.
	/// This image is a part of the embedded resource 'Resources/MultiResImages.resx'.
	/// </summary>
	public static ImageList SetupBasicDark
	{
		get
		{
			// This set has the same five large sizes as the other wizard images, and the fields
			// names they use are kept apart so one image's cache is never shared with another.
			if (_setupBasic_dark == null)
			{
				_setupBasic_dark = new ImageList();
				_setupBasic_dark.AddImage(() => Resources_MultiResImages.SetupBasic_dark_128, ImageListSize.Size128x128);
				_setupBasic_dark.AddImage(() => Resources_MultiResImages.SetupBasic_dark_256, ImageListSize.Size256x256);
				_setupBasic_dark.AddImage(() => Resources_MultiResImages.SetupBasic_dark_64, ImageListSize.Size64x64);
				_setupBasic_dark.AddImage(() => Resources_MultiResImages.SetupBasic_dark_80, ImageListSize.Size80x80);
				_setupBasic_dark.AddImage(() => Resources_MultiResImages.SetupBasic_dark_96, ImageListSize.Size96x96);
			}
			return _setupBasic_dark;
		}
	}

	/// <summary>
	/// Returns the Image List for the multi-resolution image 'SetupCustom_dark'.
	/// This image is a part of the embedded resource 'Resources/MultiResImages.resx'.
	/// </summary>
	public static ImageList SetupCustomDark
	{
		get
		{
			if (_setupCustom_dark == null)
			{
				_setupCustom_dark = new ImageList();
				_setupCustom_dark.AddImage(() => Resources_MultiResImages.SetupCustom_dark_128, ImageListSize.Size128x128);
				_setupCustom_dark.AddImage(() => Resources_MultiResImages.SetupCustom_dark_256, ImageListSize.Size256x256);
				_setupCustom_dark.AddImage(() => Resources_MultiResImages.SetupCustom_dark_64, ImageListSize.Size64x64);
				_setupCustom_dark.AddImage(() => Resources_MultiResImages.SetupCustom_dark_80, ImageListSize.Size80x80);
				_setupCustom_dark.AddImage(() => Resources_MultiResImages.SetupCustom_dark_96, ImageListSize.Size96x96);
			}
			return _setupCustom_dark;
		}
	}

	/// <summary>
	/// Returns the Image List for the multi-resolution image 'SharePublicKey_dark'.
	/// This image is a part of the embedded resource 'Resources/MultiResImages.resx'.
	/// </summary>
	public static ImageList SharePublicKeyDark
	{
		get
		{
			// This key-sharing image follows the same five-size pattern; adding a size needs both
			// a matching resource property and an ImageListSize value.
			if (_sharePublicKey_dark == null)
			{
				_sharePublicKey_dark = new ImageList();
				_sharePublicKey_dark.AddImage(() => Resources_MultiResImages.SharePublicKey_dark_128, ImageListSize.Size128x128);
				_sharePublicKey_dark.AddImage(() => Resources_MultiResImages.SharePublicKey_dark_256, ImageListSize.Size256x256);
				_sharePublicKey_dark.AddImage(() => Resources_MultiResImages.SharePublicKey_dark_64, ImageListSize.Size64x64);
				_sharePublicKey_dark.AddImage(() => Resources_MultiResImages.SharePublicKey_dark_80, ImageListSize.Size80x80);
				_sharePublicKey_dark.AddImage(() => Resources_MultiResImages.SharePublicKey_dark_96, ImageListSize.Size96x96);
			}
			return _sharePublicKey_dark;
		}
	}

	/// <summary>
	/// Returns the Image List for the multi-resolution image 'WizardSkip_dark'.
	/// This image is a part of the embedded resource 'Resources/MultiResImages.resx'.
	/// </summary>
	public static ImageList WizardSkipDark
	{
		get
		{
			// The last dark-theme wizard set; from here on the sets are toolbar icons and use the
			// small range instead.
			if (_wizardSkip_dark == null)
			{
				_wizardSkip_dark = new ImageList();
				_wizardSkip_dark.AddImage(() => Resources_MultiResImages.WizardSkip_dark_128, ImageListSize.Size128x128);
				_wizardSkip_dark.AddImage(() => Resources_MultiResImages.WizardSkip_dark_256, ImageListSize.Size256x256);
				_wizardSkip_dark.AddImage(() => Resources_MultiResImages.WizardSkip_dark_64, ImageListSize.Size64x64);
				_wizardSkip_dark.AddImage(() => Resources_MultiResImages.WizardSkip_dark_80, ImageListSize.Size80x80);
				_wizardSkip_dark.AddImage(() => Resources_MultiResImages.WizardSkip_dark_96, ImageListSize.Size96x96);
			}
			return _wizardSkip_dark;
		}
	}

	/// <summary>
	/// Returns the Image List for the multi-resolution image 'Multichat'.
	/// This image is a part of the embedded resource 'Resources/MultiResImages.resx'.
	/// </summary>
	public static ImageList Multichat
	{
		get
		{
			// The toolbar sets hold seven sizes from 16 to 128 and have no 80, 96 or 256 entry, so
			// they are never drawn from the wizard range.
			if (_multichat == null)
			{
				_multichat = new ImageList();
				_multichat.AddImage(() => Resources_MultiResImages.Multichat_16, ImageListSize.Size16x16);
				_multichat.AddImage(() => Resources_MultiResImages.Multichat_20, ImageListSize.Size20x20);
				_multichat.AddImage(() => Resources_MultiResImages.Multichat_24, ImageListSize.Size24x24);
				_multichat.AddImage(() => Resources_MultiResImages.Multichat_32, ImageListSize.Size32x32);
				_multichat.AddImage(() => Resources_MultiResImages.Multichat_48, ImageListSize.Size48x48);
				_multichat.AddImage(() => Resources_MultiResImages.Multichat_64, ImageListSize.Size64x64);
				_multichat.AddImage(() => Resources_MultiResImages.Multichat_128, ImageListSize.Size128x128);
			}
			return _multichat;
		}
	}

	/// <summary>
	/// Returns the Image List for the multi-resolution image 'AIFeatures'.
	/// This image is a part of the embedded resource 'Resources/MultiResImages.resx'.
	/// </summary>
	public static ImageList AIFeatures
	{
		get
		{
			// Here 128 is added first, before 16, unlike Multichat; AddImage is trusted not to
			// care about order, since the same seven sizes appear.
			if (_aIFeatures == null)
			{
				_aIFeatures = new ImageList();
				_aIFeatures.AddImage(() => Resources_MultiResImages.AIFeatures_128, ImageListSize.Size128x128);
				_aIFeatures.AddImage(() => Resources_MultiResImages.AIFeatures_16, ImageListSize.Size16x16);
				_aIFeatures.AddImage(() => Resources_MultiResImages.AIFeatures_20, ImageListSize.Size20x20);
				_aIFeatures.AddImage(() => Resources_MultiResImages.AIFeatures_24, ImageListSize.Size24x24);
				_aIFeatures.AddImage(() => Resources_MultiResImages.AIFeatures_32, ImageListSize.Size32x32);
				_aIFeatures.AddImage(() => Resources_MultiResImages.AIFeatures_48, ImageListSize.Size48x48);
				_aIFeatures.AddImage(() => Resources_MultiResImages.AIFeatures_64, ImageListSize.Size64x64);
			}
			return _aIFeatures;
		}
	}

	/// <summary>
	/// Returns the Image List for the multi-resolution image 'CommandPrompt'.
	/// This image is a part of the embedded resource 'Resources/MultiResImages.resx'.
	/// </summary>
	public static ImageList CommandPrompt
	{
		get
		{
			// Same seven sizes as AIFeatures, with 128 added first.
			if (_commandPrompt == null)
			{
				_commandPrompt = new ImageList();
				_commandPrompt.AddImage(() => Resources_MultiResImages.CommandPrompt_128, ImageListSize.Size128x128);
				_commandPrompt.AddImage(() => Resources_MultiResImages.CommandPrompt_16, ImageListSize.Size16x16);
				_commandPrompt.AddImage(() => Resources_MultiResImages.CommandPrompt_20, ImageListSize.Size20x20);
				_commandPrompt.AddImage(() => Resources_MultiResImages.CommandPrompt_24, ImageListSize.Size24x24);
				_commandPrompt.AddImage(() => Resources_MultiResImages.CommandPrompt_32, ImageListSize.Size32x32);
				_commandPrompt.AddImage(() => Resources_MultiResImages.CommandPrompt_48, ImageListSize.Size48x48);
				_commandPrompt.AddImage(() => Resources_MultiResImages.CommandPrompt_64, ImageListSize.Size64x64);
			}
			return _commandPrompt;
		}
	}

	/// <summary>
	/// Returns the Image List for the multi-resolution image 'AICompose'.
	/// This image is a part of the embedded resource 'Resources/MultiResImages.resx'.
	/// </summary>
	public static ImageList AICompose
	{
		get
		{
			// In this set 48 comes last, after 128; the set is still complete with the usual seven
			// toolbar sizes.
			if (_aICompose == null)
			{
				_aICompose = new ImageList();
				_aICompose.AddImage(() => Resources_MultiResImages.AICompose_16, ImageListSize.Size16x16);
				_aICompose.AddImage(() => Resources_MultiResImages.AICompose_20, ImageListSize.Size20x20);
				_aICompose.AddImage(() => Resources_MultiResImages.AICompose_24, ImageListSize.Size24x24);
				_aICompose.AddImage(() => Resources_MultiResImages.AICompose_32, ImageListSize.Size32x32);
				_aICompose.AddImage(() => Resources_MultiResImages.AICompose_64, ImageListSize.Size64x64);
				_aICompose.AddImage(() => Resources_MultiResImages.AICompose_128, ImageListSize.Size128x128);
				_aICompose.AddImage(() => Resources_MultiResImages.AICompose_48, ImageListSize.Size48x48);
			}
			return _aICompose;
		}
	}

	/// <summary>
	/// Returns the Image List for the multi-resolution image 'Unpin'.
	/// This image is a part of the embedded resource 'Resources/MultiResImages.resx'.
	/// </summary>
	public static ImageList Unpin
	{
		get
		{
			// Same order as AICompose, with 48 added last.
			if (_unpin == null)
			{
				_unpin = new ImageList();
				_unpin.AddImage(() => Resources_MultiResImages.Unpin_16, ImageListSize.Size16x16);
				_unpin.AddImage(() => Resources_MultiResImages.Unpin_20, ImageListSize.Size20x20);
				_unpin.AddImage(() => Resources_MultiResImages.Unpin_24, ImageListSize.Size24x24);
				_unpin.AddImage(() => Resources_MultiResImages.Unpin_32, ImageListSize.Size32x32);
				_unpin.AddImage(() => Resources_MultiResImages.Unpin_64, ImageListSize.Size64x64);
				_unpin.AddImage(() => Resources_MultiResImages.Unpin_128, ImageListSize.Size128x128);
				_unpin.AddImage(() => Resources_MultiResImages.Unpin_48, ImageListSize.Size48x48);
			}
			return _unpin;
		}
	}

	/// <summary>
	/// Returns the Image List for the multi-resolution image 'RulesLibrary'.
	/// This image is a part of the embedded resource 'Resources/MultiResImages.resx'.
	/// </summary>
	public static ImageList RulesLibrary
	{
		get
		{
			// These sets add the seven sizes in increasing order, 16 up to 128.
			if (_rulesLibrary == null)
			{
				_rulesLibrary = new ImageList();
				_rulesLibrary.AddImage(() => Resources_MultiResImages.RulesLibrary_16, ImageListSize.Size16x16);
				_rulesLibrary.AddImage(() => Resources_MultiResImages.RulesLibrary_20, ImageListSize.Size20x20);
				_rulesLibrary.AddImage(() => Resources_MultiResImages.RulesLibrary_24, ImageListSize.Size24x24);
				_rulesLibrary.AddImage(() => Resources_MultiResImages.RulesLibrary_32, ImageListSize.Size32x32);
				_rulesLibrary.AddImage(() => Resources_MultiResImages.RulesLibrary_48, ImageListSize.Size48x48);
				_rulesLibrary.AddImage(() => Resources_MultiResImages.RulesLibrary_64, ImageListSize.Size64x64);
				_rulesLibrary.AddImage(() => Resources_MultiResImages.RulesLibrary_128, ImageListSize.Size128x128);
			}
			return _rulesLibrary;
		}
	}

	/// <summary>
	/// Returns the Image List for the multi-resolution image 'Notification'.
	/// This image is a part of the embedded resource 'Resources/MultiResImages.resx'.
	/// </summary>
	public static ImageList Notification
	{
		get
		{
			// Same increasing order, 16 up to 128, and the same unlocked first-use build.
			if (_notification == null)
			{
				_notification = new ImageList();
				_notification.AddImage(() => Resources_MultiResImages.Notification_16, ImageListSize.Size16x16);
				_notification.AddImage(() => Resources_MultiResImages.Notification_20, ImageListSize.Size20x20);
				_notification.AddImage(() => Resources_MultiResImages.Notification_24, ImageListSize.Size24x24);
				_notification.AddImage(() => Resources_MultiResImages.Notification_32, ImageListSize.Size32x32);
				_notification.AddImage(() => Resources_MultiResImages.Notification_48, ImageListSize.Size48x48);
				_notification.AddImage(() => Resources_MultiResImages.Notification_64, ImageListSize.Size64x64);
				_notification.AddImage(() => Resources_MultiResImages.Notification_128, ImageListSize.Size128x128);
			}
			return _notification;
		}
	}

	/// <summary>
	/// Returns the Image List for the multi-resolution image 'FlagOutlineCross'.
	/// This image is a part of the embedded resource 'Resources/MultiResImages.resx'.
	/// </summary>
	public static ImageList FlagOutlineCross
	{
		get
		{
			// Same seven toolbar sizes in increasing order.
			if (_flagOutlineCross == null)
			{
				_flagOutlineCross = new ImageList();
				_flagOutlineCross.AddImage(() => Resources_MultiResImages.FlagOutlineCross_16, ImageListSize.Size16x16);
				_flagOutlineCross.AddImage(() => Resources_MultiResImages.FlagOutlineCross_20, ImageListSize.Size20x20);
				_flagOutlineCross.AddImage(() => Resources_MultiResImages.FlagOutlineCross_24, ImageListSize.Size24x24);
				_flagOutlineCross.AddImage(() => Resources_MultiResImages.FlagOutlineCross_32, ImageListSize.Size32x32);
				_flagOutlineCross.AddImage(() => Resources_MultiResImages.FlagOutlineCross_48, ImageListSize.Size48x48);
				_flagOutlineCross.AddImage(() => Resources_MultiResImages.FlagOutlineCross_64, ImageListSize.Size64x64);
				_flagOutlineCross.AddImage(() => Resources_MultiResImages.FlagOutlineCross_128, ImageListSize.Size128x128);
			}
			return _flagOutlineCross;
		}
	}

	/// <summary>
	/// Returns the Image List for the multi-resolution image 'TagOutlineRemove'.
	/// This image is a part of the embedded resource 'Resources/MultiResImages.resx'.
	/// </summary>
	public static ImageList TagOutlineRemove
	{
		get
		{
			// Same seven toolbar sizes in increasing order.
			if (_tagOutlineRemove == null)
			{
				_tagOutlineRemove = new ImageList();
				_tagOutlineRemove.AddImage(() => Resources_MultiResImages.TagOutlineRemove_16, ImageListSize.Size16x16);
				_tagOutlineRemove.AddImage(() => Resources_MultiResImages.TagOutlineRemove_20, ImageListSize.Size20x20);
				_tagOutlineRemove.AddImage(() => Resources_MultiResImages.TagOutlineRemove_24, ImageListSize.Size24x24);
				_tagOutlineRemove.AddImage(() => Resources_MultiResImages.TagOutlineRemove_32, ImageListSize.Size32x32);
				_tagOutlineRemove.AddImage(() => Resources_MultiResImages.TagOutlineRemove_48, ImageListSize.Size48x48);
				_tagOutlineRemove.AddImage(() => Resources_MultiResImages.TagOutlineRemove_64, ImageListSize.Size64x64);
				_tagOutlineRemove.AddImage(() => Resources_MultiResImages.TagOutlineRemove_128, ImageListSize.Size128x128);
			}
			return _tagOutlineRemove;
		}
	}

	/// <summary>
	/// Returns the Image List for the multi-resolution image 'Back'.
	/// This image is a part of the embedded resource 'Resources/MultiResImages.resx'.
	/// </summary>
	public static ImageList Back
	{
		get
		{
			// Same seven toolbar sizes in increasing order, built once and then shared.
			if (_back == null)
			{
				_back = new ImageList();
				_back.AddImage(() => Resources_MultiResImages.Back_16, ImageListSize.Size16x16);
				_back.AddImage(() => Resources_MultiResImages.Back_20, ImageListSize.Size20x20);
				_back.AddImage(() => Resources_MultiResImages.Back_24, ImageListSize.Size24x24);
				_back.AddImage(() => Resources_MultiResImages.Back_32, ImageListSize.Size32x32);
				_back.AddImage(() => Resources_MultiResImages.Back_48, ImageListSize.Size48x48);
				_back.AddImage(() => Resources_MultiResImages.Back_64, ImageListSize.Size64x64);
				_back.AddImage(() => Resources_MultiResImages.Back_128, ImageListSize.Size128x128);
			}
			return _back;
		}
	}

	/// <summary>
	/// Returns the Image List for the multi-resolution image 'ColumnsConfiguration'.
	/// This image is a part of the embedded resource 'Resources/MultiResImages.resx'.
	/// </summary>
	public static ImageList ColumnsConfiguration
	{
		get
		{
			// 128 is added first here, as in AIFeatures, then 16 up to 64.
			if (_columnsConfiguration == null)
			{
				_columnsConfiguration = new ImageList();
				_columnsConfiguration.AddImage(() => Resources_MultiResImages.ColumnsConfiguration_128, ImageListSize.Size128x128);
				_columnsConfiguration.AddImage(() => Resources_MultiResImages.ColumnsConfiguration_16, ImageListSize.Size16x16);
				_columnsConfiguration.AddImage(() => Resources_MultiResImages.ColumnsConfiguration_20, ImageListSize.Size20x20);
				_columnsConfiguration.AddImage(() => Resources_MultiResImages.ColumnsConfiguration_24, ImageListSize.Size24x24);
				_columnsConfiguration.AddImage(() => Resources_MultiResImages.ColumnsConfiguration_32, ImageListSize.Size32x32);
				_columnsConfiguration.AddImage(() => Resources_MultiResImages.ColumnsConfiguration_48, ImageListSize.Size48x48);
				_columnsConfiguration.AddImage(() => Resources_MultiResImages.ColumnsConfiguration_64, ImageListSize.Size64x64);
			}
			return _columnsConfiguration;
		}
	}

	/// <summary>
	/// Returns the Image List for the multi-resolution image 'Search_big'.
	/// This image is a part of the embedded resource 'Resources/MultiResImages.resx'.
	/// </summary>
	public static ImageList SearchBig
	{
		get
		{
			// Despite the property being named SearchBig, this set holds the same seven toolbar
			// sizes from 16 to 128 as the others, with 128 added first.
			if (_search_big == null)
			{
				_search_big = new ImageList();
				_search_big.AddImage(() => Resources_MultiResImages.Search_big_128, ImageListSize.Size128x128);
				_search_big.AddImage(() => Resources_MultiResImages.Search_big_16, ImageListSize.Size16x16);
				_search_big.AddImage(() => Resources_MultiResImages.Search_big_20, ImageListSize.Size20x20);
				_search_big.AddImage(() => Resources_MultiResImages.Search_big_24, ImageListSize.Size24x24);
				_search_big.AddImage(() => Resources_MultiResImages.Search_big_32, ImageListSize.Size32x32);
				_search_big.AddImage(() => Resources_MultiResImages.Search_big_48, ImageListSize.Size48x48);
				_search_big.AddImage(() => Resources_MultiResImages.Search_big_64, ImageListSize.Size64x64);
			}
			return _search_big;
		}
	}

}
