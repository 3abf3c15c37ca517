/*
 * Reads HTML through SgmlReader, but when the reader lands on a non-empty div whose id is
 * signature (both compared case-insensitively) it skips that element and everything inside it.
 */
using System;
using System.Xml;
using Sgml;

namespace RenriVel.UI.Mail.Composing;

public class HtmlWithoutSignatureReader : SgmlReader
{
    public override bool Read()
    {
        var res = base.Read();
        if (!res)
            return false;
        if (NodeType == XmlNodeType.Element && !IsEmptyElement && Name.Equals("div", StringComparison.OrdinalIgnoreCase) && (GetAttribute("id")?.Equals("signature", StringComparison.OrdinalIgnoreCase) ?? false))
            Skip();
        return res;
    }
}
