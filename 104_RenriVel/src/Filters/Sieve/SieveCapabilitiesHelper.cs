/*
 * Builds the Sieve require line that declares the extensions a script uses, turning each flag set
 * in a SieveCapabilities value into its quoted extension name. With no capabilities the result is
 * an empty string. Otherwise it is a bracketed, comma-separated list ending in a semicolon and
 * CRLF, with the names in the fixed order of the checks below.
 */
using System;

namespace RenriVel.Filters.Sieve
{
    public static class SieveCapabilitiesHelper
    {
        public static string GenerateRequireFromCapabilities(SieveCapabilities capabilities)
        {
            string require = "";

            // For example, FileInto | Copy yields require ["fileinto","copy"]; followed by CRLF.
            if (capabilities != SieveCapabilities.None)
            {
                require = "require [";

                // Each check tests one bit on its own, so a value that combines several flags
                // emits the name of each of them.
                if ((capabilities & SieveCapabilities.FileInto) != 0)
                {
                    require += "\"fileinto\",";
                }
                if ((capabilities & SieveCapabilities.ComparatorAsciiNumeric) != 0)
                {
                    // The numeric comparator is declared under its full "comparator-" name, as
                    // Sieve requires for comparators.
                    require += "\"comparator-i;ascii-numeric\",";
                }
                if ((capabilities & SieveCapabilities.Relational) != 0)
                {
                    require += "\"relational\",";
                }
                if ((capabilities & SieveCapabilities.Copy) != 0)
                {
                    require += "\"copy\",";
                }
                if ((capabilities & SieveCapabilities.Body) != 0)
                {
                    require += "\"body\",";
                }
                if ((capabilities & SieveCapabilities.Mime) != 0)
                {
                    require += "\"mime\",";
                }
                if ((capabilities & SieveCapabilities.Imap4Flags) != 0)
                {
                    require += "\"imap4flags\",";
                }
                if ((capabilities & SieveCapabilities.Environment) != 0)
                {
                    require += "\"environment\",";
                }
                if ((capabilities & SieveCapabilities.IHave) != 0)
                {
                    require += "\"ihave\",";
                }
                if ((capabilities & SieveCapabilities.ExtList) != 0)
                {
                    // The ExtList flag is emitted as "extlists".
                    require += "\"extlists\",";
                }
                if ((capabilities & SieveCapabilities.IceWarpExtensions) != 0)
                {
                    require += "\"icewarpextensions\",";
                }
                if ((capabilities & SieveCapabilities.Envelope) != 0)
                {
                    require += "\"envelope\",";
                }
                if ((capabilities & SieveCapabilities.Regex) != 0)
                {
                    require += "\"regex\",";
                }
                if ((capabilities & SieveCapabilities.Enotify) != 0)
                {
                    require += "\"enotify\",";
                }
                if ((capabilities & SieveCapabilities.EReject) != 0)
                {
                    // The EReject flag maps to the plain "reject" extension.
                    require += "\"reject\",";
                }
                if ((capabilities & SieveCapabilities.EditHeader) != 0)
                {
                    require += "\"editheader\",";
                }
                if ((capabilities & SieveCapabilities.VirusTest) != 0)
                {
                    require += "\"virustest\",";
                }
                if ((capabilities & SieveCapabilities.SpamTest) != 0)
                {
                    require += "\"spamtest\",";
                }

                // Every appended name ends with a comma, so the last character is dropped before
                // the bracket is closed.
                require = require.Substring(0, require.Length - 1) + "];\r\n";
            }

            return require;
        }
    }
}
