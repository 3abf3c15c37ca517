/*
 * Stores per-language translation defaults in one semicolon-separated setting string, with entries
 * of the form code(action) or code(action-target), where action is the integer value of
 * TranslateActionType. GetTranslateActions parses that string into TranslateAction objects.
 * SetTranslateActions replaces the whole string from a list, and SetTranslateAction updates or
 * appends the entry for one language. Both setters write Program.Settings.DefaultTranslateActions
 * and report changes to MailTranslationsCache.TranslationSettingsChanged. Each report gives the
 * language, the target (the UI culture name when none is stored) and whether the action is
 * anything other than Never.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenriVel.UI.Mail;

namespace RenriVel.UI
{
    public static class TranslateDefaultActions
    {
        /// <summary>
        /// Entries that do not have the expected shape are skipped without error, so an empty
        /// setting yields an empty sequence. For example, "de(1-en)" gives language "de", target
        /// "en" and Never, while "fr(0)" gives "fr", an empty target and Ask.
        /// </summary>
        public static IEnumerable<TranslateAction> GetTranslateActions()
        {
            var defaultTranslateActions = Program.Settings.DefaultTranslateActions;

            List<TranslateAction> actions = new List<TranslateAction>();

            string[] defaultActions = defaultTranslateActions.Split(';');

            foreach (string translateAction in defaultActions)
            {
                int bracketIndex = translateAction.IndexOf('(');

                // The entry needs a non-empty code before '(', at least one character between the
                // parentheses, and ')' as its last character, so "de()" and "(1)" are both
                // rejected.
                if (bracketIndex > 0 && bracketIndex < translateAction.Length - 2 &&
                    translateAction[translateAction.Length - 1] == ')')
                {
                    string actionString = string.Empty;
                    string targetLanguageCode = string.Empty;
                    string content = translateAction.Substring(bracketIndex + 1, translateAction.Length - bracketIndex - 2);
                    int hyphenIndex = content.IndexOf('-');

                    // A hyphen at position 0 does not count as a separator, so content such as
                    // "-en" becomes the whole action string.
                    if (hyphenIndex > 0)
                    {
                        targetLanguageCode = content.Substring(hyphenIndex + 1);
                        actionString = content.Substring(0, hyphenIndex);

                    }
                    else
                    {
                        actionString = content;
                    }

                    TranslateActionType actionType = TranslateActionType.Ask;

                    // Only the exact integer text of Never selects Never; any other value,
                    // including unknown numbers, falls back to Ask.
                    if (actionString == ((int)TranslateActionType.Never).ToString())
                    {
                        actionType = TranslateActionType.Never;
                    }

                    actions.Add(new TranslateAction(translateAction.Substring(0, bracketIndex), targetLanguageCode, actionType));
                }
            }

            return actions;
        }

        /// <summary>
        /// Rebuilds the whole setting from the given list, so languages missing from the list are
        /// removed. Actions with an empty language code are neither stored nor reported. The
        /// setting is written first and the cache is then notified once with every stored entry; an
        /// empty list stores an empty string.
        /// </summary>
        public static void SetTranslateActions(IEnumerable<TranslateAction> translateActions)
        {
            var stringBuilder = new StringBuilder();

            var changes = new List<(string languageCode, string targetLanguage, bool hasTranslationAction)>();
            var currentLanguage = TranslateHelper.GetUICulture().Name;

            foreach (var action in translateActions)
            {
                if (action.LanguageCode.Length > 0)
                {
                    // Invariant culture keeps the number in plain digits, so GetTranslateActions
                    // can compare it with the text of the enum value.
                    string actionString = ((int)action.Action).ToString(System.Globalization.CultureInfo.InvariantCulture);

                    string result = string.IsNullOrEmpty(action.TargetLanguageCode) ?
                            string.Format("{0}({1})", action.LanguageCode, actionString) :
                            string.Format("{0}({1}-{2})", action.LanguageCode, actionString, action.TargetLanguageCode);

                    if (stringBuilder.Length > 0)
                    {
                        stringBuilder.Append(";");
                    }

                    stringBuilder.Append(result);

                    // A blank target is reported as the current UI culture name, even though the
                    // stored entry leaves the target out.
                    changes.Add((action.LanguageCode, string.IsNullOrWhiteSpace(action.TargetLanguageCode) ? currentLanguage : action.TargetLanguageCode, action.Action != TranslateActionType.Never));
                }
            }

            Program.Settings.DefaultTranslateActions = stringBuilder.ToString();
            MailTranslationsCache.TranslationSettingsChanged(changes);
        }

        /// <summary>
        /// Rewrites every entry whose code equals languageCode, keeping its stored target and
        /// replacing only the action, and reports each such entry to the cache. If nothing matches
        /// and the code is non-empty, an entry with no target is appended and reported with the UI
        /// culture name as its target.
        /// </summary>
        public static void SetTranslateAction(string languageCode, TranslateActionType action)
        {
            string defaultTranslateActions = Program.Settings.DefaultTranslateActions;
            bool foundPair = false;
            StringBuilder stringBuilder = new StringBuilder();

            string[] defaultActions = defaultTranslateActions.Split(';');

            foreach (string translateAction in defaultActions)
            {
                int bracketIndex = translateAction.IndexOf('(');

                if (bracketIndex > 0 && bracketIndex < translateAction.Length - 2 &&
                    translateAction[translateAction.Length - 1] == ')')
                {
                    // Separators are added only between entries that are kept, so malformed
                    // entries drop out of the rebuilt string.
                    if (stringBuilder.Length > 0)
                    {
                        stringBuilder.Append(";");
                    }

                    if (translateAction.Substring(0, bracketIndex) == languageCode)
                    {
                        foundPair = true;

                        string actionString = ((int)action).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        string targetLanguageCode = null;
                        string content = translateAction.Substring(bracketIndex + 1, translateAction.Length - bracketIndex - 2);
                        int hyphenIndex = content.IndexOf('-');

                        if (hyphenIndex > 0)
                        {
                            targetLanguageCode = content.Substring(hyphenIndex + 1);
                            stringBuilder.Append(string.Format("{0}({1}-{2})", languageCode, actionString, targetLanguageCode));
                        }
                        else
                        {
                            stringBuilder.Append(string.Format("{0}({1})", languageCode, actionString));
                        }

                        MailTranslationsCache.TranslationSettingsChanged(new[] { (languageCode, targetLanguageCode ?? TranslateHelper.GetUICulture().Name, action != TranslateActionType.Never) });
                    }
                    else
                    {
                        stringBuilder.Append(translateAction);
                    }
                }
            }

            // The rebuilt string is used only when a match was found. Otherwise the stored string,
            // malformed entries included, is kept and only extended, and an empty languageCode
            // writes the setting back unchanged.
            if (!foundPair)
            {
                if (languageCode.Length > 0)
                {
                    int value = (int)action;
                    string actionString = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    string result = string.Format("{0}({1})", languageCode, actionString);

                    if (defaultTranslateActions.Length == 0)
                    {
                        defaultTranslateActions += result;
                    }
                    else
                    {
                        defaultTranslateActions += ";" + result;
                    }

                    MailTranslationsCache.TranslationSettingsChanged(new[] { (languageCode, TranslateHelper.GetUICulture().Name, action != TranslateActionType.Never) });
                }
            }
            else
            {
                defaultTranslateActions = stringBuilder.ToString();
            }

            Program.Settings.DefaultTranslateActions = defaultTranslateActions;
        }

        /// <summary>
        /// One parsed entry: the source language code, an optional target language code (empty when
        /// there is none) and the action.
        /// </summary>
        public class TranslateAction
        {
            /// <summary>
            /// Creates an entry with an empty target, which SetTranslateActions stores without the
            /// hyphen part.
            /// </summary>
            public TranslateAction(string languageCode, TranslateActionType action) : this(languageCode, string.Empty, action)
            {

            }

            public TranslateAction(string languageCode, string targetLanguageCode, TranslateActionType action)
            {
                this.LanguageCode = languageCode;
                this.Action = action;
                this.TargetLanguageCode = targetLanguageCode;
            }

            public string LanguageCode { get; set; }
            public string TargetLanguageCode { get; set; }
            public TranslateActionType Action { get; set; }
        }

        /// <summary>
        /// Values are written to settings as integers, so Ask is 0 and Never is 1; reordering the
        /// members changes the meaning of entries already stored.
        /// </summary>
        public enum TranslateActionType
        {
            Ask,
            Never
        }
    }
}
