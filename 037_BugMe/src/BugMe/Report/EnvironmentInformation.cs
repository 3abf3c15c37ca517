/*
 * Gathers a snapshot of the runtime environment for an error report: the OS description, the
 * runtime version, the current cultures and a user-supplied action description. On macOS the OS
 * text is built by running sw_vers, splitting each output line into a key and value, and mapping
 * ProductVersion to a marketing name through a descending table of version keys. Other platforms
 * use Environment.OSVersion directly. The macOS path falls back to placeholder text when the
 * command or its output is missing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace BugMe.Report
{
    public class EnvironmentInformation
    {
        /// <summary>
        /// Captures the values of the running process at construction time, so later culture
        /// changes are not reflected in this instance.
        /// </summary>
        public EnvironmentInformation()
        {
            OSVersion = OSVersionString();
            FrameworkVersion = Environment.Version.ToString();
            CurrentCulture = CultureInfo.CurrentCulture.ToString();
            CurrentUICulture = CultureInfo.CurrentUICulture.ToString();
        }

        /// <summary>
        /// Rebuilds an instance from stored values without any validation, so any argument may be
        /// null.
        /// </summary>
        public EnvironmentInformation(string osVersion, string frameworkVersion, string currentCulture, string currentUICulture)
        {
            OSVersion = osVersion;
            FrameworkVersion = frameworkVersion;
            CurrentCulture = currentCulture;
            CurrentUICulture = currentUICulture;
        }

        public string OSVersion { get; set; }
        public string FrameworkVersion { get; set; }
        public string CurrentUICulture { get; set; }
        public string CurrentCulture { get; set; }
        /// <summary>
        /// What the user did when the error occurred, as the user described it.
        /// </summary>
        public string UserAction { get; set; }

        private static string OSVersionString()
        {
            // On macOS, report the product version read from sw_vers.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                return GetMacOSVersionString();
            }

            return Environment.OSVersion.ToString();
        }

        private static string GetMacOSVersionString()
        {
            // StringDictionary returns null for a missing key, so the fallbacks below apply when
            // sw_vers fails or omits a field; its keys are also matched case-insensitively.
            var parsed = ParseSwVers(SwVers());
            var productVersion = parsed["ProductVersion"] ?? "0.0";
            var buildVersion = parsed["BuildVersion"] ?? "N/A";

            var codeName = CodeNameFromVersion(productVersion);

            return $"macOS {codeName}, Version {productVersion} (Build {buildVersion})";
        }

        /// <summary>
        /// Runs sw_vers and returns its standard output line by line; any exception while starting
        /// or reading is swallowed, so callers get an empty or partial list rather than an error.
        /// </summary>
        private static List<string> SwVers()
        {
            var lines = new List<string>();
            var psi = new ProcessStartInfo
            {
                FileName = "sw_vers",
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true,
            };
            var process = new Process { StartInfo = psi };
            try
            {
                process.Start();
                var reader = process.StandardOutput;
                string? line;
                while ((line = reader.ReadLine()) != null)
                {
                    lines.Add(line);
                }
            }
            catch
            {
                // fallback — empty list
            }
            return lines;
        }

        /// <summary>
        /// Splits each line at its first colon into a trimmed key and value, so a value that itself
        /// contains colons stays whole; lines with no colon, or with a colon in first position, are
        /// skipped, and a repeated key keeps its last value.
        /// </summary>
        private static StringDictionary ParseSwVers(List<string> lines)
        {
            var dict = new StringDictionary();
            foreach (var line in lines)
            {
                var colonIdx = line.IndexOf(':');
                if (colonIdx > 0)
                {
                    var key = line[..colonIdx].Trim();
                    var value = line[(colonIdx + 1)..].Trim();
                    dict[key] = value;
                }
            }
            return dict;
        }

        // Known macOS marketing names keyed by (majorVersion * 100 + minorVersion)
        private static readonly (int Key, string? Name)[] codeNames =
        {
            (2700, null),          // macOS 27 and later
            (2600, "Tahoe"),       // macOS 26
            (1500, "Sequoia"),     // macOS 15
            (1400, "Sonoma"),      // macOS 14
            (1300, "Ventura"),     // macOS 13
            (1200, "Monterey"),    // macOS 12
            (1100, "Big Sur"),     // macOS 11
            (1015, "Catalina"),    // macOS 10.15
            (1014, "Mojave"),      // macOS 10.14
            (1013, "High Sierra"), // macOS 10.13
            (1012, "Sierra"),      // macOS 10.12
            (1011, "El Capitan"),  // macOS 10.11
            (1010, "Yosemite"),    // macOS 10.10
            (1009, "Mavericks"),   // macOS 10.9
            (1008, "Mountain Lion"), // macOS 10.8
            (1007, "Lion"),        // macOS 10.7
            (1006, "Snow Leopard"), // macOS 10.6
            (1005, "Leopard"),     // macOS 10.5
            (1004, "Tiger"),       // macOS 10.4
            (1003, "Panther"),     // macOS 10.3
            (1002, "Jaguar"),      // macOS 10.2
            (1001, "Puma"),        // macOS 10.1
            (1000, "Kodiaq"),      // macOS 10.0
            (0, null),             // fallback
        };

        /// <summary>
        /// Turns a dotted version into major*100+minor and returns the name of the first table
        /// entry whose key does not exceed it: 14.5 gives 1405, which first meets 1400 and returns
        /// Sonoma, and 10.15.7 gives 1015 and Catalina. A key of 2700 or more, or one below 1000,
        /// lands on a null entry and the loop stops, and a version with fewer than two parts skips
        /// the lookup; in those cases the input string itself is returned. Unparsable parts count
        /// as 0.
        /// </summary>
        private static string CodeNameFromVersion(string version)
        {
            // Extract major.minor
            var parts = version.Split('.');
            // Combine major*100 + minor into an integer key
            if (parts.Length >= 2)
            {
                _ = int.TryParse(parts[0], out var major);
                _ = int.TryParse(parts[1], out var minor);
                var key = major * 100 + minor;

                // Find the first entry whose key is <= our key (descending order)
                foreach (var (ck, cn) in codeNames)
                {
                    if (ck <= key)
                    {
                        if (!string.IsNullOrEmpty(cn))
                            return cn;
                        break;
                    }
                }
            }

            // Unknown version — just use the version number as name
            return version;
        }
    }
}
