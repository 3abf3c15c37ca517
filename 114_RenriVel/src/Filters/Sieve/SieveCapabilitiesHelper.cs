/*
 * Builds the Sieve "require" statement that declares the extensions in a SieveCapabilities flag
 * set. Each set flag appends its quoted extension name and a comma, and the trailing comma is then
 * replaced by the closing bracket, a semicolon and CRLF.
 */
namespace RenriVel.Filters.Sieve
{
    public static class SieveCapabilitiesHelper
    {
        public static string GenerateRequireFromCapabilities(SieveCapabilities capabilities)
        {
            // No capabilities give an empty string, so a script gets no require line at all.
            string str = "";
            if (capabilities != SieveCapabilities.None)
            {
                // The order of these checks fixes the order of names in the output, whatever the
                // flag values are.
                str = "require [";
                // The emitted names are the literal strings here rather than the enum member
                // names; ExtList, for example, writes "extlists" and EReject writes "reject".
                if ((capabilities & SieveCapabilities.FileInto) != SieveCapabilities.None)
                    str += "\"fileinto\",";
                if ((capabilities & SieveCapabilities.ComparatorAsciiNumeric) != SieveCapabilities.None)
                    str += "\"comparator-i;ascii-numeric\",";
                if ((capabilities & SieveCapabilities.Relational) != SieveCapabilities.None)
                    str += "\"relational\",";
                if ((capabilities & SieveCapabilities.Copy) != SieveCapabilities.None)
                    str += "\"copy\",";
                if ((capabilities & SieveCapabilities.Body) != SieveCapabilities.None)
                    str += "\"body\",";
                if ((capabilities & SieveCapabilities.Mime) != SieveCapabilities.None)
                    str += "\"mime\",";
                if ((capabilities & SieveCapabilities.Imap4Flags) != SieveCapabilities.None)
                    str += "\"imap4flags\",";
                if ((capabilities & SieveCapabilities.Environment) != SieveCapabilities.None)
                    str += "\"environment\",";
                if ((capabilities & SieveCapabilities.IHave) != SieveCapabilities.None)
                    str += "\"ihave\",";
                if ((capabilities & SieveCapabilities.ExtList) != SieveCapabilities.None)
                    str += "\"extlists\",";
                if ((capabilities & SieveCapabilities.IceWarpExtensions) != SieveCapabilities.None)
                    str += "\"icewarpextensions\",";
                if ((capabilities & SieveCapabilities.Envelope) != SieveCapabilities.None)
                    str += "\"envelope\",";
                if ((capabilities & SieveCapabilities.Regex) != SieveCapabilities.None)
                    str += "\"regex\",";
                if ((capabilities & SieveCapabilities.Enotify) != SieveCapabilities.None)
                    str += "\"enotify\",";
                if ((capabilities & SieveCapabilities.EReject) != SieveCapabilities.None)
                    str += "\"reject\",";
                if ((capabilities & SieveCapabilities.EditHeader) != SieveCapabilities.None)
                    str += "\"editheader\",";
                if ((capabilities & SieveCapabilities.VirusTest) != SieveCapabilities.None)
                    str += "\"virustest\",";
                if ((capabilities & SieveCapabilities.SpamTest) != SieveCapabilities.None)
                    str += "\"spamtest\",";
                // Drops the last comma: FileInto with Copy gives require ["fileinto","copy"];
                // followed by CRLF.
                str = str.Substring(0, str.Length - 1) + "];\r\n";
            }

            return str;
        }
    }
}
