/*
 * Exposes a fixed set of bitmaps as static read-only properties, grouped by base name with a
 * numeric suffix; most groups carry the seven suffixes 16, 20, 24, 32, 48, 64 and 128. Every
 * property is expression-bodied, so each read calls GetResourceBmp afresh, passing a string key
 * identical to the property's own name. The properties declare no fields and depend on no call
 * order, so they can be read in any sequence by any code in the assembly. What the returned Bitmap
 * is, whether repeated reads share one object, and how an unknown key is handled are all decided
 * by GetResourceBmp.
 */
namespace RenriVel
{
	internal partial class Resources_MultiResImages
	{
		/// <summary>
		/// Expression-bodied (=&gt;) means there is no backing field: reading NextCloud_64 twice
		/// runs GetResourceBmp("NextCloud_64") twice. This base name has a single entry, suffix 64,
		/// so it has no counterparts at other suffixes.
		/// </summary>
		internal static System.Drawing.Bitmap NextCloud_64 => GetResourceBmp("NextCloud_64");
		/// <summary>
		/// This group declares all seven suffixes, listed 128 first and then 16 to 64 in ascending
		/// order. The same seven-line layout repeats for most groups below. Declaration order does
		/// not matter to lookup, because each property resolves only its own key when read.
		/// </summary>
		internal static System.Drawing.Bitmap OwnCloud_128 => GetResourceBmp("OwnCloud_128");
		internal static System.Drawing.Bitmap OwnCloud_16 => GetResourceBmp("OwnCloud_16");
		internal static System.Drawing.Bitmap OwnCloud_20 => GetResourceBmp("OwnCloud_20");
		internal static System.Drawing.Bitmap OwnCloud_24 => GetResourceBmp("OwnCloud_24");
		internal static System.Drawing.Bitmap OwnCloud_32 => GetResourceBmp("OwnCloud_32");
		internal static System.Drawing.Bitmap OwnCloud_48 => GetResourceBmp("OwnCloud_48");
		internal static System.Drawing.Bitmap OwnCloud_64 => GetResourceBmp("OwnCloud_64");
		/// <summary>
		/// Same seven-suffix pattern as the group above. The key is a plain string literal, so
		/// renaming a property with a refactoring tool leaves its string unchanged. Property name
		/// and key then differ, and the key passed to GetResourceBmp no longer matches the new
		/// name.
		/// </summary>
		internal static System.Drawing.Bitmap Dropbox_128 => GetResourceBmp("Dropbox_128");
		internal static System.Drawing.Bitmap Dropbox_16 => GetResourceBmp("Dropbox_16");
		internal static System.Drawing.Bitmap Dropbox_20 => GetResourceBmp("Dropbox_20");
		internal static System.Drawing.Bitmap Dropbox_24 => GetResourceBmp("Dropbox_24");
		internal static System.Drawing.Bitmap Dropbox_32 => GetResourceBmp("Dropbox_32");
		internal static System.Drawing.Bitmap Dropbox_48 => GetResourceBmp("Dropbox_48");
		internal static System.Drawing.Bitmap Dropbox_64 => GetResourceBmp("Dropbox_64");
		/// <summary>
		/// Seven suffixes, 128 first. The key is the full property name including the numeric
		/// suffix, so the suffix is part of the lookup string and is not added separately at run
		/// time; reading ZoomOnlineMeetingProviderIcon_48 passes exactly
		/// "ZoomOnlineMeetingProviderIcon_48".
		/// </summary>
		internal static System.Drawing.Bitmap ZoomOnlineMeetingProviderIcon_128 => GetResourceBmp("ZoomOnlineMeetingProviderIcon_128");
		internal static System.Drawing.Bitmap ZoomOnlineMeetingProviderIcon_16 => GetResourceBmp("ZoomOnlineMeetingProviderIcon_16");
		internal static System.Drawing.Bitmap ZoomOnlineMeetingProviderIcon_20 => GetResourceBmp("ZoomOnlineMeetingProviderIcon_20");
		internal static System.Drawing.Bitmap ZoomOnlineMeetingProviderIcon_24 => GetResourceBmp("ZoomOnlineMeetingProviderIcon_24");
		internal static System.Drawing.Bitmap ZoomOnlineMeetingProviderIcon_32 => GetResourceBmp("ZoomOnlineMeetingProviderIcon_32");
		internal static System.Drawing.Bitmap ZoomOnlineMeetingProviderIcon_48 => GetResourceBmp("ZoomOnlineMeetingProviderIcon_48");
		internal static System.Drawing.Bitmap ZoomOnlineMeetingProviderIcon_64 => GetResourceBmp("ZoomOnlineMeetingProviderIcon_64");
		/// <summary>
		/// Seven suffixes in the usual 128-then-ascending order. Each getter is independent of the
		/// others in its group: choosing a different suffix for the same picture means reading a
		/// different property, because nothing here takes the suffix as a parameter.
		/// </summary>
		internal static System.Drawing.Bitmap OnlineMeeting_128 => GetResourceBmp("OnlineMeeting_128");
		internal static System.Drawing.Bitmap OnlineMeeting_16 => GetResourceBmp("OnlineMeeting_16");
		internal static System.Drawing.Bitmap OnlineMeeting_20 => GetResourceBmp("OnlineMeeting_20");
		internal static System.Drawing.Bitmap OnlineMeeting_24 => GetResourceBmp("OnlineMeeting_24");
		internal static System.Drawing.Bitmap OnlineMeeting_32 => GetResourceBmp("OnlineMeeting_32");
		internal static System.Drawing.Bitmap OnlineMeeting_48 => GetResourceBmp("OnlineMeeting_48");
		internal static System.Drawing.Bitmap OnlineMeeting_64 => GetResourceBmp("OnlineMeeting_64");
		/// <summary>
		/// Seven suffixes, same layout as the preceding groups.
		/// </summary>
		internal static System.Drawing.Bitmap MSTeamsIcon_128 => GetResourceBmp("MSTeamsIcon_128");
		internal static System.Drawing.Bitmap MSTeamsIcon_16 => GetResourceBmp("MSTeamsIcon_16");
		internal static System.Drawing.Bitmap MSTeamsIcon_20 => GetResourceBmp("MSTeamsIcon_20");
		internal static System.Drawing.Bitmap MSTeamsIcon_24 => GetResourceBmp("MSTeamsIcon_24");
		internal static System.Drawing.Bitmap MSTeamsIcon_32 => GetResourceBmp("MSTeamsIcon_32");
		internal static System.Drawing.Bitmap MSTeamsIcon_48 => GetResourceBmp("MSTeamsIcon_48");
		internal static System.Drawing.Bitmap MSTeamsIcon_64 => GetResourceBmp("MSTeamsIcon_64");
		/// <summary>
		/// This group declares the same seven suffixes, but the 20 entry sits last instead of after
		/// 16. That changes nothing at run time, since each property looks up only its own key, but
		/// a reader who scans for the 20 entry after 16 will not find it there.
		/// </summary>
		internal static System.Drawing.Bitmap SpellcheckLanguage_128 => GetResourceBmp("SpellcheckLanguage_128");
		internal static System.Drawing.Bitmap SpellcheckLanguage_16 => GetResourceBmp("SpellcheckLanguage_16");
		internal static System.Drawing.Bitmap SpellcheckLanguage_24 => GetResourceBmp("SpellcheckLanguage_24");
		internal static System.Drawing.Bitmap SpellcheckLanguage_32 => GetResourceBmp("SpellcheckLanguage_32");
		internal static System.Drawing.Bitmap SpellcheckLanguage_48 => GetResourceBmp("SpellcheckLanguage_48");
		internal static System.Drawing.Bitmap SpellcheckLanguage_64 => GetResourceBmp("SpellcheckLanguage_64");
		internal static System.Drawing.Bitmap SpellcheckLanguage_20 => GetResourceBmp("SpellcheckLanguage_20");
		/// <summary>
		/// Seven suffixes, 128 first, then ascending.
		/// </summary>
		internal static System.Drawing.Bitmap GoogleMeet_128 => GetResourceBmp("GoogleMeet_128");
		internal static System.Drawing.Bitmap GoogleMeet_16 => GetResourceBmp("GoogleMeet_16");
		internal static System.Drawing.Bitmap GoogleMeet_20 => GetResourceBmp("GoogleMeet_20");
		internal static System.Drawing.Bitmap GoogleMeet_24 => GetResourceBmp("GoogleMeet_24");
		internal static System.Drawing.Bitmap GoogleMeet_32 => GetResourceBmp("GoogleMeet_32");
		internal static System.Drawing.Bitmap GoogleMeet_48 => GetResourceBmp("GoogleMeet_48");
		internal static System.Drawing.Bitmap GoogleMeet_64 => GetResourceBmp("GoogleMeet_64");
		/// <summary>
		/// Seven suffixes, 128 first, then ascending. This group and the next share a leading word
		/// in their base names but are separate keys: GetResourceBmp receives the whole name, so
		/// nothing links them beyond their spelling.
		/// </summary>
		internal static System.Drawing.Bitmap IceWarpFileSync_128 => GetResourceBmp("IceWarpFileSync_128");
		internal static System.Drawing.Bitmap IceWarpFileSync_16 => GetResourceBmp("IceWarpFileSync_16");
		internal static System.Drawing.Bitmap IceWarpFileSync_20 => GetResourceBmp("IceWarpFileSync_20");
		internal static System.Drawing.Bitmap IceWarpFileSync_24 => GetResourceBmp("IceWarpFileSync_24");
		internal static System.Drawing.Bitmap IceWarpFileSync_32 => GetResourceBmp("IceWarpFileSync_32");
		internal static System.Drawing.Bitmap IceWarpFileSync_48 => GetResourceBmp("IceWarpFileSync_48");
		internal static System.Drawing.Bitmap IceWarpFileSync_64 => GetResourceBmp("IceWarpFileSync_64");
		/// <summary>
		/// Seven suffixes, same layout.
		/// </summary>
		internal static System.Drawing.Bitmap IceWarpOnlineMeeting_128 => GetResourceBmp("IceWarpOnlineMeeting_128");
		internal static System.Drawing.Bitmap IceWarpOnlineMeeting_16 => GetResourceBmp("IceWarpOnlineMeeting_16");
		internal static System.Drawing.Bitmap IceWarpOnlineMeeting_20 => GetResourceBmp("IceWarpOnlineMeeting_20");
		internal static System.Drawing.Bitmap IceWarpOnlineMeeting_24 => GetResourceBmp("IceWarpOnlineMeeting_24");
		internal static System.Drawing.Bitmap IceWarpOnlineMeeting_32 => GetResourceBmp("IceWarpOnlineMeeting_32");
		internal static System.Drawing.Bitmap IceWarpOnlineMeeting_48 => GetResourceBmp("IceWarpOnlineMeeting_48");
		internal static System.Drawing.Bitmap IceWarpOnlineMeeting_64 => GetResourceBmp("IceWarpOnlineMeeting_64");
		/// <summary>
		/// Seven suffixes. The base name itself contains an underscore, so the key's suffix is only
		/// the part after the last underscore. Code that splits these names on the first underscore
		/// would separate the base name at the wrong point.
		/// </summary>
		internal static System.Drawing.Bitmap QRCode_transparent_128 => GetResourceBmp("QRCode_transparent_128");
		internal static System.Drawing.Bitmap QRCode_transparent_16 => GetResourceBmp("QRCode_transparent_16");
		internal static System.Drawing.Bitmap QRCode_transparent_20 => GetResourceBmp("QRCode_transparent_20");
		internal static System.Drawing.Bitmap QRCode_transparent_24 => GetResourceBmp("QRCode_transparent_24");
		internal static System.Drawing.Bitmap QRCode_transparent_32 => GetResourceBmp("QRCode_transparent_32");
		internal static System.Drawing.Bitmap QRCode_transparent_48 => GetResourceBmp("QRCode_transparent_48");
		internal static System.Drawing.Bitmap QRCode_transparent_64 => GetResourceBmp("QRCode_transparent_64");
		/// <summary>
		/// Seven suffixes, 128 first, then ascending.
		/// </summary>
		internal static System.Drawing.Bitmap Webex_128 => GetResourceBmp("Webex_128");
		internal static System.Drawing.Bitmap Webex_16 => GetResourceBmp("Webex_16");
		internal static System.Drawing.Bitmap Webex_20 => GetResourceBmp("Webex_20");
		internal static System.Drawing.Bitmap Webex_24 => GetResourceBmp("Webex_24");
		internal static System.Drawing.Bitmap Webex_32 => GetResourceBmp("Webex_32");
		internal static System.Drawing.Bitmap Webex_48 => GetResourceBmp("Webex_48");
		internal static System.Drawing.Bitmap Webex_64 => GetResourceBmp("Webex_64");
		/// <summary>
		/// Seven suffixes, same layout.
		/// </summary>
		internal static System.Drawing.Bitmap GoToMeeting_128 => GetResourceBmp("GoToMeeting_128");
		internal static System.Drawing.Bitmap GoToMeeting_16 => GetResourceBmp("GoToMeeting_16");
		internal static System.Drawing.Bitmap GoToMeeting_20 => GetResourceBmp("GoToMeeting_20");
		internal static System.Drawing.Bitmap GoToMeeting_24 => GetResourceBmp("GoToMeeting_24");
		internal static System.Drawing.Bitmap GoToMeeting_32 => GetResourceBmp("GoToMeeting_32");
		internal static System.Drawing.Bitmap GoToMeeting_48 => GetResourceBmp("GoToMeeting_48");
		internal static System.Drawing.Bitmap GoToMeeting_64 => GetResourceBmp("GoToMeeting_64");
		/// <summary>
		/// Seven suffixes. This group and the one that follows each declare the full set, so a
		/// caller switching between the two base names can keep the same suffix and get a matching
		/// entry on either side.
		/// </summary>
		internal static System.Drawing.Bitmap BrightState_128 => GetResourceBmp("BrightState_128");
		internal static System.Drawing.Bitmap BrightState_16 => GetResourceBmp("BrightState_16");
		internal static System.Drawing.Bitmap BrightState_20 => GetResourceBmp("BrightState_20");
		internal static System.Drawing.Bitmap BrightState_24 => GetResourceBmp("BrightState_24");
		internal static System.Drawing.Bitmap BrightState_32 => GetResourceBmp("BrightState_32");
		internal static System.Drawing.Bitmap BrightState_48 => GetResourceBmp("BrightState_48");
		internal static System.Drawing.Bitmap BrightState_64 => GetResourceBmp("BrightState_64");
		/// <summary>
		/// Seven suffixes, mirroring the previous group one for one.
		/// </summary>
		internal static System.Drawing.Bitmap NightState_128 => GetResourceBmp("NightState_128");
		internal static System.Drawing.Bitmap NightState_16 => GetResourceBmp("NightState_16");
		internal static System.Drawing.Bitmap NightState_20 => GetResourceBmp("NightState_20");
		internal static System.Drawing.Bitmap NightState_24 => GetResourceBmp("NightState_24");
		internal static System.Drawing.Bitmap NightState_32 => GetResourceBmp("NightState_32");
		internal static System.Drawing.Bitmap NightState_48 => GetResourceBmp("NightState_48");
		internal static System.Drawing.Bitmap NightState_64 => GetResourceBmp("NightState_64");
		/// <summary>
		/// Seven suffixes, listed in a different order: 16, 20, 24 and 32 first, then 128, then 48
		/// and 64. The order has no effect on what any getter returns.
		/// </summary>
		internal static System.Drawing.Bitmap KeysOpenPGPOrg_16 => GetResourceBmp("KeysOpenPGPOrg_16");
		internal static System.Drawing.Bitmap KeysOpenPGPOrg_20 => GetResourceBmp("KeysOpenPGPOrg_20");
		internal static System.Drawing.Bitmap KeysOpenPGPOrg_24 => GetResourceBmp("KeysOpenPGPOrg_24");
		internal static System.Drawing.Bitmap KeysOpenPGPOrg_32 => GetResourceBmp("KeysOpenPGPOrg_32");
		internal static System.Drawing.Bitmap KeysOpenPGPOrg_128 => GetResourceBmp("KeysOpenPGPOrg_128");
		internal static System.Drawing.Bitmap KeysOpenPGPOrg_48 => GetResourceBmp("KeysOpenPGPOrg_48");
		internal static System.Drawing.Bitmap KeysOpenPGPOrg_64 => GetResourceBmp("KeysOpenPGPOrg_64");
		/// <summary>
		/// Seven suffixes with 128 first. This group and the next two follow the same base-name
		/// shape and declare identical suffix sets, so a caller picking among them by state can
		/// pair any suffix with any of the three.
		/// </summary>
		internal static System.Drawing.Bitmap TaskInProgress_128 => GetResourceBmp("TaskInProgress_128");
		internal static System.Drawing.Bitmap TaskInProgress_16 => GetResourceBmp("TaskInProgress_16");
		internal static System.Drawing.Bitmap TaskInProgress_20 => GetResourceBmp("TaskInProgress_20");
		internal static System.Drawing.Bitmap TaskInProgress_24 => GetResourceBmp("TaskInProgress_24");
		internal static System.Drawing.Bitmap TaskInProgress_32 => GetResourceBmp("TaskInProgress_32");
		internal static System.Drawing.Bitmap TaskInProgress_48 => GetResourceBmp("TaskInProgress_48");
		internal static System.Drawing.Bitmap TaskInProgress_64 => GetResourceBmp("TaskInProgress_64");
		/// <summary>
		/// Seven suffixes, matching the group above.
		/// </summary>
		internal static System.Drawing.Bitmap TaskOverdue_128 => GetResourceBmp("TaskOverdue_128");
		internal static System.Drawing.Bitmap TaskOverdue_16 => GetResourceBmp("TaskOverdue_16");
		internal static System.Drawing.Bitmap TaskOverdue_20 => GetResourceBmp("TaskOverdue_20");
		internal static System.Drawing.Bitmap TaskOverdue_24 => GetResourceBmp("TaskOverdue_24");
		internal static System.Drawing.Bitmap TaskOverdue_32 => GetResourceBmp("TaskOverdue_32");
		internal static System.Drawing.Bitmap TaskOverdue_48 => GetResourceBmp("TaskOverdue_48");
		internal static System.Drawing.Bitmap TaskOverdue_64 => GetResourceBmp("TaskOverdue_64");
		/// <summary>
		/// Seven suffixes, matching the two groups above.
		/// </summary>
		internal static System.Drawing.Bitmap TaskUpcoming_128 => GetResourceBmp("TaskUpcoming_128");
		internal static System.Drawing.Bitmap TaskUpcoming_16 => GetResourceBmp("TaskUpcoming_16");
		internal static System.Drawing.Bitmap TaskUpcoming_20 => GetResourceBmp("TaskUpcoming_20");
		internal static System.Drawing.Bitmap TaskUpcoming_24 => GetResourceBmp("TaskUpcoming_24");
		internal static System.Drawing.Bitmap TaskUpcoming_32 => GetResourceBmp("TaskUpcoming_32");
		internal static System.Drawing.Bitmap TaskUpcoming_48 => GetResourceBmp("TaskUpcoming_48");
		internal static System.Drawing.Bitmap TaskUpcoming_64 => GetResourceBmp("TaskUpcoming_64");
		/// <summary>
		/// Seven suffixes in the order 16, 20, 24, 32, 128, 48, 64, the same ordering used for the
		/// two groups that follow. Every read still makes one GetResourceBmp call with the exact
		/// property name.
		/// </summary>
		internal static System.Drawing.Bitmap TrackingPixel_16 => GetResourceBmp("TrackingPixel_16");
		internal static System.Drawing.Bitmap TrackingPixel_20 => GetResourceBmp("TrackingPixel_20");
		internal static System.Drawing.Bitmap TrackingPixel_24 => GetResourceBmp("TrackingPixel_24");
		internal static System.Drawing.Bitmap TrackingPixel_32 => GetResourceBmp("TrackingPixel_32");
		internal static System.Drawing.Bitmap TrackingPixel_128 => GetResourceBmp("TrackingPixel_128");
		internal static System.Drawing.Bitmap TrackingPixel_48 => GetResourceBmp("TrackingPixel_48");
		internal static System.Drawing.Bitmap TrackingPixel_64 => GetResourceBmp("TrackingPixel_64");
		/// <summary>
		/// Seven suffixes, ordered 16 to 32, then 128, then 48 and 64.
		/// </summary>
		internal static System.Drawing.Bitmap Server_16 => GetResourceBmp("Server_16");
		internal static System.Drawing.Bitmap Server_20 => GetResourceBmp("Server_20");
		internal static System.Drawing.Bitmap Server_24 => GetResourceBmp("Server_24");
		internal static System.Drawing.Bitmap Server_32 => GetResourceBmp("Server_32");
		internal static System.Drawing.Bitmap Server_128 => GetResourceBmp("Server_128");
		internal static System.Drawing.Bitmap Server_48 => GetResourceBmp("Server_48");
		internal static System.Drawing.Bitmap Server_64 => GetResourceBmp("Server_64");
		/// <summary>
		/// Seven suffixes, same ordering as the two groups above.
		/// </summary>
		internal static System.Drawing.Bitmap Meetn_16 => GetResourceBmp("Meetn_16");
		internal static System.Drawing.Bitmap Meetn_20 => GetResourceBmp("Meetn_20");
		internal static System.Drawing.Bitmap Meetn_24 => GetResourceBmp("Meetn_24");
		internal static System.Drawing.Bitmap Meetn_32 => GetResourceBmp("Meetn_32");
		internal static System.Drawing.Bitmap Meetn_128 => GetResourceBmp("Meetn_128");
		internal static System.Drawing.Bitmap Meetn_48 => GetResourceBmp("Meetn_48");
		internal static System.Drawing.Bitmap Meetn_64 => GetResourceBmp("Meetn_64");
		/// <summary>
		/// Seven suffixes, back to the 128-first, ascending layout used by every remaining group
		/// except the final one.
		/// </summary>
		internal static System.Drawing.Bitmap AdvancedSearch_128 => GetResourceBmp("AdvancedSearch_128");
		internal static System.Drawing.Bitmap AdvancedSearch_16 => GetResourceBmp("AdvancedSearch_16");
		internal static System.Drawing.Bitmap AdvancedSearch_20 => GetResourceBmp("AdvancedSearch_20");
		internal static System.Drawing.Bitmap AdvancedSearch_24 => GetResourceBmp("AdvancedSearch_24");
		internal static System.Drawing.Bitmap AdvancedSearch_32 => GetResourceBmp("AdvancedSearch_32");
		internal static System.Drawing.Bitmap AdvancedSearch_48 => GetResourceBmp("AdvancedSearch_48");
		internal static System.Drawing.Bitmap AdvancedSearch_64 => GetResourceBmp("AdvancedSearch_64");
		/// <summary>
		/// Seven suffixes. This base name and the next differ only by a leading word, and both keys
		/// are passed whole, so reading PublicKey_32 never returns the entry for
		/// PrivatePublicKey_32 unless GetResourceBmp itself maps them together.
		/// </summary>
		internal static System.Drawing.Bitmap PublicKey_128 => GetResourceBmp("PublicKey_128");
		internal static System.Drawing.Bitmap PublicKey_16 => GetResourceBmp("PublicKey_16");
		internal static System.Drawing.Bitmap PublicKey_20 => GetResourceBmp("PublicKey_20");
		internal static System.Drawing.Bitmap PublicKey_24 => GetResourceBmp("PublicKey_24");
		internal static System.Drawing.Bitmap PublicKey_32 => GetResourceBmp("PublicKey_32");
		internal static System.Drawing.Bitmap PublicKey_48 => GetResourceBmp("PublicKey_48");
		internal static System.Drawing.Bitmap PublicKey_64 => GetResourceBmp("PublicKey_64");
		/// <summary>
		/// Seven suffixes, same layout as the group above.
		/// </summary>
		internal static System.Drawing.Bitmap PrivatePublicKey_128 => GetResourceBmp("PrivatePublicKey_128");
		internal static System.Drawing.Bitmap PrivatePublicKey_16 => GetResourceBmp("PrivatePublicKey_16");
		internal static System.Drawing.Bitmap PrivatePublicKey_20 => GetResourceBmp("PrivatePublicKey_20");
		internal static System.Drawing.Bitmap PrivatePublicKey_24 => GetResourceBmp("PrivatePublicKey_24");
		internal static System.Drawing.Bitmap PrivatePublicKey_32 => GetResourceBmp("PrivatePublicKey_32");
		internal static System.Drawing.Bitmap PrivatePublicKey_48 => GetResourceBmp("PrivatePublicKey_48");
		internal static System.Drawing.Bitmap PrivatePublicKey_64 => GetResourceBmp("PrivatePublicKey_64");
		/// <summary>
		/// Seven suffixes. This group and the next are declared with the same seven suffixes in the
		/// same order.
		/// </summary>
		internal static System.Drawing.Bitmap Export_128 => GetResourceBmp("Export_128");
		internal static System.Drawing.Bitmap Export_16 => GetResourceBmp("Export_16");
		internal static System.Drawing.Bitmap Export_20 => GetResourceBmp("Export_20");
		internal static System.Drawing.Bitmap Export_24 => GetResourceBmp("Export_24");
		internal static System.Drawing.Bitmap Export_32 => GetResourceBmp("Export_32");
		internal static System.Drawing.Bitmap Export_48 => GetResourceBmp("Export_48");
		internal static System.Drawing.Bitmap Export_64 => GetResourceBmp("Export_64");
		/// <summary>
		/// Seven suffixes, paired line for line with the group above.
		/// </summary>
		internal static System.Drawing.Bitmap Import_128 => GetResourceBmp("Import_128");
		internal static System.Drawing.Bitmap Import_16 => GetResourceBmp("Import_16");
		internal static System.Drawing.Bitmap Import_20 => GetResourceBmp("Import_20");
		internal static System.Drawing.Bitmap Import_24 => GetResourceBmp("Import_24");
		internal static System.Drawing.Bitmap Import_32 => GetResourceBmp("Import_32");
		internal static System.Drawing.Bitmap Import_48 => GetResourceBmp("Import_48");
		internal static System.Drawing.Bitmap Import_64 => GetResourceBmp("Import_64");
		/// <summary>
		/// Seven suffixes, 128 first, then ascending.
		/// </summary>
		internal static System.Drawing.Bitmap Resend_128 => GetResourceBmp("Resend_128");
		internal static System.Drawing.Bitmap Resend_16 => GetResourceBmp("Resend_16");
		internal static System.Drawing.Bitmap Resend_20 => GetResourceBmp("Resend_20");
		internal static System.Drawing.Bitmap Resend_24 => GetResourceBmp("Resend_24");
		internal static System.Drawing.Bitmap Resend_32 => GetResourceBmp("Resend_32");
		internal static System.Drawing.Bitmap Resend_48 => GetResourceBmp("Resend_48");
		internal static System.Drawing.Bitmap Resend_64 => GetResourceBmp("Resend_64");
		/// <summary>
		/// Seven suffixes, same layout.
		/// </summary>
		internal static System.Drawing.Bitmap LabelImportant_128 => GetResourceBmp("LabelImportant_128");
		internal static System.Drawing.Bitmap LabelImportant_16 => GetResourceBmp("LabelImportant_16");
		internal static System.Drawing.Bitmap LabelImportant_20 => GetResourceBmp("LabelImportant_20");
		internal static System.Drawing.Bitmap LabelImportant_24 => GetResourceBmp("LabelImportant_24");
		internal static System.Drawing.Bitmap LabelImportant_32 => GetResourceBmp("LabelImportant_32");
		internal static System.Drawing.Bitmap LabelImportant_48 => GetResourceBmp("LabelImportant_48");
		internal static System.Drawing.Bitmap LabelImportant_64 => GetResourceBmp("LabelImportant_64");
		/// <summary>
		/// Seven suffixes, same layout.
		/// </summary>
		internal static System.Drawing.Bitmap PlayOutlined_128 => GetResourceBmp("PlayOutlined_128");
		internal static System.Drawing.Bitmap PlayOutlined_16 => GetResourceBmp("PlayOutlined_16");
		internal static System.Drawing.Bitmap PlayOutlined_20 => GetResourceBmp("PlayOutlined_20");
		internal static System.Drawing.Bitmap PlayOutlined_24 => GetResourceBmp("PlayOutlined_24");
		internal static System.Drawing.Bitmap PlayOutlined_32 => GetResourceBmp("PlayOutlined_32");
		internal static System.Drawing.Bitmap PlayOutlined_48 => GetResourceBmp("PlayOutlined_48");
		internal static System.Drawing.Bitmap PlayOutlined_64 => GetResourceBmp("PlayOutlined_64");
		/// <summary>
		/// Seven suffixes. This group and the next two share the same layout; reading SnoozeAll_24
		/// passes "SnoozeAll_24" unchanged to GetResourceBmp.
		/// </summary>
		internal static System.Drawing.Bitmap SnoozeAll_128 => GetResourceBmp("SnoozeAll_128");
		internal static System.Drawing.Bitmap SnoozeAll_16 => GetResourceBmp("SnoozeAll_16");
		internal static System.Drawing.Bitmap SnoozeAll_20 => GetResourceBmp("SnoozeAll_20");
		internal static System.Drawing.Bitmap SnoozeAll_24 => GetResourceBmp("SnoozeAll_24");
		internal static System.Drawing.Bitmap SnoozeAll_32 => GetResourceBmp("SnoozeAll_32");
		internal static System.Drawing.Bitmap SnoozeAll_48 => GetResourceBmp("SnoozeAll_48");
		internal static System.Drawing.Bitmap SnoozeAll_64 => GetResourceBmp("SnoozeAll_64");
		/// <summary>
		/// Seven suffixes, same layout as the group above.
		/// </summary>
		internal static System.Drawing.Bitmap DismissAll_128 => GetResourceBmp("DismissAll_128");
		internal static System.Drawing.Bitmap DismissAll_16 => GetResourceBmp("DismissAll_16");
		internal static System.Drawing.Bitmap DismissAll_20 => GetResourceBmp("DismissAll_20");
		internal static System.Drawing.Bitmap DismissAll_24 => GetResourceBmp("DismissAll_24");
		internal static System.Drawing.Bitmap DismissAll_32 => GetResourceBmp("DismissAll_32");
		internal static System.Drawing.Bitmap DismissAll_48 => GetResourceBmp("DismissAll_48");
		internal static System.Drawing.Bitmap DismissAll_64 => GetResourceBmp("DismissAll_64");
		/// <summary>
		/// Four suffixes are declared for this base name: 128, 16, 20 and 24. A caller that reads a
		/// suffix not declared here does not reach GetResourceBmp at run time at all; the compiler
		/// rejects the missing property name.
		/// </summary>
		internal static System.Drawing.Bitmap SelectAll_128 => GetResourceBmp("SelectAll_128");
		internal static System.Drawing.Bitmap SelectAll_16 => GetResourceBmp("SelectAll_16");
		internal static System.Drawing.Bitmap SelectAll_20 => GetResourceBmp("SelectAll_20");
		internal static System.Drawing.Bitmap SelectAll_24 => GetResourceBmp("SelectAll_24");
	}
}
