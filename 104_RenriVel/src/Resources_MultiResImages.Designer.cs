namespace RenriVel {
    internal partial class Resources_MultiResImages {
        
        internal static System.Drawing.Bitmap FontIncrease_16 {
            get {
                return GetResourceBmp("FontIncrease_16");
            }
        }
        
        internal static System.Drawing.Bitmap FontIncrease_20 {
            get {
                return GetResourceBmp("FontIncrease_20");
            }
        }
        
        internal static System.Drawing.Bitmap FontIncrease_24 {
            get {
                return GetResourceBmp("FontIncrease_24");
            }
        }
        
        internal static System.Drawing.Bitmap FontIncrease_48 {
            get {
                return GetResourceBmp("FontIncrease_48");
            }
        }
        
        internal static System.Drawing.Bitmap FontIncrease_64 {
            get {
                return GetResourceBmp("FontIncrease_64");
            }
        }
        
        internal static System.Drawing.Bitmap FontIncrease_32 {
            get {
                return GetResourceBmp("FontIncrease_32");
            }
        }
        
        internal static System.Drawing.Bitmap FontDecrease_128 {
            get {
                return GetResourceBmp("FontDecrease_128");
            }
        }
        
        internal static System.Drawing.Bitmap FontDecrease_16 {
            get {
                return GetResourceBmp("FontDecrease_16");
            }
        }
        
        internal static System.Drawing.Bitmap FontDecrease_20 {
            get {
                return GetResourceBmp("FontDecrease_20");
            }
        }
        
        internal static System.Drawing.Bitmap FontDecrease_24 {
            get {
                return GetResourceBmp("FontDecrease_24");
            }
        }
        
        internal static System.Drawing.Bitmap FontDecrease_48 {
            get {
                return GetResourceBmp("FontDecrease_48");
            }
        }
        
        internal static System.Drawing.Bitmap FontDecrease_64 {
            get {
                return GetResourceBmp("FontDecrease_64");
            }
        }
        
        internal static System.Drawing.Bitmap FontDecrease_32 {
            get {
                return GetResourceBmp("FontDecrease_32");
            }
        }
        
        internal static System.Drawing.Bitmap KMeet_128 {
            get {
                return GetResourceBmp("KMeet_128");
            }
        }
        
        internal static System.Drawing.Bitmap KMeet_16 {
            get {
                return GetResourceBmp("KMeet_16");
            }
        }
        
        internal static System.Drawing.Bitmap KMeet_20 {
            get {
                return GetResourceBmp("KMeet_20");
            }
        }
        
        internal static System.Drawing.Bitmap KMeet_24 {
            get {
                return GetResourceBmp("KMeet_24");
            }
        }
        
        internal static System.Drawing.Bitmap KMeet_48 {
            get {
                return GetResourceBmp("KMeet_48");
            }
        }
        
        internal static System.Drawing.Bitmap KMeet_64 {
            get {
                return GetResourceBmp("KMeet_64");
            }
        }
        
        internal static System.Drawing.Bitmap KMeet_32 {
            get {
                return GetResourceBmp("KMeet_32");
            }
        }
        
        internal static System.Drawing.Bitmap Loading_128 {
            get {
                return GetResourceBmp("Loading_128");
            }
        }
        
        internal static System.Drawing.Bitmap Loading_64 {
            get {
                return GetResourceBmp("Loading_64");
            }
        }
        
        internal static System.Drawing.Bitmap Loading_48 {
            get {
                return GetResourceBmp("Loading_48");
            }
        }
        
        internal static System.Drawing.Bitmap Loading_32 {
            get {
                return GetResourceBmp("Loading_32");
            }
        }
        
        internal static System.Drawing.Bitmap Loading_24 {
            get {
                return GetResourceBmp("Loading_24");
            }
        }
        
        internal static System.Drawing.Bitmap Loading_20 {
            get {
                return GetResourceBmp("Loading_20");
            }
        }
        
        internal static System.Drawing.Bitmap Loading_16 {
            get {
                return GetResourceBmp("Loading_16");
            }
        }

        internal static System.Drawing.Bitmap ReplyAllFilled_128 {
            get {
                return GetResourceBmp("ReplyAllFilled_128");
            }
        }

        internal static System.Drawing.Bitmap ReplyAllFilled_64 {
            get {
                return GetResourceBmp("ReplyAllFilled_64");
            }
        }

        internal static System.Drawing.Bitmap ReplyAllFilled_48 {
            get {
                return GetResourceBmp("ReplyAllFilled_48");
            }
        }

        internal static System.Drawing.Bitmap ReplyAllFilled_32 {
            get {
                return GetResourceBmp("ReplyAllFilled_32");
            }
        }

        internal static System.Drawing.Bitmap ReplyAllFilled_24 {
            get {
                return GetResourceBmp("ReplyAllFilled_24");
            }
        }

        internal static System.Drawing.Bitmap ReplyAllFilled_20 {
            get {
                return GetResourceBmp("ReplyAllFilled_20");
            }
        }

        internal static System.Drawing.Bitmap ReplyAllFilled_16 {
            get {
                return GetResourceBmp("ReplyAllFilled_16");
            }
        }

        internal static System.Drawing.Bitmap ForwardFilled_128 {
            get {
                return GetResourceBmp("ForwardFilled_128");
            }
        }

        internal static System.Drawing.Bitmap ForwardFilled_64 {
            get {
                return GetResourceBmp("ForwardFilled_64");
            }
        }

        internal static System.Drawing.Bitmap ForwardFilled_48 {
            get {
                return GetResourceBmp("ForwardFilled_48");
            }
        }

        internal static System.Drawing.Bitmap ForwardFilled_32 {
            get {
                return GetResourceBmp("ForwardFilled_32");
            }
        }

        internal static System.Drawing.Bitmap ForwardFilled_24 {
            get {
                return GetResourceBmp("ForwardFilled_24");
            }
        }

        internal static System.Drawing.Bitmap ForwardFilled_20 {
            get {
                return GetResourceBmp("ForwardFilled_20");
            }
        }

        internal static System.Drawing.Bitmap ForwardFilled_16 {
            get {
                return GetResourceBmp("ForwardFilled_16");
            }
        }

        internal static System.Drawing.Bitmap FlagBlack2_16 {
            get {
                return GetResourceBmp("FlagBlack2_16");
            }
        }

        internal static System.Drawing.Bitmap FlagBlack2_20 {
            get {
                return GetResourceBmp("FlagBlack2_20");
            }
        }

        internal static System.Drawing.Bitmap FlagBlack2_24 {
            get {
                return GetResourceBmp("FlagBlack2_24");
            }
        }

        internal static System.Drawing.Bitmap FlagBlack2_32 {
            get {
                return GetResourceBmp("FlagBlack2_32");
            }
        }

        internal static System.Drawing.Bitmap FlagBlack2_48 {
            get {
                return GetResourceBmp("FlagBlack2_48");
            }
        }

        internal static System.Drawing.Bitmap FlagBlack2_64 {
            get {
                return GetResourceBmp("FlagBlack2_64");
            }
        }

        internal static System.Drawing.Bitmap FlagBlack2_128 {
            get {
                return GetResourceBmp("FlagBlack2_128");
            }
        }

        internal static System.Drawing.Bitmap AISummaryStar_128 {
            get {
                return GetResourceBmp("AISummaryStar_128");
            }
        }

        internal static System.Drawing.Bitmap AISummaryStar_16 {
            get {
                return GetResourceBmp("AISummaryStar_16");
            }
        }

        internal static System.Drawing.Bitmap AISummaryStar_20 {
            get {
                return GetResourceBmp("AISummaryStar_20");
            }
        }

        internal static System.Drawing.Bitmap AISummaryStar_24 {
            get {
                return GetResourceBmp("AISummaryStar_24");
            }
        }

        internal static System.Drawing.Bitmap AISummaryStar_32 {
            get {
                return GetResourceBmp("AISummaryStar_32");
            }
        }

        internal static System.Drawing.Bitmap AISummaryStar_48 {
            get {
                return GetResourceBmp("AISummaryStar_48");
            }
        }

        internal static System.Drawing.Bitmap AISummaryStar_64 {
            get {
                return GetResourceBmp("AISummaryStar_64");
            }
        }

        internal static System.Drawing.Bitmap MessageHeader_16 {
            get {
                return GetResourceBmp("MessageHeader_16");
            }
        }

        internal static System.Drawing.Bitmap MessageHeader_20 {
            get {
                return GetResourceBmp("MessageHeader_20");
            }
        }

        internal static System.Drawing.Bitmap MessageHeader_24 {
            get {
                return GetResourceBmp("MessageHeader_24");
            }
        }

        internal static System.Drawing.Bitmap MessageHeader_32 {
            get {
                return GetResourceBmp("MessageHeader_32");
            }
        }

        internal static System.Drawing.Bitmap MessageHeader_48 {
            get {
                return GetResourceBmp("MessageHeader_48");
            }
        }

        internal static System.Drawing.Bitmap MessageHeader_64 {
            get {
                return GetResourceBmp("MessageHeader_64");
            }
        }

        internal static System.Drawing.Bitmap MessageHeader_128 {
            get {
                return GetResourceBmp("MessageHeader_128");
            }
        }

        internal static System.Drawing.Bitmap MessageSource_16 {
            get {
                return GetResourceBmp("MessageSource_16");
            }
        }

        internal static System.Drawing.Bitmap MessageSource_20 {
            get {
                return GetResourceBmp("MessageSource_20");
            }
        }

        internal static System.Drawing.Bitmap MessageSource_24 {
            get {
                return GetResourceBmp("MessageSource_24");
            }
        }

        internal static System.Drawing.Bitmap MessageSource_32 {
            get {
                return GetResourceBmp("MessageSource_32");
            }
        }

        internal static System.Drawing.Bitmap MessageSource_48 {
            get {
                return GetResourceBmp("MessageSource_48");
            }
        }

        internal static System.Drawing.Bitmap MessageSource_64 {
            get {
                return GetResourceBmp("MessageSource_64");
            }
        }

        internal static System.Drawing.Bitmap MessageSource_128 {
            get {
                return GetResourceBmp("MessageSource_128");
            }
        }

        internal static System.Drawing.Bitmap Cloud_128 {
            get {
                return GetResourceBmp("Cloud_128");
            }
        }

        internal static System.Drawing.Bitmap Cloud_16 {
            get {
                return GetResourceBmp("Cloud_16");
            }
        }

        internal static System.Drawing.Bitmap Cloud_20 {
            get {
                return GetResourceBmp("Cloud_20");
            }
        }

        internal static System.Drawing.Bitmap Cloud_24 {
            get {
                return GetResourceBmp("Cloud_24");
            }
        }

        internal static System.Drawing.Bitmap Cloud_32 {
            get {
                return GetResourceBmp("Cloud_32");
            }
        }

        internal static System.Drawing.Bitmap Cloud_48 {
            get {
                return GetResourceBmp("Cloud_48");
            }
        }

        internal static System.Drawing.Bitmap Cloud_64 {
            get {
                return GetResourceBmp("Cloud_64");
            }
        }

        internal static System.Drawing.Bitmap SpotlightAttachment_128 {
            get {
                return GetResourceBmp("SpotlightAttachment_128");
            }
        }

        internal static System.Drawing.Bitmap SpotlightDay_128 {
            get {
                return GetResourceBmp("SpotlightDay_128");
            }
        }

        internal static System.Drawing.Bitmap SpotlightMail_128 {
            get {
                return GetResourceBmp("SpotlightMail_128");
            }
        }

        internal static System.Drawing.Bitmap SpotlightNote_128 {
            get {
                return GetResourceBmp("SpotlightNote_128");
            }
        }

        internal static System.Drawing.Bitmap SpotlightTask_128 {
            get {
                return GetResourceBmp("SpotlightTask_128");
            }
        }

        internal static System.Drawing.Bitmap SpotlightUser_128 {
            get {
                return GetResourceBmp("SpotlightUser_128");
            }
        }

        internal static System.Drawing.Bitmap InsertBelow_16 {
            get {
                return GetResourceBmp("InsertBelow_16");
            }
        }

        internal static System.Drawing.Bitmap InsertBelow_20 {
            get {
                return GetResourceBmp("InsertBelow_20");
            }
        }

        internal static System.Drawing.Bitmap InsertBelow_24 {
            get {
                return GetResourceBmp("InsertBelow_24");
            }
        }

        internal static System.Drawing.Bitmap InsertBelow_32 {
            get {
                return GetResourceBmp("InsertBelow_32");
            }
        }

        internal static System.Drawing.Bitmap InsertBelow_48 {
            get {
                return GetResourceBmp("InsertBelow_48");
            }
        }

        internal static System.Drawing.Bitmap InsertBelow_64 {
            get {
                return GetResourceBmp("InsertBelow_64");
            }
        }

        internal static System.Drawing.Bitmap InsertBelow_128 {
            get {
                return GetResourceBmp("InsertBelow_128");
            }
        }

        internal static System.Drawing.Bitmap SetupAuto_256 {
            get {
                return GetResourceBmp("SetupAuto_256");
            }
        }

        internal static System.Drawing.Bitmap SetupBasic_256 {
            get {
                return GetResourceBmp("SetupBasic_256");
            }
        }

        internal static System.Drawing.Bitmap SetupCustom_256 {
            get {
                return GetResourceBmp("SetupCustom_256");
            }
        }

        internal static System.Drawing.Bitmap CategoriesAuto_64 {
            get {
                return GetResourceBmp("CategoriesAuto_64");
            }
        }

        internal static System.Drawing.Bitmap CategoriesAuto_80 {
            get {
                return GetResourceBmp("CategoriesAuto_80");
            }
        }

        internal static System.Drawing.Bitmap CategoriesAuto_96 {
            get {
                return GetResourceBmp("CategoriesAuto_96");
            }
        }

        internal static System.Drawing.Bitmap CategoriesAuto_128 {
            get {
                return GetResourceBmp("CategoriesAuto_128");
            }
        }

        internal static System.Drawing.Bitmap CategoriesAuto_256 {
            get {
                return GetResourceBmp("CategoriesAuto_256");
            }
        }

        internal static System.Drawing.Bitmap CategoriesDisabled_64 {
            get {
                return GetResourceBmp("CategoriesDisabled_64");
            }
        }

        internal static System.Drawing.Bitmap CategoriesDisabled_80 {
            get {
                return GetResourceBmp("CategoriesDisabled_80");
            }
        }

        internal static System.Drawing.Bitmap CategoriesDisabled_96 {
            get {
                return GetResourceBmp("CategoriesDisabled_96");
            }
        }

        internal static System.Drawing.Bitmap CategoriesDisabled_128 {
            get {
                return GetResourceBmp("CategoriesDisabled_128");
            }
        }

        internal static System.Drawing.Bitmap CategoriesDisabled_256 {
            get {
                return GetResourceBmp("CategoriesDisabled_256");
            }
        }

        internal static System.Drawing.Bitmap CategoriesGoogle_80 {
            get {
                return GetResourceBmp("CategoriesGoogle_80");
            }
        }

        internal static System.Drawing.Bitmap CategoriesGoogle_96 {
            get {
                return GetResourceBmp("CategoriesGoogle_96");
            }
        }

        internal static System.Drawing.Bitmap CategoriesGoogle_256 {
            get {
                return GetResourceBmp("CategoriesGoogle_256");
            }
        }

        internal static System.Drawing.Bitmap CategoriesPrimary_80 {
            get {
                return GetResourceBmp("CategoriesPrimary_80");
            }
        }

        internal static System.Drawing.Bitmap CategoriesPrimary_96 {
            get {
                return GetResourceBmp("CategoriesPrimary_96");
            }
        }

        internal static System.Drawing.Bitmap CategoriesPrimary_256 {
            get {
                return GetResourceBmp("CategoriesPrimary_256");
            }
        }

        internal static System.Drawing.Bitmap PrivacyConvenience_64 {
            get {
                return GetResourceBmp("PrivacyConvenience_64");
            }
        }

        internal static System.Drawing.Bitmap PrivacyConvenience_80 {
            get {
                return GetResourceBmp("PrivacyConvenience_80");
            }
        }

        internal static System.Drawing.Bitmap PrivacyConvenience_96 {
            get {
                return GetResourceBmp("PrivacyConvenience_96");
            }
        }

        internal static System.Drawing.Bitmap PrivacyConvenience_128 {
            get {
                return GetResourceBmp("PrivacyConvenience_128");
            }
        }

        internal static System.Drawing.Bitmap PrivacyConvenience_256 {
            get {
                return GetResourceBmp("PrivacyConvenience_256");
            }
        }

        internal static System.Drawing.Bitmap PrivacyBalanced_64 {
            get {
                return GetResourceBmp("PrivacyBalanced_64");
            }
        }

        internal static System.Drawing.Bitmap PrivacyBalanced_80 {
            get {
                return GetResourceBmp("PrivacyBalanced_80");
            }
        }

        internal static System.Drawing.Bitmap PrivacyBalanced_96 {
            get {
                return GetResourceBmp("PrivacyBalanced_96");
            }
        }

        internal static System.Drawing.Bitmap PrivacyBalanced_128 {
            get {
                return GetResourceBmp("PrivacyBalanced_128");
            }
        }

        internal static System.Drawing.Bitmap PrivacyBalanced_256 {
            get {
                return GetResourceBmp("PrivacyBalanced_256");
            }
        }

        internal static System.Drawing.Bitmap PrivacyMaximum_64 {
            get {
                return GetResourceBmp("PrivacyMaximum_64");
            }
        }

        internal static System.Drawing.Bitmap PrivacyMaximum_80 {
            get {
                return GetResourceBmp("PrivacyMaximum_80");
            }
        }

        internal static System.Drawing.Bitmap PrivacyMaximum_96 {
            get {
                return GetResourceBmp("PrivacyMaximum_96");
            }
        }

        internal static System.Drawing.Bitmap PrivacyMaximum_128 {
            get {
                return GetResourceBmp("PrivacyMaximum_128");
            }
        }

        internal static System.Drawing.Bitmap PrivacyMaximum_256 {
            get {
                return GetResourceBmp("PrivacyMaximum_256");
            }
        }

        internal static System.Drawing.Bitmap WizardSkip_64 {
            get {
                return GetResourceBmp("WizardSkip_64");
            }
        }

        internal static System.Drawing.Bitmap WizardSkip_80 {
            get {
                return GetResourceBmp("WizardSkip_80");
            }
        }

        internal static System.Drawing.Bitmap WizardSkip_96 {
            get {
                return GetResourceBmp("WizardSkip_96");
            }
        }

        internal static System.Drawing.Bitmap WizardSkip_128 {
            get {
                return GetResourceBmp("WizardSkip_128");
            }
        }

        internal static System.Drawing.Bitmap WizardSkip_256 {
            get {
                return GetResourceBmp("WizardSkip_256");
            }
        }

        internal static System.Drawing.Bitmap DravaNorNew_256 {
            get {
                return GetResourceBmp("DravaNorNew_256");
            }
        }

        internal static System.Drawing.Bitmap DravaNorNew_64 {
            get {
                return GetResourceBmp("DravaNorNew_64");
            }
        }

        internal static System.Drawing.Bitmap DravaNorNew_80 {
            get {
                return GetResourceBmp("DravaNorNew_80");
            }
        }

        internal static System.Drawing.Bitmap DravaNorNew_96 {
            get {
                return GetResourceBmp("DravaNorNew_96");
            }
        }

        internal static System.Drawing.Bitmap DravaNorNew_128 {
            get {
                return GetResourceBmp("DravaNorNew_128");
            }
        }

        internal static System.Drawing.Bitmap SetupDravaNor_64 {
            get {
                return GetResourceBmp("SetupDravaNor_64");
            }
        }

        internal static System.Drawing.Bitmap SetupDravaNor_80 {
            get {
                return GetResourceBmp("SetupDravaNor_80");
            }
        }

        internal static System.Drawing.Bitmap SetupDravaNor_96 {
            get {
                return GetResourceBmp("SetupDravaNor_96");
            }
        }

        internal static System.Drawing.Bitmap SetupDravaNor_128 {
            get {
                return GetResourceBmp("SetupDravaNor_128");
            }
        }

        internal static System.Drawing.Bitmap SetupDravaNor_256 {
            get {
                return GetResourceBmp("SetupDravaNor_256");
            }
        }

        internal static System.Drawing.Bitmap PGPImport_128 {
            get {
                return GetResourceBmp("PGPImport_128");
            }
        }

        internal static System.Drawing.Bitmap PGPImport_256 {
            get {
                return GetResourceBmp("PGPImport_256");
            }
        }

        internal static System.Drawing.Bitmap PGPCreate_64 {
            get {
                return GetResourceBmp("PGPCreate_64");
            }
        }

        internal static System.Drawing.Bitmap PGPCreate_80 {
            get {
                return GetResourceBmp("PGPCreate_80");
            }
        }

        internal static System.Drawing.Bitmap PGPCreate_96 {
            get {
                return GetResourceBmp("PGPCreate_96");
            }
        }

        internal static System.Drawing.Bitmap PGPCreate_128 {
            get {
                return GetResourceBmp("PGPCreate_128");
            }
        }

        internal static System.Drawing.Bitmap PGPCreate_256 {
            get {
                return GetResourceBmp("PGPCreate_256");
            }
        }

        internal static System.Drawing.Bitmap PGPImport_64 {
            get {
                return GetResourceBmp("PGPImport_64");
            }
        }

        internal static System.Drawing.Bitmap PGPImport_80 {
            get {
                return GetResourceBmp("PGPImport_80");
            }
        }

        internal static System.Drawing.Bitmap PGPImport_96 {
            get {
                return GetResourceBmp("PGPImport_96");
            }
        }

        internal static System.Drawing.Bitmap AIDisable_dark_128 {
            get {
                return GetResourceBmp("AIDisable_dark_128");
            }
        }

        internal static System.Drawing.Bitmap AIDisable_dark_256 {
            get {
                return GetResourceBmp("AIDisable_dark_256");
            }
        }

        internal static System.Drawing.Bitmap AIDisable_dark_64 {
            get {
                return GetResourceBmp("AIDisable_dark_64");
            }
        }

        internal static System.Drawing.Bitmap AIDisable_dark_80 {
            get {
                return GetResourceBmp("AIDisable_dark_80");
            }
        }

        internal static System.Drawing.Bitmap AIDisable_dark_96 {
            get {
                return GetResourceBmp("AIDisable_dark_96");
            }
        }

        internal static System.Drawing.Bitmap AIEnable_dark_128 {
            get {
                return GetResourceBmp("AIEnable_dark_128");
            }
        }

        internal static System.Drawing.Bitmap AIEnable_dark_256 {
            get {
                return GetResourceBmp("AIEnable_dark_256");
            }
        }

        internal static System.Drawing.Bitmap AIEnable_dark_64 {
            get {
                return GetResourceBmp("AIEnable_dark_64");
            }
        }

        internal static System.Drawing.Bitmap AIEnable_dark_80 {
            get {
                return GetResourceBmp("AIEnable_dark_80");
            }
        }

        internal static System.Drawing.Bitmap AIEnable_dark_96 {
            get {
                return GetResourceBmp("AIEnable_dark_96");
            }
        }

        internal static System.Drawing.Bitmap AIUserAction_dark_128 {
            get {
                return GetResourceBmp("AIUserAction_dark_128");
            }
        }

        internal static System.Drawing.Bitmap AIUserAction_dark_256 {
            get {
                return GetResourceBmp("AIUserAction_dark_256");
            }
        }

        internal static System.Drawing.Bitmap AIUserAction_dark_64 {
            get {
                return GetResourceBmp("AIUserAction_dark_64");
            }
        }

        internal static System.Drawing.Bitmap AIUserAction_dark_80 {
            get {
                return GetResourceBmp("AIUserAction_dark_80");
            }
        }

        internal static System.Drawing.Bitmap AIUserAction_dark_96 {
            get {
                return GetResourceBmp("AIUserAction_dark_96");
            }
        }

        internal static System.Drawing.Bitmap CategoriesAuto_dark_128 {
            get {
                return GetResourceBmp("CategoriesAuto_dark_128");
            }
        }

        internal static System.Drawing.Bitmap CategoriesAuto_dark_256 {
            get {
                return GetResourceBmp("CategoriesAuto_dark_256");
            }
        }

        internal static System.Drawing.Bitmap CategoriesAuto_dark_64 {
            get {
                return GetResourceBmp("CategoriesAuto_dark_64");
            }
        }

        internal static System.Drawing.Bitmap CategoriesAuto_dark_80 {
            get {
                return GetResourceBmp("CategoriesAuto_dark_80");
            }
        }

        internal static System.Drawing.Bitmap CategoriesAuto_dark_96 {
            get {
                return GetResourceBmp("CategoriesAuto_dark_96");
            }
        }

        internal static System.Drawing.Bitmap CategoriesDisabled_dark_128 {
            get {
                return GetResourceBmp("CategoriesDisabled_dark_128");
            }
        }

        internal static System.Drawing.Bitmap CategoriesDisabled_dark_256 {
            get {
                return GetResourceBmp("CategoriesDisabled_dark_256");
            }
        }

        internal static System.Drawing.Bitmap CategoriesDisabled_dark_64 {
            get {
                return GetResourceBmp("CategoriesDisabled_dark_64");
            }
        }

        internal static System.Drawing.Bitmap CategoriesDisabled_dark_80 {
            get {
                return GetResourceBmp("CategoriesDisabled_dark_80");
            }
        }

        internal static System.Drawing.Bitmap CategoriesDisabled_dark_96 {
            get {
                return GetResourceBmp("CategoriesDisabled_dark_96");
            }
        }

        internal static System.Drawing.Bitmap CategoriesGoogle_dark_128 {
            get {
                return GetResourceBmp("CategoriesGoogle_dark_128");
            }
        }

        internal static System.Drawing.Bitmap CategoriesGoogle_dark_256 {
            get {
                return GetResourceBmp("CategoriesGoogle_dark_256");
            }
        }

        internal static System.Drawing.Bitmap CategoriesGoogle_dark_64 {
            get {
                return GetResourceBmp("CategoriesGoogle_dark_64");
            }
        }

        internal static System.Drawing.Bitmap CategoriesGoogle_dark_80 {
            get {
                return GetResourceBmp("CategoriesGoogle_dark_80");
            }
        }

        internal static System.Drawing.Bitmap CategoriesGoogle_dark_96 {
            get {
                return GetResourceBmp("CategoriesGoogle_dark_96");
            }
        }

        internal static System.Drawing.Bitmap CategoriesPrimary_dark_128 {
            get {
                return GetResourceBmp("CategoriesPrimary_dark_128");
            }
        }

        internal static System.Drawing.Bitmap CategoriesPrimary_dark_256 {
            get {
                return GetResourceBmp("CategoriesPrimary_dark_256");
            }
        }

        internal static System.Drawing.Bitmap CategoriesPrimary_dark_64 {
            get {
                return GetResourceBmp("CategoriesPrimary_dark_64");
            }
        }

        internal static System.Drawing.Bitmap CategoriesPrimary_dark_80 {
            get {
                return GetResourceBmp("CategoriesPrimary_dark_80");
            }
        }

        internal static System.Drawing.Bitmap CategoriesPrimary_dark_96 {
            get {
                return GetResourceBmp("CategoriesPrimary_dark_96");
            }
        }

        internal static System.Drawing.Bitmap ConversationsDetail_wizard_dark_128 {
            get {
                return GetResourceBmp("ConversationsDetail_wizard_dark_128");
            }
        }

        internal static System.Drawing.Bitmap ConversationsDetail_wizard_dark_256 {
            get {
                return GetResourceBmp("ConversationsDetail_wizard_dark_256");
            }
        }

        internal static System.Drawing.Bitmap ConversationsDetail_wizard_dark_64 {
            get {
                return GetResourceBmp("ConversationsDetail_wizard_dark_64");
            }
        }

        internal static System.Drawing.Bitmap ConversationsDetail_wizard_dark_80 {
            get {
                return GetResourceBmp("ConversationsDetail_wizard_dark_80");
            }
        }

        internal static System.Drawing.Bitmap ConversationsDetail_wizard_dark_96 {
            get {
                return GetResourceBmp("ConversationsDetail_wizard_dark_96");
            }
        }

        internal static System.Drawing.Bitmap ConversationsDisabled_wizard_dark_128 {
            get {
                return GetResourceBmp("ConversationsDisabled_wizard_dark_128");
            }
        }

        internal static System.Drawing.Bitmap ConversationsDisabled_wizard_dark_256 {
            get {
                return GetResourceBmp("ConversationsDisabled_wizard_dark_256");
            }
        }

        internal static System.Drawing.Bitmap ConversationsDisabled_wizard_dark_64 {
            get {
                return GetResourceBmp("ConversationsDisabled_wizard_dark_64");
            }
        }

        internal static System.Drawing.Bitmap ConversationsDisabled_wizard_dark_80 {
            get {
                return GetResourceBmp("ConversationsDisabled_wizard_dark_80");
            }
        }

        internal static System.Drawing.Bitmap ConversationsDisabled_wizard_dark_96 {
            get {
                return GetResourceBmp("ConversationsDisabled_wizard_dark_96");
            }
        }

        internal static System.Drawing.Bitmap ConversationsEverywhere_wizard_dark_128 {
            get {
                return GetResourceBmp("ConversationsEverywhere_wizard_dark_128");
            }
        }

        internal static System.Drawing.Bitmap ConversationsEverywhere_wizard_dark_256 {
            get {
                return GetResourceBmp("ConversationsEverywhere_wizard_dark_256");
            }
        }

        internal static System.Drawing.Bitmap ConversationsEverywhere_wizard_dark_64 {
            get {
                return GetResourceBmp("ConversationsEverywhere_wizard_dark_64");
            }
        }

        internal static System.Drawing.Bitmap ConversationsEverywhere_wizard_dark_80 {
            get {
                return GetResourceBmp("ConversationsEverywhere_wizard_dark_80");
            }
        }

        internal static System.Drawing.Bitmap ConversationsEverywhere_wizard_dark_96 {
            get {
                return GetResourceBmp("ConversationsEverywhere_wizard_dark_96");
            }
        }

        internal static System.Drawing.Bitmap DontSaveKey_dark_128 {
            get {
                return GetResourceBmp("DontSaveKey_dark_128");
            }
        }

        internal static System.Drawing.Bitmap DontSaveKey_dark_256 {
            get {
                return GetResourceBmp("DontSaveKey_dark_256");
            }
        }

        internal static System.Drawing.Bitmap DontSaveKey_dark_64 {
            get {
                return GetResourceBmp("DontSaveKey_dark_64");
            }
        }

        internal static System.Drawing.Bitmap DontSaveKey_dark_80 {
            get {
                return GetResourceBmp("DontSaveKey_dark_80");
            }
        }

        internal static System.Drawing.Bitmap DontSaveKey_dark_96 {
            get {
                return GetResourceBmp("DontSaveKey_dark_96");
            }
        }

        internal static System.Drawing.Bitmap DontSharePublicKey_dark_128 {
            get {
                return GetResourceBmp("DontSharePublicKey_dark_128");
            }
        }

        internal static System.Drawing.Bitmap DontSharePublicKey_dark_256 {
            get {
                return GetResourceBmp("DontSharePublicKey_dark_256");
            }
        }

        internal static System.Drawing.Bitmap DontSharePublicKey_dark_64 {
            get {
                return GetResourceBmp("DontSharePublicKey_dark_64");
            }
        }

        internal static System.Drawing.Bitmap DontSharePublicKey_dark_80 {
            get {
                return GetResourceBmp("DontSharePublicKey_dark_80");
            }
        }

        internal static System.Drawing.Bitmap DontSharePublicKey_dark_96 {
            get {
                return GetResourceBmp("DontSharePublicKey_dark_96");
            }
        }

        internal static System.Drawing.Bitmap DravaNorNew_dark_128 {
            get {
                return GetResourceBmp("DravaNorNew_dark_128");
            }
        }

        internal static System.Drawing.Bitmap DravaNorNew_dark_256 {
            get {
                return GetResourceBmp("DravaNorNew_dark_256");
            }
        }

        internal static System.Drawing.Bitmap DravaNorNew_dark_64 {
            get {
                return GetResourceBmp("DravaNorNew_dark_64");
            }
        }

        internal static System.Drawing.Bitmap DravaNorNew_dark_80 {
            get {
                return GetResourceBmp("DravaNorNew_dark_80");
            }
        }

        internal static System.Drawing.Bitmap DravaNorNew_dark_96 {
            get {
                return GetResourceBmp("DravaNorNew_dark_96");
            }
        }
    }
}
