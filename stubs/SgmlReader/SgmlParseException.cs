// Stand-in for the SgmlReader library's SgmlParseException (namespace Sgml), which no package
// registry serves: the exception the library raises on input it cannot parse.
using System;

namespace Sgml
{
    public class SgmlParseException : Exception
    {
        public SgmlParseException(string message)
            : base(message)
        {
        }
    }
}
