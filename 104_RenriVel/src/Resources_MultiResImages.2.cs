namespace RenriVel {
    internal partial class Resources_MultiResImages {
        #region Images
        
        /// <summary>
        ///   Returns the SelectAll_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap SelectAll_32 => GetResourceBmp("SelectAll_32");
        
        /// <summary>
        ///   Returns the SelectAll_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap SelectAll_48 => GetResourceBmp("SelectAll_48");
        
        /// <summary>
        ///   Returns the SelectAll_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap SelectAll_64 => GetResourceBmp("SelectAll_64");
        
        /// <summary>
        ///   Returns the UnselectAll_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap UnselectAll_128 => GetResourceBmp("UnselectAll_128");
        
        /// <summary>
        ///   Returns the UnselectAll_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap UnselectAll_16 => GetResourceBmp("UnselectAll_16");
        
        /// <summary>
        ///   Returns the UnselectAll_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap UnselectAll_20 => GetResourceBmp("UnselectAll_20");
        
        /// <summary>
        ///   Returns the UnselectAll_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap UnselectAll_24 => GetResourceBmp("UnselectAll_24");
        
        /// <summary>
        ///   Returns the UnselectAll_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap UnselectAll_32 => GetResourceBmp("UnselectAll_32");
        
        /// <summary>
        ///   Returns the UnselectAll_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap UnselectAll_48 => GetResourceBmp("UnselectAll_48");
        
        /// <summary>
        ///   Returns the UnselectAll_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap UnselectAll_64 => GetResourceBmp("UnselectAll_64");
        
        /// <summary>
        ///   Returns the TagOutline_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap TagOutline_128 => GetResourceBmp("TagOutline_128");
        
        /// <summary>
        ///   Returns the TagOutline_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap TagOutline_16 => GetResourceBmp("TagOutline_16");
        
        /// <summary>
        ///   Returns the TagOutline_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap TagOutline_20 => GetResourceBmp("TagOutline_20");
        
        /// <summary>
        ///   Returns the TagOutline_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap TagOutline_24 => GetResourceBmp("TagOutline_24");
        
        /// <summary>
        ///   Returns the TagOutline_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap TagOutline_32 => GetResourceBmp("TagOutline_32");
        
        /// <summary>
        ///   Returns the TagOutline_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap TagOutline_48 => GetResourceBmp("TagOutline_48");
        
        /// <summary>
        ///   Returns the TagOutline_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap TagOutline_64 => GetResourceBmp("TagOutline_64");
        
        /// <summary>
        ///   Returns the AccountPolicies_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AccountPolicies_128 => GetResourceBmp("AccountPolicies_128");
        
        /// <summary>
        ///   Returns the AccountPolicies_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AccountPolicies_16 => GetResourceBmp("AccountPolicies_16");
        
        /// <summary>
        ///   Returns the AccountPolicies_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AccountPolicies_20 => GetResourceBmp("AccountPolicies_20");
        
        /// <summary>
        ///   Returns the AccountPolicies_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AccountPolicies_24 => GetResourceBmp("AccountPolicies_24");
        
        /// <summary>
        ///   Returns the AccountPolicies_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AccountPolicies_32 => GetResourceBmp("AccountPolicies_32");
        
        /// <summary>
        ///   Returns the AccountPolicies_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AccountPolicies_48 => GetResourceBmp("AccountPolicies_48");
        
        /// <summary>
        ///   Returns the AccountPolicies_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AccountPolicies_64 => GetResourceBmp("AccountPolicies_64");
        
        /// <summary>
        ///   Returns the Backup_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Backup_128 => GetResourceBmp("Backup_128");
        
        /// <summary>
        ///   Returns the Backup_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Backup_16 => GetResourceBmp("Backup_16");
        
        /// <summary>
        ///   Returns the Backup_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Backup_20 => GetResourceBmp("Backup_20");
        
        /// <summary>
        ///   Returns the Backup_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Backup_24 => GetResourceBmp("Backup_24");
        
        /// <summary>
        ///   Returns the Backup_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Backup_32 => GetResourceBmp("Backup_32");
        
        /// <summary>
        ///   Returns the Backup_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Backup_48 => GetResourceBmp("Backup_48");
        
        /// <summary>
        ///   Returns the Backup_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Backup_64 => GetResourceBmp("Backup_64");
        
        /// <summary>
        ///   Returns the Confirmation_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Confirmation_128 => GetResourceBmp("Confirmation_128");
        
        /// <summary>
        ///   Returns the Confirmation_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Confirmation_16 => GetResourceBmp("Confirmation_16");
        
        /// <summary>
        ///   Returns the Confirmation_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Confirmation_20 => GetResourceBmp("Confirmation_20");
        
        /// <summary>
        ///   Returns the Confirmation_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Confirmation_24 => GetResourceBmp("Confirmation_24");
        
        /// <summary>
        ///   Returns the Confirmation_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Confirmation_32 => GetResourceBmp("Confirmation_32");
        
        /// <summary>
        ///   Returns the Confirmation_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Confirmation_48 => GetResourceBmp("Confirmation_48");
        
        /// <summary>
        ///   Returns the Confirmation_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Confirmation_64 => GetResourceBmp("Confirmation_64");
        
        /// <summary>
        ///   Returns the General_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap General_128 => GetResourceBmp("General_128");
        
        /// <summary>
        ///   Returns the General_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap General_16 => GetResourceBmp("General_16");
        
        /// <summary>
        ///   Returns the General_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap General_20 => GetResourceBmp("General_20");
        
        /// <summary>
        ///   Returns the General_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap General_24 => GetResourceBmp("General_24");
        
        /// <summary>
        ///   Returns the General_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap General_32 => GetResourceBmp("General_32");
        
        /// <summary>
        ///   Returns the General_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap General_48 => GetResourceBmp("General_48");
        
        /// <summary>
        ///   Returns the General_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap General_64 => GetResourceBmp("General_64");
        
        /// <summary>
        ///   Returns the Layout_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Layout_128 => GetResourceBmp("Layout_128");
        
        /// <summary>
        ///   Returns the Layout_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Layout_16 => GetResourceBmp("Layout_16");
        
        /// <summary>
        ///   Returns the Layout_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Layout_20 => GetResourceBmp("Layout_20");
        
        /// <summary>
        ///   Returns the Layout_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Layout_24 => GetResourceBmp("Layout_24");
        
        /// <summary>
        ///   Returns the Layout_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Layout_32 => GetResourceBmp("Layout_32");
        
        /// <summary>
        ///   Returns the Layout_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Layout_48 => GetResourceBmp("Layout_48");
        
        /// <summary>
        ///   Returns the Layout_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Layout_64 => GetResourceBmp("Layout_64");
        
        /// <summary>
        ///   Returns the Logging_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Logging_128 => GetResourceBmp("Logging_128");
        
        /// <summary>
        ///   Returns the Logging_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Logging_16 => GetResourceBmp("Logging_16");
        
        /// <summary>
        ///   Returns the Logging_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Logging_20 => GetResourceBmp("Logging_20");
        
        /// <summary>
        ///   Returns the Logging_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Logging_24 => GetResourceBmp("Logging_24");
        
        /// <summary>
        ///   Returns the Logging_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Logging_32 => GetResourceBmp("Logging_32");
        
        /// <summary>
        ///   Returns the Logging_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Logging_48 => GetResourceBmp("Logging_48");
        
        /// <summary>
        ///   Returns the Logging_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Logging_64 => GetResourceBmp("Logging_64");
        
        /// <summary>
        ///   Returns the Storage_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Storage_128 => GetResourceBmp("Storage_128");
        
        /// <summary>
        ///   Returns the Storage_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Storage_16 => GetResourceBmp("Storage_16");
        
        /// <summary>
        ///   Returns the Storage_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Storage_20 => GetResourceBmp("Storage_20");
        
        /// <summary>
        ///   Returns the Storage_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Storage_24 => GetResourceBmp("Storage_24");
        
        /// <summary>
        ///   Returns the Storage_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Storage_32 => GetResourceBmp("Storage_32");
        
        /// <summary>
        ///   Returns the Storage_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Storage_48 => GetResourceBmp("Storage_48");
        
        /// <summary>
        ///   Returns the Storage_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Storage_64 => GetResourceBmp("Storage_64");
        
        /// <summary>
        ///   Returns the Themes_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Themes_128 => GetResourceBmp("Themes_128");
        
        /// <summary>
        ///   Returns the Themes_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Themes_16 => GetResourceBmp("Themes_16");
        
        /// <summary>
        ///   Returns the Themes_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Themes_20 => GetResourceBmp("Themes_20");
        
        /// <summary>
        ///   Returns the Themes_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Themes_24 => GetResourceBmp("Themes_24");
        
        /// <summary>
        ///   Returns the Themes_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Themes_32 => GetResourceBmp("Themes_32");
        
        /// <summary>
        ///   Returns the Themes_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Themes_48 => GetResourceBmp("Themes_48");
        
        /// <summary>
        ///   Returns the Themes_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Themes_64 => GetResourceBmp("Themes_64");
        
        /// <summary>
        ///   Returns the Toolbar_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Toolbar_128 => GetResourceBmp("Toolbar_128");
        
        /// <summary>
        ///   Returns the Toolbar_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Toolbar_16 => GetResourceBmp("Toolbar_16");
        
        /// <summary>
        ///   Returns the Toolbar_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Toolbar_20 => GetResourceBmp("Toolbar_20");
        
        /// <summary>
        ///   Returns the Toolbar_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Toolbar_24 => GetResourceBmp("Toolbar_24");
        
        /// <summary>
        ///   Returns the Toolbar_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Toolbar_32 => GetResourceBmp("Toolbar_32");
        
        /// <summary>
        ///   Returns the Toolbar_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Toolbar_48 => GetResourceBmp("Toolbar_48");
        
        /// <summary>
        ///   Returns the Toolbar_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Toolbar_64 => GetResourceBmp("Toolbar_64");
        
        /// <summary>
        ///   Returns the PrivacyPolicy_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap PrivacyPolicy_128 => GetResourceBmp("PrivacyPolicy_128");
        
        /// <summary>
        ///   Returns the PrivacyPolicy_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap PrivacyPolicy_16 => GetResourceBmp("PrivacyPolicy_16");
        
        /// <summary>
        ///   Returns the PrivacyPolicy_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap PrivacyPolicy_20 => GetResourceBmp("PrivacyPolicy_20");
        
        /// <summary>
        ///   Returns the PrivacyPolicy_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap PrivacyPolicy_24 => GetResourceBmp("PrivacyPolicy_24");
        
        /// <summary>
        ///   Returns the PrivacyPolicy_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap PrivacyPolicy_32 => GetResourceBmp("PrivacyPolicy_32");
        
        /// <summary>
        ///   Returns the PrivacyPolicy_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap PrivacyPolicy_48 => GetResourceBmp("PrivacyPolicy_48");
        
        /// <summary>
        ///   Returns the PrivacyPolicy_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap PrivacyPolicy_64 => GetResourceBmp("PrivacyPolicy_64");
        
        /// <summary>
        ///   Returns the WatchOutline_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap WatchOutline_128 => GetResourceBmp("WatchOutline_128");
        
        /// <summary>
        ///   Returns the WatchOutline_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap WatchOutline_16 => GetResourceBmp("WatchOutline_16");
        
        /// <summary>
        ///   Returns the WatchOutline_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap WatchOutline_20 => GetResourceBmp("WatchOutline_20");
        
        /// <summary>
        ///   Returns the WatchOutline_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap WatchOutline_24 => GetResourceBmp("WatchOutline_24");
        
        /// <summary>
        ///   Returns the WatchOutline_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap WatchOutline_32 => GetResourceBmp("WatchOutline_32");
        
        /// <summary>
        ///   Returns the WatchOutline_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap WatchOutline_48 => GetResourceBmp("WatchOutline_48");
        
        /// <summary>
        ///   Returns the WatchOutline_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap WatchOutline_64 => GetResourceBmp("WatchOutline_64");
        
        /// <summary>
        ///   Returns the Appearance_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Appearance_128 => GetResourceBmp("Appearance_128");
        
        /// <summary>
        ///   Returns the Appearance_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Appearance_16 => GetResourceBmp("Appearance_16");
        
        /// <summary>
        ///   Returns the Appearance_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Appearance_20 => GetResourceBmp("Appearance_20");
        
        /// <summary>
        ///   Returns the Appearance_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Appearance_24 => GetResourceBmp("Appearance_24");
        
        /// <summary>
        ///   Returns the Appearance_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Appearance_32 => GetResourceBmp("Appearance_32");
        
        /// <summary>
        ///   Returns the Appearance_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Appearance_48 => GetResourceBmp("Appearance_48");
        
        /// <summary>
        ///   Returns the Appearance_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Appearance_64 => GetResourceBmp("Appearance_64");
        
        /// <summary>
        ///   Returns the SmarterMail_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap SmarterMail_128 => GetResourceBmp("SmarterMail_128");
        
        /// <summary>
        ///   Returns the SmarterMail_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap SmarterMail_16 => GetResourceBmp("SmarterMail_16");
        
        /// <summary>
        ///   Returns the SmarterMail_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap SmarterMail_20 => GetResourceBmp("SmarterMail_20");
        
        /// <summary>
        ///   Returns the SmarterMail_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap SmarterMail_24 => GetResourceBmp("SmarterMail_24");
        
        /// <summary>
        ///   Returns the SmarterMail_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap SmarterMail_32 => GetResourceBmp("SmarterMail_32");
        
        /// <summary>
        ///   Returns the SmarterMail_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap SmarterMail_48 => GetResourceBmp("SmarterMail_48");
        
        /// <summary>
        ///   Returns the SmarterMail_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap SmarterMail_64 => GetResourceBmp("SmarterMail_64");
        
        /// <summary>
        ///   Returns the Duplicate_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Duplicate_128 => GetResourceBmp("Duplicate_128");
        
        /// <summary>
        ///   Returns the Duplicate_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Duplicate_16 => GetResourceBmp("Duplicate_16");
        
        /// <summary>
        ///   Returns the Duplicate_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Duplicate_20 => GetResourceBmp("Duplicate_20");
        
        /// <summary>
        ///   Returns the Duplicate_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Duplicate_24 => GetResourceBmp("Duplicate_24");
        
        /// <summary>
        ///   Returns the Duplicate_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Duplicate_32 => GetResourceBmp("Duplicate_32");
        
        /// <summary>
        ///   Returns the Duplicate_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Duplicate_48 => GetResourceBmp("Duplicate_48");
        
        /// <summary>
        ///   Returns the Duplicate_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Duplicate_64 => GetResourceBmp("Duplicate_64");
        
        /// <summary>
        ///   Returns the Weather_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Weather_128 => GetResourceBmp("Weather_128");
        
        /// <summary>
        ///   Returns the Weather_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Weather_16 => GetResourceBmp("Weather_16");
        
        /// <summary>
        ///   Returns the Weather_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Weather_20 => GetResourceBmp("Weather_20");
        
        /// <summary>
        ///   Returns the Weather_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Weather_24 => GetResourceBmp("Weather_24");
        
        /// <summary>
        ///   Returns the Weather_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Weather_32 => GetResourceBmp("Weather_32");
        
        /// <summary>
        ///   Returns the Weather_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Weather_48 => GetResourceBmp("Weather_48");
        
        /// <summary>
        ///   Returns the Weather_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Weather_64 => GetResourceBmp("Weather_64");
        
        /// <summary>
        ///   Returns the LeitzCloud_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap LeitzCloud_128 => GetResourceBmp("LeitzCloud_128");
        
        /// <summary>
        ///   Returns the LeitzCloud_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap LeitzCloud_16 => GetResourceBmp("LeitzCloud_16");
        
        /// <summary>
        ///   Returns the LeitzCloud_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap LeitzCloud_20 => GetResourceBmp("LeitzCloud_20");
        
        /// <summary>
        ///   Returns the LeitzCloud_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap LeitzCloud_24 => GetResourceBmp("LeitzCloud_24");
        
        /// <summary>
        ///   Returns the LeitzCloud_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap LeitzCloud_32 => GetResourceBmp("LeitzCloud_32");
        
        /// <summary>
        ///   Returns the LeitzCloud_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap LeitzCloud_48 => GetResourceBmp("LeitzCloud_48");
        
        /// <summary>
        ///   Returns the LeitzCloud_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap LeitzCloud_64 => GetResourceBmp("LeitzCloud_64");
        
        /// <summary>
        ///   Returns the VboxxCloud_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap VboxxCloud_128 => GetResourceBmp("VboxxCloud_128");
        
        /// <summary>
        ///   Returns the VboxxCloud_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap VboxxCloud_16 => GetResourceBmp("VboxxCloud_16");
        
        /// <summary>
        ///   Returns the VboxxCloud_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap VboxxCloud_20 => GetResourceBmp("VboxxCloud_20");
        
        /// <summary>
        ///   Returns the VboxxCloud_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap VboxxCloud_24 => GetResourceBmp("VboxxCloud_24");
        
        /// <summary>
        ///   Returns the VboxxCloud_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap VboxxCloud_32 => GetResourceBmp("VboxxCloud_32");
        
        /// <summary>
        ///   Returns the VboxxCloud_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap VboxxCloud_48 => GetResourceBmp("VboxxCloud_48");
        
        /// <summary>
        ///   Returns the VboxxCloud_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap VboxxCloud_64 => GetResourceBmp("VboxxCloud_64");
        
        /// <summary>
        ///   Returns the NextcloudTalk_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap NextcloudTalk_128 => GetResourceBmp("NextcloudTalk_128");
        
        /// <summary>
        ///   Returns the NextcloudTalk_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap NextcloudTalk_16 => GetResourceBmp("NextcloudTalk_16");
        
        /// <summary>
        ///   Returns the NextcloudTalk_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap NextcloudTalk_20 => GetResourceBmp("NextcloudTalk_20");
        
        /// <summary>
        ///   Returns the NextcloudTalk_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap NextcloudTalk_24 => GetResourceBmp("NextcloudTalk_24");
        
        /// <summary>
        ///   Returns the NextcloudTalk_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap NextcloudTalk_32 => GetResourceBmp("NextcloudTalk_32");
        
        /// <summary>
        ///   Returns the NextcloudTalk_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap NextcloudTalk_48 => GetResourceBmp("NextcloudTalk_48");
        
        /// <summary>
        ///   Returns the NextcloudTalk_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap NextcloudTalk_64 => GetResourceBmp("NextcloudTalk_64");
        
        /// <summary>
        ///   Returns the QuickAction_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap QuickAction_128 => GetResourceBmp("QuickAction_128");
        
        /// <summary>
        ///   Returns the QuickAction_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap QuickAction_16 => GetResourceBmp("QuickAction_16");
        
        /// <summary>
        ///   Returns the QuickAction_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap QuickAction_20 => GetResourceBmp("QuickAction_20");
        
        /// <summary>
        ///   Returns the QuickAction_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap QuickAction_24 => GetResourceBmp("QuickAction_24");
        
        /// <summary>
        ///   Returns the QuickAction_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap QuickAction_32 => GetResourceBmp("QuickAction_32");
        
        /// <summary>
        ///   Returns the QuickAction_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap QuickAction_48 => GetResourceBmp("QuickAction_48");
        
        /// <summary>
        ///   Returns the QuickAction_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap QuickAction_64 => GetResourceBmp("QuickAction_64");
        
        /// <summary>
        ///   Returns the Template_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Template_128 => GetResourceBmp("Template_128");
        
        /// <summary>
        ///   Returns the Template_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Template_16 => GetResourceBmp("Template_16");
        
        /// <summary>
        ///   Returns the Template_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Template_20 => GetResourceBmp("Template_20");
        
        /// <summary>
        ///   Returns the Template_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Template_24 => GetResourceBmp("Template_24");
        
        /// <summary>
        ///   Returns the Template_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Template_32 => GetResourceBmp("Template_32");
        
        /// <summary>
        ///   Returns the Template_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Template_48 => GetResourceBmp("Template_48");
        
        /// <summary>
        ///   Returns the Template_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Template_64 => GetResourceBmp("Template_64");
        
        /// <summary>
        ///   Returns the AI_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AI_128 => GetResourceBmp("AI_128");
        
        /// <summary>
        ///   Returns the AI_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AI_16 => GetResourceBmp("AI_16");
        
        /// <summary>
        ///   Returns the AI_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AI_20 => GetResourceBmp("AI_20");
        
        /// <summary>
        ///   Returns the AI_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AI_24 => GetResourceBmp("AI_24");
        
        /// <summary>
        ///   Returns the AI_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AI_32 => GetResourceBmp("AI_32");
        
        /// <summary>
        ///   Returns the AI_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AI_48 => GetResourceBmp("AI_48");
        
        /// <summary>
        ///   Returns the AI_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AI_64 => GetResourceBmp("AI_64");
        
        /// <summary>
        ///   Returns the AIAssistant_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AIAssistant_128 => GetResourceBmp("AIAssistant_128");
        
        /// <summary>
        ///   Returns the AIAssistant_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AIAssistant_16 => GetResourceBmp("AIAssistant_16");
        
        /// <summary>
        ///   Returns the AIAssistant_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AIAssistant_20 => GetResourceBmp("AIAssistant_20");
        
        /// <summary>
        ///   Returns the AIAssistant_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AIAssistant_24 => GetResourceBmp("AIAssistant_24");
        
        /// <summary>
        ///   Returns the AIAssistant_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AIAssistant_32 => GetResourceBmp("AIAssistant_32");
        
        /// <summary>
        ///   Returns the AIAssistant_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AIAssistant_48 => GetResourceBmp("AIAssistant_48");
        
        /// <summary>
        ///   Returns the AIAssistant_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AIAssistant_64 => GetResourceBmp("AIAssistant_64");
        
        /// <summary>
        ///   Returns the AIPlan_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AIPlan_128 => GetResourceBmp("AIPlan_128");
        
        /// <summary>
        ///   Returns the AIPlan_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AIPlan_16 => GetResourceBmp("AIPlan_16");
        
        /// <summary>
        ///   Returns the AIPlan_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AIPlan_20 => GetResourceBmp("AIPlan_20");
        
        /// <summary>
        ///   Returns the AIPlan_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AIPlan_24 => GetResourceBmp("AIPlan_24");
        
        /// <summary>
        ///   Returns the AIPlan_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AIPlan_32 => GetResourceBmp("AIPlan_32");
        
        /// <summary>
        ///   Returns the AIPlan_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AIPlan_48 => GetResourceBmp("AIPlan_48");
        
        /// <summary>
        ///   Returns the AIPlan_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap AIPlan_64 => GetResourceBmp("AIPlan_64");
        
        /// <summary>
        ///   Returns the DirectMessages_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap DirectMessages_128 => GetResourceBmp("DirectMessages_128");
        
        /// <summary>
        ///   Returns the DirectMessages_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap DirectMessages_16 => GetResourceBmp("DirectMessages_16");
        
        /// <summary>
        ///   Returns the DirectMessages_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap DirectMessages_20 => GetResourceBmp("DirectMessages_20");
        
        /// <summary>
        ///   Returns the DirectMessages_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap DirectMessages_24 => GetResourceBmp("DirectMessages_24");
        
        /// <summary>
        ///   Returns the DirectMessages_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap DirectMessages_32 => GetResourceBmp("DirectMessages_32");
        
        /// <summary>
        ///   Returns the DirectMessages_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap DirectMessages_48 => GetResourceBmp("DirectMessages_48");
        
        /// <summary>
        ///   Returns the DirectMessages_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap DirectMessages_64 => GetResourceBmp("DirectMessages_64");
        
        /// <summary>
        ///   Returns the Mention_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Mention_128 => GetResourceBmp("Mention_128");
        
        /// <summary>
        ///   Returns the Mention_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Mention_16 => GetResourceBmp("Mention_16");
        
        /// <summary>
        ///   Returns the Mention_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Mention_20 => GetResourceBmp("Mention_20");
        
        /// <summary>
        ///   Returns the Mention_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Mention_24 => GetResourceBmp("Mention_24");
        
        /// <summary>
        ///   Returns the Mention_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Mention_32 => GetResourceBmp("Mention_32");
        
        /// <summary>
        ///   Returns the Mention_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Mention_48 => GetResourceBmp("Mention_48");
        
        /// <summary>
        ///   Returns the Mention_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Mention_64 => GetResourceBmp("Mention_64");
        
        /// <summary>
        ///   Returns the MultiConversations_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap MultiConversations_128 => GetResourceBmp("MultiConversations_128");
        
        /// <summary>
        ///   Returns the MultiConversations_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap MultiConversations_16 => GetResourceBmp("MultiConversations_16");
        
        /// <summary>
        ///   Returns the MultiConversations_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap MultiConversations_20 => GetResourceBmp("MultiConversations_20");
        
        /// <summary>
        ///   Returns the MultiConversations_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap MultiConversations_24 => GetResourceBmp("MultiConversations_24");
        
        /// <summary>
        ///   Returns the MultiConversations_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap MultiConversations_32 => GetResourceBmp("MultiConversations_32");
        
        /// <summary>
        ///   Returns the MultiConversations_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap MultiConversations_48 => GetResourceBmp("MultiConversations_48");
        
        /// <summary>
        ///   Returns the MultiConversations_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap MultiConversations_64 => GetResourceBmp("MultiConversations_64");
        
        /// <summary>
        ///   Returns the Threads_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Threads_128 => GetResourceBmp("Threads_128");
        
        /// <summary>
        ///   Returns the Threads_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Threads_16 => GetResourceBmp("Threads_16");
        
        /// <summary>
        ///   Returns the Threads_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Threads_20 => GetResourceBmp("Threads_20");
        
        /// <summary>
        ///   Returns the Threads_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Threads_24 => GetResourceBmp("Threads_24");
        
        /// <summary>
        ///   Returns the Threads_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Threads_32 => GetResourceBmp("Threads_32");
        
        /// <summary>
        ///   Returns the Threads_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Threads_48 => GetResourceBmp("Threads_48");
        
        /// <summary>
        ///   Returns the Threads_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Threads_64 => GetResourceBmp("Threads_64");
        
        /// <summary>
        ///   Returns the Topic_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Topic_128 => GetResourceBmp("Topic_128");
        
        /// <summary>
        ///   Returns the Topic_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Topic_16 => GetResourceBmp("Topic_16");
        
        /// <summary>
        ///   Returns the Topic_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Topic_20 => GetResourceBmp("Topic_20");
        
        /// <summary>
        ///   Returns the Topic_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Topic_24 => GetResourceBmp("Topic_24");
        
        /// <summary>
        ///   Returns the Topic_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Topic_32 => GetResourceBmp("Topic_32");
        
        /// <summary>
        ///   Returns the Topic_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Topic_48 => GetResourceBmp("Topic_48");
        
        /// <summary>
        ///   Returns the Topic_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Topic_64 => GetResourceBmp("Topic_64");
        
        /// <summary>
        ///   Returns the Share_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Share_128 => GetResourceBmp("Share_128");
        
        /// <summary>
        ///   Returns the Share_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Share_16 => GetResourceBmp("Share_16");
        
        /// <summary>
        ///   Returns the Share_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Share_20 => GetResourceBmp("Share_20");
        
        /// <summary>
        ///   Returns the Share_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Share_24 => GetResourceBmp("Share_24");
        
        /// <summary>
        ///   Returns the Share_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Share_32 => GetResourceBmp("Share_32");
        
        /// <summary>
        ///   Returns the Share_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Share_48 => GetResourceBmp("Share_48");
        
        /// <summary>
        ///   Returns the Share_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Share_64 => GetResourceBmp("Share_64");
        
        /// <summary>
        ///   Returns the Leave_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Leave_128 => GetResourceBmp("Leave_128");
        
        /// <summary>
        ///   Returns the Leave_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Leave_16 => GetResourceBmp("Leave_16");
        
        /// <summary>
        ///   Returns the Leave_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Leave_20 => GetResourceBmp("Leave_20");
        
        /// <summary>
        ///   Returns the Leave_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Leave_24 => GetResourceBmp("Leave_24");
        
        /// <summary>
        ///   Returns the Leave_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Leave_32 => GetResourceBmp("Leave_32");
        
        /// <summary>
        ///   Returns the Leave_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Leave_48 => GetResourceBmp("Leave_48");
        
        /// <summary>
        ///   Returns the Leave_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Leave_64 => GetResourceBmp("Leave_64");
        
        /// <summary>
        ///   Returns the Strikeout_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Strikeout_128 => GetResourceBmp("Strikeout_128");
        
        /// <summary>
        ///   Returns the Strikeout_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Strikeout_16 => GetResourceBmp("Strikeout_16");
        
        /// <summary>
        ///   Returns the Strikeout_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Strikeout_20 => GetResourceBmp("Strikeout_20");
        
        /// <summary>
        ///   Returns the Strikeout_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Strikeout_24 => GetResourceBmp("Strikeout_24");
        
        /// <summary>
        ///   Returns the Strikeout_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Strikeout_32 => GetResourceBmp("Strikeout_32");
        
        /// <summary>
        ///   Returns the Strikeout_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Strikeout_48 => GetResourceBmp("Strikeout_48");
        
        /// <summary>
        ///   Returns the Strikeout_64 resource.
        /// </summary>
        internal static System.Drawing.Bitmap Strikeout_64 => GetResourceBmp("Strikeout_64");
        
        /// <summary>
        ///   Returns the ThreadView_128 resource.
        /// </summary>
        internal static System.Drawing.Bitmap ThreadView_128 => GetResourceBmp("ThreadView_128");
        
        /// <summary>
        ///   Returns the ThreadView_16 resource.
        /// </summary>
        internal static System.Drawing.Bitmap ThreadView_16 => GetResourceBmp("ThreadView_16");
        
        /// <summary>
        ///   Returns the ThreadView_20 resource.
        /// </summary>
        internal static System.Drawing.Bitmap ThreadView_20 => GetResourceBmp("ThreadView_20");
        
        /// <summary>
        ///   Returns the ThreadView_24 resource.
        /// </summary>
        internal static System.Drawing.Bitmap ThreadView_24 => GetResourceBmp("ThreadView_24");
        
        /// <summary>
        ///   Returns the ThreadView_32 resource.
        /// </summary>
        internal static System.Drawing.Bitmap ThreadView_32 => GetResourceBmp("ThreadView_32");
        
        /// <summary>
        ///   Returns the ThreadView_48 resource.
        /// </summary>
        internal static System.Drawing.Bitmap ThreadView_48 => GetResourceBmp("ThreadView_48");
        #endregion
    }
}
