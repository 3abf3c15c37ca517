namespace RenriVel.Settings.Schema
{
    using System.Xml;
    using System.Xml.Schema;

    /// <summary>
    /// The settings schema set: SettingsType in the settings namespace holds one element per
    /// general setting (GeneralSettings' catalogue), each a simple value of its setting type that
    /// carries an allow-edit attribute unless the setting is always editable.
    /// </summary>
    public static class ServerSettings
    {
        public const string SettingsNamespace = "http://licensing.zaltavik.com/XSD/settings";

        private static XmlSchemaSet schemaSet;

        public static XmlSchemaSet SchemaSet => schemaSet ??= CreateSchemaSet();

        private static XmlSchemaSet CreateSchemaSet()
        {
            var settings = new XmlSchemaAll();
            foreach (string name in GeneralSettings.AllSettingNames)
            {
                var extension = new XmlSchemaSimpleContentExtension { BaseTypeName = GetBaseTypeName(GeneralSettings.GetSettingValueType(name)) };
                if (!GeneralSettings.AlwaysEditableSettings.Contains(name))
                {
                    extension.Attributes.Add(new XmlSchemaAttribute { Name = "allow-edit", SchemaTypeName = new XmlQualifiedName("boolean", XmlSchema.Namespace) });
                }

                settings.Items.Add(new XmlSchemaElement
                {
                    Name = name,
                    MinOccurs = 0,
                    SchemaType = new XmlSchemaComplexType { ContentModel = new XmlSchemaSimpleContent { Content = extension } },
                });
            }

            var schema = new XmlSchema { TargetNamespace = SettingsNamespace, ElementFormDefault = XmlSchemaForm.Qualified };
            schema.Items.Add(new XmlSchemaComplexType { Name = "SettingsType", Particle = settings });

            var set = new XmlSchemaSet();
            set.Add(schema);
            set.Compile();
            return set;
        }

        /// <summary>
        /// The XML Schema type behind a setting value type such as "core:boolType".
        /// </summary>
        private static XmlQualifiedName GetBaseTypeName(string settingValueType)
        {
            string type = settingValueType switch
            {
                "core:boolType" => "boolean",
                "core:intType" => "int",
                "core:decimalType" => "decimal",
                "core:dateTimeType" => "dateTime",
                _ => "string",
            };
            return new XmlQualifiedName(type, XmlSchema.Namespace);
        }
    }
}
