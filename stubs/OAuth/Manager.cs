// Stands in for the OAuth 1.0a client library that CS2N.cs calls (HMAC-SHA1 signatures, RFC 5849).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace OAuth
{
    /// <summary>
    /// Keeps the consumer's and the user's credentials and signs requests with them.
    /// </summary>
    public class Manager
    {
        readonly Dictionary<string, string> credentials = new Dictionary<string, string>();

        /// <summary>
        /// A credential: consumer_key, consumer_secret, token or token_secret (empty when not set).
        /// </summary>
        public string this[string name]
        {
            get { string value; return credentials.TryGetValue(name, out value) ? value : ""; }
            set { credentials[name] = value; }
        }

        /// <summary>
        /// Posts <paramref name="postData"/> to <paramref name="url"/> with a signed header and keeps
        /// the token and token secret of the answer; errors come as WebService gives them.
        /// </summary>
        public void AcquireAccessToken(string url, string postData, Action<OAuthResponse> onResponse, Action<string> onError)
        {
            Hashtable headers = new Hashtable();
            headers.Add("Authorization", GenerateAuthzHeader(url, postData, "POST"));
            Scheduler.startCoroutine(WebService.request(url, Encoding.UTF8.GetBytes(postData), headers,
                (text) =>
                {
                    OAuthResponse response = new OAuthResponse(text);
                    this["token"] = response["oauth_token"];
                    this["token_secret"] = response["oauth_token_secret"];
                    if (onResponse != null) onResponse(response);
                },
                (error) =>
                {
                    if (onError != null) onError(error);
                }));
        }

        /// <summary>
        /// The Authorization header value for a request with the form data <paramref name="data"/>.
        /// </summary>
        public string GenerateAuthzHeader(string url, string data, string method)
        {
            SortedDictionary<string, string> oauth = new SortedDictionary<string, string>(StringComparer.Ordinal);
            oauth["oauth_consumer_key"] = this["consumer_key"];
            if (this["token"] != "") oauth["oauth_token"] = this["token"];
            oauth["oauth_nonce"] = Guid.NewGuid().ToString("N");
            oauth["oauth_timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
            oauth["oauth_signature_method"] = "HMAC-SHA1";
            oauth["oauth_version"] = "1.0";

            Uri uri = new Uri(url);
            IEnumerable<KeyValuePair<string, string>> parameters = ParseForm(data).Concat(ParseForm(uri.Query.TrimStart('?'))).Concat(oauth)
                .Select(p => new KeyValuePair<string, string>(UrlEncode(p.Key), UrlEncode(p.Value)));
            string normalized = string.Join("&", parameters
                .OrderBy(p => p.Key, StringComparer.Ordinal).ThenBy(p => p.Value, StringComparer.Ordinal)
                .Select(p => p.Key + "=" + p.Value));
            string baseUrl = uri.Scheme.ToLowerInvariant() + "://" + uri.Host.ToLowerInvariant()
                + (uri.IsDefaultPort ? "" : ":" + uri.Port) + uri.AbsolutePath;
            string baseString = method.ToUpperInvariant() + "&" + UrlEncode(baseUrl) + "&" + UrlEncode(normalized);

            string key = UrlEncode(this["consumer_secret"]) + "&" + UrlEncode(this["token_secret"]);
            oauth["oauth_signature"] = Convert.ToBase64String(HMACSHA1.HashData(Encoding.ASCII.GetBytes(key), Encoding.ASCII.GetBytes(baseString)));
            return "OAuth " + string.Join(", ", oauth.Select(p => UrlEncode(p.Key) + "=\"" + UrlEncode(p.Value) + "\""));
        }

        /// <summary>
        /// The name/value pairs of form data (application/x-www-form-urlencoded), decoded.
        /// </summary>
        internal static IEnumerable<KeyValuePair<string, string>> ParseForm(string data)
        {
            foreach (string pair in (data ?? "").Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split('=', 2);
                yield return new KeyValuePair<string, string>(FormDecode(parts[0]), parts.Length > 1 ? FormDecode(parts[1]) : "");
            }
        }

        static string FormDecode(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }

        /// <summary>
        /// Percent-encodes <paramref name="text"/> as RFC 3986 says: every UTF-8 byte other than
        /// letters, digits and "-._~" becomes %XX.
        /// </summary>
        public static string UrlEncode(string text)
        {
            return Uri.EscapeDataString(text ?? "");
        }
    }
}
