/*
 * Builds an error report for an exception and either sends it silently or shows it to the user,
 * who may choose to send it. ReportException gets a stack trace, derives a component name and a
 * short hash tag for the subject from its frames, and renders an XML report through CreateReport,
 * WriteException and writeStackFrame. In silent mode the report goes straight to
 * SendReportWithFallback. Otherwise the UI shows it and returns the user's choices about sending
 * and restarting. SendReportWithFallback gzips the XML for the service, and in interactive mode
 * writes a local file when sending fails; CustomStackFrame and CustomMethod let raw stack text
 * pass through the same frame writer.
 */
namespace RenriVel.ErrorReporter
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Compression;
    using System.Reflection;
    using System.Text;
    using System.Xml;

    using global::RenriVel.Streams;

    using global::RenriVel.ErrorReporter.ReportBugService;

    /// <summary>
    /// Provides ability to report errors.
    /// </summary>
    public class ErrorReporter : IErrorReporter
    {
        /// <summary>
        /// Brand name.
        /// </summary>
        private readonly string brandName;

        /// <summary>
        /// Version.
        /// </summary>
        private readonly string productVersion;

        /// <summary>
        /// Bug reporting URL.
        /// </summary>
        private readonly string bugReportingUrl;

        /// <summary>
        /// Application's GUID.
        /// </summary>
        private readonly string applicationGuid;

        /// <summary>
        /// Hardware GUID.
        /// </summary>
        private readonly string hwGuid;

        /// <summary>
        /// Reflected type.
        /// </summary>
        private readonly Type reflectedType;

        /// <summary>
        /// Error reporter GUI.
        /// </summary>
        private readonly IErrorReporterUI reporterUI;

        /// <summary>
        /// Default e-mail address.
        /// </summary>
        private readonly string defaultEmailAddress;

        /// <summary>
        /// Report service factory.
        /// </summary>
        private readonly Func<IReportBugService> reportServiceFactoryFunc;

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorReporter"/> class.
        /// </summary>
        /// <param name="brandName">Brand name.</param>
        /// <param name="productVersion">Version.</param>
        /// <param name="bugReportingUrl">Bug reporting URL.</param>
        /// <param name="applicationGuid">Application's GUID.</param>
        /// <param name="hwGuid">Hardware GUID.</param>
        /// <param name="reflectedType">Reflected type.</param>
        /// <param name="reporterUI">Error reporter GUI.</param>
        /// <param name="defaultEmailAddress">Default e-mail address.</param>
        /// <param name="reportServiceFactoryFunc">Optional: report service factory.</param>
        public ErrorReporter(
            string brandName,
            string productVersion,
            string bugReportingUrl,
            string applicationGuid,
            string hwGuid,
            Type reflectedType,
            IErrorReporterUI reporterUI,
            string defaultEmailAddress,
            Func<IReportBugService> reportServiceFactoryFunc = null)
        {
            this.applicationGuid = applicationGuid;
            this.brandName = brandName;
            this.productVersion = productVersion;
            this.bugReportingUrl = bugReportingUrl;
            this.hwGuid = hwGuid;
            this.reflectedType = reflectedType;
            this.reporterUI = reporterUI;
            this.defaultEmailAddress = defaultEmailAddress;

            // When no factory is given, every report service is a new Report instance.
            // CreateReportService calls the factory once per send, so no service object is kept
            // between reports.
            if (reportServiceFactoryFunc != null)
            {
                this.reportServiceFactoryFunc = reportServiceFactoryFunc;
            }
            else
            {
                this.reportServiceFactoryFunc = () => new Report();
            }
        }

        /// <inheritdoc />
        public bool ReportException(Exception e, ReporterMode mode) => this.ReportException(e, false, mode);

        /// <summary>
        /// Returns true only when the user asked for a restart in the error form. Silent mode never
        /// shows UI and returns false whether or not sending succeeds.
        /// </summary>
        public bool ReportException(Exception e, bool showRestart, ReporterMode mode)
        {
            StackTrace stackTrace = this.GetStackTrace(e);

            string component, toHashKey;
            // The initial key is the exception type's full name, so identical call paths with
            // different messages share one key. For example, an InvalidOperationException thrown
            // in System.Linq.Enumerable.First, called from RenriVel.Ui.Form.Load in assembly
            // RenriVel, gives the key
            // "System.InvalidOperationExceptionSystem.Core.System.Linq.Enumerable.First\nRenriVel.RenriVel.Ui.Form.Load\n"
            // and the component "RenriVel.Ui.Form".
            FindComponentAndHashingKey(
                stackTrace.GetFrames(),
                e.Message,
                e.GetType().FullName,
                out component,
                out toHashKey);
            // The 20-byte SHA-1 digest becomes a 28-character Base64 tag in the subject, so equal
            // keys give equal tags. ASCII encoding turns any non-ASCII character in the key into
            // '?' before hashing.
            var str = Convert.ToBase64String(System.Security.Cryptography.SHA1.Create().ComputeHash(Encoding.ASCII.GetBytes(toHashKey)));
            // Line breaks become spaces to keep the subject on one line, e.g. "RenriVel.Ui.Form:
            // Bad value [tag]".
            string subject = string.Format("{0}: {1} [{2}]", component, e.Message.Replace('\r', ' ').Replace('\n', ' '), str);
            // This plain-text header is sent as the error message, shown at the top of the form,
            // and written to the fallback file; the XML report follows it separately.
            string errorMessage = string.Format(
                "{0} ({1})\r\nWindows: {2}, Framework: {3}\r\nThe following error has occurred:\r\n{4}\r\n",
                this.brandName,
                this.productVersion,
                Environment.OSVersion,
                Environment.Version,
                e.ToString());

            // The report is built before the mode check so that both paths send the same XML, and
            // its "silent" element records the mode. If building it fails, it is an empty string
            // and the header is still sent.
            string attachedMessage = this.CreateReport(e, stackTrace, mode == ReporterMode.Silent);

            if (mode == ReporterMode.Silent)
            {
                this.SendReportWithFallback(subject, mode, errorMessage, attachedMessage, null, this.defaultEmailAddress);
                return false;
            }

            // The user sees the header and the full XML. The form also returns the description and
            // e-mail address the user entered, and these replace the default address when sending.
            ErrorFormResult result = this.reporterUI.ShowErrorForm(
                errorMessage + "\r\n\r\n" + attachedMessage,
                showRestart,
                this.defaultEmailAddress);

            // When the user declines to send, nothing leaves the process and no local file is
            // written.
            if (result.SendError)
            {
                this.SendReportWithFallback(subject, mode, errorMessage, attachedMessage, result.Description, result.Email);
            }

            return result.Restart;
        }

        /// <inheritdoc />
        public void ReportInfo(string info)
        {
            // Info is passed as the exception, so its own Stack is used as the trace, and the
            // report is always silent with no restart option.
            this.ReportException(new Info(info, 2), false, ReporterMode.Silent);
        }

        /// <summary>
        /// Gets stack trace from exception object.
        /// </summary>
        /// <param name="e">Exception object.</param>
        /// <returns>Stack trace.</returns>
        private StackTrace GetStackTrace(Exception e)
        {
            // Info carries its own stack trace, which is used even when the Info object was never
            // thrown.
            if (e is Info)
            {
                return ((Info)e).Stack;
            }

            // A non-null StackTrace string means the exception was thrown, so its frames, with
            // file and line data, can be read from it.
            if (e.StackTrace != null)
            {
                return new StackTrace(e, true);
            }

            // The warning lands in e.Data and so appears in the report's data element as
            // ErrorReporter_Warning. Skipping two frames drops this method and the three-argument
            // ReportException, so the trace starts at the caller of that method.
            e.Data["ErrorReporter Warning"] = "Exception's stack trace is null, stack trace at error reporter call is shown instead";
            return new StackTrace(2, true);
        }

        /// <summary>
        /// Parses help information from exception stack trace.
        /// </summary>
        /// <param name="frames">Stack trace of exception.</param>
        /// <param name="exceptionMessage">Exception message.</param>
        /// <param name="initialKey">Initial hashing key.</param>
        /// <param name="component">Output parameter for name of component which has caused the exception.</param>
        /// <param name="key">Output parameter for computed hash key.</param>
        private static void FindComponentAndHashingKey(StackFrame[] frames, string exceptionMessage, string initialKey, out string component, out string key)
        {
            // "Unknown" stays as the component when no frame belongs to a RenriVel namespace or
            // when there are no frames.
            component = "Unknown";
            key = initialKey;

            if (frames != null)
            {
                foreach (StackFrame frame in frames)
                {
                    MethodBase method = frame.GetMethod();
                    // Frames without a method or declaring type add nothing to the key and cannot
                    // set the component.
                    if (method == null || method.DeclaringType == null)
                    {
                        continue;
                    }

                    // The key grows by one "Assembly.Namespace.Type.Method\n" line per frame, from
                    // the throw site outward. It includes the first RenriVel. frame and stops
                    // after it; with no such frame every frame is added and component stays
                    // "Unknown".
                    key += frame.GetMethod().DeclaringType.Assembly.GetName().Name + "." + frame.GetMethod().DeclaringType.FullName + "." + frame.GetMethod().Name + "\n";
                    // The prefix includes the trailing dot, so a type named just "RenriVel" or
                    // "RenriVelX.Foo" does not match.
                    if (frame.GetMethod().DeclaringType.FullName.StartsWith("RenriVel."))
                    {
                        component = frame.GetMethod().DeclaringType.FullName;
                        break;
                    }
                }
            }
            else
            {
                // With no frames, the message takes the place of the call path, so different
                // messages give different tags.
                key += exceptionMessage;
            }
        }

        /// <summary>
        /// Last resort error storing procedure.
        /// </summary>
        /// <param name="error">Error message.</param>
        /// <param name="errorMessage">Describing message.</param>
        /// <param name="attachedMessage">Error message with more info.</param>
        private string StoreError(string error, string errorMessage, string attachedMessage)
        {
            // The file goes into the user's documents folder. Its name carries a timestamp to the
            // second, e.g. "bug.<yyyyMMddHHmmss>.txt", and the backslash separator assumes Windows
            // paths.
            string file = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\bug." + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt";

            using (StreamWriter w = new StreamWriter(file))
            {
                // The first line holds the send error; the header and the XML follow unchanged, so
                // the file holds everything the service would have received, uncompressed.
                w.WriteLine(error);
                w.Write(errorMessage);
                w.Write(attachedMessage);
            }

            return file;
        }

        /// <summary>
        /// Stores report to local filesystem so user could send it manually.
        /// </summary>
        /// <param name="error">Error message.</param>
        /// <param name="errorMessage">Describing message.</param>
        /// <param name="attachedMessage">Error message with more info.</param>
        private void ManualSendProcedure(string error, string errorMessage, string attachedMessage)
        {
            try
            {
                var reportPathName = this.StoreError("Failed to send:" + error, errorMessage, attachedMessage);
                // Only the file name, not the full path, is passed to the UI message.
                this.reporterUI.ShowCouldNotSendReportMessage(error, Path.GetFileName(reportPathName));
            }
            catch (Exception ex)
            {
                // Any failure while creating or writing the file is reported through the UI by its
                // message alone, so nothing is thrown back to ReportException.
                this.reporterUI.ShowFailedCreatingErrorFileMessage(ex.Message);
            }
        }

        /// <summary>
        /// Creates a report service.
        /// </summary>
        private IReportBugService CreateReportService()
        {
            var reportService = this.reportServiceFactoryFunc();
            // A null URL keeps whatever address the service object already has; any other value,
            // even an empty string, replaces it.
            if (this.bugReportingUrl != null)
            {
            reportService.Url = this.bugReportingUrl;
            }

            return reportService;
        }

        /// <summary>
        /// Sends report to error database. Stores report to local filesystem on failure.
        /// </summary>
        /// <param name="subject">Report subject.</param>
        /// <param name="mode">Reporter mode.</param>
        /// <param name="errorMessage">Describing message.</param>
        /// <param name="attachedMessage">Error message with more info.</param>
        /// <param name="userDescription">User description.</param>
        /// <param name="email">User's e-mail address.</param>
        private void SendReportWithFallback(
            string subject,
            ReporterMode mode,
            string errorMessage,
            string attachedMessage,
            string userDescription,
            string email)
        {
            ScatteredMemoryStream ms = new ScatteredMemoryStream();
            // Only the XML attachment is compressed; the subject and the header travel as plain
            // strings. The gzip stream must be closed before the bytes are taken, so that its
            // final block is written.
            using (GZipStream stream = new GZipStream(ms, CompressionMode.Compress, false))
            {
                var attachedMessageBytes = Encoding.UTF8.GetBytes(attachedMessage);
                stream.Write(attachedMessageBytes, 0, attachedMessageBytes.Length);
            }

            var attachedMessageBlob = ms.ToArray();

            try
            {
                var reportService = this.CreateReportService();
                // The last argument tells the service whether the report came from silent mode,
                // matching the "silent" element inside the XML.
                reportService.ReportBug4(subject, this.applicationGuid, this.hwGuid, userDescription, email, Environment.MachineName, errorMessage, attachedMessageBlob, mode == ReporterMode.Silent);
            }
            catch (Exception sendEx)
            {
                // Failures in silent mode are dropped without trace, so that a background report
                // never interrupts the user.
                if (mode != ReporterMode.Silent)
                {
                    // The outer and inner messages are joined without a separator. The
                    // uncompressed XML is passed here, since the fallback file is written as text.
                    this.ManualSendProcedure(sendEx.Message + (sendEx.InnerException != null ? sendEx.InnerException.Message : string.Empty), errorMessage, attachedMessage);
                }
            }
        }

        /// <summary>
        /// Writes information about exception to XML writer.
        /// </summary>
        /// <param name="writer">XML writer.</param>
        /// <param name="e">Exception to be serialized.</param>
        /// <param name="stackTrace">Stack trace of exception.</param>
        private void WriteException(XmlWriter writer, Exception e, StackTrace stackTrace = null)
        {
            // The given trace is used only for the top exception. Inner exceptions arrive without
            // one, so their frames come from the exception objects themselves.
            var stackFrames = stackTrace != null ? stackTrace.GetFrames() : null;
            if (stackFrames == null)
            {
                stackFrames = new StackTrace(e, true).GetFrames();
            }

            writer.WriteStartElement("exception");
            writer.WriteElementString("type", e.GetType().FullName);
            writer.WriteElementString("message", e.Message);
            writer.WriteElementString("source", e.Source);

            writer.WriteStartElement("stack");
            try
            {
                // If the frame array is null or writing any frame throws, the catch below appends
                // one frame that holds the whole raw StackTrace text. Frames written before the
                // failure stay in the output.
                foreach (var stackFrame in stackFrames)
                {
                    writeStackFrame(writer, stackFrame);
                }
            }
            catch
            {
                if (!string.IsNullOrEmpty(e.StackTrace))
                {
                    // The raw text becomes the frame's method name, with empty module, assembly
                    // and type fields and an empty parameter list.
                    var stackFrame = new CustomStackFrame(e.StackTrace, this.reflectedType);
                    writeStackFrame(writer, stackFrame);
                }
            }

            writer.WriteEndElement();

            writer.WriteStartElement("data");
            // Keys and values go through ToString, and spaces in keys become underscores because
            // XML element names cannot contain spaces. For example, the "ErrorReporter Warning"
            // key becomes the <ErrorReporter_Warning> element.
            foreach (DictionaryEntry item in e.Data)
            {
                writer.WriteElementString((item.Key ?? string.Empty).ToString().Replace(' ', '_'), (item.Value ?? string.Empty).ToString());
            }

            writer.WriteEndElement();

            // Inner exceptions nest recursively, each in its own inner element, so a chain of
            // three exceptions gives three nested exception elements.
            if (e.InnerException != null)
            {
                writer.WriteStartElement("inner");
                this.WriteException(writer, e.InnerException);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Serializes stack frame to XML.
        /// </summary>
        /// <param name="writer">XML writer.</param>
        /// <param name="frame">Stack frame.</param>
        private static void writeStackFrame(XmlWriter writer, StackFrame frame)
        {
            MethodBase method = frame.GetMethod();

            // A frame without a method is skipped entirely, with no empty frame element left
            // behind.
            if (method == null)
            {
                return;
            }

            writer.WriteStartElement("frame");
            writer.WriteStartElement("method");
            writer.WriteElementString("modulename", method.Module != null ? method.Module.Name : string.Empty);
            // The metadata token, together with the module name, identifies the method even when
            // symbol files are missing. CustomMethod reports 0 here.
            writer.WriteElementString("metadatatoken", method.MetadataToken.ToString());

            if (method.DeclaringType != null)
            {
                writer.WriteElementString("assembly", method.DeclaringType.Assembly.GetName().Name);
                writer.WriteElementString("type", method.DeclaringType.FullName);
            }
            else
            {
                writer.WriteElementString("assembly", string.Empty);
                writer.WriteElementString("type", string.Empty);
            }

            writer.WriteElementString("name", method.Name);

            // Only MethodInfo can be a generic method, so constructors never get a
            // genericarguments element.
            if ((method is MethodInfo) && ((MethodInfo)method).IsGenericMethod)
            {
                var genericArgs = ((MethodInfo)method).GetGenericArguments();
                writer.WriteStartElement("genericarguments");
                foreach (var genericArg in genericArgs)
                {
                    writer.WriteStartElement("argument");
                    writer.WriteElementString("assembly", genericArg.Assembly.GetName().Name);
                    writer.WriteElementString("type", genericArg.FullName);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }

            writer.WriteStartElement("parameters");
            foreach (ParameterInfo param in method.GetParameters())
            {
                writer.WriteStartElement("parameter");
                // When the parameter type is null, the parameter element holds only its name.
                if (param.ParameterType != null)
                {
                    writer.WriteElementString("assembly", param.ParameterType.Assembly.GetName().Name);
                    writer.WriteElementString("type", param.ParameterType.FullName);
                }

                writer.WriteElementString("name", param.Name);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndElement();
            // Offsets are written in hexadecimal without a prefix, e.g. an IL offset of 26 becomes
            // "1a". An unknown offset of -1 becomes "ffffffff".
            writer.WriteElementString("offset", Convert.ToString(frame.GetILOffset(), 16));
            writer.WriteElementString("nativeoffset", Convert.ToString(frame.GetNativeOffset(), 16));

            string fileName = frame.GetFileName();
            // The file name, line and column come only from symbol data, so without a PDB these
            // elements are omitted. A zero line or column means the value is not available.
            if (fileName != null)
            {
                writer.WriteElementString("filename", fileName);
            }

            int fileLine = frame.GetFileLineNumber();
            if (fileLine != 0)
            {
                writer.WriteElementString("line", Convert.ToString(fileLine));
            }

            int fileColumn = frame.GetFileColumnNumber();
            if (fileColumn != 0)
            {
                writer.WriteElementString("column", Convert.ToString(fileColumn));
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Creates information about exception using XML output.
        /// </summary>
        /// <param name="e">Exception to be reported.</param>
        /// <param name="stackTrace">Stack trace of exception.</param>
        /// <param name="silent">If true, report has been generated in silent mode (no user action requested).</param>
        private string CreateReport(Exception e, StackTrace stackTrace, bool silent)
        {
            // Any failure while building the report, including reading process modules, drops the
            // whole XML and returns an empty string.
            try
            {
                StringBuilder sb = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();
                // With character checking turned off, control characters in exception messages or
                // data do not make the writer throw.
                settings.CheckCharacters = false;
                settings.Indent = true;
                settings.IndentChars = "  ";
                settings.Encoding = Encoding.UTF8;
                settings.OmitXmlDeclaration = true;
                XmlWriter writer = XmlWriter.Create(sb, settings);
                // The root element carries a namespace, and every nested element written
                // afterwards inherits it.
                writer.WriteStartElement("report", "http://vendor.example/ns/report");

                writer.WriteStartElement("product");
                writer.WriteElementString("name", this.brandName);
                writer.WriteElementString("version", this.productVersion);
                writer.WriteEndElement();

                writer.WriteStartElement("silent");
                // WriteValue writes the boolean in XML form, so this element holds "true" or
                // "false" in lowercase.
                writer.WriteValue(silent);
                writer.WriteEndElement();

                writer.WriteStartElement("environment");
                writer.WriteElementString("osversion", Environment.OSVersion.ToString());
                writer.WriteElementString("frameworkversion", Environment.Version.ToString());
                writer.WriteEndElement();

                this.WriteException(writer, e, stackTrace);

                writer.WriteStartElement("modules");
                // Each module loaded into the process is listed with its version resource fields;
                // a field missing from the resource is written as an empty element.
                foreach (ProcessModule module in Process.GetCurrentProcess().Modules)
                {
                    writer.WriteStartElement("module");
                    writer.WriteElementString("name", module.ModuleName);
                    writer.WriteElementString("filename", module.FileVersionInfo.FileName);
                    writer.WriteElementString("internalname", module.FileVersionInfo.InternalName);
                    writer.WriteElementString("originalfilename", module.FileVersionInfo.OriginalFilename);
                    writer.WriteElementString("fileversion", module.FileVersionInfo.FileVersion);
                    writer.WriteElementString("filedescription", module.FileVersionInfo.FileDescription);
                    writer.WriteElementString("product", module.FileVersionInfo.ProductName);
                    writer.WriteElementString("productversion", module.FileVersionInfo.ProductVersion);
                    writer.WriteElementString("debug", module.FileVersionInfo.IsDebug.ToString());
                    writer.WriteElementString("patched", module.FileVersionInfo.IsPatched.ToString());
                    writer.WriteElementString("prerelease", module.FileVersionInfo.IsPreRelease.ToString());
                    writer.WriteElementString("privatebuild", module.FileVersionInfo.IsPrivateBuild.ToString());
                    writer.WriteElementString("specialbuild", module.FileVersionInfo.IsSpecialBuild.ToString());
                    writer.WriteElementString("language", module.FileVersionInfo.Language);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();

                writer.WriteEndElement();

                // Closing the writer flushes the buffered output into the StringBuilder; calling
                // ToString before this would return an incomplete report.
                writer.Close();

                return sb.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Stack frame with custom text (method name).
        /// </summary>
        private class CustomStackFrame : StackFrame
        {
            /// <summary>
            /// Stack frame text.
            /// </summary>
            private readonly string text;

            /// <summary>
            /// Reflected type.
            /// </summary>
            private readonly Type reflectedType;

            /// <summary>
            /// Initializes a new instance of the <see cref="CustomStackFrame"/> class.
            /// </summary>
            /// <param name="text">Stack frame text.</param>
            /// <param name="reflectedType">Reflected type.</param>
            public CustomStackFrame(string text, Type reflectedType)
            {
                this.text = text;
                this.reflectedType = reflectedType;
            }

            /// <inheritdoc />
            public override MethodBase GetMethod()
            {
                // Each call builds a new CustomMethod. Its null DeclaringType and Module make
                // writeStackFrame write empty assembly, type and module name fields.
                return new CustomMethod(this.text, this.reflectedType);
            }
        }

        /// <summary>
        /// Custom method with custom text (method name)
        /// </summary>
        private class CustomMethod : MethodBase
        {
            /// <summary>
            /// Method name.
            /// </summary>
            private string text;

            /// <summary>
            /// Reflected type.
            /// </summary>
            private Type reflectedType;

            /// <summary>
            /// Initializes a new instance of the <see cref="CustomMethod"/> class.
            /// </summary>
            /// <param name="text">Method name.</param>
            /// <param name="reflectedType">Reflected type.</param>
            public CustomMethod(string text, Type reflectedType)
            {
                // The reflected type is exposed only through ReflectedType, which writeStackFrame
                // never reads. The text becomes the Name written into the report.
                this.text = text;
                this.reflectedType = reflectedType;
            }

            /// <inheritdoc />
            public override Module Module => null;

            /// <inheritdoc />
            public override int MetadataToken => 0;

            /// <inheritdoc />
            public override MethodAttributes Attributes => MethodAttributes.Public;

            /// <inheritdoc />
            public override Type DeclaringType => null;

            /// <inheritdoc />
            public override MemberTypes MemberType => MemberTypes.Method;

            /// <inheritdoc />
            public override RuntimeMethodHandle MethodHandle => new RuntimeMethodHandle();

            /// <inheritdoc />
            public override string Name => this.text;

            /// <inheritdoc />
            public override Type ReflectedType => this.reflectedType;

            /// <inheritdoc />
            public override object[] GetCustomAttributes(bool inherit)
            {
                // No attributes are reported whatever the arguments, so checks for attributes on
                // this method find none.
                return new object[0];
            }

            /// <inheritdoc />
            public override object[] GetCustomAttributes(Type attributeType, bool inherit)
            {
                return new object[0];
            }

            /// <inheritdoc />
            public override MethodImplAttributes GetMethodImplementationFlags()
            {
                return MethodImplAttributes.ManagedMask;
            }

            /// <inheritdoc />
            public override ParameterInfo[] GetParameters()
            {
                // An empty parameter list makes writeStackFrame write an empty parameters element
                // for the raw stack text.
                return new ParameterInfo[0];
            }

            /// <inheritdoc />
            public override object Invoke(object obj, BindingFlags invokeAttr, Binder binder, object[] parameters, System.Globalization.CultureInfo culture)
            {
                // The method stands only for text and cannot run; invoking it does nothing and
                // returns null.
                return null;
            }

            /// <inheritdoc />
            public override bool IsDefined(Type attributeType, bool inherit)
            {
                // Consistent with GetCustomAttributes, no attribute type is ever defined here.
                return false;
            }
        }
    }
}
