/*
 * Rebuilds a crash report from its XML form by walking the document once, forward only, with a
 * single XmlReader that every helper shares. Read expects the children of the report element in a
 * fixed order: optional product, optional silent, then environment and exception, then optional
 * modules and debugimages. It hands the reader to one helper per element, and each helper consumes
 * exactly its own element, start tag to end tag, so the next caller starts on the following
 * sibling. A missing required element, a wrong order or an unparsable value raises an exception
 * instead of returning a partial report.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Xml;

namespace BugMe.Report
{
    public static class XmlReportReader
    {
        /// <summary>
        /// Every name match below uses this namespace, so an element with the right local name in
        /// any other namespace is not recognised.
        /// </summary>
        private static readonly string Namespace = "http://zaltavik.com/ns/report";


        public static CrashReport Read(Stream stream)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // Whitespace nodes between elements are dropped, so each read below lands directly on
            // the next element.
            settings.IgnoreWhitespace = true;
            // The reader is never closed here, so the stream stays open and remains the caller's
            // to dispose.
            XmlReader reader = XmlReader.Create(stream, settings);

            string productName = string.Empty;
            Version productVersion = new Version();

            bool silent = false;
            EnvironmentInformation environment;
            ExceptionInformation exception;
            List<ModuleInformation> modules = new List<ModuleInformation>();
            List<DebugImageInformation> debugImages = new List<DebugImageInformation>();

            bool useAssemblyVersion = true;

            // Throws XmlException unless the root is report in the expected namespace.
            reader.ReadStartElement("report", Namespace);

            if (reader.IsStartElement("product", Namespace))
            {
                reader.ReadStartElement();
                productName = reader.ReadElementContentAsString("name", Namespace);
                // The version text must parse as a Version, such as "1.2.3"; malformed text
                // throws.
                productVersion = new Version(reader.ReadElementContentAsString("version", Namespace));
                reader.ReadEndElement();
                // An explicit product block takes priority over the module fallback further down.
                useAssemblyVersion = false;
            }

            if (reader.IsStartElement("silent", Namespace))
            {
                silent = reader.ReadElementContentAsBoolean("silent", Namespace);
            }

            // Environment and exception are required, and they must appear in this order.
            environment = ReadEnvironment(reader);
            
            exception = ReadException(reader);

            if (reader.IsStartElement("modules", Namespace))
            {
                reader.ReadStartElement();

                while (reader.IsStartElement("module", Namespace))
                {
                    modules.Add(ReadModule(reader));
                }

                reader.ReadEndElement();
            }

            if (reader.IsStartElement("debugimages", Namespace))
            {
                // An empty debugimages element has no end tag, so ReadStartElement followed by
                // ReadEndElement would fail on it; Skip consumes it in one step.
                if (reader.IsEmptyElement)
                {
                    reader.Skip();
                }
                else
                {
                    reader.ReadStartElement();

                    while (reader.IsStartElement("debugimage", Namespace))
                    {
                        DebugImageInformation image = ReadDebugImage(reader);
                        // The helper returns null for an entry it cannot use, and such entries are
                        // dropped rather than stored.
                        if (image != null)
                        {
                            debugImages.Add(image);
                        }
                    }

                    reader.ReadEndElement();
                }
            }

            // Any remaining start element is skipped together with its subtree, whatever its name,
            // so that ReadEndElement can then consume the closing report tag.
            while (reader.IsStartElement())
            {
                // future extension
                reader.Skip();
            }

            reader.ReadEndElement();

            // Without a product block, the report takes its name and version from the first
            // module. For example, a first module with product "App" and version "2.0.1" gives
            // "App" 2.0.1. A first module named "x.vshost.exe" is not used, and neither is an
            // empty module list, so the empty name and version 0.0 remain.
            if (useAssemblyVersion && 
                modules.Count > 0 && 
                !modules[0].FileName.EndsWith(".vshost.exe"))
            {
                productName = modules[0].ProductName;
                productVersion = new Version(modules[0].ProductVersion);
            }

            return new CrashReport(productName,
                                   productVersion,
                                   silent,
                                   environment,
                                   exception,
                                   modules,
                                   debugImages);
        }

        /// <summary>
        /// Reads one debugimage by collecting its children into a dictionary keyed by local name,
        /// so they may come in any order and unknown names are ignored. When a name repeats, the
        /// last value wins. An empty element, or one without both modulename and debugid, yields
        /// null; the other four fields become null when they are absent.
        /// </summary>
        private static DebugImageInformation ReadDebugImage(XmlReader reader)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            if (reader.IsEmptyElement)
            {
                reader.Skip();
                return null;
            }

            reader.ReadStartElement("debugimage", Namespace);

            while (reader.IsStartElement())
            {
                string name = reader.LocalName;
                dict[name] = reader.ReadElementContentAsString();
            }

            reader.ReadEndElement();

            string moduleName;
            string debugId;
            if (!dict.TryGetValue("modulename", out moduleName) ||
                !dict.TryGetValue("debugid", out debugId))
            {
                return null;
            }

            return new DebugImageInformation(
                moduleName,
                dict.GetValueOrDefault("codefile"),
                dict.GetValueOrDefault("codeid"),
                debugId,
                dict.GetValueOrDefault("debugfile"),
                dict.GetValueOrDefault("debugchecksum"));
        }

        private static EnvironmentInformation ReadEnvironment(XmlReader reader)
        {
            // The four children are required, and they must appear in exactly this order.
            reader.ReadStartElement("environment", Namespace);

            string osVersion = reader.ReadElementContentAsString("osversion", Namespace);
            string frameworkVersion = reader.ReadElementContentAsString("frameworkversion", Namespace);
            string cultureName = reader.ReadElementContentAsString("culture", Namespace);
            string uiCultureName = reader.ReadElementContentAsString("uiculture", Namespace);

            reader.ReadEndElement();

            return new EnvironmentInformation(osVersion, frameworkVersion, cultureName, uiCultureName);
        }

        /// <summary>
        /// Reads type, message and source, then a stack, a data block and an optional inner
        /// exception, which recurses, so nesting depth follows the depth of the XML.
        /// </summary>
        private static ExceptionInformation ReadException(XmlReader reader)
        {
            List<StackFrameInformation> frames = new List<StackFrameInformation>();
            Dictionary<string, string> data = new Dictionary<string, string>();
            ExceptionInformation inner = null;

            reader.ReadStartElement("exception", Namespace);

            string type = reader.ReadElementContentAsString("type", Namespace);
            string message = reader.ReadElementContentAsString("message", Namespace);
            string source = reader.ReadElementContentAsString("source", Namespace);

            // ReadStartElement consumes an empty stack element whole, while a stack that has
            // content also needs its frames and end tag read.
            if (!reader.IsEmptyElement)
            {
                reader.ReadStartElement("stack", Namespace);

                while (reader.IsStartElement("frame", Namespace))
                {
                    frames.Add(ReadStackFrame(reader));
                }

                reader.ReadEndElement();
            }
            else
            {
                reader.ReadStartElement("stack", Namespace);
            }

            // IsEmptyElement is true only for a self-closing data element. Anything else goes
            // through the branch below, which requires a data element to be present.
            if (reader.IsEmptyElement && reader.IsStartElement("data", Namespace)) // <data /> - empty
            {
                reader.Skip();
            }
            else
            {
                reader.ReadStartElement("data", Namespace);

                while (reader.IsStartElement())
                {
                    // Keys use the qualified name, including any prefix. A repeated child name
                    // makes Dictionary.Add throw.
                    data.Add(reader.Name, reader.ReadElementContentAsString());
                }

                reader.ReadEndElement();
            }

            // The inner element wraps a complete exception element, which is why its own start and
            // end tags are read around the recursive call.
            if (reader.IsStartElement("inner", Namespace))
            {
                reader.ReadStartElement();
                inner = ReadException(reader);
                reader.ReadEndElement();
            }

            reader.ReadEndElement();

            return new ExceptionInformation(type, message, source, frames, inner, data);
        }

        private static StackFrameInformation ReadStackFrame(XmlReader reader)
        {
            int offset;
            int nativeOffset = 0;
            string filename = string.Empty;
            int line = 0;
            int column = 0;

            reader.ReadStartElement("frame", Namespace);

            MethodInformation method = ReadMethod(reader);

            // Offsets are stored as hexadecimal text, so "1A" gives 26. Eight hex digits with the
            // top bit set, such as "FFFFFFFF", come back as negative numbers (-1).
            offset = Convert.ToInt32(reader.ReadElementContentAsString("offset", Namespace), 16);

            // The four elements that follow are optional but ordered. Each one that is absent
            // keeps the default given above: 0 or the empty string.
            if (reader.IsStartElement("nativeoffset", Namespace))
            {
                nativeOffset = Convert.ToInt32(reader.ReadElementContentAsString(), 16);
            }

            if (reader.IsStartElement("filename", Namespace))
            {
                filename = reader.ReadElementContentAsString();
            }

            if (reader.IsStartElement("line", Namespace))
            {
                line = reader.ReadElementContentAsInt();
            }

            if (reader.IsStartElement("column", Namespace))
            {
                column = reader.ReadElementContentAsInt();
            }

            reader.ReadEndElement();

            return new StackFrameInformation(method, offset, nativeOffset, filename, line, column);
        }

        private static MethodInformation ReadMethod(XmlReader reader)
        {
            string moduleName = string.Empty;
            int metadataToken = 0;
            List<TypeInformation> genericArgs = null;
            List<ParameterInformation> parameters = null;

            // The children must appear in this order: optional modulename, optional metadatatoken,
            // the declaring type's assembly and type, name, optional genericarguments, optional
            // parameters.
            reader.ReadStartElement("method", Namespace);

            if (reader.IsStartElement("modulename", Namespace))
            {
                moduleName = reader.ReadElementContentAsString();
            }

            if (reader.IsStartElement("metadatatoken", Namespace))
            {
                metadataToken = reader.ReadElementContentAsInt();
            }

            var type = ReadType(reader);
            string name = reader.ReadElementContentAsString("name", Namespace);

            if (reader.IsStartElement("genericarguments", Namespace))
            {
                // The list stays null when the element is absent; when the element is present but
                // has no argument children, the list is empty.
                genericArgs = new List<TypeInformation>();

                reader.ReadStartElement();

                while (reader.IsStartElement("argument", Namespace))
                {
                    reader.ReadStartElement();
                    genericArgs.Add(ReadType(reader));
                    reader.ReadEndElement();
                }

                reader.ReadEndElement();
            }

            if (reader.IsStartElement("parameters", Namespace))
            {
                parameters = new List<ParameterInformation>();

                if (!reader.IsEmptyElement)
                {
                    reader.ReadStartElement();

                    while (reader.IsStartElement("parameter", Namespace))
                    {
                        parameters.Add(ReadParameter(reader));
                    }

                    reader.ReadEndElement();
                }
                else
                {
                    // An empty parameters element still produces an empty list, which differs from
                    // the null left when the element is absent altogether.
                    reader.ReadStartElement();
                }
            }

            reader.ReadEndElement();

            return new MethodInformation(moduleName, metadataToken, type, name, genericArgs, parameters);
        }

        /// <summary>
        /// Reads two sibling elements in the current position without any wrapping element, so the
        /// caller owns whatever container surrounds them.
        /// </summary>
        private static TypeInformation ReadType(XmlReader reader)
        {
            string assembly = reader.ReadElementContentAsString("assembly", Namespace);
            string typeName = reader.ReadElementContentAsString("type", Namespace);

            return new TypeInformation(assembly, typeName);
        }

        private static ParameterInformation ReadParameter(XmlReader reader)
        {
            reader.ReadStartElement("parameter", Namespace);

            TypeInformation type = ReadType(reader);
            string name = reader.ReadElementContentAsString("name", Namespace);

            reader.ReadEndElement();

            return new ParameterInformation(type, name);
        }

        /// <summary>
        /// All fourteen children are required, in this exact order. The five flags go through
        /// Convert.ToBoolean, which accepts "true" or "false" in any case and throws on any other
        /// text.
        /// </summary>
        private static ModuleInformation ReadModule(XmlReader reader)
        {
            reader.ReadStartElement("module", Namespace);

            string moduleName = reader.ReadElementContentAsString("name", Namespace);
            string filename = reader.ReadElementContentAsString("filename", Namespace);
            string internalName = reader.ReadElementContentAsString("internalname", Namespace);
            string originalName = reader.ReadElementContentAsString("originalfilename", Namespace);
            string fileVersion = reader.ReadElementContentAsString("fileversion", Namespace);
            string fileDescription = reader.ReadElementContentAsString("filedescription", Namespace);
            string productName = reader.ReadElementContentAsString("product", Namespace);
            string productVersion = reader.ReadElementContentAsString("productversion", Namespace);
            bool debug = Convert.ToBoolean(reader.ReadElementContentAsString("debug", Namespace));
            bool patched = Convert.ToBoolean(reader.ReadElementContentAsString("patched", Namespace));
            bool preRelease = Convert.ToBoolean(reader.ReadElementContentAsString("prerelease", Namespace));
            bool privateBuild = Convert.ToBoolean(reader.ReadElementContentAsString("privatebuild", Namespace));
            bool specialBuild = Convert.ToBoolean(reader.ReadElementContentAsString("specialbuild", Namespace));
            string language = reader.ReadElementContentAsString("language", Namespace);

            reader.ReadEndElement();

            return new ModuleInformation(moduleName,
                                         filename,
                                         internalName,
                                         originalName,
                                         fileVersion,
                                         fileDescription,
                                         productName,
                                         productVersion,
                                         debug,
                                         patched,
                                         preRelease,
                                         privateBuild,
                                         specialBuild,
                                         language);
        }
    }
}
