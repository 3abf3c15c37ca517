using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace RenriVel.Settings.Transformations
{
	/// <summary>
	/// Pards of settings in given format get transformed each by one by one to the format of the following "level".
	/// This implements one such transformation from format identified by <see cref="FormatVersion"/> to the
	/// subsequent format.
	/// </summary>
	internal abstract class AbstractFormatTransformation
	{
		protected const string ProtocolNamespaceUri = "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a";
		protected const string AccountsNamespaceUri = "http://licensing.zaltavik.com/XSD/accounts";
		
		#region Transformation methods

		// transformations must be stateless!

		/// <summary>
		/// Makes <para>document</para> valid in this transformation's <para>toVersion</para> and returns the result
		/// </summary>
		/// <param name="document">Settings document in compliance with format <para>FromVersion</para></param>
		/// <returns>Settings document in compliance with by <para>ToVersion</para></returns>
		internal abstract XmlDocument UpgradeToVersion(XmlDocument document);

		/// <summary>
		/// Makes <para>document</para> valid in this transformation's <para>fromVersion</para> and returns the result
		/// </summary>
		/// <param name="document">Settings document in compliance with <para>ToVersion</para></param>
		/// <returns>Settings document in compliance with <para>FromVersion</para></returns>
		internal abstract XmlDocument DowngradeFromVersion(XmlDocument document);

		/// <summary>
		/// Intended for top level transformation in transformation list capable to upgrade signatures in Account table at remote data.
		/// </summary>
		/// <param name="xmlDoc">A complete document that the given node belongs to</param>
		/// <param name="rootNode">Signatures element</param>
		/// <returns>Transformed signatures element</returns>
		internal virtual XmlNode UpgradeSignaturesNode(XmlDocument xmlDoc, XmlNode rootNode)
		{
			return rootNode;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the identifier of format from which <para>DowngradeFromVersion</para> transforms the given
		/// document and to which <para>UpgradeToVersion</para> transforms the given document.
		/// </summary>
		internal int FormatVersion { get; }

		/// <summary>
		/// Gets the corresponding version of ZaltaVik app in which the settings file in given format is downloaded.
		/// </summary>
		internal Version ZaltaVikVersion { get; }
		#endregion

		#region Constructors

		protected AbstractFormatTransformation(int formatVersion, Version zaltaVikVersion)
		{
			FormatVersion = formatVersion;
			ZaltaVikVersion = zaltaVikVersion;
		}
		#endregion

		#region Helper methods

		/// <summary>
		/// Creates a namespace manager for the given document
		/// </summary>
		/// <param name="document">Document to create the namespace manager for</param>
		/// <returns>Created namespace manager</returns>
		protected XmlNamespaceManager CreateNamespaceManager(XmlDocument document)
		{
			XmlNamespaceManager namespaceManager = new XmlNamespaceManager(document.NameTable);
			namespaceManager.AddNamespace("protocol", ProtocolNamespaceUri);
			namespaceManager.AddNamespace("accounts", AccountsNamespaceUri);
			return namespaceManager;
		}

		/// <summary>
		/// Checks whether a node exists
		/// </summary>
		/// <param name="rootNode">Some node in the document to search the document for given XPath</param>
		/// <param name="nodeXPath">XPath specifying the node</param>
		/// <returns>Boolean value that indicates whether the node exists</returns>
		protected bool NodeExists(XmlNode rootNode, string nodeXPath)
		{
			XmlNode? node;
			return NodeExists(rootNode, nodeXPath, out node);
		}

		/// <summary>
		/// Checks whether a node exists and returns the existing node.
		/// </summary>
		/// <param name="rootNode">Some node in the document to search the document for given XPath</param>
		/// <param name="nodeXPath">XPath specifying the node</param>
		/// <returns>Boolean value that indicates whether the node exists</returns>
		protected bool NodeExists(XmlNode rootNode, string nodeXPath, [NotNullWhen(true)] out XmlNode? node)
		{
			node = rootNode.SelectSingleNode(nodeXPath, CreateNamespaceManager(rootNode.OwnerDocument ?? (XmlDocument) rootNode));
			return node != null;
		}

		/// <summary>
		/// Removes node in the document if exists. If does not exist, does nothing.
		/// If the node has an own namespace, then the namespace is not propagated to children - all children must
		/// have the same namespace defined again.
		/// </summary>
		/// <param name="rootNode">Some node in the document relative to which is <para>removedNodeXPath</para> interpreted</param>
		/// <param name="removedNodeXPath">Search path to the node to be removed relative to <para>rootNode</para></param>
		protected void RemoveNodeIfExists(XmlNode rootNode, string removedNodeXPath)
		{
			XmlNode? nodeForRemoval;

			// nodeForRemoval checked non-null by NodeExists
			if (NodeExists(rootNode, removedNodeXPath, out nodeForRemoval) && nodeForRemoval != null)
				nodeForRemoval.ParentNode.RemoveChild(nodeForRemoval);
		}

		/// <summary>
		/// Removes node if exists. If does not exist, does nothing.
		/// </summary>
		/// <param name="node">Node to be removed</param>
		protected void RemoveNodeIfExists(XmlNode node)
		{
			node?.ParentNode?.RemoveChild(node);
		}

		/// <summary>
		/// Adds new node with name specified by <para>tagName</para> and text <para>value</para>
		/// to /settings/general_settings
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="tagName">New node name</param>
		/// <param name="value">Inner text of the node</param>
		/// <param name="allowEdit">Indicates whether node should be editable</param>
		protected void AddNode(XmlDocument doc, string tagName, string value, bool allowEdit = true)
		{
			XmlElement newElement = doc.CreateElement(tagName);
			newElement.InnerText = value;

			// if element is not editable
			if (!allowEdit)
			{
				XmlAttribute attribute = doc.CreateAttribute("allow-edit");
				attribute.Value = "false";
				newElement.Attributes.Append(attribute);
			}

			XmlNode? settingsNode = doc.SelectSingleNode("//settings/general-settings");

			settingsNode?.AppendChild(newElement);
		}

		/// <summary>
		/// Changes version of document
		/// </summary>
		/// <param name="doc">Document version of which should be changed</param>
		/// <param name="version">New version</param>
		protected static void ChangeVersion(XmlDocument doc, int version)
		{
			doc.SelectSingleNode("/settings/format-version")!.InnerText =
				version.ToString();
		}
		#endregion
	}
}
