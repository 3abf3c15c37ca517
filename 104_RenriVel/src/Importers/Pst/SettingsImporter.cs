/*
 * Copies a user's Outlook settings into the application: signature files from the
 * Microsoft\Signatures folder under roaming application data become signature snippets, and chosen
 * registry values under the current user's Office Outlook key become Program.Settings entries.
 * ImportAll checks that Outlook is registered, sets the shared OutlookRegistryRoot, then runs nine
 * importer methods in a fixed order, passing each a progress percentage that is reported through
 * the optional BackgroundWorker. The registry importers read the root through GetAllValues, which
 * gives an empty dictionary when the root is null. Signature import runs GetAllSignatures, then
 * TransformSignatures, then adds each result under a name not yet used.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Diagnostics;
using System.Globalization;
using System.ComponentModel;
using System.Security;
using System.Windows.Forms;
using Microsoft.Win32;
using RenriVel.UI;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using static RenriVel.Utils.Tracing;
using RenriVel.Common.UI;
using RenriVel.Storage.Snippet.Data;
using PstResources = RenriVel.Resources.Importers.Pst;

namespace RenriVel.Importers.Pst
{
    /// <summary>
    /// Provides mechanism for importing all Outlook settings during
    /// a Microsoft Outlook import job.
    /// </summary>
    class SettingsImporter
    {
        /// <summary>
        /// Holds importers.
        /// </summary>
        /// <param name="progress">the overall progress of executing all importers uptill the current.</param>
        private delegate void ImportersHandler(int progress);
        
        /// <summary>
        /// Holds a reference to the background worker thread (if any).  May be null.
        /// </summary>
        private BackgroundWorker worker;

        /// <summary>
        /// Holds the registry root where the settings are saved for Outlook Client.
        /// </summary>
        private RegistryKey OutlookRegistryRoot;

        /// <summary>
        /// The Outlook signature.
        /// </summary>
        private class SignatureWrapper
        {
            /// <summary>
            /// Name of the signature.
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// Html format of signature.
            /// </summary>
            public string Html { get; set; }

            /// <summary>
            /// Plain text version of signature.
            /// </summary>
            public string Plain { get; set; }

            /// <summary>
            /// Rtf format version or signature.
            /// </summary>
            public string Rtf { get; set; }

            /// <summary>
            /// Style that will be applied with the signature.
            /// </summary>
            public string Style { get; set; }

            /// <summary>
            /// Create instance on import SignatureWrapepr.
            /// </summary>
            public SignatureWrapper()
            {
                // Every part starts as an empty string rather than null, so TransformSignatures
                // can call IndexOf on Html and append to Style even when a signature had no .htm
                // file.
                Plain = Rtf = Html = Name = Style = string.Empty;
            }

            /// <summary>
            /// Calculates and returns the string representation of the SignatureWrapper instance.
            /// </summary>
            /// <returns>the string representation of the SignatureWrapper instance</returns>
            public override string ToString()
            {
                // Gives the name in brackets followed by the plain text, for example "[Work] :
                // Regards".
                return string.Format("[{0}] : {1}", Name, Plain);
            }
        }

        /// <summary>
        /// Initializes a new instance of the SettingsImporter class.
        /// </summary>
        /// <param name="worker">background worker (if any) for which progress should be reported</param>
        public SettingsImporter(BackgroundWorker worker)
        {
            // A null worker is allowed; ReportProgress then does nothing, so the importer also
            // runs without a background thread.
            this.worker = worker;
        }

        /// <summary>
        /// Imports all settings from Outlook.
        /// </summary>
        public void ImportAll()
        {
            ReportTrace("Settings import started");

            // The array order is the run order and also fixes each handler's progress value;
            // adding or removing an entry changes every percentage, because the step is 100
            // divided by the array length.
            ImportersHandler[] iHandlers =
                new ImportersHandler[]
                {
                    ImportSignatures,
                    ImportPreferences,
                    ImportSidebarVisibility,
                    ImportMailContacts,
                    ImportFilters,
                    ImportCalendarSettings,
                    ImportTaskSettings,
                    ImportContactSettings,
                    ImportSpellCheck
                };

            // When no Outlook registration is found nothing is read and no setting changes; the
            // caller only gets a report at 0 percent with the not-imported message, and the
            // finished report below is never sent.
            if (IsOutlookInstalled() == false)
            {
                ReportTrace("Outlook not imported");
                ReportProgress(0, PstResources.ImportSettingsOutlookNotImported);
                return;
            }

            try
            {
                // Must run before the handlers, since every registry importer reads
                // OutlookRegistryRoot; if no Outlook key opens it stays null and those importers
                // change nothing.
                DetermineOutlookRegistryRoot();
                int iProgress = 0;
                foreach (ImportersHandler handler in iHandlers)
                {
                    // Handler number i, counting from 0, gets i times 100/length cut to an int.
                    // With nine handlers the step is about 11.11, so the values passed are 0, 11,
                    // 22, 33, 44, 55, 66, 77 and 88; the final 100 comes from the report after the
                    // loop.
                    handler((int)(iProgress * (1.0f * 100 / iHandlers.Length)));
                    iProgress++;
                }
            }
            catch (System.Security.SecurityException)
            {
                // A SecurityException from any step ends the loop, so the handlers after the
                // failing one are skipped; the error box is shown through the main invoke control
                // because this code can run on the worker's thread.
                UIUtils.GetMainInvokeControl().SafeInvoke(
                    (MethodInvoker)delegate
                    {
                        RenriVel.Common.UI.MessageBox.Show(
                            PstResources.ImportSettingsSecurityException, "", MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    });
            }

            // Reached both after a full run and after a SecurityException, but not after the early
            // return for a missing Outlook.
            ReportProgress(100, PstResources.ImportSettingsFinished);
            ReportTrace("Settings import finished");
        }

        /// <summary>
        /// Imports all signatures from Outlook.
        /// </summary>
        /// <param name="progress">the overall progress of executing all importers uptill the current.</param>
        private void ImportSignatures(int progress)
        {
            ReportTrace("Starting importing signatures");
            ReportProgress(progress, PstResources.ImportSettingsSignatureImporting);

            // When the Microsoft\Signatures folder under roaming application data is missing, the
            // method returns without touching the snippet list.
            string strSignaturePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            strSignaturePath = Path.Combine(strSignaturePath, "Microsoft");
            strSignaturePath = Path.Combine(strSignaturePath, "Signatures");

            if (Directory.Exists(strSignaturePath) == false)
            {
                return;
            }

            // The order matters: GetAllSignatures collects raw .htm and .txt text per name, and
            // TransformSignatures then rewrites Html in place, so the Html passed to Snippet below
            // is the body-only, image-rewritten text.
            List<SignatureWrapper> list = GetAllSignatures(strSignaturePath);
            TransformSignatures(list, strSignaturePath);

            SnippetList snipetsList = Program.Snippets;

            int signImported = 0;
            int signToImport = list.Count;
            try
            {
                foreach (SignatureWrapper signature in list)
                {
                    // The name is checked against the snippet list as it grows, so signatures that
                    // collide with existing snippets each get a suffix that is still free at that
                    // moment.
                    string nonExistingName = GetNonExistingSignatureName(snipetsList, signature.Name);

                    snipetsList.Add(new Snippet(SnippetType.Signature, nonExistingName, true,
                                                signature.Html, signature.Style));
                    signImported++;
                }
            }
            catch
            {
                // Any exception stops the loop at the failing signature; snippets added before it
                // stay in the list, and the message reports how many were added out of the total,
                // for example 2 of 5 when the third add throws.
                UIUtils.GetMainInvokeControl().SafeInvoke(
                    (MethodInvoker)delegate
                                   {
                                       RenriVel.Common.UI.MessageBox.Show(
                                           string.Format(
                                               PstResources.ImportSettingsSignatureImportFailed,
                                               signImported, signToImport), "", MessageBoxButtons.OK,
                                           MessageBoxIcon.Error);
                                   });
            }

            ReportTrace("Finished importing signatures");
        }

        /// <summary>
        /// Given an original name of a signature checks if there is already a signature
        /// with the same name. If there is one, then an index is appended to the name.
        /// For example if the name is "Signature" and there is already a signature with
        /// the same name then the name "Signature (1)" should be used. If that name is also
        /// taken it should be renamed to "Signature (2)" and so on.
        /// </summary>
        /// <param name="list">list with signatures</param>
        /// <param name="originalName">the original name of the signature to be added</param>
        /// <returns>non existing signature name</returns>
        private string GetNonExistingSignatureName(SnippetList list, string originalName)
        {
            // Here exists is true while the name is still free: it starts true and turns false
            // when any snippet already has that exact, case-sensitive name.
            bool exists = true;

            foreach (Snippet signature in list)
            {
                if (signature.Name.Equals(originalName))
                {
                    exists = false;
                }
            }

            if (exists)
            {
                return originalName;
            }

            string nonExistingName = originalName;
            int index = 0;
            // Each pass tries the next suffix, starting at 1, and ends once no snippet uses it.
            // With snippets Work and Work (1), the first pass finds Work (1) taken and the second
            // pass returns Work (2).
            while (!exists)
            {
                exists = true;
                index++;
                foreach (Snippet signature in list)
                {
                    if (signature.Name.Equals(string.Format("{0} ({1})", originalName, index)))
                    {
                        exists = false;
                    }
                }

                nonExistingName = string.Format("{0} ({1})", originalName, index);
            }

            return nonExistingName;
        }

        /// <summary>
        /// Gets all signatures from the directory specified.
        /// </summary>
        /// <param name="path">directory with signatu res</param>
        /// <returns>list with all signatures in provided directory</returns>
        private List<SignatureWrapper> GetAllSignatures(string path)
        {
            List<SignatureWrapper> list = new List<SignatureWrapper>();

            // Files are grouped by name without extension, compared case-insensitively, so
            // Work.htm and work.txt fill one wrapper; the first file seen gives the wrapper its
            // name.
            foreach (string file in Directory.GetFiles(path))
            {
                try
                {
                    string extension = Path.GetExtension(file);
                    string name = Path.GetFileNameWithoutExtension(file);

                    SignatureWrapper wrapper = null;

                    foreach (SignatureWrapper item in list)
                    {
                        if (item.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                        {
                            wrapper = item;
                            break;
                        }
                    }

                    // The wrapper is added before the file is read, so every file in the folder,
                    // whatever its extension, yields an entry, and a read that throws IOException
                    // leaves that entry's text empty.
                    if (wrapper == null)
                    {
                        wrapper = new SignatureWrapper();
                        wrapper.Name = name;
                        list.Add(wrapper);
                    }

                    if (extension.Equals(".htm", StringComparison.OrdinalIgnoreCase))
                    {
                        // HTML is read with Encoding.Default, while the .txt file uses
                        // ReadAllText's own detection, which falls back to UTF-8 unless a byte
                        // order mark says otherwise.
                        wrapper.Html = File.ReadAllText(file, Encoding.Default);
                    }
                    else if (extension.Equals(".txt", StringComparison.OrdinalIgnoreCase))
                    {
                        wrapper.Plain = File.ReadAllText(file);
                    }
                }
                catch (IOException)
                {
                }
            }

            return list;
        }

        /// <summary>
        /// Transforms the format of Outlook signature to the RenriVel signature format.
        /// </summary>
        /// <param name="list">list with signatures</param>
        /// <param name="path">single signature path</param>
        private void TransformSignatures(List<SignatureWrapper> list, string path)
        {
            // The first pass maps each signature name to its companion subfolder. A subfolder
            // counts only if it holds exactly one filelist.xml; the href of its o:MainFile
            // element, without extension, is the key and the subfolder name is the value, for
            // example Work mapped to Work_files when the href is Work.htm.
            string[] files = Directory.GetDirectories(path);

            Dictionary<string, string> map = new Dictionary<string, string>();
            foreach (string file in files)
            {
                try
                {
                    string[] entries = Directory.GetFiles(file, "filelist.xml");

                    if (entries.Length != 1)
                    {
                        continue;
                    }

                    XmlDocument xmlDoc = new XmlDocument();
                    // With no resolver, Load does not fetch external DTDs or entities the file
                    // refers to.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(entries[0]);

                    foreach (XmlElement element in xmlDoc.DocumentElement)
                    {
                        if (element.Name.Equals("o:MainFile", StringComparison.OrdinalIgnoreCase))
                        {
                            foreach (XmlAttribute attr in element.Attributes)
                            {
                                if (attr.Name.Equals("href", StringComparison.OrdinalIgnoreCase))
                                {
                                    string key = Path.GetFileNameWithoutExtension(attr.Value);
                                    // When two subfolders name the same signature, the first one
                                    // found keeps the entry and later ones are ignored.
                                    if (map.ContainsKey(key))
                                    {
                                        break;
                                    }
                                    map.Add(key, Path.GetFileName(file));
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (IOException)
                {
                }
                catch (XmlException)
                {
                }
            }

            // Copied images go to a signatures folder inside the roaming data folder named by
            // BrandingUtils.BrandName; it is only created when a signature with a mapped subfolder
            // reaches image rewriting.
            string applicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            applicationData = Path.Combine(applicationData, BrandingUtils.BrandName);
            string signatureImagesFolder = Path.Combine(applicationData, "signatures");

            foreach (SignatureWrapper wrapper in list)
            {
                // Second pass, per signature. A text without a body tag, including a signature
                // that had only a .txt file and so an empty Html, falls back to the plain text.
                int headEndTag = wrapper.Html.IndexOf("</head>", StringComparison.OrdinalIgnoreCase);
                int bodyStartTag = wrapper.Html.IndexOf("<body", StringComparison.OrdinalIgnoreCase);

                if (bodyStartTag == -1)
                {
                    wrapper.Html = wrapper.Plain;
                    continue;
                }

                // Moves from the start of the body tag to its closing '>', so any attributes on
                // the body tag are dropped along with it.
                bodyStartTag = wrapper.Html.IndexOf('>', bodyStartTag);

                int bodyEndTag = wrapper.Html.LastIndexOf("</body>", StringComparison.OrdinalIgnoreCase);

                // Plain text is also used when the body tag has no '>', there is no closing body
                // tag, the closing tag comes first, or the body starts before the end of head; a
                // missing head gives -1 and passes that last test.
                if (bodyStartTag == -1 || bodyEndTag == -1 || bodyEndTag <= bodyStartTag || bodyStartTag <= headEndTag)
                {
                    wrapper.Html = wrapper.Plain;
                    continue;
                }

                // Only style blocks whose closing tag lies before </head> are collected, and the
                // opening tag must be exactly <style>, so a style tag written with attributes is
                // not matched.
                int styleStart = wrapper.Html.IndexOf("<style>", StringComparison.OrdinalIgnoreCase);
                int styleEnd = wrapper.Html.IndexOf("</style>", StringComparison.OrdinalIgnoreCase);
                StringBuilder builder = new StringBuilder();

                while (styleStart != -1 && styleEnd != -1 && styleEnd > styleStart && styleEnd < headEndTag)
                {
                    // Takes the text between the tags, skipping the 7 characters of <style>, and
                    // trims it. A comment wrapper is then cut: for "<!-- p{margin:0} -->",
                    // Substring(4, Length - 7) drops the 4 leading and 3 trailing characters and
                    // leaves " p{margin:0} ".
                    string style = wrapper.Html.Substring(styleStart + 7, styleEnd - styleStart - 7).Trim();

                    if (style.StartsWith("<!--") && style.EndsWith("-->") && style.Length >= 7)
                    {
                        style = style.Substring(4, style.Length - 7);
                    }

                    // The next pair is searched from past the start of the current closing tag, so
                    // the same pair is not matched twice.
                    styleStart = wrapper.Html.IndexOf("<style>", styleEnd + 7, StringComparison.OrdinalIgnoreCase);
                    styleEnd = wrapper.Html.IndexOf("</style>", styleEnd + 7, StringComparison.OrdinalIgnoreCase);

                    // Blocks are joined with a newline, and the joined text is appended to Style,
                    // which began empty.
                    if (builder.Length > 0)
                    {
                        builder.Append(Environment.NewLine);
                    }

                    builder.Append(style);
                }

                wrapper.Style += builder.ToString();

                // Keeps only the text between the body tag's '>' and the last </body>.
                wrapper.Html = wrapper.Html.Substring(bodyStartTag + 1, bodyEndTag - bodyStartTag - 1);

                bool removed;

                // Repeats until a pass removes nothing. Blocks opening with <!--[if gte vml are
                // dropped whole up to and including <![endif]--> (12 characters), while <![if
                // !vml]> ... <![endif]> wrappers are unwrapped: the 12-character opening and
                // 10-character closing are cut and the content between them is kept.
                do
                {
                    removed = false;
                    int vmlStart = wrapper.Html.IndexOf("<!--[if gte vml");
                    if (vmlStart >= 0)
                    {
                        int vmlEnd = wrapper.Html.IndexOf("<![endif]-->", vmlStart);
                        if (vmlEnd > 0)
                        {
                            wrapper.Html = wrapper.Html.Substring(0, vmlStart) + wrapper.Html.Substring(vmlEnd + 12);
                            removed = true;
                        }
                    }

                    int vmlTagStart = wrapper.Html.IndexOf("<![if !vml]>");
                    if (vmlTagStart >= 0)
                    {
                        int vmlTagEnd = wrapper.Html.IndexOf("<![endif]>", vmlTagStart);
                        if (vmlTagEnd > 0)
                        {
                            wrapper.Html =
                                wrapper.Html.Substring(0, vmlTagStart) +
                                wrapper.Html.Substring(vmlTagStart + 12, vmlTagEnd - vmlTagStart - 12) +
                                wrapper.Html.Substring(vmlTagEnd + 10);
                            removed = true;
                        }
                    }
                } while (removed);

                // Image rewriting only runs for signatures with a mapped subfolder; others keep
                // their HTML as it stands after the steps above.
                if (!map.ContainsKey(wrapper.Name))
                {
                    continue;
                }

                if (!Directory.Exists(signatureImagesFolder))
                {
                    Directory.CreateDirectory(signatureImagesFolder);
                }

                builder = new StringBuilder();
                int index = 0;
                int prevPart;

                // Finds the nearest <v:imagedata or <img tag from index, case-insensitively,
                // taking the smaller position when both exist; the text before it is copied
                // unchanged, and the loop ends when neither is found.
                do
                {
                    int imageTagStart = wrapper.Html.IndexOf("<v:imagedata", index, StringComparison.OrdinalIgnoreCase);
                    int imgTagStart = wrapper.Html.IndexOf("<img", index, StringComparison.OrdinalIgnoreCase);
                    if (imageTagStart != -1 && imgTagStart != -1)
                    {
                        prevPart = Math.Min(imgTagStart, imageTagStart);
                    }
                    else
                    {
                        prevPart = imageTagStart != -1 ? imageTagStart : imgTagStart;
                    }

                    if (prevPart >= 0)
                    {
                        builder.Append(wrapper.Html.Substring(index, prevPart - index));
                        int imageTagEnd = wrapper.Html.IndexOf(">", prevPart + 1, StringComparison.OrdinalIgnoreCase);
                        index = prevPart + 1;
                        // Without a closing '>', the scan resumes one character past the tag
                        // start.
                        if (imageTagEnd <= 0)
                        {
                            continue;
                        }

                        string image = wrapper.Html.Substring(prevPart, imageTagEnd - prevPart + 1);

                        // Only tags whose text contains the mapped subfolder name are rewritten.
                        // For <img src="Work_files/image001.png"> the text after Work_files is
                        // /image001.png">, the slash is trimmed and the rest is cut at the first
                        // quote, giving image001.png.
                        int found = image.IndexOf(map[wrapper.Name]);
                        if (found >= 0)
                        {
                            string src = image.Substring(found + map[wrapper.Name].Length);
                            src = src.TrimStart(new char[] { '\\', '/' });
                            int quoteStart = src.IndexOfAny(new char[] { ' ', '\"', '\'' });
                            // A cut position of 0, or no space or quote at all, leaves the tag
                            // unchanged.
                            if (quoteStart > 0)
                            {
                                src = src.Substring(0, quoteStart);
                                // The source is the file inside the signature's subfolder, and the
                                // target inside the images folder comes from
                                // PathUtils.GetSubstituteFileNameIfExists. The tag then gets the
                                // images folder path in place of the subfolder name and the
                                // target's file name in place of the old one. A missing source is
                                // not copied, yet the tag is still rewritten; an exception from
                                // the copy leaves the tag as it was.
                                string newSourcePath = PathUtils.GetSubstituteFileNameIfExists(Path.Combine(
                                    signatureImagesFolder, src));
                                string sourcePath = Path.Combine(Path.Combine(path, map[wrapper.Name]), src);
                                try
                                {
                                    if (File.Exists(sourcePath))
                                    {
                                        File.Copy(sourcePath, newSourcePath);
                                    }

                                    image = image.Replace(map[wrapper.Name], signatureImagesFolder);
                                    image = image.Replace(src, Path.GetFileName(newSourcePath));
                                }
                                catch (SystemException)
                                {
                                }
                            }
                        }

                        builder.Append(image);
                        // Continues after the tag's '>'; whatever follows the last tag is appended
                        // after the loop.
                        index = imageTagEnd + 1;
                    }
                }
                while (prevPart >= 0);

                builder.Append(wrapper.Html.Substring(index));

                wrapper.Html = builder.ToString();
            }
        }

        /// <summary>
        /// Imports all preferences from Outlook.
        /// </summary>
        /// <param name="progress">the overall progress of executing all importers uptill the current</param>
        private void ImportPreferences(int progress)
        {
            // Without a root there is no progress report either, unlike the other registry
            // importers, which still report and then read an empty dictionary.
            if (OutlookRegistryRoot == null)
            {
                return;
            }

            ReportTrace("Start importing from registry Preferences");
            ReportProgress(progress, PstResources.ImportSettingsPreferencesImporting);

            Dictionary<string, object> preferencesRKSetting = new Dictionary<string, object>();

            // Value names in one registry key are unique, so the dictionary ends with one entry
            // per value of the Preferences subkey.
            RegistryKey key = OutlookRegistryRoot.OpenSubKey(@"Preferences");

            if (key != null)
            {
                foreach (string valueName in key.GetValueNames())
                {
                    if (preferencesRKSetting.ContainsKey(valueName))
                    {
                        preferencesRKSetting[valueName] = key.GetValue(valueName);
                    }
                    else
                    {
                        preferencesRKSetting.Add(valueName, key.GetValue(valueName));
                    }
                }
            }

            if (preferencesRKSetting.ContainsKey("MinToTray"))
            {
                // A registry DWORD comes back from GetValue as an int; MinToTray equal to 1 turns
                // minimize-to-tray on, and any other number turns it off.
                Program.Settings.SetValue("MinimizeToTray", ((int)preferencesRKSetting["MinToTray"]) == 1);
            }

            ReportTrace("Finished importing from registry Preferences");
        }

        /// <summary>
        /// Imports sidebar visibility settings from Outlook.
        /// </summary>
        /// <param name="progress">the overall progress of executing all importers uptill the current</param>
        private void ImportSidebarVisibility(int progress)
        {
            ReportTrace("Starting importing SideBar settings");
            ReportProgress(progress, PstResources.ImportSettingsSidebarImporting);

            // Only MiniToDoBarMode equal to 1 is acted on; any other value or a missing one leaves
            // SidebarMinimized unchanged rather than setting it false.
            Dictionary<string, object> toDoBarRKSetting = GetAllValues(@"Options\ToDoBar");
            if (toDoBarRKSetting.ContainsKey("MiniToDoBarMode") &&
                (int)toDoBarRKSetting["MiniToDoBarMode"] == 1)
            {
                Program.Settings.SetValue("SidebarMinimized", true);
            }

            ReportTrace("Finished SideBar settings import");
        }

        /// <summary>
        /// Imports mail contact lists from Outlook.
        /// </summary>
        /// <param name="progress">the overall progress of executing all importers uptill the current</param>
        private void ImportMailContacts(int progress)
        {
        }

        /// <summary>
        /// Imports filters from Outlook.
        /// </summary>
        /// <param name="progress">the overall progress of executing all importers uptill the current</param>
        private void ImportFilters(int progress)
        {
        }

        /// <summary>
        /// Imports calendar settings from Outlook.
        /// </summary>
        /// <param name="progress">the overall progress of executing all importers uptill the current</param>
        private void ImportCalendarSettings(int progress)
        {
            ReportTrace("Starting calendar settings import");
            ReportProgress(progress, PstResources.ImportSettingsCalendarSettingsImporting);

            // Each value below is applied only when present, so absent values keep the current
            // settings.
            Dictionary<string, object> calendarRKSetting = GetAllValues(@"Options\Calendar");

            if (calendarRKSetting.ContainsKey("CalDefStart"))
            {
                // The number is treated as minutes after midnight and formatted with the invariant
                // culture: 480 gives "8:00" and 1020 gives "17:00"; DateTime.MinValue is only the
                // zero point, so 1500 would give "1:00".
                int start = (int)calendarRKSetting["CalDefStart"];
                Program.Settings.SetValue("WorkDayStart",
                                          DateTime.MinValue.AddMinutes(start).ToString("H:mm",
                                                                                        CultureInfo.
                                                                                            InvariantCulture));
            }

            if (calendarRKSetting.ContainsKey("CalDefEnd"))
            {
                int end = (int)calendarRKSetting["CalDefEnd"];
                Program.Settings.SetValue("WorkDayEnd",
                                          DateTime.MinValue.AddMinutes(end).ToString("H:mm",
                                                                                        CultureInfo.
                                                                                            InvariantCulture));
            }

            if (calendarRKSetting.ContainsKey("WorkDay"))
            {
                // The seven flags from GetWorkDay go to CalendarWorkDay1 through CalendarWorkDay7
                // in array order.
                bool[] workdays = GetWorkDay((int)calendarRKSetting["WorkDay"]);
                Program.Settings.SetValue("CalendarWorkDay1", workdays[0]);
                Program.Settings.SetValue("CalendarWorkDay2", workdays[1]);
                Program.Settings.SetValue("CalendarWorkDay3", workdays[2]);
                Program.Settings.SetValue("CalendarWorkDay4", workdays[3]);
                Program.Settings.SetValue("CalendarWorkDay5", workdays[4]);
                Program.Settings.SetValue("CalendarWorkDay6", workdays[5]);
                Program.Settings.SetValue("CalendarWorkDay7", workdays[6]);
            }

            if (calendarRKSetting.ContainsKey("FirstDOW"))
            {
                int workFirstDOW = (int)calendarRKSetting["FirstDOW"];
                // Shifts the number down by one with 0 wrapping to 6: 0 becomes 6, 1 becomes 0,
                // and 3 becomes 2.
                workFirstDOW = workFirstDOW - 1 == -1 ? 6 : workFirstDOW - 1;
                Program.Settings.SetValue("CalendarFirstDayOfWeek", workFirstDOW);
            }


            if (calendarRKSetting.ContainsKey("FirstWOY"))
            {
                int firstWOY = (int)calendarRKSetting["FirstWOY"];
                string firstWOYString = string.Empty;
                // Values 0, 1 and 2 map to the three names; any other value leaves firstWOYString
                // empty and the setting untouched.
                switch (firstWOY)
                {
                    case 0:
                        firstWOYString = "FirstDay";
                        break;
                    case 1:
                        firstWOYString = "FirstFourDayWeek";
                        break;
                    case 2:
                        firstWOYString = "FirstFullWeek";
                        break;
                }

                if (!string.IsNullOrEmpty(firstWOYString))
                {
                    Program.Settings.SetValue("CalendarFirstWeekOfYear", firstWOYString);
                }
            }

            if (calendarRKSetting.ContainsKey("WeekNum"))
            {
                int weekNum = (int)calendarRKSetting["WeekNum"];
                // WeekNum equal to 1 turns week numbers on; any other value turns them off.
                Program.Settings.SetValue("ShowWeekNumbers", weekNum == 1);
            }

            ReportTrace("Finished calendar settings import");
        }

        /// <summary>
        /// Converts the Outlook work day bit mask into a flag for each day of the week.
        /// </summary>
        /// <param name="days">the Outlook work day bit mask</param>
        /// <returns>seven flags telling which days are work days</returns>
        private bool[] GetWorkDay(int days)
        {
            // Each flag tests one bit of the mask: 0x40 down to 0x02 fill flags 0 to 5, and 0x80
            // fills flag 6; bit 0x01 is not read. For example 0x7C sets flags 0 to 4 and leaves
            // flags 5 and 6 false.
            bool[] workdays = new bool[7];

            for (int i = 0; i < 7; i++)
            {
                workdays[i] = false;
            }

            if ((days & 0x40) != 0)
            {
                workdays[0] = true;
            }

            if ((days & 0x20) != 0)
            {
                workdays[1] = true;
            }

            if ((days & 0x10) != 0)
            {
                workdays[2] = true;
            }

            if ((days & 0x08) != 0)
            {
                workdays[3] = true;
            }

            if ((days & 0x04) != 0)
            {
                workdays[4] = true;
            }

            if ((days & 0x02) != 0)
            {
                workdays[5] = true;
            }

            if ((days & 0x80) != 0)
            {
                workdays[6] = true;
            }

            return workdays;
        }

        /// <summary>
        /// Imports task settings from Outlook.
        /// </summary>
        /// <param name="progress">the overall progress of executing all importers uptill the current</param>
        private void ImportTaskSettings(int progress)
        {
            ReportTrace("Starting task settings import");
            ReportProgress(progress, PstResources.ImportSettingsTaskSettingsImporting);

            Dictionary<string, object> tasksRKSetting = GetAllValues(@"Options\Tasks");

            ReportTrace("Finished task settings import");
        }

        /// <summary>
        /// Imports contact settings from Outlook.
        /// </summary>
        /// <param name="progress">the overall progress of executing all importers uptill the current</param>
        private void ImportContactSettings(int progress)
        {
            ReportTrace("Starting contact settings import");
            ReportProgress(progress, PstResources.ImportSettingsContactSettingsImporting);

            // Reads the Contact subkey directly under the Outlook root, not under Options. The is
            // int test lets a value of another type be skipped instead of failing the cast.
            Dictionary<string, object> contactRKSetting = GetAllValues("Contact");

            if (contactRKSetting.ContainsKey("FileAsOrder") &&
                contactRKSetting["FileAsOrder"] is int)
            {
                int order = (int)contactRKSetting["FileAsOrder"];
                // Only these two numbers change ContactFileAsType; any other order leaves it as it
                // was.
                if (order == 32791)
                {
                    Program.Settings.SetValue(
                        "ContactFileAsType", "Surname,Name");
                }
                else if (order == 32823)
                {
                    Program.Settings.SetValue(
                        "ContactFileAsType", "Name Surname");
                }
            }

            ReportTrace("Finished contact settings import");
        }

        /// <summary>
        /// Imports spell check settings from Outlook.
        /// </summary>
        /// <param name="progress">the overall progress of executing all importers uptill the current</param>
        private void ImportSpellCheck(int progress)
        {
            ReportTrace("Starting spellchecker settings import");
            ReportProgress(progress, PstResources.ImportSettingsSpellCheckerImporting);

            // Check equal to 1 turns the spell checker on; any other value turns it off, and a
            // missing value leaves the setting as it was.
            Dictionary<string, object> contactRKSetting = GetAllValues(@"Options\Spelling");

            if (contactRKSetting.ContainsKey("Check"))
            {
                int check = (int)contactRKSetting["Check"];
                Program.Settings.SetValue("UseSpellchecker", check == 1);
            }

            ReportTrace("Finished spellchecker settings import");
        }

        /// <summary>
        /// Checks if Outlook is installed on the current machine.
        /// </summary>
        /// <returns>true if Outlook is installed, false otherwise</returns>
        private bool IsOutlookInstalled()
        {
            ReportTrace("Started checking if Outlook Installed");
            // Four probes run in order, each only while installed is still false: the App Paths
            // entry for OUTLOOK.EXE, whose default value must be a non-empty string, read first
            // normally and then through PRegistry with KEY_WOW64_64KEY; then the
            // Outlook.Application key under ClassesRoot, which only has to exist, in the same two
            // ways.
            RegistryKey matchingKey = null;
            bool installed = false;

            // A SecurityException from any probe ends the checks; since a probe only runs after
            // the earlier ones found nothing, the result is then false.
            try
            {
                using (RegistryKey testKey =
                    matchingKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(
                    @"Software\Microsoft\Windows\CurrentVersion\App Paths\OUTLOOK.EXE"))
                {

                    if (matchingKey != null)
                    {
                        string strOutlook = (string)matchingKey.GetValue(null);
                        if (!string.IsNullOrEmpty(strOutlook))
                        {
                            installed = true;
                        }
                    }
                }

                if (installed == false)
                {
                    using (RegistryKey testKey =
                        matchingKey = PRegistry._openSubKey(Microsoft.Win32.Registry.LocalMachine,
                                                            @"Software\Microsoft\Windows\CurrentVersion" +
                                                            @"\App Paths\OUTLOOK.EXE",
                                                            false,
                                                            PRegistry.RegWow64Options.KEY_WOW64_64KEY))
                    {
                        if (matchingKey != null)
                        {
                            string strOutlook = (string)matchingKey.GetValue(null);
                            if (!string.IsNullOrEmpty(strOutlook))
                            {
                                installed = true;
                            }
                        }
                    }
                }

                if (installed == false)
                {
                    using (RegistryKey testKey = matchingKey =
                        Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("Outlook.Application"))
                    {
                        if (matchingKey != null)
                        {
                            installed = true;
                        }
                    }
                }

                if (installed == false)
                {
                    using (RegistryKey testKey =
                        matchingKey = PRegistry._openSubKey(Microsoft.Win32.Registry.ClassesRoot, "Outlook.Application", false,
                            PRegistry.RegWow64Options.KEY_WOW64_64KEY))
                    {
                        if (matchingKey != null)
                        {
                            installed = true;
                        }
                    }
                }
            }
            catch (SecurityException)
            {
            }

            ReportTrace("Finished checking if Outlook is installed");

            return installed;
        }

        
        /// <summary>
        /// Chooses a registry view, then the Outlook settings key under the current user. A Bitness
        /// value under the Office 14.0 key selects KEY_WOW64_64KEY only when it exists and is not
        /// x86; otherwise KEY_WOW64_32KEY is used. Keys for versions 9.0 to 15.0 are tried in
        /// order, and ?? keeps the last one that opened, so with 12.0 and 14.0 present the root is
        /// the 14.0 key.
        /// </summary>
        private void DetermineOutlookRegistryRoot()
        {
            bool is32BitOffice = true;
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Office\14.0\Outlook");
            if (key != null)
            {
                object value = key.GetValue("Bitness");
                //This will be null in case of older version of office the is anyway x86 architecture.
                if (value != null)
                {
                    is32BitOffice = value.ToString().Equals("x86", StringComparison.InvariantCultureIgnoreCase);
                }
            }

            PRegistry.RegWow64Options options = is32BitOffice ? PRegistry.RegWow64Options.KEY_WOW64_32KEY : 
                                                                        PRegistry.RegWow64Options.KEY_WOW64_64KEY;
            for (int i = 9; i <= 15; i++)
            {
                OutlookRegistryRoot = PRegistry._openSubKey(Microsoft.Win32.Registry.CurrentUser,
                                                            string.Format(@"Software\Microsoft\Office\{0}.0\Outlook", i),
                                                            false, options) ?? OutlookRegistryRoot;
            }
        }

        /// <summary>
        /// Reports importing progress to importing worker if any.
        /// </summary>
        /// <param name="percent">progress percentage</param>
        /// <param name="message">the message (for logging if needed</param>
        private void ReportProgress(int percent, string message)
        {
            // Without a worker the report is dropped; otherwise the message travels as the user
            // state of the progress report.
            if (worker != null)
            {
                worker.ReportProgress(percent, message);
            }
        }

        /// <summary>
        /// Reports importing trace to listeners if any.
        /// </summary>
        /// <param name="message">message (for logging if needed)</param>
        private void ReportTrace(string message)
        {
            // Written only when ImportTrace's verbose level is on, under one category shared by
            // every message from this importer.
            Trace.WriteLineIf(ImportTrace.TraceVerbose, message, "PST Import - SettingsImporter");
        }

        /// <summary>
        /// Gets all Outlook settings from the specified path.
        /// </summary>
        /// <param name="path">the path</param>
        /// <returns>all Outlook settings from the specified path.</returns>
        private Dictionary<string, object> GetAllValues(string path)
        {
            // Never returns null: the dictionary is empty when the root is unknown or the subkey
            // does not exist, and otherwise has one entry per value name holding what GetValue
            // returns.
            Dictionary<string, object> setting = new Dictionary<string, object>();
            // Check if root was found.
            if (OutlookRegistryRoot == null)
            {
                return setting;
            }

            RegistryKey key = OutlookRegistryRoot.OpenSubKey(path);

            if (key != null)
            {
                foreach (string valueName in key.GetValueNames())
                {
                    setting.Add(valueName, key.GetValue(valueName));
                }
            }

            return setting;
        }
    }
}
