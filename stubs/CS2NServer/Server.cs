// Stands in for the CS2N site's API: a small loopback HTTP sign-in service, state kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace CS2NServer
{
    /// <summary>
    /// Serves the URLs the game's CS2N client names on 127.0.0.1, from the users, content,
    /// downloads and competitions of a data file. Tokens, milestones, user meta and scores (the best one
    /// sent to each competition) are kept per user in memory. Requests are handled one at a time.
    /// </summary>
    public class Server
    {
        class User
        {
            public string password, firstName, lastName;
            public bool showBadges;
            public List<string> milestones = new List<string>();
            public string meta;
            public Dictionary<string, float> scores = new Dictionary<string, float>();
        }

        readonly Dictionary<string, User> users = new Dictionary<string, User>();
        readonly Dictionary<string, User> tokens = new Dictionary<string, User>();
        XElement data;
        HttpListener listener;

        /// <summary>
        /// Loads <paramref name="dataFile"/> (default: data.xml beside the program) and listens on
        /// http://127.0.0.1:<paramref name="port"/>/.
        /// </summary>
        public void Start(int port, string dataFile = null)
        {
            data = XElement.Load(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.xml"));
            foreach (XElement u in data.Elements("user"))
                users[(string)u.Attribute("username")] = new User
                {
                    password = (string)u.Attribute("password"),
                    firstName = (string)u.Attribute("first_name"),
                    lastName = (string)u.Attribute("last_name"),
                    showBadges = (bool)u.Attribute("show_badges"),
                    milestones = u.Elements("milestone").Select(m => m.Value).ToList(),
                };
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "CS2NServer" }.Start();
        }

        /// <summary>
        /// Stops listening.
        /// </summary>
        public void Stop()
        {
            listener.Close();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                int status = 200;
                string body;
                try { body = Answer(context.Request, ref status); }
                catch (Exception e) { status = 500; body = e.Message; }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = body.StartsWith("<") ? "text/xml" : "text/plain";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// The answer's text; <paramref name="status"/> is set on an error.
        /// </summary>
        string Answer(HttpListenerRequest request, ref int status)
        {
            string path = request.Url.AbsolutePath;
            if (!path.StartsWith("/api/")) return "CS2N";

            string text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd().Trim('\0');
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split('=', 2);
                form[WebUtility.UrlDecode(parts[0])] = parts.Length > 1 ? WebUtility.UrlDecode(parts[1]) : "";
            }
            string Field(string name) { string value; return form.TryGetValue(name, out value) ? value : null; }

            User user;
            if (path == "/api/remote_authenticate")
            {
                if (!users.TryGetValue(Field("username") ?? "", out user) || user.password != Field("password"))
                {
                    status = 404;
                    return "Wrong username or password";
                }
                string token = Guid.NewGuid().ToString("N");
                tokens[token] = user;
                return "oauth_token=" + token + "&oauth_token_secret=" + Guid.NewGuid().ToString("N");
            }

            Match tokenMatch = Regex.Match(request.Headers["Authorization"] ?? "", "oauth_token=\"([^\"]*)\"");
            if (!tokenMatch.Success || !tokens.TryGetValue(Uri.UnescapeDataString(tokenMatch.Groups[1].Value), out user))
            {
                status = 401;
                return "Not signed in";
            }

            XElement competition = data.Elements("competition").FirstOrDefault(c => (string)c.Attribute("name") == Field("competition"));
            switch (path)
            {
                case "/api/get_content_id.xml":
                    XElement content = data.Elements("content").FirstOrDefault(c => (string)c.Attribute("name") == Field("name"));
                    if (content == null) { status = 404; return "Unknown content"; }
                    return new XElement("content_id", (string)content.Attribute("id")).ToString();
                case "/api/get_user_info":
                    return new XElement("user", new XElement("first_name", user.firstName), new XElement("last_name", user.lastName),
                        new XElement("show_badges", user.showBadges ? "true" : "false")).ToString();
                case "/api/update_user_checkpoints":
                    foreach (XElement e in XElement.Parse(Field("checkpoints")).Descendants("events").Elements())
                        if (e.Value == "1" && !user.milestones.Contains(e.Name.LocalName)) user.milestones.Add(e.Name.LocalName);
                    return Milestones(user);
                case "/api/delete_user_milestones":
                    user.milestones.Clear();
                    return Milestones(user);
                case "/api/get_user_milestones.xml":
                    return Milestones(user);
                case "/api/get_latest_content_download_version.xml":
                    return new XElement("downloads", data.Elements("download").Select(d => new XElement("download",
                        new XElement("id", (string)d.Attribute("id")), new XElement("version", (string)d.Attribute("version"))))).ToString();
                case "/api/get_download_url":
                    XElement download = data.Elements("download").FirstOrDefault(d => (string)d.Attribute("id") == Field("download_id"));
                    if (download == null) { status = 404; return "Unknown download"; }
                    return (string)download.Attribute("url");
                case "/api/get_current_time":
                    return DateTime.Now.ToString("s", CultureInfo.InvariantCulture);
                case "/api/get_user_competition_score.xml":
                    if (competition == null) { status = 404; return "Unknown competition"; }
                    float score;
                    return user.scores.TryGetValue(Field("competition"), out score)
                        ? new XElement("score", score.ToString(CultureInfo.InvariantCulture)).ToString() : "<score />";
                case "/api/update_user_competition_score.xml":
                    if (competition == null) { status = 404; return "Unknown competition"; }
                    if (!(bool)competition.Attribute("open")) { status = 403; return "Competition closed"; }
                    score = float.Parse(Field("score"), CultureInfo.InvariantCulture);
                    float best;
                    if (user.scores.TryGetValue(Field("competition"), out best) && best > score) score = best;
                    user.scores[Field("competition")] = score;
                    return new XElement("score", score.ToString(CultureInfo.InvariantCulture)).ToString();
                case "/api/update_user_content_meta":
                    user.meta = Field("meta");
                    return user.meta;
                case "/api/get_user_content_meta":
                    return user.meta ?? "<Variables />";
            }
            status = 404;
            return "Unknown API";
        }

        static string Milestones(User user)
        {
            return new XElement("milestones", user.milestones.Select(m => new XElement("milestone",
                new XElement("slug", m), new XElement("achieved", "1")))).ToString();
        }
    }
}
