/*
 * Parses an OAuth redirect URI into a result. The fragment is read for an access token and the
 * query for a code or an error; the two are merged with query values taking precedence, and the
 * constructor copies either the error fields or the success fields. Parse throws when the URI
 * cannot be read or carries none of these markers, while TryParse returns false instead.
 * ParseUrlQueryString splits key=value pairs on &, and the expiry time is fixed once from
 * expires_in at construction.
 */
using System;
using System.Collections.Generic;

namespace FacebookAPI
{
    /// <summary>
    /// Represents a result from a oauth authentication attempt
    /// </summary>
    public class FacebookOAuthResult
    {
        #region Fields
        /// <summary>
        /// All fields are set only in the constructor; a key absent from the parameters leaves its
        /// field null, or DateTime.MinValue for _expires.
        /// </summary>
        private readonly string _accessToken;
        private readonly DateTime _expires;
        private readonly string _errorReason;
        private readonly string _errorDescription;
        private readonly string _code;
        private readonly string _state;
        #endregion

        #region Constructors
        /// <summary>
        /// Parameterless constructor for derived types; it leaves every field at its default.
        /// </summary>
        protected FacebookOAuthResult()
        {

        }
        /// <summary>
        /// When error_reason is present, only the error fields are filled, even if a token or code
        /// is also present; otherwise code, state, access token and expiry are each copied where
        /// present.
        /// </summary>
        internal FacebookOAuthResult(IDictionary<string, string> parameters)
        {
            if (parameters.ContainsKey("error_reason"))
            {
                _errorReason = parameters["error_reason"].ToString();
                if (parameters.ContainsKey("error_description"))
                {
                    _errorDescription = parameters["error_description"].ToString();
                }
            }
            else
            {
                if (parameters.ContainsKey("code"))
                {
                    _code = parameters["code"].ToString();
                }
                if (parameters.ContainsKey("state"))
                {
                    _state = parameters["state"].ToString();
                }

                if (parameters.ContainsKey("access_token"))
                {
                    _accessToken = parameters["access_token"].ToString();
                }
                if (parameters.ContainsKey("expires_in"))
                {
                    var seconds = Convert.ToDouble(parameters["expires_in"]);
                    _expires = seconds == 0 ? DateTime.MaxValue : DateTime.UtcNow.AddSeconds(seconds);
                }
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the error reason.
        /// </summary>
        /// <value>The error reason.</value>
        public virtual string ErrorReason
        {
            get { return _errorReason; }
        }

        /// <summary>
        /// Gets the error description.
        /// </summary>
        /// <value>The error description.</value>
        public virtual string ErrorDescription
        {
            get { return _errorDescription; }
        }

        /// <summary>
        /// Gets the time which this token expires
        /// </summary>
        public virtual DateTime Expires
        {
            get
            {
                return _expires;
            }
        }

        /// <summary>
        /// Gets the access token.
        /// </summary>
        /// <value>The access token.</value>
        public virtual string AccessToken
        {
            get { return _accessToken; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is success.
        /// </summary>
        /// <value><c>true</c> if this instance is success; otherwise, <c>false</c>.</value>
        public virtual bool IsSuccess
        {
            // True when no error reason was recorded and either a token or a code is present, so a
            // code alone with no token counts as success.
            get { return String.IsNullOrEmpty(ErrorReason) && (!String.IsNullOrEmpty(AccessToken) || !String.IsNullOrEmpty(Code)); }
        }

        public virtual string Code
        {
            get { return _code; }
        }

        public virtual string State
        {
            get { return _state; }
        }
        #endregion

        #region Public Static Methods
        /// <summary>
        /// Parses the specified URI string.
        /// </summary>
        /// <param name="uriString">The URI string.</param>
        /// <returns></returns>
        public static FacebookOAuthResult Parse(string uriString)
        {
            // new Uri throws on malformed text before the private parser runs.
            return Parse(new Uri(uriString));
        }

        /// <summary>
        /// Parses the specified URI.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <returns></returns>
        public static FacebookOAuthResult Parse(Uri uri)
        {
            return Parse(uri, true);
        }

        /// <summary>
        /// Attempts to parse the specified URI string.
        /// </summary>
        /// <param name="uriString">The URI string.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public static bool TryParse(string uriString, out FacebookOAuthResult result)
        {
            // A string that is not well formed returns false with a null result, and no Uri is
            // constructed.
            if (Uri.IsWellFormedUriString(uriString, UriKind.RelativeOrAbsolute))
            {
                return TryParse(new Uri(uriString), out result);
            }
            else
            {
                result = null;
                return false;
            }
           
        }

        /// <summary>
        /// Attempts to parses the specified URI.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public static bool TryParse(Uri uri, out FacebookOAuthResult result)
        {
            // Runs the parser in non-throwing mode, so any failure, or a URI without OAuth
            // markers, yields null and false.
            result = Parse(uri, false);
            return result != null;
        }

        /// <summary>
        /// The throws flag chooses between rethrowing or raising InvalidOperationException on one
        /// side and returning null on the other.
        /// </summary>
        private static FacebookOAuthResult Parse(Uri uri, bool throws)
        {
            IDictionary<string, string> decoded = null;
            try
            {
                var success = false;
                string fragment;
                
                // uri.Fragment includes the leading #, which Substring(1) strips, and the fragment
                // marks success only if it contains access_token. Fragment and Query throw for a
                // relative Uri, which lands in the catch below.
                if (!String.IsNullOrEmpty(uri.Fragment))
                {
                    fragment = uri.Fragment.Substring(1);
                    decoded = ParseUrlQueryString(fragment);
                    if (decoded.ContainsKey("access_token"))
                    {
                        success = true;
                    }
                }
                // Query keeps its leading ?, which ParseUrlQueryString skips; a code, or error
                // together with error_description, also marks success.
                var parameters = ParseUrlQueryString(uri.Query);
                if (parameters.ContainsKey("code") || (parameters.ContainsKey("error") && parameters.ContainsKey("error_description")))
                {
                    success = true;
                }
                if (success)
                {
                    // Query parameters win over fragment parameters with the same key; decoded is
                    // still null when the URI has no fragment, and Merge treats it as empty.
                    decoded = Merge(decoded, parameters);
                    return new FacebookOAuthResult(decoded);
                }
            }
            catch
            {
                // Any exception, including one from the constructor such as a non-numeric
                // expires_in, is rethrown unchanged in throwing mode; otherwise it becomes null.
                if (throws)
                {
                    throw;
                }
                
                return null;
            }

            // Reached when the URI was read but carried no success marker.
            if (throws)
            {
                throw new InvalidOperationException("Could not parse authentication url.");
            }
            return null;
        }

        /// <summary>
        /// Builds a new dictionary from second, then adds keys from first only where they are
        /// missing, so second wins on a clash: first {a=1,b=2} with second {a=9} gives {a=9,b=2}.
        /// Null inputs count as empty, and neither input is modified.
        /// </summary>
        public static IDictionary<TKey, TValue> Merge<TKey, TValue>(IDictionary<TKey, TValue> first, IDictionary<TKey, TValue> second)
        {
            first = first ?? new Dictionary<TKey, TValue>();
            second = second ?? new Dictionary<TKey, TValue>();

            var ret = new Dictionary<TKey, TValue>();
            foreach (var kvp in second)
            {
                ret.Add(kvp.Key, kvp.Value);
            }
            foreach (var kvp in first)
            {
                if (!ret.ContainsKey(kvp.Key))
                {
                    ret.Add(kvp.Key, kvp.Value);
                }
            }
            return ret;
        }

        /// <summary>
        /// Percent-decodes the whole string once, then scans pairs separated by &amp;; each key and
        /// value is unescaped a second time after splitting.
        /// </summary>
        public static IDictionary<string, string> ParseUrlQueryString(string query)
        {
            var decodedParameters = new Dictionary<string, string>();

            // Null, empty or whitespace-only input gives an empty dictionary, which also
            // guarantees that decoded[index] below has a character to read.
            if (string.IsNullOrEmpty(query) || query.Trim().Length == 0)
                return decodedParameters;

            string decoded = Uri.UnescapeDataString(query);

            int length = decoded.Length;
            int index = 0;
            bool firstIteration = true;

            // After a trailing &, index equals length and one more empty segment is read and
            // dropped; once the last pair is read, index is set to -1 and the break below ends the
            // loop.
            while (index <= length)
            {
                int equalIndex = -1;
                int ampersandIndex = -1;

                // Scans from index to the next &, recording the position just after the first = as
                // equalIndex; any later = stays part of the value.
                for (int scan = index; scan < length; scan++)
                {
                    if (equalIndex == -1 && decoded[scan] == '=')
                        equalIndex = scan + 1;
                    else if (decoded[scan] == '&')
                    {
                        ampersandIndex = scan;
                        break;
                    }
                }

                // Only the first pair may start with ?, which is skipped; the scan above still
                // holds, because ? is never = or &.
                if (firstIteration)
                {
                    firstIteration = false;
                    if (decoded[index] == '?')
                        index++;
                }

                string key;
                // A segment with no = has no key, so it is read as a value and then dropped; for
                // example, flag in a=1&flag&b=2 is ignored.
                if (equalIndex == -1)
                {
                    key = null;
                    equalIndex = index;
                }
                else
                {
                    // equalIndex points past the =, so the key length is equalIndex - index - 1;
                    // in a=1 at index 0, equalIndex is 2 and the key is a.
                    key = Uri.UnescapeDataString(decoded.Substring(index, (equalIndex - index) - 1));
                }

                // With no & left this is the last pair, so the value runs to the end of the
                // string.
                if (ampersandIndex < 0)
                {
                    index = -1;
                    ampersandIndex = decoded.Length;
                }
                else
                {
                    index = ampersandIndex + 1;
                }

                string value = Uri.UnescapeDataString(decoded.Substring(equalIndex, ampersandIndex - equalIndex));

                // An empty key, as in =x, is skipped, and a repeated key keeps its last value.
                if (!String.IsNullOrEmpty(key))
                    decodedParameters[key] = value;

                if (index == -1)
                    break;
            }
            return decodedParameters;
        }

        #endregion
    }
}
