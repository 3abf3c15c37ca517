/*
 * Loads a Thunderbird profile directory: the constructor reads prefs.js into a key/value map, then
 * builds accounts from the account list preference, and loads a folder cache from panacea.dat if
 * that file exists. The order is required, because parseAccounts reads the map filled by
 * parsePrefs. Preference values are kept as raw strings, with quoted strings unescaped by
 * DecodeQuoteString. GetFolderName and GetFolderItemsCount use the folder cache when it knows a
 * path and otherwise fall back to the last path segment or -1.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using RenriVel.Logging;

namespace RenriVel.Import.Thunderbird
{
    /// <summary>
    ///   Represents a Thunderbird Profile.
    /// </summary>
	public class ThunderbirdProfile
	{
		private readonly string name;
		private readonly string path;
		private readonly Dictionary<string, string> preferences;
		private readonly List<ThunderbirdAccount> accounts;
		private readonly bool valid;
		/// <summary>
		/// Stays null when the profile has no panacea.dat; both folder lookups check for this.
		/// </summary>
		private readonly ThunderbirdFolderCache folderCache;
        

        /// <summary>
        ///  Gets the Name of the profile.
        /// </summary>
        /// <value>The Name.</value>
		public string Name
		{
			get
			{
				return this.name;
			}
		}

        /// <summary>
        ///  Gets the Path of the profile.
        /// </summary>
        /// <value>The Path.</value>
		public string Path
		{
			get
			{
				return this.path;
			}
		}

        /// <summary>
        ///  Gets the User's Preferences.
        /// </summary>
        /// <value>A Dictionary containing the Key/Value pairs corresponding to each preference.</value>
		public Dictionary<string, string> Preferences
		{
			get
			{
				return this.preferences;
			}
		}

        /// <summary>
        ///   Gets the Accounts.
        /// </summary>
		public List<ThunderbirdAccount> Accounts
        {
			get
			{
				return this.accounts;
			}
		}

        /// <summary>
        ///   Gets the Mail Accounts.
        /// </summary>
        /// <value>The Mail Accounts.</value>
		public List<ThunderbirdAccount> MailAccounts
        {
			get
			{
				return this.accounts;
			}
		}

        /// <summary>
        ///	Gets whether it was a valid profile.
        /// </summary>
        /// <value>Whether the profile is valid.</value>
		public bool Valid
		{
			get
			{
				return this.valid;
			}
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="ThunderbirdProfile"/> class.
        /// </summary>
        /// <param name="name">The name of the profile.</param>
        /// <param name="path">The path of the profile.</param>
		public ThunderbirdProfile(string name, string path)
		{
			this.name = name;
			this.path = path;
			this.preferences = new Dictionary<string, string>();
            this.accounts = new List<ThunderbirdAccount>();

			// Any exception from parsing or from loading the folder cache propagates out of the
			// constructor, so no half-built profile is returned.
			try
			{
				this.parsePrefs();
				this.parseAccounts();
				var panaceaDat = System.IO.Path.Combine(this.Path, "panacea.dat");
				if (File.Exists(panaceaDat))
				{
					this.folderCache = new ThunderbirdFolderCache(panaceaDat);
				}
				this.valid = true;
			}
			catch (Exception)
			{
				throw;
			}
		}

        /// <summary>
        ///   Parses the profile preferences.
        /// </summary>
		private void parsePrefs()
		{
			// If prefs.js is absent, the preference map stays empty and therefore no accounts are
			// created.
			var prefsFile = System.IO.Path.Combine(this.Path, "prefs.js");
            if (File.Exists(prefsFile))
            {
                // The file is opened read-only with read sharing, so other readers of prefs.js are
                // not blocked while the profile loads.
                using (var reader = new StreamReader(File.Open(prefsFile, FileMode.Open, FileAccess.Read, FileShare.Read)))
                {
                    for (var line = reader.ReadLine(); line != null; line = reader.ReadLine())
                    {
                        if (line.StartsWith("user_pref(\""))
                        {
                            // Index 10 is the opening quote of the key; for user_pref("mail.a",
                            // true); the key decodes to mail.a, and the unquoted value is taken up
                            // to the next ')' as "true".
                            var position = 10;
                            for (; position < line.Length && Char.IsWhiteSpace(line[position]); position++);
                            var key = DecodeQuoteString(line, ref position);

                            for (; position < line.Length && Char.IsWhiteSpace(line[position]); position++);
                            // Lines with no comma after the key, or nothing after the comma, are
                            // skipped without error.
                            if (position >= line.Length || line[position] != ',')
                                continue;
                            position++;
                            for (; position < line.Length && Char.IsWhiteSpace(line[position]); position++);
                            if (position >= line.Length)
                                continue;

                            string value;
                            if (line[position] == '"')
                            {
                                value = DecodeQuoteString(line, ref position);
                            }
                            else
                            {
                                var end = line.IndexOf(')', position);
                                if (end == -1)
                                    continue;
                                value = line.Substring(position, end - position);
                            }

                            // A key that appears again overwrites the earlier value, so the last
                            // line for a key wins.
                            this.preferences[key] = value;
                        }
                    }
                }
            }
		}

        /// <summary>
        /// Expects position at an opening quote and leaves it just past the closing quote. \n, \r
        /// and \t become control characters, and any other escaped character is kept literally, so
        /// \" gives " and \\ gives \. An unterminated string returns the text up to the end of the
        /// line.
        /// </summary>
        private static string DecodeQuoteString(String value, ref int position)
        {
            StringBuilder sb = new StringBuilder();

            position++;

            while (position < value.Length)
            {
                char c = value[position];

                if (c == '"')
                {
                    position++;
                    return sb.ToString();
                }

                if (c == '\\' && position + 1 < value.Length)
                {
                    switch (value[position + 1])
                    {
                        case 'n':
                            sb.Append('\n');
                            break;
                        case 'r':
                            sb.Append('\r');
                            break;
                        case 't':
                            sb.Append('\t');
                            break;
                        default:
                            sb.Append(value[position + 1]);
                            break;
                    }
                    position += 2;
                }
                else
                {
                    sb.Append(c);
                    position++;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        ///   Parses the user's accounts.
        /// </summary>
        private void parseAccounts()
		{
			if (this.preferences.ContainsKey("mail.accountmanager.accounts"))
			{
				// The comma-separated ids are passed on without trimming, so any spaces around
				// them reach ThunderbirdAccount unchanged.
				string[] accs = this.preferences["mail.accountmanager.accounts"].Split(',');
				foreach (string acc in accs)
                {
					this.accounts.Add(new ThunderbirdAccount(this, this.preferences, acc));
				}
			}
		}

		/// <summary>
		/// When the cache does not know the path, the text after the last directory separator is
		/// returned: /mail/Inbox gives Inbox, and a path without a separator is returned whole.
		/// </summary>
		public string GetFolderName(string path)
		{
			if (this.folderCache == null || this.folderCache.GetFolderProperties(path) == null)
			{
				return path.Substring(path.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1);
			}

			return this.folderCache.GetFolderProperties(path).Name;
		}

		/// <summary>
		/// Returns -1 when there is no cache or it has no entry for the path, which is different
		/// from a known count of 0.
		/// </summary>
		public int GetFolderItemsCount(string path)
		{
			if (folderCache == null || this.folderCache.GetFolderProperties(path) == null)
			{
				return -1;
			}

			return this.folderCache.GetFolderProperties(path).ItemsCount;
		}
	}
}
