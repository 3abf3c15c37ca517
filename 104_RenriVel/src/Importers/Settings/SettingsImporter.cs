/*
 * Imports exported settings from a local file or an absolute http/https address into
 * ServerSettings.Instance. Import reads the text, parses it, passes the document through
 * ServerSettingsTransformationManager for the running product version, and validates an indented
 * copy against schemas written to the temp folder. It then requires format-version "2" before
 * importing the /settings node. Progress goes through the BackgroundWorker unless Silent is set,
 * while error dialogs are marshalled to the main UI control. ImportDataWorker stores the worker
 * and owner before calling Import; a direct call to Import leaves worker null, so Silent must then
 * be true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Xml.Schema;
using RenriVel.Utils;
using System.Security;
using System.Runtime.Serialization;
using System.Management;
using RenriVel.Storage.Mail;
using System.Net;

namespace RenriVel.Importers.Settings
{
    /// <summary>
    /// Import of other settings (from export function for accounts, settings, etc.)
    /// </summary>
    class SettingsImporter : IImporterJob
    {
        /// <summary>
        /// Set by ImportDataWorker and read only by ReportProgress.
        /// </summary>
        BackgroundWorker worker;
        /// <summary>
        /// Parent window for the message boxes shown by ReportError.
        /// </summary>
        IWin32Window owner;

        /// <summary>
        /// Either a local file path or an absolute http/https address; ReadFile decides which by
        /// the prefix and calls StartsWith on it, so it must be set before Import runs.
        /// </summary>
        public string FileName
        {
            get;
            set;
        }
        public string Password
        {
            get;
            set;
        }
        /// <summary>
        /// When true, ReportProgress sends nothing to the worker; ReportError still shows its
        /// message boxes.
        /// </summary>
        public bool Silent
        {
            get;
            set;
        }
        /// <summary>
        /// Passed to FormatterServices.GetSerializableMembers when the validation handler reads the
        /// fields of a schema exception.
        /// </summary>
        private StreamingContext context = new StreamingContext(StreamingContextStates.All);

        /// <summary>
        /// Gets the string that will be displayed in the user intarface about this importer
        /// </summary>
        public string Name { get { return Resources.Importers.Settings.SettingsImporter; } }

        /// <summary>
        /// Always return false, because this Job import the settings (wizard settings)
        /// </summary>
        public bool ImportedToLocalFolders { get { return false; } }

        /// <summary>
        /// Import data in the background
        /// </summary>
        /// <param name="worker">Returns worker - this is needed to provide functionality to report progress for the import process</param>
        /// <param name="e">Do work event args</param>
        public void ImportDataWorker(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e)
        {
            // Both fields are stored before Import because ReportProgress and ReportError read
            // them instead of taking parameters.
            this.worker = worker;
            this.owner = owner;
            Import();
        }

        /// <summary>
        /// Runs read, parse, transform, validate, version check and import in that order; each
        /// failing step reports its own outcome and returns early, so at most one final 100%
        /// progress message is sent per run.
        /// </summary>
        public void Import()
        {
            // Read file
            string xml;
            // ReadFile has already reported any failure it chose to report, so this method just
            // stops.
            if (!ReadFile(out xml))
                return;

            // Create XML document
            ReportProgress(0, Resources.Importers.Settings.ProgressCheckingXmlValidness);

            XmlDocument settingsXml;
            // On a parse error CreateXmlDocument reports ProgressXmlNotValid itself; no dialog is
            // shown.
            if (!CreateXmlDocument(xml, out settingsXml))
                return;

            // The same variable is passed as input and output, so the later steps see the document
            // as transformed for Application.ProductVersion.
            Utils.ServerSettingsTransformationManager.TryTransform(settingsXml, out settingsXml, new Version(Application.ProductVersion));

            // Validate XML
            XmlValidationError[] errors;
            // Validation runs on a re-serialised, indented copy, so line and position numbers in
            // errors refer to that copy rather than to the original file text.
            if (IsValidXml(FormatXMLForValidation(settingsXml), out errors))
            {
                // Check for Beta Version
                if (!ImportedXmlIsCurrentFormatVersion(settingsXml))
                {
                    // Reached when format-version is anything other than "2", even if the document
                    // passed schema validation.
                    ReportError(Resources.Importers.Settings.ErrorXmlFromFutureVersion,
                                Resources.Importers.Settings.ErrorXmlFromFutureVersionTitle);
                    ReportProgress(100, Resources.Importers.Settings.ProgressImportFinishedWithError);
                    return;
                }

                // Filled by ImportXml with per-category counts.
                int settingsImported = 0, settingsNotImported = 0, signaturesImported = 0, quickTextsImported = 0, templatesImported = 0, accountsImported = 0, rulesImported = 0;

                ReportProgress(0, Resources.Importers.Settings.ProgressStartingSettingsImport);

                bool isSuccess = false;

                // Import the settings
                try
                {
                    // If the document has no /settings root, nothing is imported, yet isSuccess is
                    // still set and success is reported.
                    XmlNode settingsNode = settingsXml.SelectSingleNode("/settings");
                    if (settingsNode != null)
                    {
                        // The flags select all seven categories, so one call imports settings,
                        // signatures, templates, quick texts, restrictions, accounts and rules
                        // together.
                        ServerSettings.Instance.ImportXml(settingsNode,
                                                          SettingImport.Settings |
                                                          SettingImport.Signatures |
                                                          SettingImport.Templates |
                                                          SettingImport.QuickTexts |
                                                          SettingImport.Restrictions |
                                                          SettingImport.Accounts |
                                                          SettingImport.Rules,
                                                          out settingsImported,
                                                          out settingsNotImported,
                                                          out signaturesImported,
                                                          out quickTextsImported,
                                                          out templatesImported,
                                                          out accountsImported,
                                                          out rulesImported);
                    }

                    isSuccess = true;
                }
                catch (Exception)
                {
                    // Any exception from ImportXml only changes the final progress text; its
                    // details are not shown to the user.
                    isSuccess = false;
                }

                if (isSuccess)
                {
                    ReportProgress(100, Resources.Importers.Settings.ProgressImportSuccessfully);
                }
                else
                {
                    ReportProgress(100, Resources.Importers.Settings.ProgressImportFinishedWithError);
                }
            }
            else // XML validation failed
            {
                // Import runs on the worker thread, so the error list form is created and shown
                // through SafeInvoke on the main invoke control; each error is converted to the
                // RenriVel.Settings type with its Line, Row and TranslatedMessage.
                RenriVel.Common.UI.Marshalling.SafeInvoke(UI.UIUtils.GetMainInvokeControl(), new MethodInvoker(delegate
                {
                    using (var formXmlValidationErrors = new UI.Forms.FormXmlValidationErrors(Array.ConvertAll(errors, e => new RenriVel.Settings.XmlValidationError(e.Line, e.Row, e.TranslatedMessage))) { StartPosition = FormStartPosition.CenterParent })
                    {
                        formXmlValidationErrors.ShowDialog(UI.UIUtils.GetMainInvokeControl());
                    } }), new object[] { });

                ReportProgress(100, Resources.Importers.Settings.ProgressXmlNotValid);
            }
        }

        /// <summary>
        /// Chooses one of three paths: a well-formed absolute address starting with "http:" or
        /// "https:" is downloaded, an existing local file is read, and anything else reports that
        /// the file does not exist. xml stays empty on every failure.
        /// </summary>
        private bool ReadFile(out string xml)
        {
            xml = string.Empty;

            bool isWebAddress = (FileName.StartsWith("http:") || FileName.StartsWith("https:")) && Uri.IsWellFormedUriString(FileName, UriKind.Absolute);

            if (!isWebAddress && !string.IsNullOrEmpty(FileName) && File.Exists(FileName))
            {

                try
                {
                    // Only access and IO exceptions are turned into messages here; any other
                    // exception from ReadAllText leaves this method uncaught.
                    xml = File.ReadAllText(FileName);
                    
                    return true;
                }
                catch (UnauthorizedAccessException)
                {
                    ReportError(Resources.Importers.Settings.FileUnauthorizedAccessException,
                                Resources.Importers.Settings.FileUnauthorizedAccessExceptionTitle);
                    ReportProgress(100, Resources.Importers.Settings.ProgressImportFinishedWithError);
                    return false;
                }
                catch (IOException)
                {
                    ReportError(Resources.Importers.Settings.FileIOException,
                                Resources.Importers.Settings.FileIOExceptionTitle);
                    ReportProgress(100, Resources.Importers.Settings.ProgressImportFinishedWithError);
                    return false;
                }
            }
            else if (isWebAddress)
            {
                try
                {
                    WebClient wc = new WebClient();
                    xml = wc.DownloadString(FileName);
                    return true;
                }
                catch (WebException)
                {
                    // A failed download returns false without a message box or progress update.
                    return false;
                }
            } 
            else
            {
                ReportError(Resources.Importers.Settings.FileDoesNotExistsMessage,
                            Resources.Importers.Settings.FileDoesNotExistsTitle);
                ReportProgress(100, Resources.Importers.Settings.ProgressImportFinishedWithError);
                return false;
            }
        }

        private bool CreateXmlDocument(string xml, out XmlDocument xmlDoc)
        {
            xmlDoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
            // imported text.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.LoadXml(xml);

                return true;
            }
            catch (XmlException)
            {
                ReportProgress(100, Resources.Importers.Settings.ProgressXmlNotValid);
                return false;
            }
        }

        /// <summary>
        /// Round-trips the document through an XmlWriter with indentation on, giving one element
        /// per line for the validator and the line numbers in its errors.
        /// </summary>
        private string FormatXMLForValidation(XmlDocument settingsXml)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;

            using (var xw = XmlWriter.Create(sb, settings))
                settingsXml.Save(xw);

            return sb.ToString();
        }

        /// <summary>
        /// Writes ten embedded schemas under fixed names into the temp folder, although only
        /// settings-document.xsd is added to the schema set, then reads the text once with
        /// validation on. Returns true only when no problem was collected, and removes the schema
        /// files afterwards whatever the outcome.
        /// </summary>
        private bool IsValidXml(string xml, out XmlValidationError[] errors)
        {
            string tempPath = Path.GetTempPath();
            string schema1 = Path.Combine(tempPath, "settings-core.xsd");
            string schema2 = Path.Combine(tempPath, "settings-document.xsd");
            string schema3 = Path.Combine(tempPath, "settings.xsd");
            string schema4 = Path.Combine(tempPath, "rules.xsd");
            string schema5 = Path.Combine(tempPath, "accounts.xsd");
            string schema6 = Path.Combine(tempPath, "protocol.xsd");
            string schema7 = Path.Combine(tempPath, "signatures.xsd");
            string schema8 = Path.Combine(tempPath, "quicktexts.xsd");
            string schema9 = Path.Combine(tempPath, "templates.xsd");
            string schema10 = Path.Combine(tempPath, "restrictions.xsd");
            List<XmlValidationError> errorAcc = new List<XmlValidationError>();
            try
            {
                File.WriteAllText(schema1, Resources.ServerSettings.Schema_Core_XSD);
                File.WriteAllText(schema2, Resources.ServerSettings.Schema_SettingsDocument_XSD);
                File.WriteAllText(schema3, Resources.ServerSettings.Schema_Settings_XSD);
                File.WriteAllText(schema4, Resources.ServerSettings.Schema_Rules_XSD);
                File.WriteAllText(schema5, Resources.ServerSettings.Schema_Accounts_XSD);
                File.WriteAllText(schema6, Resources.ServerSettings.Schema_Protocol_XSD);
                File.WriteAllText(schema7, Resources.ServerSettings.Schema_Signatures_XSD);
                File.WriteAllText(schema8, Resources.ServerSettings.Schema_QuickTexts_XSD);
                File.WriteAllText(schema9, Resources.ServerSettings.Schema_Templates_XSD);
                File.WriteAllText(schema10, Resources.ServerSettings.Schema_Restrictions_XSD);

                var txtReader = new XmlTextReader(new StringReader(xml));
                txtReader.XmlResolver = null;
                var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema };
                // The empty target namespace means the schema is applied to elements with no
                // namespace.
                settings.Schemas.Add("", schema2);
                // Because a handler is attached, validation problems are collected here instead of
                // thrown, so reading continues to the end and every problem ends up in errorAcc.
                settings.ValidationEventHandler += delegate(object sender, ValidationEventArgs arg)
                {
                    var ex = arg.Exception;
                    int errorLine = ex.LineNumber;
                    int errorPosition = ex.LinePosition;

                    try
                    {
                        // Reads the exception's serialisable fields by position; for each field
                        // whose name ends in "res", the values at i, i+1, i+3 and i+4 become Res,
                        // Args, Line and Row. For example, a "res" field at index 2 takes its line
                        // from index 5 and its row from index 6.
                        var members = FormatterServices.GetSerializableMembers(ex.GetType(), context);
                        var exceptionContent = FormatterServices.GetObjectData(ex, members);
                        for (int i = 0; i < exceptionContent.Length; i++)
                        {
                            if (members[i].Name.EndsWith("res") && i <= exceptionContent.Length - 4)
                            {
                                XmlValidationError error = new XmlValidationError();
                                error.Res = (string)exceptionContent[i];
                                error.Args = (string[])exceptionContent[i + 1];
                                error.Line = (int)exceptionContent[i + 3];
                                error.Row = (int)exceptionContent[i + 4];
                                error.Message = ex.Message;
                                errorAcc.Add(error);
                            }
                        }
                    }
                    catch (SecurityException)
                    {
                        // When the fields cannot be read, the line and position come from the
                        // exception's own properties and Res and Args stay unset.
                        XmlValidationError error = new XmlValidationError();
                        error.Line = errorLine;
                        error.Row = errorPosition;
                        error.Message = ex.Message;
                        errorAcc.Add(error);
                    }
                };

                var reader = XmlReader.Create(txtReader, settings);
                // Reading to the end of the text is what drives validation and raises the handler
                // for each problem.
                while (reader.Read()) { }
            }
            catch (Exception ex)
            {
                // Any exception while writing the schemas, loading them or reading the text
                // becomes a single error that has only a message; the finally block still runs
                // before the return.
                XmlValidationError error = new XmlValidationError();
                error.Message = ex.Message;
                errorAcc.Add(error);
                errors = errorAcc.ToArray();
                return false;
            }
            finally
            {
                try
                {
                    File.Delete(schema1);
                    File.Delete(schema2);
                    File.Delete(schema3);
                    File.Delete(schema4);
                    File.Delete(schema5);
                    File.Delete(schema6);
                    File.Delete(schema7);
                    File.Delete(schema8);
                    File.Delete(schema9);
                    File.Delete(schema10);
                }
                catch { }
            }

            errors = errorAcc.ToArray();
            // An empty error list is the only case treated as valid.
            return errors.Length == 0;
        }

        private bool ImportedXmlIsCurrentFormatVersion(XmlDocument xmlDoc)
        {
            // Assumes the document has a format-version element under /settings.
            string applicationFormatVersion = xmlDoc.SelectSingleNode("/settings/format-version").InnerText;
            // Exact string comparison: "2" passes, while "1", "3" or " 2" with a space are all
            // rejected.
            if (applicationFormatVersion != "2")
            {
                return false;
            }
            return true;
        }

        private void ReportProgress(int percent, string message)
        {
            // Silent suppresses progress only and leaves the worker untouched.
            if (Silent)
                return;
            worker.ReportProgress(percent, message);
        }

        private void ReportError(string message, string title)
        {
            // Shows the message box on the main UI thread through SafeInvoke, so it can be called
            // from the worker thread; owner is the dialog's parent.
            RenriVel.Common.UI.Marshalling.SafeInvoke(UI.UIUtils.GetMainInvokeControl(), new MethodInvoker(delegate
                {
                    RenriVel.Common.UI.MessageBox.Show(owner, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }), new object[] { });
        }
    }
}
