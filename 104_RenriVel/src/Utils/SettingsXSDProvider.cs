/*
 * Loads the embedded settings schema once into a process-wide instance and answers which setting
 * keys it declares. It does so by reading the xs:element entries under the xs:choice of the
 * SettingsType complex type. Three key sets are built on first use and cached, each behind its own
 * lock: all keys, keys never marked removed, and keys without an allow-edit attribute. The
 * version-dependent set is recomputed on every call. The sets are dictionaries used only for key
 * lookup, every value is null, and a name declared twice in the schema makes Add throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Reflection;

namespace RenriVel.Utils
{
    public class SettingsXSDProvider
    {
        /// <summary>
        /// Created on first access to Instance and reused after that.
        /// </summary>
        private static SettingsXSDProvider instance = null;
        private static object oLockInstance = new object();
        
        private XmlDocument Document { get; set; }

        private XmlNamespaceManager NamespaceManager { get; set; }

        /// <summary>
        /// Caches filled lazily by the properties below; null means the set has not been built yet.
        /// </summary>
        private Dictionary<string, object> allSettingKeys = null;
        private Dictionary<string, object> latestValidSettingKeys = null;
        private Dictionary<string, object> alwaysEditableSettingKeys = null;

        private object oLockAllSettingKeys = new object();
        private object oLockLatestValidSettingKeys = new object();
        private object oLockAlwaysEditableSettingKeys = new object();

        public static SettingsXSDProvider Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (oLockInstance)
                    {
                        if (instance == null)
                        {
                            instance = new SettingsXSDProvider();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Both properties read the named embedded resource afresh on every access; no result is
        /// cached here.
        /// </summary>
        internal static string ServerSettingsXSD => GetEmdedRessourceResult("RenriVel.Resources.Settings.Schema_Settings.xsd");
        internal static string AccountSettingsXSD => GetEmdedRessourceResult("RenriVel.Resources.Settings.Schema_Accounts.xsd");

        /// <summary>
        /// GetManifestResourceStream returns null for an unknown name, and the StreamReader
        /// constructor then throws ArgumentNullException.
        /// </summary>
        private static string GetEmdedRessourceResult(string resourceName)
        {
            using (Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                using (var reader = new StreamReader(resourceStream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Private, so instances come only through Instance. The schema is parsed once here, and
        /// every query below runs against this document using the xs and empty prefixes.
        /// </summary>
        private SettingsXSDProvider()
        {
            this.Document = new XmlDocument();
            this.Document.LoadXml(SettingsXSDProvider.ServerSettingsXSD);
            this.NamespaceManager = new XmlNamespaceManager(this.Document.NameTable);
            this.NamespaceManager.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");
            // kvuli jmennemu prosvoru (nelze pouzit default kvuli nazevum elementu)
            this.NamespaceManager.AddNamespace("empty", "http://licensing.zaltavik.com/XSD/settings");
        }

        /// <summary>
        /// Existujici children jsou dle shematu efektivne stejny seznam jako nastaveni
        /// </summary>
        public Dictionary<string, object> AllSettingKeys {
            // Includes every declared setting, whatever added or removed markers it carries.
            get {
                if (allSettingKeys == null)
                {
                    lock (oLockAllSettingKeys)
                    {
                        if (allSettingKeys == null)
                        {
                            allSettingKeys = new Dictionary<string, object>();
                            foreach (XmlElement elementNode in Document.SelectNodes("/xs:schema/xs:complexType[@name='SettingsType']/xs:choice/xs:element", NamespaceManager))
                            {
                                allSettingKeys.Add(elementNode.GetAttribute("name"), null);
                            }
                        }
                    }
                }
                return allSettingKeys;
            }
        }

        /// <summary>
        /// Drops any setting that carries a removed marker in its appinfo, regardless of the
        /// version the marker names.
        /// </summary>
        public Dictionary<string, object> LatestValidSettingKeys
        {
            get
            {
                if (latestValidSettingKeys == null)
                {
                    lock (oLockLatestValidSettingKeys)
                    {
                        if (latestValidSettingKeys == null)
                        {
                            latestValidSettingKeys = new Dictionary<string, object>();
                            foreach (XmlElement elementNode in Document.SelectNodes("/xs:schema/xs:complexType[@name='SettingsType']/xs:choice/xs:element", NamespaceManager))
                            {
                                if (elementNode.SelectSingleNode("xs:complexType/xs:annotation/xs:appinfo/empty:removed", NamespaceManager) == null)
                                {
                                    latestValidSettingKeys.Add(elementNode.GetAttribute("name"), null);
                                }
                            }
                        }
                    }
                }
                return latestValidSettingKeys;
            }
        }
        
        /// <summary>
        /// A setting counts as always editable when its schema type declares no allow-edit
        /// attribute, so that attribute can never restrict it. TransformFrom1To2Format relies on
        /// this set.
        /// </summary>
        public Dictionary<string, object> AlwaysEditableSettingKeys
        {
            get
            {
                if (alwaysEditableSettingKeys == null)
                {
                    lock (oLockAlwaysEditableSettingKeys)
                    {
                        if (alwaysEditableSettingKeys == null)
                        {
                            alwaysEditableSettingKeys = new Dictionary<string, object>();
                            foreach (XmlElement elementNode in
                                        Document.SelectNodes(
                                            "/xs:schema/xs:complexType[@name='SettingsType']/xs:choice/xs:element",
                                            NamespaceManager)
                                        )
                            {
                                if (elementNode.SelectSingleNode(
                                    "xs:complexType/xs:simpleContent/xs:extension/xs:attribute[@name='allow-edit']",
                                    NamespaceManager) == null)
                                {
                                    alwaysEditableSettingKeys.Add(elementNode.GetAttribute("name"), null);
                                }
                            }
                        }
                    }
                }
                return alwaysEditableSettingKeys;
            }
        }

        /// <summary>
        /// A key is valid when its added version is at or below currentVersion and it has either no
        /// removed version or one above currentVersion. Keys without an added marker are never
        /// returned. Example: with added 7.0.24210.0, removed 7.1.31692.0 and current 7.0.25240.0,
        /// the added version is below current and the removed version is above it, so the key is
        /// included. Malformed version text makes the Version constructor throw.
        /// </summary>
        public Dictionary<string, object> GetCurrentValidSettingKeys(Version currentVersion)
        {
            var validSettings = new Dictionary<string, object>();
            foreach (XmlElement elementNode in Document.SelectNodes(
                "/xs:schema/xs:complexType[@name='SettingsType']/xs:choice/xs:element", NamespaceManager
            ))
            {
                var addedNode = elementNode.SelectSingleNode("xs:complexType/xs:annotation/xs:appinfo/empty:added/@version", NamespaceManager);
                var removedNode = elementNode.SelectSingleNode("xs:complexType/xs:annotation/xs:appinfo/empty:removed/@version", NamespaceManager);
                if (addedNode != null && (new Version(addedNode.InnerText)) <= currentVersion)
                {
                    if (removedNode == null || (new Version(removedNode.InnerText)) > currentVersion)
                    {
                        validSettings.Add(elementNode.GetAttribute("name"), null);
                    }
                }
            }
            return validSettings;
        }

        /// <summary>
        /// Returns the base attribute of the setting's simpleContent extension, which is its value
        /// type name as written in the schema. For a key not declared that way, SelectSingleNode
        /// yields null and reading Value throws NullReferenceException.
        /// </summary>
        public string GetSettingValueType(string settingKey)
        {
            var xpath = "/xs:schema/xs:complexType[@name='SettingsType']/xs:choice/xs:element[@name='"
                + settingKey
                + "']/xs:complexType/xs:simpleContent/xs:extension/@base";
            return this.Document.SelectSingleNode(xpath, NamespaceManager).Value;
        }
    }
}
