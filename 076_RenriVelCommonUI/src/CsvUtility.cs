/*
 * Builds and parses separator-delimited text. AddPair and AddValue append to a string, Split
 * breaks a string into fields with quote handling, and the SplitTo methods run Split and then
 * break up or convert each field. FromArray, ToString and AppendItems do the reverse and join
 * items with a separator. IterateValues and IteratePairs scan the string in place and report
 * positions and lengths to a callback instead of allocating substrings; they give quotes no
 * special meaning. The only shared state is DefaultSeparator, which the overloads without a
 * separator argument read.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using RenriVel.Utils.Text;

namespace RenriVel.Common.UI
{
    public class CsvUtility
    {
        /// <summary>
        /// The callback gets the whole string plus the start and length of one field; returning
        /// false stops the scan.
        /// </summary>
        public delegate bool IterateValuesDelegate(string csv, int position, int count);
        /// <summary>
        /// Key and value are reported as start and length within the same string that was passed
        /// in.
        /// </summary>
        public delegate bool IteratePairsDelegate(string csp, int keyPosition, int keyLength, int valuePosition, int valueLength);

        /// <summary>
        /// Public and mutable: changing it affects every later call of the AddPair and AddValue
        /// overloads that take no separator.
        /// </summary>
        public static string DefaultSeparator = ",";

        public static string AddPair(string parameters, string key, string value)
        {
            return AddPair(parameters, key, value, DefaultSeparator);
        }

        /// <summary>
        /// Appends key=value and inserts the separator only when the text is non-empty and does not
        /// already end with it. For example, "a=1" with key "b" and value "2" gives "a=1,b=2", and
        /// "a=1," gives the same result. A null or empty key or value returns parameters unchanged,
        /// even when it is null.
        /// </summary>
        public static string AddPair(string parameters, string key, string value, string separator)
        {
            if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
            {
                if (parameters == null)
                {
                    parameters = string.Empty;
                }
                separator = (parameters.Length == 0
                    || parameters.EndsWith(separator))
                        ? string.Empty
                        : separator;
                return string.Format("{0}{1}{2}={3}",
                    parameters, separator, key, value);
            }
            return parameters;
        }

        public static string AddValue(string parameters, string value)
        {
            return AddValue(parameters, value, DefaultSeparator);
        }

        /// <summary>
        /// Uses the same joining rule as AddPair but appends the bare value.
        /// </summary>
        public static string AddValue(string parameters, string value, string separator = ",")
        {
            if (!string.IsNullOrEmpty(value))
            {
                if (parameters == null)
                {
                    parameters = string.Empty;
                }
                separator = (parameters.Length == 0
                    || parameters.EndsWith(separator))
                        ? string.Empty
                        : separator;
                return string.Format("{0}{1}{2}", parameters, separator, value);
            }
            return parameters;
        }

        /// <summary>
        /// Walks the string once and collects characters into a field until an unquoted separator.
        /// A quote opens a field only at the start or right after a separator, and closes it only
        /// before a separator or the end; any other quote is kept as text. For example, a,"b,c",d
        /// yields a, b,c and d. With the default options, empty and whitespace-only fields are left
        /// out.
        /// </summary>
        public static string[] Split(string csv, char separator = ',', char quotes = '\"',
            StringSplitOptions options = StringSplitOptions.None)
        {
            List<string> list = new List<string>();
            StringBuilder sb = new StringBuilder();
            bool enclosed = false;
            for (int i = 0; i < csv.Length; i += 1)
            {
                if (csv[i] == quotes)
                {
                    if (enclosed)
                    {
                        // This is a closing quote: it is dropped, and the following separator ends
                        // the field.
                        if (csv.Length == i + 1 || csv[i + 1] == separator)
                        {
                            enclosed = !enclosed;
                            continue;
                        }
                    }
                    else
                    {
                        if (i == 0 || csv[i - 1] == separator)
                        {
                            enclosed = !enclosed;
                            continue;
                        }
                    }
                }
                if (csv[i] == separator)
                {
                    if (!enclosed)
                    {
                        Add(list, sb, options);
                        // Clears the builder so the next field starts empty.
                        sb.Remove(0, sb.Length);
                    }
                    else
                    {
                        sb.Append(csv[i]);
                    }
                }
                else
                {
                    sb.Append(csv[i]);
                }
            }
            // Flushes the last field, which has no separator after it.
            Add(list, sb, options);
            return list.ToArray();
        }

        /// <summary>
        /// Moves the builder's text into the list according to options and returns the same list.
        /// </summary>
        internal static List<string> Add(List<string> list, StringBuilder sb, StringSplitOptions options)
        {
            if ((options & StringSplitOptions.RemoveEmptyEntries) != 0)
            {
                list.Add(sb.ToString());
            }
            else if (sb.Length != 0)
            {
                string s = sb.ToString();
                if (!IsEmptyOrWhiteSpace(s))
                {
                    list.Add(s);
                }
            }
            return list;
        }

        /// <summary>
        /// Also returns true for the empty string, because the loop never runs.
        /// </summary>
        static bool IsEmptyOrWhiteSpace(string value)
        {
            for (int i = 0; i < value.Length; i += 1)
            {
                if (!char.IsWhiteSpace(value[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each field from Split is split again at keyValueSeparator, and only the first two parts
        /// are used. So "a=b=c" gives key a and value b, and a field with no separator gets an
        /// empty value. Duplicate keys are all kept, in input order. Null or empty input gives an
        /// empty list.
        /// </summary>
        public static IList<KeyValuePair<string, string>> SplitToPairs(string csv,
            char pairSeparator, char keyValueSeparator)
        {
            if (string.IsNullOrEmpty(csv))
            {
                return new List<KeyValuePair<string, string>>();
            }
            string[] pairs = Split(csv, pairSeparator);
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>(pairs.Length);
            foreach (string pair in pairs)
            {
                string[] kv = pair.Split(keyValueSeparator);
                KeyValuePair<string, string> kp = new KeyValuePair<string, string>(kv[0],
                    kv.Length > 1 ? kv[1] : string.Empty);
                list.Add(kp);
            }
            return list;
        }

        /// <summary>
        /// Works like SplitToPairs, but a later duplicate key overwrites an earlier one, and a
        /// field without the key-value separator maps its key to null. StringDictionary treats keys
        /// case-insensitively.
        /// </summary>
        public static StringDictionary SplitToStringDictionary(string csp, char pairSeparator = ',',
            char keyValueSeparator = '=')
        {
            StringDictionary dict = new StringDictionary();
            if (string.IsNullOrEmpty(csp))
            {
                return dict;
            }
            string[] pairs = Split(csp, pairSeparator);
            foreach (string pair in pairs)
            {
                string[] kv = pair.Split(keyValueSeparator);
                switch (kv.Length)
                {
                    case 0:
                        break;
                    case 1:
                        dict[kv[0]] = null;
                        break;
                    default:
                        dict[kv[0]] = kv[1];
                        break;
                }
            }
            return dict;
        }

        /// <summary>
        /// Each field, trimmed unless trim is false, is parsed by name or number with Enum.Parse,
        /// which throws on a value that matches neither. Empty fields are skipped.
        /// </summary>
        public static IList<T> SplitToEnum<T>(string csv, char valueSeparator = ',', bool trim = true)
        {
            string[] values = Split(csv, valueSeparator);
            List<T> list = new List<T>();
            foreach (string value in values)
            {
                string s = trim ? value.Trim() : value;
                if (!string.IsNullOrEmpty(s))
                {
                    list.Add((T)Enum.Parse(typeof(T), s));
                }
            }
            return list;
        }

        /// <summary>
        /// Joins the values as they are, without quoting; a null list gives an empty string.
        /// </summary>
        public static string FromArray(IList<string> values, char separator)
        {
            StringBuilder sb = new StringBuilder();
            if (values != null)
            {
                for (int i = 0; i < values.Count; i += 1)
                {
                    if (i != 0)
                    {
                        sb.Append(separator);
                    }
                    sb.Append(values[i]);
                }
            }
            return sb.ToString();
        }

        public static string ToString<T>(IList<T> list, char separator)
        {
            StringBuilder sb = StringBuilderCache.Acquire(list.Count * 6);
            AppendItems(sb, list, separator);
            return StringBuilderCache.GetStringAndRelease(sb);
        }

        /// <summary>
        /// Writes the first item, then a separator and an item for each of the rest, so no
        /// separator leads or trails; an empty list adds nothing. Items go through
        /// StringBuilder.Append, so their string form is what gets written.
        /// </summary>
        internal static void AppendItems<T>(StringBuilder sb, IList<T> list, char separator)
        {
            if (list.Count == 0) return;
            sb.Append(list[0]);
            for (int i = 1; i < list.Count; i += 1)
            {
                sb.Append(separator);
                sb.Append(list[i]);
            }
        }

        /// <summary>
        /// Iterates int the CSV string. Iteration ends if the callback returns false
        /// or the end of the string is reached.
        /// </summary>
        /// <param name="csv">Value in CSV format</param>
        /// <param name="dlg">Delegate to handle callbacks</param>
        /// <param name="separator">Value separator used in the string</param>
        public static void IterateValues(string csv, IterateValuesDelegate dlg, char separator)
        {
            if (!string.IsNullOrEmpty(csv))
            {
                int pos = 0;
                while (pos < csv.Length)
                {
                    // Quotes are not considered here; the next separator always ends the field.
                    int end = csv.IndexOf(separator, pos);
                    // With no separator left, the field runs to the end. For "ab,,c" the callback
                    // gets (0,2), (3,0) and (4,1). A trailing separator yields no final empty
                    // field, because pos then equals the length.
                    int count = (end < 0 ? csv.Length : end) - pos;
                    if (!dlg.Invoke(csv, pos, count))
                    {
                        break;
                    }
                    // Moves past the field and its separator.
                    pos += count + 1;
                }
            }
        }

        public static void IteratePairs(string csp, IteratePairsDelegate dlg,
            char pairSeparator, char keyValueSeparator)
        {
            // Segments with no key-value separator are skipped by returning true. The first
            // separator in a segment splits it. So for "a=1,b=22" the callback gets key (0,1) and
            // value (2,1), then key (4,1) and value (6,2); "a=b=c" gives the value "b=c".
            IterateValues(csp, (csv, pos, count) =>
            {
                int kvpos = csv.IndexOf(keyValueSeparator, pos, count);
                return kvpos == -1 ||
                    dlg.Invoke(csp, pos, kvpos - pos, kvpos + 1, pos + count - kvpos - 1);
            },
            pairSeparator);
        }
    }
}
