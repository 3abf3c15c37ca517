/*
 * Maps category keys to fixed English display texts through one table built when the class is
 * first used, with no culture or resource lookup involved.
 */
using System.Collections.Generic;

namespace RenriVel.Resources.Storage.Application
{
    /// <summary>
    /// The display names of the built-in categories, by localization key (the category name with
    /// spaces, slashes, backslashes and "$" as "_"), in their plain English form (the texts of
    /// Categories_base; the first commit has no .resx). Null for a name that has no built-in text.
    /// </summary>
    public static class Categories_localization
    {
        /// <summary>
        /// The default string comparer makes keys case-sensitive, so "social" finds "Social" but
        /// "Social" finds nothing. "_Important" and "Important" are separate entries that happen to
        /// share one text. The table is only read after its initializer runs.
        /// </summary>
        private static readonly Dictionary<string, string> names = new Dictionary<string, string>
        {
            ["_Draft"] = "Draft",
            ["_Important"] = "Important",
            ["_Inbox"] = "Inbox",
            ["_purchases"] = "Purchases",
            ["_Sent"] = "Sent",
            ["Anniversary"] = "Anniversary",
            ["Birthday"] = "Birthday",
            ["Blue_flag"] = "Blue flag",
            ["Business"] = "Business",
            ["Competition"] = "Competition",
            ["Favorites"] = "Favorites",
            ["forums"] = "Forums",
            ["Fun"] = "Fun",
            ["Gifts"] = "Gifts",
            ["Goals_Objectives"] = "Goals_Objectives",
            ["Green_flag"] = "Green flag",
            ["Holiday"] = "Holiday",
            ["Holiday_Cards"] = "Holiday cards",
            ["Home"] = "Home",
            ["Hot_Contacts"] = "Hot contacts",
            ["Ideas"] = "Ideas",
            ["Important"] = "Important",
            ["International"] = "International",
            ["Key_Customer"] = "Key customer",
            ["Miscellaneous"] = "Miscellaneous",
            ["Must_Attend"] = "Must attend",
            ["Needs_Preparation"] = "Needs preparation",
            ["Newsletter"] = "Newsletter",
            ["NoCategory"] = "No Category",
            ["NoTag"] = "No Tag",
            ["Orange_flag"] = "Orange flag",
            ["Personal"] = "Personal",
            ["Phone_Call"] = "Phone call",
            ["Phone_Calls"] = "Phone Calls",
            ["Promotion"] = "Promotion",
            ["promotions"] = "Promotions",
            ["Purple_flag"] = "Purple flag",
            ["Red_flag"] = "Red flag",
            ["School"] = "School",
            ["social"] = "Social",
            ["Sport"] = "Sport",
            ["Status"] = "Status",
            ["Strategies"] = "Strategies",
            ["Suppliers"] = "Suppliers",
            ["Time_and_Expenses"] = "Time and expenses",
            ["Travel_Required"] = "Travel required",
            ["updates"] = "Updates",
            ["Vacation"] = "Vacation",
            ["VIP"] = "Very important person",
            ["Waiting"] = "Waiting",
            ["Work"] = "Work",
            ["Yellow_flag"] = "Yellow flag",
        };

        /// <summary>
        /// TryGetValue does a single hash lookup. A missing key gives null rather than an
        /// exception, but a null key makes the dictionary throw ArgumentNullException. Example:
        /// "Blue_flag" gives "Blue flag", while "Blue flag" with its space gives null, so callers
        /// must pass the underscored key.
        /// </summary>
        public static string? GetLocalizedName(string key) => names.TryGetValue(key, out var name) ? name : null;
    }
}
