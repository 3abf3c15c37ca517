/*
 * Exposes XSD schemas embedded as manifest resources in the executing assembly. Each property
 * opens a new resource stream on every get, and the caller owns and must dispose that stream.
 * GetSchemaSet reads ten of these streams into one XmlSchemaSet, giving each its own target
 * namespace. AddAndDispose disposes each stream once it has been added.
 */
using System;
using System.Xml.Schema;
using System.Xml;
using System.IO;
using System.Reflection;

namespace RenriVel.Resources.Settings {
	public static class SchemaProvider {
		/// <summary>
		/// Each get opens a separate stream, so reading one property's stream never moves the
		/// position of another.
		/// </summary>
		public static Stream Accounts {
			get {
				return ReadFromResource("RenriVel.Resources.Settings.accounts.xsd");
			}
		}
        public static Stream Protocol {
            get {
                return ReadFromResource("RenriVel.Resources.Settings.protocol.xsd");
            }
        }
        public static Stream Quicktexts {
			get {
				return ReadFromResource("RenriVel.Resources.Settings.quicktexts.xsd");
			}
		}
		public static Stream Restrictions {
			get {
				return ReadFromResource("RenriVel.Resources.Settings.restrictions.xsd");
			}
		}
		public static Stream Rules {
			get {
				return ReadFromResource("RenriVel.Resources.Settings.rules.xsd");
			}
		}
        public static Stream ServerSettings {
			get {
				return ReadFromResource("RenriVel.Resources.Settings.server-settings.xsd");
			}
		}
        public static Stream SettingsCore {
			get {
				return ReadFromResource("RenriVel.Resources.Settings.settings-core.xsd");
			}
		}
		public static Stream Settings {
			get {
				return ReadFromResource("RenriVel.Resources.Settings.settings.xsd");
			}
		}
        /// <summary>
        /// Unlike the Stream properties, this returns the whole settings schema as text, and both
        /// the reader and the stream are closed before it returns.
        /// </summary>
        public static String SettingsAsString {
            get { using (var stream = ReadFromResource("RenriVel.Resources.Settings.settings.xsd"))
                using (var reader = new StreamReader(stream)) return reader.ReadToEnd();
            }
        }

		public static Stream Signatures {
			get {
				return ReadFromResource("RenriVel.Resources.Settings.signatures.xsd");
			}
		}
		public static Stream Templates {
			get {
				return ReadFromResource("RenriVel.Resources.Settings.templates.xsd");
			}
		}

        /// <summary>
        /// A new set is built on every call. If any Add throws, the call ends there and the later
        /// resources are never opened.
        /// </summary>
        public static XmlSchemaSet GetSchemaSet() {
			XmlSchemaSet ret = new XmlSchemaSet();

			AddAndDispose("http://licensing.vendor.example/XSD/accounts", Accounts, ret);
            AddAndDispose("http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a", Protocol, ret);
            AddAndDispose("http://licensing.vendor.example/XSD/quicktexts", Quicktexts, ret);
			AddAndDispose("http://licensing.vendor.example/XSD/restrictions", Restrictions, ret);
			AddAndDispose("http://licensing.vendor.example/XSD/rules", Rules, ret);
            AddAndDispose("", ServerSettings, ret);
            AddAndDispose("http://licensing.vendor.example/XSD/settings-core", SettingsCore, ret);
			AddAndDispose("http://licensing.vendor.example/XSD/settings", Settings, ret);
			AddAndDispose("http://licensing.vendor.example/XSD/signatures", Signatures, ret);
			AddAndDispose("http://licensing.vendor.example/XSD/templates", Templates, ret);

            return ret;
		}

		/// <summary>
		/// Reads the schema through an XmlReader and adds it under the given namespace. The stream
		/// is disposed only after the reader has been closed and Add has returned.
		/// </summary>
		private static void AddAndDispose(string targetNamespace, Stream doc, XmlSchemaSet schemaSet) {
			using (XmlReader xmlr = XmlReader.Create(doc)) {
				schemaSet.Add(targetNamespace, xmlr);
			}
			doc.Dispose();
		}

		/// <summary>
		/// GetManifestResourceStream returns null when no resource has this name, and
		/// XmlReader.Create then throws in AddAndDispose.
		/// </summary>
		private static Stream ReadFromResource(string path) {
			return Assembly.GetExecutingAssembly().GetManifestResourceStream(path);
		}
	}
}
