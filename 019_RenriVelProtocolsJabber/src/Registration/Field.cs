namespace RenriVel.Protocols.Jabber.Registration
{
    using System.Collections.Generic;
    using Resources;
    using Sharp.Xmpp.Extensions.Dataforms;

    /// <summary>
    /// A representation of a field in a registration form.
    /// </summary>
    public class Field
    {
        /// <summary>
        /// Initializes an instance of the <c>Field</c> class.
        /// </summary>
        /// <param name="dataField">
        /// The Sharp Xmpp data field.
        /// </param>
        /// <param name="form">
        /// The Sharp Xmpp request form holding the field.
        /// </param>
        public Field(DataField dataField, RequestForm form)
        {
            // Only fixed, hidden, single-line text and private text are mapped; any other form
            // field type throws NotSupportedException, which aborts building the whole form.
            FieldType = dataField.Type switch
            {
                DataFieldType.Fixed => FieldType.Fixed,
                DataFieldType.Hidden => FieldType.Hidden,
                DataFieldType.TextSingle => FieldType.Text,
                DataFieldType.TextPrivate => FieldType.Password,
                _ => throw new System.NotSupportedException(),
            };
            // Copies the values into a new list, so later edits to Values do not change the data
            // field.
            this.Values = [.. dataField.Values];
            if (!string.IsNullOrWhiteSpace(dataField.Description))
            {
                this.Description = dataField.Description;
            }
            // The label falls back to the technical name when no label is given. If both are
            // blank, it stays an empty string.
            if (!string.IsNullOrWhiteSpace(dataField.Label))
            {
                this.Label = dataField.Label;
            }
            else if (!string.IsNullOrWhiteSpace(dataField.Name))
            {
                this.Label = dataField.Name;
            }
            this.Name = dataField.Name;

            // Required starts as false and is only ever raised to true here; it is never null.
            if (dataField.Required)
            {
                Required = true;
            }
            Media = [];

            // Only "cid" URIs are resolved, from binary data carried in the same form. Other
            // schemes, and cid references with no matching data, are skipped without error.
            foreach (var uri in dataField.MediaUri)
            {
                if (uri.Scheme == "cid")
                {
                    var value = form.GetBitsOfBinaryData(uri.AbsolutePath);
                    if (value != null)
                    {
                        Media.Add(new(value.Type, value.Data));
                    }
                }
            }
        }

        /// <summary>
        /// Builds a field locally with no description, label or media. A null values array gives an
        /// empty list rather than a null one.
        /// </summary>
        public Field(FieldType fieldType, string name, string[] values)
        {
            FieldType = fieldType;
            Name = name;
            Media = [];
            Values = [];
            if (values != null)
            {
                Values.AddRange(values);
            }
        }

        /// <summary>
        /// The field's type.
        /// </summary>
        public FieldType FieldType { get; }

        /// <summary>
        /// The field's value(s).
        /// </summary>
        public List<string> Values { get; }

        /// <summary>
        /// The field's description.
        /// </summary>
        public string? Description { get; }

        /// <summary>
        /// The field's media, if any.
        /// </summary>
        public List<FieldMedia> Media { get; }

        /// <summary>
        /// The field's technical name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The field's name.
        /// </summary>
        public string Label { get; } = string.Empty;

        /// <summary>
        /// Whether or not the field <em>must</em> be set.
        /// </summary>
        public bool? Required { get; } = false;

        /// <summary>
        /// Maps a supported <see cref="FieldType"/> to its equivalent in Sharp Xmpp
        /// library.
        /// </summary>
        /// <param name="fieldType">
        /// The field type.
        /// </param>
        /// <returns>
        /// Returns a <see cref="DataFieldType"/>.
        /// </returns>
        public static DataFieldType MapFieldTypeToDataFieldType(FieldType fieldType)
        {
            // This is the inverse of the mapping in the form constructor. Adding a type here
            // without adding it there, or the reverse, breaks the round trip.
            switch (fieldType)
            {
                case FieldType.Hidden:
                    return DataFieldType.Hidden;
                case FieldType.Text:
                    return DataFieldType.TextSingle;
                case FieldType.Password:
                    return DataFieldType.TextPrivate;
                case FieldType.Fixed:
                    return DataFieldType.Fixed;
                default:
                    throw new System.NotSupportedException();
            }
        }
    }
}
