namespace RenriVel
{
    internal partial class Resources_MultiResImages
    {
        internal static System.Drawing.Bitmap SetupEmSync_dark_64 => GetResourceBmp("SetupEmSync_dark_64");
        internal static System.Drawing.Bitmap SetupEmSync_dark_80 => GetResourceBmp("SetupEmSync_dark_80");
        internal static System.Drawing.Bitmap SetupEmSync_dark_96 => GetResourceBmp("SetupEmSync_dark_96");
        internal static System.Drawing.Bitmap SetupEmSync_dark_128 => GetResourceBmp("SetupEmSync_dark_128");
        internal static System.Drawing.Bitmap SetupEmSync_dark_256 => GetResourceBmp("SetupEmSync_dark_256");

        internal static System.Drawing.Bitmap LayoutBottom_wizard_dark_128 => GetResourceBmp("LayoutBottom_wizard_dark_128");
        internal static System.Drawing.Bitmap LayoutBottom_wizard_dark_256 => GetResourceBmp("LayoutBottom_wizard_dark_256");
        internal static System.Drawing.Bitmap LayoutBottom_wizard_dark_64 => GetResourceBmp("LayoutBottom_wizard_dark_64");
        internal static System.Drawing.Bitmap LayoutBottom_wizard_dark_80 => GetResourceBmp("LayoutBottom_wizard_dark_80");
        internal static System.Drawing.Bitmap LayoutBottom_wizard_dark_96 => GetResourceBmp("LayoutBottom_wizard_dark_96");

        internal static System.Drawing.Bitmap LayoutDetailRight_wizard_dark_128 => GetResourceBmp("LayoutDetailRight_wizard_dark_128");
        internal static System.Drawing.Bitmap LayoutDetailRight_wizard_dark_256 => GetResourceBmp("LayoutDetailRight_wizard_dark_256");
        internal static System.Drawing.Bitmap LayoutDetailRight_wizard_dark_64 => GetResourceBmp("LayoutDetailRight_wizard_dark_64");
        internal static System.Drawing.Bitmap LayoutDetailRight_wizard_dark_80 => GetResourceBmp("LayoutDetailRight_wizard_dark_80");
        internal static System.Drawing.Bitmap LayoutDetailRight_wizard_dark_96 => GetResourceBmp("LayoutDetailRight_wizard_dark_96");

        internal static System.Drawing.Bitmap LayoutNoDetail_wizard_dark_128 => GetResourceBmp("LayoutNoDetail_wizard_dark_128");
        internal static System.Drawing.Bitmap LayoutNoDetail_wizard_dark_256 => GetResourceBmp("LayoutNoDetail_wizard_dark_256");
        internal static System.Drawing.Bitmap LayoutNoDetail_wizard_dark_64 => GetResourceBmp("LayoutNoDetail_wizard_dark_64");
        internal static System.Drawing.Bitmap LayoutNoDetail_wizard_dark_80 => GetResourceBmp("LayoutNoDetail_wizard_dark_80");
        internal static System.Drawing.Bitmap LayoutNoDetail_wizard_dark_96 => GetResourceBmp("LayoutNoDetail_wizard_dark_96");

        internal static System.Drawing.Bitmap PGPCreate_dark_128 => GetResourceBmp("PGPCreate_dark_128");
        internal static System.Drawing.Bitmap PGPCreate_dark_256 => GetResourceBmp("PGPCreate_dark_256");
        internal static System.Drawing.Bitmap PGPCreate_dark_64 => GetResourceBmp("PGPCreate_dark_64");
        internal static System.Drawing.Bitmap PGPCreate_dark_80 => GetResourceBmp("PGPCreate_dark_80");
        internal static System.Drawing.Bitmap PGPCreate_dark_96 => GetResourceBmp("PGPCreate_dark_96");

        internal static System.Drawing.Bitmap PGPImport_dark_128 => GetResourceBmp("PGPImport_dark_128");
        internal static System.Drawing.Bitmap PGPImport_dark_256 => GetResourceBmp("PGPImport_dark_256");
        internal static System.Drawing.Bitmap PGPImport_dark_64 => GetResourceBmp("PGPImport_dark_64");
        internal static System.Drawing.Bitmap PGPImport_dark_80 => GetResourceBmp("PGPImport_dark_80");
        internal static System.Drawing.Bitmap PGPImport_dark_96 => GetResourceBmp("PGPImport_dark_96");

        internal static System.Drawing.Bitmap PrivacyBalanced_dark_128 => GetResourceBmp("PrivacyBalanced_dark_128");
        internal static System.Drawing.Bitmap PrivacyBalanced_dark_256 => GetResourceBmp("PrivacyBalanced_dark_256");
        internal static System.Drawing.Bitmap PrivacyBalanced_dark_64 => GetResourceBmp("PrivacyBalanced_dark_64");
        internal static System.Drawing.Bitmap PrivacyBalanced_dark_80 => GetResourceBmp("PrivacyBalanced_dark_80");
        internal static System.Drawing.Bitmap PrivacyBalanced_dark_96 => GetResourceBmp("PrivacyBalanced_dark_96");

        internal static System.Drawing.Bitmap PrivacyConvenience_dark_128 => GetResourceBmp("PrivacyConvenience_dark_128");
        internal static System.Drawing.Bitmap PrivacyConvenience_dark_256 => GetResourceBmp("PrivacyConvenience_dark_256");
        internal static System.Drawing.Bitmap PrivacyConvenience_dark_64 => GetResourceBmp("PrivacyConvenience_dark_64");
        internal static System.Drawing.Bitmap PrivacyConvenience_dark_80 => GetResourceBmp("PrivacyConvenience_dark_80");
        internal static System.Drawing.Bitmap PrivacyConvenience_dark_96 => GetResourceBmp("PrivacyConvenience_dark_96");

        internal static System.Drawing.Bitmap PrivacyMaximum_dark_128 => GetResourceBmp("PrivacyMaximum_dark_128");
        internal static System.Drawing.Bitmap PrivacyMaximum_dark_256 => GetResourceBmp("PrivacyMaximum_dark_256");
        internal static System.Drawing.Bitmap PrivacyMaximum_dark_64 => GetResourceBmp("PrivacyMaximum_dark_64");
        internal static System.Drawing.Bitmap PrivacyMaximum_dark_80 => GetResourceBmp("PrivacyMaximum_dark_80");
        internal static System.Drawing.Bitmap PrivacyMaximum_dark_96 => GetResourceBmp("PrivacyMaximum_dark_96");

        internal static System.Drawing.Bitmap SavePublicKey_dark_128 => GetResourceBmp("SavePublicKey_dark_128");
        internal static System.Drawing.Bitmap SavePublicKey_dark_256 => GetResourceBmp("SavePublicKey_dark_256");
        internal static System.Drawing.Bitmap SavePublicKey_dark_64 => GetResourceBmp("SavePublicKey_dark_64");
        internal static System.Drawing.Bitmap SavePublicKey_dark_80 => GetResourceBmp("SavePublicKey_dark_80");
        internal static System.Drawing.Bitmap SavePublicKey_dark_96 => GetResourceBmp("SavePublicKey_dark_96");

        internal static System.Drawing.Bitmap SetupAuto_dark_128 => GetResourceBmp("SetupAuto_dark_128");
        internal static System.Drawing.Bitmap SetupAuto_dark_256 => GetResourceBmp("SetupAuto_dark_256");
        internal static System.Drawing.Bitmap SetupAuto_dark_64 => GetResourceBmp("SetupAuto_dark_64");
        internal static System.Drawing.Bitmap SetupAuto_dark_80 => GetResourceBmp("SetupAuto_dark_80");
        internal static System.Drawing.Bitmap SetupAuto_dark_96 => GetResourceBmp("SetupAuto_dark_96");

        internal static System.Drawing.Bitmap SetupBasic_dark_128 => GetResourceBmp("SetupBasic_dark_128");
        internal static System.Drawing.Bitmap SetupBasic_dark_256 => GetResourceBmp("SetupBasic_dark_256");
        internal static System.Drawing.Bitmap SetupBasic_dark_64 => GetResourceBmp("SetupBasic_dark_64");
        internal static System.Drawing.Bitmap SetupBasic_dark_80 => GetResourceBmp("SetupBasic_dark_80");
        internal static System.Drawing.Bitmap SetupBasic_dark_96 => GetResourceBmp("SetupBasic_dark_96");

        internal static System.Drawing.Bitmap SetupCustom_dark_128 => GetResourceBmp("SetupCustom_dark_128");
        internal static System.Drawing.Bitmap SetupCustom_dark_256 => GetResourceBmp("SetupCustom_dark_256");
        internal static System.Drawing.Bitmap SetupCustom_dark_64 => GetResourceBmp("SetupCustom_dark_64");
        internal static System.Drawing.Bitmap SetupCustom_dark_80 => GetResourceBmp("SetupCustom_dark_80");
        internal static System.Drawing.Bitmap SetupCustom_dark_96 => GetResourceBmp("SetupCustom_dark_96");

        internal static System.Drawing.Bitmap SharePublicKey_dark_128 => GetResourceBmp("SharePublicKey_dark_128");
        internal static System.Drawing.Bitmap SharePublicKey_dark_256 => GetResourceBmp("SharePublicKey_dark_256");
        internal static System.Drawing.Bitmap SharePublicKey_dark_64 => GetResourceBmp("SharePublicKey_dark_64");
        internal static System.Drawing.Bitmap SharePublicKey_dark_80 => GetResourceBmp("SharePublicKey_dark_80");
        internal static System.Drawing.Bitmap SharePublicKey_dark_96 => GetResourceBmp("SharePublicKey_dark_96");

        internal static System.Drawing.Bitmap WizardSkip_dark_128 => GetResourceBmp("WizardSkip_dark_128");
        internal static System.Drawing.Bitmap WizardSkip_dark_256 => GetResourceBmp("WizardSkip_dark_256");
        internal static System.Drawing.Bitmap WizardSkip_dark_64 => GetResourceBmp("WizardSkip_dark_64");
        internal static System.Drawing.Bitmap WizardSkip_dark_80 => GetResourceBmp("WizardSkip_dark_80");
        internal static System.Drawing.Bitmap WizardSkip_dark_96 => GetResourceBmp("WizardSkip_dark_96");

        internal static System.Drawing.Bitmap Multichat_16 => GetResourceBmp("Multichat_16");
        internal static System.Drawing.Bitmap Multichat_20 => GetResourceBmp("Multichat_20");
        internal static System.Drawing.Bitmap Multichat_24 => GetResourceBmp("Multichat_24");
        internal static System.Drawing.Bitmap Multichat_32 => GetResourceBmp("Multichat_32");
        internal static System.Drawing.Bitmap Multichat_48 => GetResourceBmp("Multichat_48");
        internal static System.Drawing.Bitmap Multichat_64 => GetResourceBmp("Multichat_64");
        internal static System.Drawing.Bitmap Multichat_128 => GetResourceBmp("Multichat_128");

        internal static System.Drawing.Bitmap AIFeatures_128 => GetResourceBmp("AIFeatures_128");
        internal static System.Drawing.Bitmap AIFeatures_16 => GetResourceBmp("AIFeatures_16");
        internal static System.Drawing.Bitmap AIFeatures_20 => GetResourceBmp("AIFeatures_20");
        internal static System.Drawing.Bitmap AIFeatures_24 => GetResourceBmp("AIFeatures_24");
        internal static System.Drawing.Bitmap AIFeatures_32 => GetResourceBmp("AIFeatures_32");
        internal static System.Drawing.Bitmap AIFeatures_48 => GetResourceBmp("AIFeatures_48");
        internal static System.Drawing.Bitmap AIFeatures_64 => GetResourceBmp("AIFeatures_64");

        internal static System.Drawing.Bitmap CommandPrompt_128 => GetResourceBmp("CommandPrompt_128");
        internal static System.Drawing.Bitmap CommandPrompt_16 => GetResourceBmp("CommandPrompt_16");
        internal static System.Drawing.Bitmap CommandPrompt_20 => GetResourceBmp("CommandPrompt_20");
        internal static System.Drawing.Bitmap CommandPrompt_24 => GetResourceBmp("CommandPrompt_24");
        internal static System.Drawing.Bitmap CommandPrompt_32 => GetResourceBmp("CommandPrompt_32");
        internal static System.Drawing.Bitmap CommandPrompt_48 => GetResourceBmp("CommandPrompt_48");
        internal static System.Drawing.Bitmap CommandPrompt_64 => GetResourceBmp("CommandPrompt_64");

        internal static System.Drawing.Bitmap AICompose_16 => GetResourceBmp("AICompose_16");
        internal static System.Drawing.Bitmap AICompose_20 => GetResourceBmp("AICompose_20");
        internal static System.Drawing.Bitmap AICompose_24 => GetResourceBmp("AICompose_24");
        internal static System.Drawing.Bitmap AICompose_32 => GetResourceBmp("AICompose_32");
        internal static System.Drawing.Bitmap AICompose_64 => GetResourceBmp("AICompose_64");
        internal static System.Drawing.Bitmap AICompose_128 => GetResourceBmp("AICompose_128");
        internal static System.Drawing.Bitmap AICompose_48 => GetResourceBmp("AICompose_48");

        internal static System.Drawing.Bitmap Unpin_16 => GetResourceBmp("Unpin_16");
        internal static System.Drawing.Bitmap Unpin_20 => GetResourceBmp("Unpin_20");
        internal static System.Drawing.Bitmap Unpin_24 => GetResourceBmp("Unpin_24");
        internal static System.Drawing.Bitmap Unpin_32 => GetResourceBmp("Unpin_32");
        internal static System.Drawing.Bitmap Unpin_64 => GetResourceBmp("Unpin_64");
        internal static System.Drawing.Bitmap Unpin_128 => GetResourceBmp("Unpin_128");
        internal static System.Drawing.Bitmap Unpin_48 => GetResourceBmp("Unpin_48");

        internal static System.Drawing.Bitmap RulesLibrary_16 => GetResourceBmp("RulesLibrary_16");
        internal static System.Drawing.Bitmap RulesLibrary_20 => GetResourceBmp("RulesLibrary_20");
        internal static System.Drawing.Bitmap RulesLibrary_24 => GetResourceBmp("RulesLibrary_24");
        internal static System.Drawing.Bitmap RulesLibrary_32 => GetResourceBmp("RulesLibrary_32");
        internal static System.Drawing.Bitmap RulesLibrary_48 => GetResourceBmp("RulesLibrary_48");
        internal static System.Drawing.Bitmap RulesLibrary_64 => GetResourceBmp("RulesLibrary_64");
        internal static System.Drawing.Bitmap RulesLibrary_128 => GetResourceBmp("RulesLibrary_128");

        internal static System.Drawing.Bitmap Notification_16 => GetResourceBmp("Notification_16");
        internal static System.Drawing.Bitmap Notification_20 => GetResourceBmp("Notification_20");
        internal static System.Drawing.Bitmap Notification_24 => GetResourceBmp("Notification_24");
        internal static System.Drawing.Bitmap Notification_32 => GetResourceBmp("Notification_32");
        internal static System.Drawing.Bitmap Notification_48 => GetResourceBmp("Notification_48");
        internal static System.Drawing.Bitmap Notification_64 => GetResourceBmp("Notification_64");
        internal static System.Drawing.Bitmap Notification_128 => GetResourceBmp("Notification_128");

        internal static System.Drawing.Bitmap FlagOutlineCross_16 => GetResourceBmp("FlagOutlineCross_16");
        internal static System.Drawing.Bitmap FlagOutlineCross_20 => GetResourceBmp("FlagOutlineCross_20");
        internal static System.Drawing.Bitmap FlagOutlineCross_24 => GetResourceBmp("FlagOutlineCross_24");
        internal static System.Drawing.Bitmap FlagOutlineCross_32 => GetResourceBmp("FlagOutlineCross_32");
        internal static System.Drawing.Bitmap FlagOutlineCross_48 => GetResourceBmp("FlagOutlineCross_48");
        internal static System.Drawing.Bitmap FlagOutlineCross_64 => GetResourceBmp("FlagOutlineCross_64");
        internal static System.Drawing.Bitmap FlagOutlineCross_128 => GetResourceBmp("FlagOutlineCross_128");

        internal static System.Drawing.Bitmap TagOutlineRemove_16 => GetResourceBmp("TagOutlineRemove_16");
        internal static System.Drawing.Bitmap TagOutlineRemove_20 => GetResourceBmp("TagOutlineRemove_20");
        internal static System.Drawing.Bitmap TagOutlineRemove_24 => GetResourceBmp("TagOutlineRemove_24");
        internal static System.Drawing.Bitmap TagOutlineRemove_32 => GetResourceBmp("TagOutlineRemove_32");
        internal static System.Drawing.Bitmap TagOutlineRemove_48 => GetResourceBmp("TagOutlineRemove_48");
        internal static System.Drawing.Bitmap TagOutlineRemove_64 => GetResourceBmp("TagOutlineRemove_64");
        internal static System.Drawing.Bitmap TagOutlineRemove_128 => GetResourceBmp("TagOutlineRemove_128");

        internal static System.Drawing.Bitmap Back_16 => GetResourceBmp("Back_16");
        internal static System.Drawing.Bitmap Back_20 => GetResourceBmp("Back_20");
        internal static System.Drawing.Bitmap Back_24 => GetResourceBmp("Back_24");
        internal static System.Drawing.Bitmap Back_32 => GetResourceBmp("Back_32");
        internal static System.Drawing.Bitmap Back_48 => GetResourceBmp("Back_48");
        internal static System.Drawing.Bitmap Back_64 => GetResourceBmp("Back_64");
        internal static System.Drawing.Bitmap Back_128 => GetResourceBmp("Back_128");
        internal static System.Drawing.Bitmap ColumnsConfiguration_128 => GetResourceBmp("ColumnsConfiguration_128");
        internal static System.Drawing.Bitmap ColumnsConfiguration_16 => GetResourceBmp("ColumnsConfiguration_16");
        internal static System.Drawing.Bitmap ColumnsConfiguration_20 => GetResourceBmp("ColumnsConfiguration_20");
        internal static System.Drawing.Bitmap ColumnsConfiguration_24 => GetResourceBmp("ColumnsConfiguration_24");
        internal static System.Drawing.Bitmap ColumnsConfiguration_32 => GetResourceBmp("ColumnsConfiguration_32");
        internal static System.Drawing.Bitmap ColumnsConfiguration_48 => GetResourceBmp("ColumnsConfiguration_48");
        internal static System.Drawing.Bitmap ColumnsConfiguration_64 => GetResourceBmp("ColumnsConfiguration_64");
        internal static System.Drawing.Bitmap Search_big_128 => GetResourceBmp("Search_big_128");
        internal static System.Drawing.Bitmap Search_big_16 => GetResourceBmp("Search_big_16");
        internal static System.Drawing.Bitmap Search_big_20 => GetResourceBmp("Search_big_20");
        internal static System.Drawing.Bitmap Search_big_24 => GetResourceBmp("Search_big_24");
        internal static System.Drawing.Bitmap Search_big_32 => GetResourceBmp("Search_big_32");
        internal static System.Drawing.Bitmap Search_big_48 => GetResourceBmp("Search_big_48");
        internal static System.Drawing.Bitmap Search_big_64 => GetResourceBmp("Search_big_64");
        internal static System.Drawing.Bitmap UpdateCheck_128 => GetResourceBmp("UpdateCheck_128");
        internal static System.Drawing.Bitmap UpdateCheck_16 => GetResourceBmp("UpdateCheck_16");
        internal static System.Drawing.Bitmap UpdateCheck_20 => GetResourceBmp("UpdateCheck_20");
        internal static System.Drawing.Bitmap UpdateCheck_24 => GetResourceBmp("UpdateCheck_24");
        internal static System.Drawing.Bitmap UpdateCheck_32 => GetResourceBmp("UpdateCheck_32");
        internal static System.Drawing.Bitmap UpdateCheck_48 => GetResourceBmp("UpdateCheck_48");
        internal static System.Drawing.Bitmap UpdateCheck_64 => GetResourceBmp("UpdateCheck_64");
    }
}
