using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using RenriVel.Settings.Schema;
using RenriVel.Settings.Transformations;

namespace RenriVel.Settings
{
	/// <summary>
	/// Provides functionality to decode(migrate) an XML in new different format of settings to XML
	/// in this application (and the reverse
	/// </summary>
	public static class Transformation
	{
		#region Constructors
		
		// Creates a list of all available transformations - when adding new transformation just add it to this list
		internal static List<AbstractFormatTransformation> Transformations = new List<AbstractFormatTransformation>(16)
		{
			new Format1Transformation(),
			new Format2Transformation(GeneralSettings.AlwaysEditableSettings),
			new Format3Transformation(),
			new Format4Transformation(),
			new Format5Transformation(),
			new Format6Transformation(),
			new Format7Transformation(),
			new Format8Transformation(),
			new Format9Transformation(),
			new Format10Transformation(),
			new Format11Transformation(),
			new Format12Transformation(),
			new Format13Transformation(),
			new Format14Transformation(),
			new Format15Transformation(),
			new Format16Transformation()
		};
		
		static Transformation()
		{
			// gets the format identified from the latest transformation (current)
			CurrentFormatVersion = Transformations.Max(t => t.FormatVersion);
		}
		#endregion
		
	
		#region Properties
		
		/// <summary>
		/// Gets the current format version
		/// </summary>
		public static int CurrentFormatVersion { get; }
		
		/// <summary>
		/// Gets the lowest format identifier supported by RenriVel for Android and iOS.
		/// RenriVel on Android and iOS does not support uploading/downloading settings and signatures
		/// with lower formats.
		/// </summary>
		public const int MinSupportedMobileFormatVersion = 8;
		#endregion

		#region Methods

		/// <summary>
		/// Parses format version from the given parsed XML document. 
		/// </summary>
		/// <param name="inputSettings">Xml with not yet parsed version</param>
		/// <returns>The format version of the given parsed document</returns>
		/// <exception cref="ArgumentException">Format version couldn't be determined from the document</exception> 
		public static int ParseInputFormatVersion(XmlDocument inputSettings)
		{
			int inputVersion;
			// gets format input version
			XmlNode formatVersionNode = inputSettings.SelectSingleNode("/settings/format-version");
			if (formatVersionNode != null)
				int.TryParse(formatVersionNode.InnerText, out inputVersion);
			else if((new [] {"/export/settings", "/settings"}).Any(
				        settingsLocation => inputSettings.SelectSingleNode(settingsLocation) != null))
				// the version was not yet introduced
				inputVersion = 0;
			else 
				throw new ArgumentException("Format of the input XML was not recognized");

			return inputVersion;
		}

		/// <summary>
		/// Parses format version from  given version of RenriVel. 
		/// </summary>
		/// <param name="outputVersion">The legacy RenriVel version selected by user. If used to get the format identifier for saving settings as legacy file, there won't be parsed
		/// right value from output.(see @parameter <see cref="filterOutSettingKeys"/>)</param>
		/// <returns>The format version of the given of RenriVel version</returns>
		private static int ParseOutputFormatVersion(Version? outputVersion)
		{
			if (outputVersion == null)
			{
				return CurrentFormatVersion;
			}
			return Transformations.LastOrDefault(transformation =>
				transformation.ZaltaVikVersion <= outputVersion)?.FormatVersion ?? 0;
		}

		// Transformation format check
		internal static XmlDocument FilterValidSettingsKeys(XmlDocument inputDocument, Version? currentVersion) =>
			FilterValidSettingsKeys(
				FilterValidSettingsKeys(inputDocument, "/settings/general-settings", currentVersion),
				"/settings/server-settings", currentVersion);

		internal static XmlDocument FilterValidSettingsKeys(XmlDocument inputDocument, string nodePath,
			Version? currentVersion)
		{
			XmlDocument outputDocument = (XmlDocument) inputDocument.CloneNode(true);
			if (!(outputDocument.SelectSingleNode(nodePath) is XmlElement settings))
				return outputDocument;
			// whole node in output document is deleted - and new node of same name is added with only valid settings keys
            settings.IsEmpty = true;
			List<string> validSettingsKeys = GeneralSettings.GetValidSettingKeys(currentVersion);
			XmlNodeList? currentSettings = inputDocument.SelectSingleNode(nodePath)?.ChildNodes;
			if (currentSettings != null)
				foreach (XmlNode setting in currentSettings)
				{
					if (!validSettingsKeys.Contains(setting.Name)) continue;
					settings.AppendChild(outputDocument.ImportNode(setting, true));
				}

			return outputDocument;
		}

		/// <summary>
		/// Transforms given format of XML settings into format of this application
		/// </summary>
		/// <param name="inputSettings">XML of settings in different format</param>
		/// <param name="zaltaVikVersion">Identifier of a format in which the XML settings should be transformed.
		/// The lowest supported value is 1/<see cref="MinSupportedMobileFormatVersion"/>.</param>
		/// <param name="filterOutSettingKeys">After the parsing if true, general setting keys that are not supported in <see cref="zaltaVikVersion"/> are removed from the output</param>
		/// <returns>An XML in format supported in new version of the application</returns>
		/// <exception cref="ArgumentException">The given XML was not recognized as any supported format</exception>
		public static XmlDocument Transform(XmlDocument inputSettings, Version? zaltaVikVersion = null, bool filterOutSettingKeys = true)
		{
			int inputVersion = ParseInputFormatVersion(inputSettings);
			int outputVersion = ParseOutputFormatVersion(zaltaVikVersion);

			// process all transformations from the input version to the current version
			XmlDocument outputSettings = (XmlDocument) inputSettings.CloneNode(true);
			foreach (AbstractFormatTransformation formatTransformation in
			         Transformations.Skip(inputVersion))
			{
				outputSettings = formatTransformation.UpgradeToVersion(outputSettings);
			}
			
				
			// goes down the migrations to selected version of RenriVel // not up, because the input might already be
			// transformed to a format of some subsequent version of application.
			foreach (AbstractFormatTransformation formatTransformation in
			         Transformations.Skip(outputVersion).Reverse()) // skips to needed version
			{
				outputSettings = formatTransformation.DowngradeFromVersion(outputSettings);
			}

			if (filterOutSettingKeys)
				outputSettings = FilterValidSettingsKeys(outputSettings, zaltaVikVersion);
			
			return outputSettings;
		}

		/// <summary>
		/// Transforms settings from their current version to an explicit target format version.
		/// Unlike <see cref="Transform"/>, unsupported keys are not removed from the result.
		/// </summary>
		public static XmlDocument TransformToFormat(XmlDocument inputSettings, int targetFormatVersion)
		{
			if (targetFormatVersion < 0 || targetFormatVersion > CurrentFormatVersion)
				throw new NotSupportedException(
					$"Settings payload format {targetFormatVersion} cannot be written by this client.");

			int inputVersion = ParseInputFormatVersion(inputSettings);
			XmlDocument outputSettings = (XmlDocument) inputSettings.CloneNode(true);

			foreach (AbstractFormatTransformation formatTransformation in Transformations.Skip(inputVersion))
				outputSettings = formatTransformation.UpgradeToVersion(outputSettings);

			foreach (AbstractFormatTransformation formatTransformation in
			         Transformations.Skip(targetFormatVersion).Reverse())
				outputSettings = formatTransformation.DowngradeFromVersion(outputSettings);

			return outputSettings;
		}

		/// <summary>
		/// Tries to transform given format of XML settings into format of this application
		/// </summary>
		/// <param name="inputSettings">Xml of settings in different format</param>
		/// <param name="outputSettings">Settings in given format transformed to the format of this application</param>
		/// <param name="zaltaVikVersion">Legacy version of RenriVel in which the settings should be saved.</param>
		/// <param name="filterOutSettingKeys">After the parsing if true, general setting keys that are not supported in <see cref="zaltaVikVersion"/> are removed from the output</param>
		/// <returns>Boolean value indicating success of transformation</returns>
		public static bool TryTransform(XmlDocument inputSettings,
			[NotNullWhen(true)] out XmlDocument? outputSettings, Version? zaltaVikVersion = null, bool filterOutSettingKeys = true)
		{
			try
			{
				outputSettings = Transform(inputSettings, zaltaVikVersion, filterOutSettingKeys);
				return true;
			}
			catch (Exception)
			{
				outputSettings = null;
				return false;
			}
		}
		
		/// <summary>
		/// Transforms downloaded data in different format version to the structure valid for current client (if possible).
		/// </summary>
		/// <param name="xmlDoc">XmlDocument as the download contains</param>
		/// <param name="selector">XPath html selector of root settings xml element</param>
		/// <param name="requestedFormatTooHigh">Called if settings format version is higher as supported in this client.</param>
		/// <returns></returns>
		public static XmlNode? TransformDownloadedData(XmlDocument xmlDoc, string selector, Action requestedFormatTooHigh)
		{
			// gets the root node
			XmlNode? node = xmlDoc.SelectSingleNode(selector);
			if (node != null)
			{
				int fileFormatVersion;
				if (!int.TryParse(node.Attributes?["format-version"]?.Value ?? "5", out fileFormatVersion))
					// sets format version to 5 if root node does not have format-version identifier, or the value is in invalid format. As of this writing 5 is the value before settings downloads/upload was introduced
					fileFormatVersion = 5;
				if (fileFormatVersion != int.MinValue) // has value
				{
					if (fileFormatVersion > Transformation.CurrentFormatVersion)
					{
						requestedFormatTooHigh();
						node = null;
					}
					else
					{
						node = TransformRemoteSignatureData(xmlDoc, node, fileFormatVersion);
					}
					
				}
			}

			return node;

		}
		
		/// <summary>
		/// Upgrades signatures element of given data to the latest format version available.
		/// </summary>
		/// <param name="xmlDoc">A complete document that the given node belongs to</param>
		/// <param name="rootNode">A node that should be transformed</param>
		/// <param name="formatVersion">Format version of the given data</param>
		/// <returns>Transformed signatures element</returns>
		public static XmlNode? TransformRemoteSignatureData(XmlDocument xmlDoc, XmlNode rootNode, int formatVersion)
		{
			XmlNode node = rootNode.CloneNode(true);

			foreach (AbstractFormatTransformation formatTransformation in
					Transformations.Skip(formatVersion))
			{
				node = formatTransformation.UpgradeSignaturesNode(xmlDoc, node);
			}

			return node;
		}
		#endregion
	}	
}
