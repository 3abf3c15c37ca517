/*
 * Logs HTTP traffic for RalroVan and hides sensitive data. It extends the common logging handler.
 * Response status lines and headers are written to the shared log writer. JSON request and
 * response bodies are parsed, masked in place and written back out as JSON. Masking walks the
 * parsed tree, and for each property whose name is a key of the static maskedFields table, it
 * replaces a scalar value (or each scalar in an array value) with a form chosen by its
 * MaskingCategory. Headers listed in sensitiveHeaders become a placeholder unless authLog is set,
 * and response bodies for URIs ending with an entry of skippedURLs are not logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http.Headers;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Protocols.Common.HttpClientHandlers;

namespace RenriVel.Protocols.RalroVan
{
    /// <summary>
    /// Defines a <see cref="HttpClientLoggingHandler"/> for RalroVan.
    /// </summary>
    public class RalroVanHttpClientLoggingHandler : HttpClientLoggingHandler
    {
        /// <summary>
        /// HTTP fields containing sensitive information.
        /// </summary>
        protected new HashSet<string> sensitiveHeaders = new HashSet<string> { "authorization", "device-id", "set-cookie" };

        /// <summary>
        /// Specifies how sensitive parameters will be masked.
        /// </summary>
        private enum MaskingCategory
        {
            /// <summary>
            /// Parameters are fully masked. E.g. "five" -> "*****"
            /// </summary>
            FullSensitive,

            /// <summary>
            /// The last two characters are masked. E.g. "five" -> "fi**"
            /// </summary>
            LastTwoSensitive,

            /// <summary>
            /// Characters after the "@" and "." characters are masked. E.g. "email@domain.com" -> "e*****@d******.com"
            /// </summary>
            EmailSensitive
        }

        /// <summary>
        /// Specifies the parameters and masking method for the request/response logs.
        /// </summary>
        /// <remarks>
        /// Case-insensitive.
        /// </remarks>
        private static readonly Dictionary<string, MaskingCategory> maskedFields = new Dictionary<string, MaskingCategory>
        {
            {"refresh_token_info", MaskingCategory.FullSensitive},
            {"refresh_token", MaskingCategory.FullSensitive },
            {"password", MaskingCategory.FullSensitive},
            {"new_password", MaskingCategory.FullSensitive},
            {"new_password_again", MaskingCategory.FullSensitive},
            {"old_password", MaskingCategory.FullSensitive },
            {"first_line", MaskingCategory.FullSensitive},
            {"content", MaskingCategory.FullSensitive},
            {"birth_date", MaskingCategory.FullSensitive},
            {"access_token", MaskingCategory.FullSensitive},
            {"device_id", MaskingCategory.FullSensitive},
            {"sso_device_id", MaskingCategory.FullSensitive},
            {"sub", MaskingCategory.FullSensitive},
            {"code", MaskingCategory.FullSensitive},
            {"validation_key", MaskingCategory.FullSensitive},
            {"redirect_url", MaskingCategory.FullSensitive},
            {"session_id", MaskingCategory.FullSensitive},
            {"captcha_answer", MaskingCategory.FullSensitive },

            //Sensitive but needed for troubleshooting

            {"mobile", MaskingCategory.LastTwoSensitive},
            {"full_name", MaskingCategory.LastTwoSensitive},
            {"first_name", MaskingCategory.LastTwoSensitive},
            {"query", MaskingCategory.LastTwoSensitive},
            {"display", MaskingCategory.LastTwoSensitive},
            {"name", MaskingCategory.LastTwoSensitive},
            {"absfolderpath", MaskingCategory.LastTwoSensitive},
            {"folder_name", MaskingCategory.LastTwoSensitive},
            {"folderName", MaskingCategory.LastTwoSensitive},
            {"full ", MaskingCategory.LastTwoSensitive},
            {"first", MaskingCategory.LastTwoSensitive},
            {"last", MaskingCategory.LastTwoSensitive},
            {"organizer_name", MaskingCategory.LastTwoSensitive},
            {"organizerName", MaskingCategory.LastTwoSensitive},
            {"sender", MaskingCategory.LastTwoSensitive},
            {"senderName", MaskingCategory.LastTwoSensitive},
            {"sender_name", MaskingCategory.LastTwoSensitive },
            {"msisdn", MaskingCategory.LastTwoSensitive },
            {"subject",MaskingCategory.LastTwoSensitive },
            {"accountDisplayName", MaskingCategory.LastTwoSensitive },

            //Critically sensitive emails

            {"other_email", MaskingCategory.EmailSensitive},
            {"email", MaskingCategory.EmailSensitive},
            {"address", MaskingCategory.EmailSensitive},
            {"emails", MaskingCategory.EmailSensitive},
            {"client_id", MaskingCategory.EmailSensitive},
            {"organizer_email", MaskingCategory.EmailSensitive},
            {"attendees", MaskingCategory.EmailSensitive},
            {"from",MaskingCategory.EmailSensitive },
            {"to", MaskingCategory.EmailSensitive },
            {"account_mail", MaskingCategory.EmailSensitive },
            {"accountMail", MaskingCategory.EmailSensitive },
            {"push_notification_id", MaskingCategory.EmailSensitive },
            {"email_to_recover", MaskingCategory.EmailSensitive },
            {"owner_email", MaskingCategory.EmailSensitive },
            {"organizerAddress", MaskingCategory.EmailSensitive },
        };

        /// <summary>
        /// URLs to be skipped for request/response content logging.
        /// </summary>
        private readonly HashSet<string> skippedURLs = new HashSet<string>
        {
            "eulas/latest",
            "eulas/approve",
            "services/captcha/generate",
            "emails/messages/details",
            "calendars/appointment/bulk/details"
        };

        /// <summary>
        /// Json serializing options. Should serialize json names case-insensitively, as RalroVan sends some jsons in camelcase and some in snakecase.
        /// </summary>
        private JsonNodeOptions jsonNodeOptions = new JsonNodeOptions { PropertyNameCaseInsensitive = true };

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="innerHandler">Inner handler.</param>
        /// <param name="logWriter">Writer used for logging.</param>
        /// <param name="authLog">If enabled authentication headers are shown plainly.</param>
        public RalroVanHttpClientLoggingHandler(HttpMessageHandler innerHandler, TextWriter logWriter, bool authLog) : base(innerHandler, logWriter, authLog)
        {
        }

        /// <inheritdoc/>
        public override void LogResponse(HttpResponseMessage response)
        {
            // Builds one entry from the status code as an integer (404 rather than NotFound), the
            // reason phrase or "<null>", the HTTP version and the runtime type name of the content
            // object; the body itself is not read here.
            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.Append("StatusCode: ");
            stringBuilder.Append((int)response.StatusCode);
            stringBuilder.Append(", ReasonPhrase: '");
            stringBuilder.Append(response.ReasonPhrase ?? "<null>");
            stringBuilder.Append("', Version: ");
            stringBuilder.Append(response.Version);
            stringBuilder.Append(", Content: ");
            stringBuilder.Append(response.Content == null ? "<null>" : response.Content.GetType().ToString());
            stringBuilder.AppendLine(", Headers:");

            // Response headers and content headers such as Content-Type sit in separate
            // collections, so both are passed, and a null content passes null for the second.
            HeadersToString(stringBuilder, response.Headers, response.Content?.Headers);
            logWriter.WriteLine(stringBuilder.ToString());
        }

        /// <inheritdoc/>
        public override void LogRequestContent(string requestContent, CancellationToken cancellationToken)
        {
            try
            {
                // JsonNode.Parse returns null for the JSON literal null, and throwing here sends
                // that case, like malformed JSON, to the catch block so the text is still logged.
                JsonNode rootNode = JsonNode.Parse(requestContent, jsonNodeOptions) ?? throw new NullReferenceException();
                // Masks the tree in place before it is serialized; a NotSupportedException from
                // the walk is caught below as well, and then the raw text is written instead.
                TraverseJsonNode(rootNode);
                // ToJsonString with default options writes compact JSON, so the sender's
                // indentation is not kept.
                logWriter.WriteLine(rootNode.ToJsonString());
            }
            catch
            {
                //if the parsing fails for any reason just log the full content
                logWriter.WriteLine(requestContent);
            }
            return;
        }

        /// <inheritdoc/>
        public override async Task LogResponseContent(HttpResponseMessage response, CancellationToken cancellationToken)
        {
            // With no content there is nothing to read, and nothing at all is written for the
            // body.
            if (response.Content == null)
            {
                return;
            }

            // Each entry is compared as a case-insensitive suffix of the whole request URI string,
            // so a request to ".../api/Eulas/Latest" matches "eulas/latest" and only the notice
            // line is written; a missing request message or URI counts as no match.
            foreach (string part in skippedURLs)
            {
                if (response.RequestMessage?.RequestUri?.ToString().EndsWith(part, System.StringComparison.OrdinalIgnoreCase) ?? false)
                {
                    logWriter.WriteLine("<This URL is configured not to log any content>");
                    return;
                }
            }

            // The body is read only after the skip check, so skipped responses are never read by
            // this method.
            string content = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            try
            {
                JsonNodeOptions options = new JsonNodeOptions { PropertyNameCaseInsensitive = true };
                // Same parse, mask and write path as LogRequestContent, with the same fallback to
                // the raw text when parsing or masking throws.
                JsonNode rootNode = JsonNode.Parse(content, options) ?? throw new NullReferenceException();
                TraverseJsonNode(rootNode);
                logWriter.WriteLine(rootNode.ToJsonString());
            }
            catch
            {
                //if the parsing fails for any reason just log the full content
                logWriter.WriteLine(content);
            }
            return;
        }

        /// <inheritdoc/>
        protected override string GetHeaderValue(string headerName, string headerValue)
        {
            // Masking applies only when authLog is false and the lower-cased header name is in
            // sensitiveHeaders; every other case returns the value unchanged at the end.
            if (authLog == false && sensitiveHeaders.Contains(headerName.ToLower()))
            {
                if (headerName.Equals("authorization", StringComparison.OrdinalIgnoreCase))
                {
                    // Keeps at most the first three characters, so "Bearer xyz" becomes
                    // "Bea<Parameter removed for privacy reasons.>"; a null value yields only the
                    // placeholder because the null-conditional skips the slice.
                    return headerValue?[..Math.Min(headerValue.Length, 3)] + "<Parameter removed for privacy reasons.>";
                }
                else
                {

                    // Values of device-id and set-cookie headers are replaced in full.
                    return "<Parameter removed for privacy reasons.>";
                }
            }

            return headerValue;
        }

        /// <summary>
        /// Performs a masking operation on a node and all of it's sub-nodes.
        /// </summary>
        /// <param name="node">Node to traverse.</param>
        /// <exception cref="NotSupportedException">Thrown if an unsupported <see cref="JsonNode"/> is encountered.</exception>
        internal static void TraverseJsonNode(JsonNode node)
        {
            // A bare scalar has no property name to match, so nothing is masked at this level;
            // scalars are masked by the object that holds them.
            if (node is JsonValue)
            {
                return;
            }

            // An array reached here has no key of its own, so only objects and arrays nested
            // inside it can change, and scalars directly in it stay as they are.
            if (node is JsonArray jsonArray)
            {
                foreach (JsonNode? item in jsonArray)
                {
                    if (item != null)
                    {
                        TraverseJsonNode(item);
                    }
                }

                return;
            }

            // Any other JsonNode subtype is rejected; both content loggers catch this and log the
            // raw text.
            if (!(node is JsonObject jsonObject))
            {
                throw new NotSupportedException();
            }

            // Property values are replaced during the loop, so it walks a copied list of pairs
            // rather than the live object.
            foreach (KeyValuePair<string, JsonNode?> child in jsonObject.ToList())
            {
                // The match comes from this property's key and applies both to a scalar value and
                // to each scalar inside an array value, while an object value is walked on its own
                // keys whether or not it matched.
                bool match = maskedFields.TryGetValue(child.Key, out MaskingCategory category);
                // A matched key with a null value, or an unmatched scalar, falls through every
                // branch and stays as it is.
                if (child.Value is JsonValue jsonValue && match)
                {
                    // Parent is the object being walked and GetPropertyName returns child.Key, so
                    // this swaps the property's value for the masked node.
                    jsonValue.Parent[jsonValue.GetPropertyName()] = MaskJsonValue(jsonValue, category);
                }
                else if (child.Value is JsonObject jsonObjectValue)
                {
                    TraverseJsonNode(jsonObjectValue);
                }
                else if (child.Value is JsonArray jsonArrayValue)
                {
                    // A replacement array is built from scratch: matched scalars are masked and
                    // every other item is copied with DeepClone.
                    List<JsonNode?> arrayValues = new List<JsonNode?>();
                    foreach (JsonNode? item in jsonArrayValue)
                    {
                        if (item is JsonValue jsonArrayItem && match)
                        {
                            arrayValues.Add(MaskJsonValue(jsonArrayItem, category));
                        }
                        else
                        {
                            //for some reason a JsonNode can't be added to two parents, so each node has to be cloned.
                            arrayValues.Add(item?.DeepClone());
                        }
                    }
                    JsonArray maskedArray = new JsonArray(arrayValues.ToArray());
                    jsonArrayValue.Parent[jsonArrayValue.GetPropertyName()] = maskedArray;
                    // Walking the new array reaches the objects inside it, so the copied object is
                    // then masked on its own keys and its "email" becomes "a*****@b*****.c"; the
                    // masked strings are scalars and are passed over.
                    TraverseJsonNode(maskedArray);
                }
            }
            return;
        }

        /// <summary>
        /// Performs masking operation on a node.
        /// </summary>
        /// <param name="jv">Node to mask.</param>
        /// <param name="maskLevel">Type of masking.</param>
        /// <returns>Masked node.</returns>
        private static JsonValue MaskJsonValue(JsonValue jv, MaskingCategory maskLevel)
        {
            // FullSensitive ignores the value's type: strings, numbers and booleans all become the
            // same five stars, which also hides their length.
            if (maskLevel == MaskingCategory.FullSensitive)
            {
                return JsonValue.Create("*****")!;
            }
            else if (maskLevel == MaskingCategory.LastTwoSensitive)
            {
                // Non-string scalars such as numbers or booleans are fully masked in this
                // category.
                if (!jv.TryGetValue(out string? value))
                {
                    return JsonValue.Create("*****")!;
                }
                // Keeps up to the last two characters after five stars: "Alice" gives "*****ce",
                // "A" gives "*****A" and "" gives "*****".
                int maskIndex = Math.Min(2, value.Length);
                return JsonValue.Create("*****" + value[^maskIndex..])!;
            }
            else if (maskLevel == MaskingCategory.EmailSensitive)
            {
                if (!jv.TryGetValue(out string? text))
                {
                    return JsonValue.Create("*****")!;
                }
                // Only a string with exactly one '@' and text on both sides counts as an email;
                // "a@b@c" splits into three parts and "@x" has an empty local part, so both fall
                // through.
                string[] value = text.Split('@');
                if (value.Length == 2 && value[0].Length > 0 && value[1].Length > 0) //this only works in the case of email, if the field is not formatted as email this should return jv unchanged.
                {
                    string[] suffix = value[1].Split('.');
                    return JsonValue.Create($"{value[0][0]}*****@{value[1][0]}*****." + suffix[suffix.Length - 1])!; //last() is not .NET3 compatible
                }
            }
            // Reached by email-category strings not shaped as an email and by any category not
            // handled above; the node itself is returned, not a copy.
            return jv;
        }
    }
}
