using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DbBackup
{
    /// <summary>
    /// Entry of the backup and restore tool; RenriVel.exe calls it for its /dbbackup switch and the
    /// macOS wrapper calls it too.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Turns the "-key [value]" arguments into the dictionary FormBackup takes, runs the form
        /// and returns its ResultCode as the exit code.
        /// </summary>
        public static int Main(string[] args)
        {
            try
            {
                Application.EnableVisualStyles();
                using var form = new FormBackup(ParseArguments(args));
                Application.Run(form);
                return (int)form.ResultCode;
            }
            catch (ExpectedException ex)
            {
                return (int)ex.ResultCode;
            }
            catch (Exception)
            {
                return (int)ResultCode.GeneralError;
            }
        }

        /// <summary>
        /// A switch starts with '-'; the argument after it is its value unless it is a switch too.
        /// Arguments that are no switch and follow none (such as "/dbbackup") are skipped.
        /// </summary>
        internal static Dictionary<string, string> ParseArguments(string[] args)
        {
            var result = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (!args[i].StartsWith("-"))
                {
                    continue;
                }

                string key = args[i];
                string value = string.Empty;
                if (i + 1 < args.Length && !args[i + 1].StartsWith("-"))
                {
                    value = args[++i];
                }

                result[key] = value;
            }

            return result;
        }
    }
}
