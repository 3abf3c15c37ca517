/*
 * Wraps the Graph API over HTTP. Get, Post, Delete and GetBatch all pass through Call, which
 * resolves the relative path against a fixed base URI, adds the access token when one is set, and
 * hands the arguments to MakeRequest. MakeRequest puts the arguments in the query string for GET
 * and in a form-encoded body for POST, then returns the response text. Call deserializes that text
 * with one shared JsonSerializer and turns error payloads and malformed JSON into
 * FacebookApiException. The image methods bypass Call: they fetch bytes with WebClient and decode
 * them as a Bitmap, either synchronously or through the ImageDownloaded event.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using Newtonsoft.Json;

namespace FacebookAPI
{
    public class FacebookApi
    {
        /// <summary>
        /// A null or empty token means no access_token argument is added to requests.
        /// </summary>
        public string AccessToken { get; set; }

        /// <summary>
        /// Raised once an image download has succeeded.
        /// </summary>
        public event EventHandler<ImageDownloadedEventArgs> ImageDownloaded;

        /// <summary>
        /// Event payload that carries the requested URI and the decoded image; both are fixed at
        /// construction and exposed read-only.
        /// </summary>
        public class ImageDownloadedEventArgs : EventArgs
        {
            private Uri url;
            Bitmap downloadedImage;

            public Uri Url { get { return url; } }
            public Bitmap DownloadedImage { get { return downloadedImage; } }

            public ImageDownloadedEventArgs(Uri url, Bitmap downloadedImage)
            {
                this.url = url;
                this.downloadedImage = downloadedImage;
            }
        }


        /// <summary>
        /// Chains to the token constructor with null, so calls go out without an access token until
        /// AccessToken is set.
        /// </summary>
        public FacebookApi()
            : this(null)
        {
        }

        /// <summary>
        /// One serializer instance is shared by Call and GetBatch for every deserialization.
        /// </summary>
        JsonSerializer serializer = new JsonSerializer();

        public FacebookApi(string token)
        {
            this.AccessToken = token;
        }

        /// <summary>
        /// GET with no extra arguments; Call still adds the access token if one is set.
        /// </summary>
        public T Get<T>(string relativePath)
        {
            return Call<T>(relativePath, HttpVerb.GET, null);
        }

        public T Get<T>(string relativePath, Dictionary<string, string> args)
        {
            return Call<T>(relativePath, HttpVerb.GET, args);
        }

        /// <summary>
        /// Sends every path in a single POST to the root path, with a batch argument that holds a
        /// JSON array of GET entries. It then deserializes each sub-response body as T, in the
        /// order the reply lists them.
        /// </summary>
        public List<T> GetBatch<T>(List<string> relativePaths)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("[");

            // first suppresses the comma before the first entry, so paths a and b yield
            // [{...a...},{...b...}], and an empty list yields [].
            bool first = true;
            foreach (var item in relativePaths)
            {
                if (!first)
                {
                    builder.Append(",");
                }
                else
                {
                    first = false;
                }

                // Doubled braces are literal braces in String.Format, so each entry comes out as
                // {"method": "GET", "relative_url": "<path>"}.
                builder.Append(String.Format("{{\"method\": \"GET\", \"relative_url\": \"{0}\"}}", item));
            }

            builder.Append("]");

            Dictionary<string, string> jsonString = new Dictionary<string, string>();
            jsonString.Add("batch", builder.ToString());
            // The outer reply is parsed by Call as a list of BatchResponse records, so syntax
            // errors in it surface from Call with its message.
            List<FacebookAPI.Entities.BatchResponse> apiData = Call<List<FacebookAPI.Entities.BatchResponse>>("/", HttpVerb.POST, jsonString);
            List<T> processedData = new List<T>();
            // Holds the body currently being parsed so that the error message can show the text
            // that failed.
            string lastDataReceived = string.Empty;
            try
            {
                foreach (var item in apiData)
                {
                    lastDataReceived = item.Body;
                    // Each Body is itself JSON text, so it is parsed a second time into T; only
                    // Body is used here, and Code and Headers are ignored.
                    T dataProcessedTemp = serializer.Deserialize<T>(new JsonTextReader(new StringReader(item.Body)));
                    processedData.Add(dataProcessedTemp);
                }

                return processedData;
            }
            catch (JsonReaderException ex)
            {
                // Wraps the reader failure and keeps the name of its exception type as the Type.
                throw new FacebookApiException(ex.GetType().ToString(), String.Format("JSON deserialization failed: URLs = {0}, RetrievedData = {1}", relativePaths.ToString(), lastDataReceived));
            }
        }

        public T Delete<T>(string relativePath)
        {
            return Call<T>(relativePath, HttpVerb.DELETE, null);
        }

        public T Post<T>(string relativePath, Dictionary<string, string> args)
        {
            return Call<T>(relativePath, HttpVerb.POST, args);
        }

        /// <summary>
        /// Resolves relativePath against the base URI by the rules of Uri(Uri, string): "/me"
        /// becomes the host root plus /me, and an absolute URI given as relativePath replaces the
        /// base entirely.
        /// </summary>
        private T Call<T>(string relativePath, HttpVerb httpVerb, Dictionary<string, string> args)
        {
            var uri = new Uri("https://graph.facebook.com");
            var url = new Uri(uri, relativePath);

            // A null args is replaced so the token can still be added; when the caller passes a
            // dictionary, access_token is written into it in place.
            if (args == null)
                args = new Dictionary<string, string>();

            if (!string.IsNullOrEmpty(AccessToken))
                args["access_token"] = AccessToken;

            // Declared outside the try so that the catch below can report the raw text that failed
            // to parse.
            string trueResult = string.Empty;
            try
            {
                var responseString = MakeRequest(url, httpVerb, args);
                trueResult = responseString;


                var retVal = serializer.Deserialize<T>(new JsonTextReader(new StringReader(responseString)));

                // Only reply types that implement IResponse are checked; for them, a populated
                // error object becomes a FacebookApiException with the server's type and message.
                var response = retVal as IResponse;
                if (response != null && response.Error != null)
                {
                    throw new FacebookApiException(response.Error.Type, response.Error.Message);
                }

                return retVal;
            }
            catch (JsonReaderException ex)
            {
                // Only JSON syntax failures are wrapped here; other serializer exceptions, such as
                // a type mismatch, pass through unchanged.
                throw new FacebookApiException(ex.GetType().ToString(), String.Format("Decoding JSON failed: URL = {0}, RetrievedData = {1}", url.ToString(), trueResult));
            }
        }

        private string MakeRequest(Uri url, HttpVerb httpVerb, Dictionary<string, string> args)
        {
            // For GET with at least one argument, the query is appended; for example, args {a=1,
            // access_token=x} turn /me into /me?a=1&access_token=x, in dictionary order.
            if (args != null)
                if (args.Keys.Count > 0)
                    if (httpVerb == HttpVerb.GET)
                        url = new Uri(url.ToString() + EncodeDictionary(args, true));


            HttpWebRequest httpWReq = WebRequest.Create(url) as HttpWebRequest;
            // The enum names GET, POST and DELETE are used verbatim as the HTTP method.
            httpWReq.Method = httpVerb.ToString();


            // The body must be written and its stream closed before GetResponse is called, and
            // ContentLength must equal the number of bytes written.
            if (httpVerb == HttpVerb.POST)
            {
                string postParams = EncodeDictionary(args, false);

                // ASCII is enough here because EscapeDataString percent-encodes every non-ASCII
                // character, leaving only ASCII in the text.
                ASCIIEncoding encoding = new ASCIIEncoding();
                byte[] data = encoding.GetBytes(postParams);

                httpWReq.ContentType = "application/x-www-form-urlencoded";
                httpWReq.ContentLength = data.Length;

                Stream newStream = httpWReq.GetRequestStream();
                newStream.Write(data, 0, data.Length);
                newStream.Close();
            }

            try
            {
                // The whole body is read as one string, and the response is disposed once reading
                // finishes.
                using (var wResp = httpWReq.GetResponse() as HttpWebResponse)
                {
                    StreamReader sr = new StreamReader(wResp.GetResponseStream());
                    return sr.ReadToEnd();
                }
            }
            catch (WebException ex)
            {
                // GetResponse raises WebException for non-success statuses too, so such replies
                // surface here with the exception message rather than as parsed error bodies.
                throw new FacebookApiException("Server Error", ex.Message);
            }
        }

        /// <summary>
        /// Joins escaped key=value pairs with &amp;, optionally with a leading ?; for example,
        /// {a="x y", b="1"} gives ?a=x%20y&amp;b=1.
        /// </summary>
        string EncodeDictionary(Dictionary<string, string> dict, bool questionMark)
        {
            StringBuilder sb = new StringBuilder();

            if (questionMark)
                sb.Append("?");

            foreach (var item in dict)
            {
                sb.Append(Uri.EscapeDataString(item.Key));
                sb.Append("=");
                sb.Append(Uri.EscapeDataString(item.Value));
                sb.Append("&");
            }

            // Drops the trailing &. With an empty dictionary nothing was appended, so the guard
            // keeps the result as "" or "?" instead of cutting the question mark.
            if (dict.Count > 0)
                sb.Remove(sb.Length - 1, 1);

            return sb.ToString();
        }

        /// <summary>
        /// This method will grab an image over HTTP and invoke the ImageDownloaded. This method
        /// should never block the  UI.
        /// </summary>
        /// <param name="relativePath">Relative path.</param>
        /// <param name="type">Type.</param>
        public void GetImageAsync(string relativePath, ImageType type)
        {
            var uri = new Uri("https://graph.facebook.com");
            var url = new Uri(uri, relativePath);
            var args = new Dictionary<string, string>();

            // Default adds no type parameter. The other values map to size names, so Large turns
            // path p into p?type=large, and Square falls to the default branch.
            if (type != ImageType.Default)
            {
                string t;
                switch (type)
                {
                    case ImageType.Small:
                        t = "small";
                        break;
                    case ImageType.Normal:
                        t = "normal";
                        break;
                    case ImageType.Large:
                        t = "large";
                        break;
                    default:
                        t = "square";
                        break;
                }

                args["type"] = t;
                url = new Uri(string.Format("{0}?type={1}", url.ToString(), t));
            }

            if (!string.IsNullOrEmpty(AccessToken))
                args["access_token"] = AccessToken;


            try
            {
                // A new WebClient is created for each call, and the completion handler is attached
                // before the download starts.
                WebClient client = new WebClient();
                client.DownloadDataCompleted += new DownloadDataCompletedEventHandler(image_DownloadDataCompleted);

                //Async data download of image.
                //Uri is passed as a UserState to the downloaded event handler.
                client.DownloadDataAsync(url, url);
            }
            catch (WebException ex)
            {
                // Only failures that occur while starting the download land here; failures during
                // the transfer are reported to the completion handler instead.
                throw new FacebookApiException("Server Error", ex.Message);
            }

        }


        /// <summary>
        /// Runs when the asynchronous download finishes. With no subscribers nothing is decoded;
        /// the Uri comes back as the user state that was passed when the download started.
        /// </summary>
        private void image_DownloadDataCompleted(object sender, DownloadDataCompletedEventArgs e)
        {
            //This method is invoked once the image bytes have been dowloaded.
            if (ImageDownloaded != null)
            {
                ImageDownloaded(this, new ImageDownloadedEventArgs((Uri)e.UserState,
                    new Bitmap(new MemoryStream(e.Result))));
            }
        }

        /// <summary>
        /// Synchronous counterpart: it builds the same URL with the optional type parameter,
        /// downloads the bytes, decodes them into a Bitmap, and maps WebException to
        /// FacebookApiException.
        /// </summary>
        public Bitmap GetImage(string relativePath, ImageType type)
        {
            var uri = new Uri("https://graph.facebook.com");
            var url = new Uri(uri, relativePath);
            var args = new Dictionary<string, string>();

            if (type != ImageType.Default)
            {
                string t;
                switch (type)
                {
                    case ImageType.Small:
                        t = "small";
                        break;
                    case ImageType.Normal:
                        t = "normal";
                        break;
                    case ImageType.Large:
                        t = "large";
                        break;
                    default:
                        t = "square";
                        break;
                }

                args["type"] = t;
                url = new Uri(string.Format("{0}?type={1}", url.ToString(), t));
            }

            if (!string.IsNullOrEmpty(AccessToken))
                args["access_token"] = AccessToken;

            try
            {
                WebClient client = new WebClient();
                // The MemoryStream is not disposed, because a Bitmap built from a stream needs
                // that stream to stay open for its lifetime.
                Bitmap bm = new Bitmap(new MemoryStream(client.DownloadData(url)));
                return bm;
            }
            catch (WebException ex)
            {
                throw new FacebookApiException("Server Error", ex.Message);
            }
        }

        /// <summary>
        /// Shorthand for the Default size, so no type parameter is sent.
        /// </summary>
        public Image GetImage(string relativePath)
        {
            return GetImage(relativePath, FacebookAPI.ImageType.Default);
        }

        public Image GetImageAsync(string relativePath)
        {
            return GetImage(relativePath, FacebookAPI.ImageType.Default);
        }

        /// <summary>
        /// Fetches /me as a User and returns its Name. Any failure, including a
        /// FacebookApiException from Call, is replaced by one with type OwnNameFailed, and the
        /// original detail is dropped.
        /// </summary>
        public string GetOwnName()
        {
            try
            {
                var user = Get<Entities.User>("/me");
                return user.Name;
            }
            catch
            {
                throw new FacebookApiException("OwnNameFailed", "Retrieving own name failed.");
            }

        }

    }
}
