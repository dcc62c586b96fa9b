// Stands in for the OAuth 1.0a client library that CS2N.cs calls: the token service's answer.
using System.Collections.Generic;

namespace OAuth
{
    /// <summary>
    /// The answer of a token request, form encoded ("oauth_token=..&amp;oauth_token_secret=..").
    /// </summary>
    public class OAuthResponse
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>
        /// Reads the answer <paramref name="text"/>.
        /// </summary>
        public OAuthResponse(string text)
        {
            foreach (KeyValuePair<string, string> pair in Manager.ParseForm(text)) values[pair.Key] = pair.Value;
        }

        /// <summary>
        /// The value named <paramref name="name"/> in the answer, or null.
        /// </summary>
        public string this[string name]
        {
            get { string value; return values.TryGetValue(name, out value) ? value : null; }
        }
    }
}
