using System;
using System.Xml;

namespace RenriVel.Settings.Transformations
{
    /// <summary>
    /// Converts between the version 0 layout, whose root is either "settings" or "export", and the
    /// version 1 layout, whose root is always "settings".
    /// </summary>
    internal class Format1Transformation : AbstractFormatTransformation
	{
		internal Format1Transformation()
			: base(1, new Version("7.0.24859.1"))
		{
		}

		/// <summary>
		/// Takes a deep copy, so the source document is left as it was. Elements that are missing
		/// or have no children are skipped, so no empty sections are written.
		/// </summary>
		private static void CopyNodeIfNotEmpty(XmlNode copiedNode, XmlNode destinationParent)
		{
			if (copiedNode != null && copiedNode.HasChildNodes)
			{
                destinationParent.AppendChild(destinationParent.OwnerDocument.ImportNode(copiedNode, true));
			}
		}

		private static void CopyAllowRefuseAttribute(XmlDocument originalDocument, XmlDocument destinationDocument)
		{
			XmlNode allowRefuseAttribute = originalDocument.DocumentElement.Attributes.GetNamedItem("allow-refuse");
			if (allowRefuseAttribute != null)
			{
				// ImportNode is needed because an attribute from another document cannot be
				// appended directly.
				destinationDocument.DocumentElement.Attributes.Append(destinationDocument.ImportNode(allowRefuseAttribute, true) as XmlAttribute);
			}
		}

		/// <summary>
		/// The node is removed only when it has no children, even though the name says otherwise. A
		/// null node is ignored.
		/// </summary>
		private static void RemoveNodeIfNotEmpty(XmlNode node)
		{
			if ((node != null) && (!node.HasChildNodes) && (node != null))
			{
				node.ParentNode?.RemoveChild(node);
			}
		}

		/// <summary>
		/// Produces a document that holds only the declaration and an empty "settings" root, so
		/// that steps which build a new document start from a known shape.
		/// </summary>
		private static XmlDocument CreateEmptySettingsDocument()
		{
			XmlDocument generalSettingsDocument = new XmlDocument();

			// Xml header
			generalSettingsDocument.AppendChild(generalSettingsDocument.CreateXmlDeclaration("1.0", "utf-8", null));

			// Root node
			XmlElement root = generalSettingsDocument.CreateElement("settings");
			generalSettingsDocument.AppendChild(root);
			return generalSettingsDocument;
		}

		// Upgrade source doc to version 1 XML scheme
		internal override XmlDocument UpgradeToVersion(XmlDocument inputDocument)
		{
			// create empty document
			XmlDocument destinationDocument = CreateEmptySettingsDocument();

			// these parts are the same in the old and the new schema.
			CopyAllowRefuseAttribute(inputDocument, destinationDocument);

			// Assigned on every branch, or the method throws, so it is definitely set when read
			// below.
			XmlNode serverSettingsNode;
			// different parsing whether old doc is a settings doc
			if (inputDocument.DocumentElement.Name == "settings")
			{
				serverSettingsNode = inputDocument.DocumentElement.SelectSingleNode("server-settings");
				CopyNodeIfNotEmpty(inputDocument.DocumentElement.SelectSingleNode("signatures"), destinationDocument.DocumentElement);
				CopyNodeIfNotEmpty(inputDocument.DocumentElement.SelectSingleNode("templates"), destinationDocument.DocumentElement);
			}
			else if (inputDocument.DocumentElement.Name == "export")
			{
				// An "export" root keeps its server settings one level deeper, under an inner
				// "settings" element.
				serverSettingsNode = inputDocument.DocumentElement.SelectSingleNode("settings/server-settings");
				CopyNodeIfNotEmpty(inputDocument.DocumentElement.SelectSingleNode("rules"), destinationDocument.DocumentElement);
				CopyNodeIfNotEmpty(inputDocument.DocumentElement.SelectSingleNode("accounts"), destinationDocument.DocumentElement);
			}
			else
			{
				// Any other root name means the input is not version 0, so the conversion stops
				// here.
				throw new ArgumentException("XML is not in format version 0");
			}

			// copy general settings node
			if (serverSettingsNode != null)
			{
				// move the server-settings node to general-settings node
                XmlElement generalSettingsNode = destinationDocument.CreateElement("general-settings");
				// it is much faster to copy the inner xml rather then the node
				generalSettingsNode.InnerXml = serverSettingsNode.InnerXml;
				// Prepended so general-settings sits before the copied sections. The
				// format-version node added later then goes ahead of it.
				destinationDocument.DocumentElement.PrependChild(generalSettingsNode);
			}
			// remove separate settings that are now merged into other settings 
			RemoveNodeIfExists(destinationDocument, "/settings/general-settings/EmailViewZoomFactor");
			RemoveNodeIfExists(destinationDocument, "/settings/general-settings/UseFacebookAvatarLookup");
			RemoveNodeIfExists(destinationDocument, "/settings/general-settings/WorkDayEnd");
			RemoveNodeIfExists(destinationDocument, "/settings/general-settings/WorkDayStart");

			// add the format version node as the first node under the settings tag
			XmlElement formatNode = destinationDocument.CreateElement("format-version");
			formatNode.InnerText = FormatVersion.ToString();
			// Added last so that it ends up as the first child of the root.
			destinationDocument.DocumentElement.PrependChild(formatNode);

			return destinationDocument;
		}

		// Downgrades a version 1 XML document to the originally latest format
		internal override XmlDocument DowngradeFromVersion(XmlDocument inputDocument)
		{
			XmlDocument destinationDocument = CreateEmptySettingsDocument();

			// these parts are the same in the old and the new schema.
			CopyAllowRefuseAttribute(inputDocument, destinationDocument);

			// create the server-settings node
            XmlNode serverSettingsNode = destinationDocument.CreateElement("server-settings");
            // The node is attached before it is filled, so it has a parent and can be dropped
            // below if it stays empty.
            destinationDocument.DocumentElement.AppendChild(serverSettingsNode);
			// move the content of the general-settings node to server-settings node
            serverSettingsNode.InnerXml = inputDocument.SelectSingleNode("/settings/general-settings")?.InnerXml;
			// When the input has no general-settings, InnerXml is set to null, which leaves the
			// node empty, and this removes it.
			RemoveNodeIfNotEmpty(serverSettingsNode);

			// Only signatures and templates are carried back. Rules and accounts from an export
			// are not restored.
			CopyNodeIfNotEmpty(inputDocument.SelectSingleNode("/settings/signatures"), destinationDocument.SelectSingleNode("/settings"));
			CopyNodeIfNotEmpty(inputDocument.SelectSingleNode("/settings/templates"), destinationDocument.SelectSingleNode("/settings"));

			return destinationDocument;
		}
	}
}
