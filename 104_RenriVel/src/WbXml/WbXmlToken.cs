#region Usings


#endregion


namespace WbXml {
    /// <summary>
    /// Provides values identifying the type of token encountered while reading WBXML binary data.
    /// </summary>
    enum WbXmlToken {

        /// <summary>
        /// Indicates that the token is the switching of the code page identifier.
        /// </summary>
        SwitchPage = 0,

        /// <summary>
        /// Indicates that the token is the closing of the element.
        /// </summary>
        EndElement = 1,

        /// <summary>
        /// Indicates that the token is the Unicode character, specified by the code point embedded in the XML token.
        /// </summary>
        Entity = 2,

        /// <summary>
        /// Indicates that the token is the inline string data.
        /// </summary>
        InlineString = 3,

        /// <summary>
        /// Indicates that the token is the XML element token, that does not contain attributes.
        /// </summary>
        Literal = 4,

        /// <summary>
        /// Indicates that the token is the inline integer extension token, handled by the extension handler.
        /// </summary>
        ExtI0 = 64,

        /// <summary>
        /// Indicates that the token is the inline integer extension token, handled by the extension handler.
        /// </summary>
        ExtI1 = 65,

        /// <summary>
        /// Indicates that the token is the inline integer extension token, handled by the extension handler.
        /// </summary>
        ExtI2 = 66,

        /// <summary>
        /// Indicates that the token is the XML processing instruction.
        /// </summary>
        ProcessingInstruction = 67,

        /// <summary>
        /// Indicates that the token is the XML element token with content, which does not contain attributes.
        /// </summary>
        LiteralC = 68,

        /// <summary>
        /// Indicates that the token is the table reference inline string extension token, handled by the extension handler.
        /// </summary>
        ExtT0 = 128,

        /// <summary>
        /// Indicates that the token is the table reference inline string extension token, handled by the extension handler.
        /// </summary>
        ExtT1 = 129,

        /// <summary>
        /// Indicates that the token is the table reference inline string extension token, handled by the extension handler.
        /// </summary>
        ExtT2 = 130,

        /// <summary>
        /// Indicates that the token is the string table reference.
        /// </summary>
        TableString = 131,

        /// <summary>
        /// Indicates that the token is the XML element token with attributes.
        /// </summary>
        LiteralA = 132,

        /// <summary>
        /// Indicates that the token is the general extension token, handled by the extension handler.
        /// </summary>
        Ext0 = 192,

        /// <summary>
        /// Indicates that the token is the general extension token, handled by the extension handler.
        /// </summary>
        Ext1 = 193,

        /// <summary>
        /// Indicates that the token is the general extension token, handled by the extension handler.
        /// </summary>
        Ext2 = 194,

        /// <summary>
        /// Indicates that the token is the opaque data token.
        /// </summary>
        Opaque = 195,

        /// <summary>
        /// Indicates that the token is the XML element token with attributes and content.
        /// </summary>
        LiteralAC = 196
    }
}
