using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;

using UnityEngine;

/// <summary>
/// REST API client for the CS2N online learning site.
/// 
/// Uses Oauth authentication and provides the
/// necessary methods to implement features such as login,
/// achievements, online variable monitoring, competition 
/// scores, software updates and other.
/// </summary>
public class CS2N : ILocalSession
{
    /// <summary>
    /// The base URL to the service.
    /// </summary>
    private static readonly string server = Environment.GetEnvironmentVariable("CS2N_SERVER") ?? "https://www.cs2n.org";

    /// <summary>
    /// The oauth key.
    /// </summary>
    private const string oauthKey = "YOUR_OAUTH_KEY";

    /// <summary>
    /// The oauth secret.
    /// </summary>
    private const string oauthSecret = "YOUR_OAUTH_SECRET";

    /// <summary>
    /// Indicates if the badge system is enabled in this product.
    /// </summary>
    public static bool showBadges = true;

    /// <summary>
    /// Delay in seconds between the last offline event and a reconnection attempt.
    /// </summary>
    private const float kCheckConnDelay = 5f;

    /// <summary>
    /// Indicates the amount of time that passsed since the last connection check attempt.
    /// 
    /// Used to skip several connection attempts, since we cannot depend on a background thread.
    /// </summary>
    static DateTime lastConnectionCheck = DateTime.MinValue;

    /// <summary>
    /// Indicates if the system is currently in offline mode.
    /// </summary>
    static bool offlineMode = true;

    /// <summary>
    /// Indicates if the system has been authenticated.
    /// </summary>
    bool authenticated = false;
    
    /// <summary>
    /// Indicates if the full login process (token + retrieving server achievements)
    /// </summary>
    bool loggedIn = false;

    #region Server Resource URLs
    /// <summary>
    /// Url for requesting an Oauth token.
    /// </summary>
    private static readonly string requestTokenUrl = server + "/api/remote_authenticate";

    /// <summary>
    /// Url for requesting user info.
    /// </summary>
    private static readonly string userInfoUrl = server + "/api/get_user_info";

    /// <summary>
    /// Url for retrieving the online achievements.
    /// </summary>
    private static readonly string getAchievementsUrl = server + "/api/get_user_milestones.xml";

    /// <summary>
    /// Url for posting which achievements have been awarded by the local session.
    /// </summary>
    private static readonly string updateAchievementsUrl = server + "/api/update_user_checkpoints";

    /// <summary>
    /// Deletes all user achievements.
    /// </summary>
    private static readonly string deleteAchievementsUrl = server + "/api/delete_user_milestones";

    /// <summary>
    /// Gets the unique content id depending on the name provided.
    /// </summary>
    private static readonly string contentIdUrl = server + "/api/get_content_id.xml";

    /// <summary>
    /// Url used for listing available product downloads.
    /// </summary>
    private static readonly string versionCheckUrl = server + "/api/get_latest_content_download_version.xml";

    /// <summary>
    /// Url for retreiving the download URL for a specific level.
    /// </summary>
    private static readonly string downloadUrl = server + "/api/get_download_url";

    /// <summary>
    /// Url for retrieving CS2N server time and date.
    /// </summary>
    private static readonly string getTimeUrl = server + "/api/get_current_time";

    /// <summary>
    /// Url for retrieving competition scores.
    /// </summary>
    private static readonly string getScoreUrl = server + "/api/get_user_competition_score.xml";

    /// <summary>
    /// Url for submitting competition scores.
    /// </summary>
    private static readonly string updateScoreUrl = server + "/api/update_user_competition_score.xml";

    /// <summary>
    /// Url for posting user meta data.
    /// </summary>
    private static readonly string updateUserMetaUrl = server + "/api/update_user_content_meta";

    /// <summary>
    /// Url for getting user meta data.
    /// </summary>
    private static readonly string getUserMetaUrl = server + "/api/get_user_content_meta";
    #endregion

    /// <summary>
    /// The oauth manager, instantiated after success login.
    /// </summary>
    OAuth.Manager oauthManager;

	/// <summary>
	/// The unique content ID, retrieved from the server after succesful login
	/// </summary>
	static string contentId = null;

	/// <summary>
	/// The user's username
	/// </summary>
	string username;

	/// <summary>
	/// The user's full name (e.g. "Anakin Skywalker")
	/// </summary>
	string fullName;

	/// <summary>
	/// Set of usertype achievements which the user has earned.
	/// </summary>
	HashSet<AchievementRef> achievements = new HashSet<AchievementRef>();

	/// <summary>
	/// A dictionary of the user's variables stored on the server.
	/// </summary>
	Serialization.Dictionary<string, string> variables = new Serialization.Dictionary<string, string>();

	/// <summary>
	/// The XML serializer used for the wire format of the user variables.
	/// </summary>
	XmlSerializer variableSer = new XmlSerializer(typeof(Serialization.Dictionary<string, string>), new XmlRootAttribute("Variables"));

	static readonly XmlSerializer versionSerializer = new XmlSerializer(typeof(Download[]), new XmlRootAttribute("downloads"));

	/// <summary>
	/// Any response from the server root counts as online and any error as offline; the result is
	/// only seen on a later IsAvailable call.
	/// </summary>
	private static IEnumerator checkConnection() {
        Debug.Log("Check");
        yield return WebService.request(server, null, null, (response) =>
        {
            offlineMode = false;
        }, ((error) =>
        {
            offlineMode = true;
        }));
    }

	/// <summary>
	/// Returns the name from an arbitrary user logged
	/// </summary>
	public override string GetUserName()
	{
		return this.username;
	}

	/// <summary>
	/// Perform authentication
	/// </summary>
	/// <param name="username">The user's username</param>
	/// <param name="password">The user's password</param>
	/// <param name="callback">Function to call after server has responded</param>
	public override void Login(string username, string password, Action<LoginResult> callback)
	{
		// Both flags are cleared first so a repeated login reports offline until every step of the
		// new login has finished.
		loggedIn = false;
		authenticated = false;
        
        oauthManager = new OAuth.Manager();
        oauthManager["consumer_key"] = oauthKey;
        oauthManager["consumer_secret"] = oauthSecret;
		
		// send request
        oauthManager.AcquireAccessToken(requestTokenUrl, "username=" + OAuth.Manager.UrlEncode(username) + "&password=" + OAuth.Manager.UrlEncode(password),
            delegate(OAuth.OAuthResponse response) {

                authenticated = true;
                this.username = username;

                // fire off the three dependent requests
                int checkCount = 0;

                // Login succeeds only after Refresh, GetUserInfo and LoadVariables have each
                // called check once; their error paths also call it, so a failure in one of them
                // still completes the login.
                Action check = delegate()
                {
                    checkCount++;
                    // make sure all the steps after authentication have been completed
                    if (checkCount == 3)
                    {
                        loggedIn = true;
                        callback(LoginResult.SUCCESS);
                    }
                };

                Refresh(check);
                GetUserInfo(check);
                LoadVariables(check);
            }, delegate(string error) {
                
                // Failures are classified by matching text in the error message, so the wording of
                // WebService errors decides which LoginResult is reported.
                if (error.Contains("404"))
                {
                    callback(LoginResult.ERROR_SEARCH);
                }
                else if (error.Contains("couldn't connect to host"))
                {
                    callback(LoginResult.ERROR_NO_ACCESS);
                }
                else
                {
                    callback(LoginResult.ERROR_UNKNOWN);
                }
            }
        );
	}

    /// <summary>
    /// Performs a check to see if the service is accepting communication.
    /// </summary>
    /// <returns><c>true</c>, if available, <c>false</c> otherwise.</returns>
	public new static bool IsAvailable()
    {
        // Checks at most once every kCheckConnDelay seconds while offline; lastConnectionCheck
        // starts at MinValue, so the first call always checks.
        if (offlineMode && TimeSpan.FromSeconds(kCheckConnDelay) < (DateTime.Now - lastConnectionCheck))
        {
            Scheduler.startCoroutine(checkConnection());
            lastConnectionCheck = DateTime.Now;
        }
        // Returns the state before the started check completes, so the first calls report offline.
        return !offlineMode;
    }

    /// <summary>
    /// Makes a network request with the appropriate authorization header,
    /// handled by the Oauth manager.
    /// </summary>
    private IEnumerator MakeAuthorizedRequest(string url, string data = "",
        WebService.WebResponseHandler callback = null,
        WebService.WebErrorHandler errorHandler = null)
    {
        // check if user has properly logged
        if (!authenticated)
        {
            Debug.LogWarning("Tried to communicated with CS2N without logging in");
            yield break;
        }
		// The content id is fetched once per process and shared by all instances; if that request
		// fails it stays null and the request below goes out without content_id.
		if (contentId == null) {
			byte[] contentRequestData = Encoding.UTF8.GetBytes("name=" + OAuth.Manager.UrlEncode(ProductInfo.current.CS2Ncontentname));
			string header = oauthManager.GenerateAuthzHeader(contentIdUrl, Encoding.UTF8.GetString(contentRequestData), "POST");
			Hashtable headers = new Hashtable();
			headers.Add("Authorization", header);
			yield return WebService.request(contentIdUrl, contentRequestData, headers,
				(xml) =>
				{
					XmlDocument contentResponse = new XmlDocument();
					contentResponse.LoadXml(xml);
					contentId = contentResponse.SelectSingleNode("content_id").InnerText;
					Debug.Log("Content id: " + contentId);
				}, null);
		}
		if (contentId != null)
		{
			// content_id is put in front of the other fields, so "download_id=7" becomes
			// "content_id=<id>&download_id=7" and the header signs the same string that is sent.
			if (string.IsNullOrEmpty(data)) data = "content_id=" + contentId;
			else data = "content_id="+contentId+"&" + data;
		}

        // generate authorization header
        var authHeader = oauthManager.GenerateAuthzHeader(url, data, "POST");

        // custom header hack: put a dummy value in the post data, and use a custom header instead
        Hashtable optionalHeaders = new Hashtable();
        optionalHeaders.Add("Authorization", authHeader);
       
        // convert to byte array
        if (string.IsNullOrEmpty(data)) data = "\0";
        byte[] byteData = System.Text.Encoding.UTF8.GetBytes(data);

        // make request
        yield return WebService.request(url, byteData, optionalHeaders, callback, errorHandler);
    }

    /// <summary>
    /// Retrieves the last versions of the current product later.
    /// </summary>
    /// <param name="callback">Callback.</param>
    public Coroutine ListVersions(Action<Download[]> callback)
    {
        // perform request
        return Scheduler.startCoroutine(MakeAuthorizedRequest(versionCheckUrl, null, (xml) =>
        {
            // check if response is empty
            if (!string.IsNullOrEmpty(xml))
            {
                // create serializer and convert xml into the array
                try
                {
                    using (StringReader reader = new StringReader(xml))
                    {
                        // The response root must be <downloads> with <download> items holding id
                        // and version elements; on a parse failure the callback is not called.
                        var downloads = (Download[])versionSerializer.Deserialize(reader);
                        callback(downloads);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Error getting version data: " + e.ToString());
                }
            }
            else
            {
                Debug.LogWarning("Server returned blank response when requesting product versions");
            }
        }));

    }

    /// <summary>
    /// Retrieves the download URL for a specific download specified from the version list.
    /// </summary>
    /// <returns>The download URL.</returns>
    /// <param name="dnl">Download instance.</param>
    /// <param name="callback">Callback receiving the URL string.</param>
    public Coroutine GetDownloadUrl(Download dnl, Action<string> callback)
    {
        return Scheduler.startCoroutine(MakeAuthorizedRequest(downloadUrl, "download_id=" + dnl.id, (value) =>
        {
            if (!string.IsNullOrEmpty(value))
            {
                callback(value);
            }
            else
            {
                Debug.LogWarning("Server returned blank response when requesting download URL for id " + dnl.id);
            }
        }));
    }

    /// <summary>
    /// Gets the CS2N server time.
    /// </summary>
    /// <returns>The Coroutine instance.</returns>
    /// <param name="callback">Function to call after the request has been processed, receives CS2N DateTime.</param>
	public Coroutine GetCS2NTime(Action<DateTime> callback)
	{
		// perform request
		return Scheduler.startCoroutine(MakeAuthorizedRequest(getTimeUrl, null, (response) =>
		{
			// check if response is empty
			if (!string.IsNullOrEmpty(response))
			{
				try
				{
					// DateTime.Parse uses the current culture, and on a parse failure the callback
					// is not called.
					callback(DateTime.Parse(response));
				}
				catch (Exception e)
				{
					Debug.LogWarning("Error parsing timestamp: " + e.ToString());
				}
			}
			else
			{
				Debug.LogWarning("Server returned blank response when requesting CS2N date");
			}
		}));

		}

	/// <summary>
	/// Gets the competition score.
	/// </summary>
	/// <returns>The Coroutine instance.</returns>
	/// <param name="competitionID">Competition ID.</param>
	/// <param name="callback">Function to call after the request has been processed, receives competition score.</param>
	/// <param name="errorHandler">Remote error handler.</param>
	public Coroutine GetCompetitionScore(string competitionID, Action<float?> callback, Action<string> errorHandler = null)
	{
		// perform request
		return Scheduler.startCoroutine(MakeAuthorizedRequest(getScoreUrl, "competition=" + competitionID, (response) =>
		{
			// check if response is empty
			if (!string.IsNullOrEmpty(response))
			{
				XmlDocument scoreResponse = new XmlDocument();
				scoreResponse.LoadXml(response);
				Debug.Log(response);
				try
				{
					XmlNode score = scoreResponse.SelectSingleNode("score");
					// A missing or empty score element gives null, meaning no score yet, which is
					// different from a score of 0.
					if (score == null || string.IsNullOrEmpty(score.InnerText))
						callback(null);
					else
						callback(float.Parse(score.InnerText, CultureInfo.InvariantCulture));
				}
				catch (Exception e)
				{
					Debug.LogWarning("Error parsing score: " + e.ToString());
				}
			}
			else
			{
				Debug.LogWarning("Server returned blank response when requesting competition score for " + competitionID);
			}
		}, ((error) =>
		{
            if (errorHandler != null)
            {
                if (error.Contains("couldn't connect to host"))
                {
                    errorHandler("Could not connect");
                }
                else if (error.Contains("404"))
                {
                    errorHandler("Not found");
                }
                else if (error.Contains("500"))
                {
                    errorHandler("Server error");
                }
                else
                {
                    errorHandler("Unknown error");
                }
            }
		})));
	}
	
	/// <summary>
	/// Sends competition score.
	/// </summary>
	/// <returns>The Coroutine instance.</returns>
	/// <param name="competitionID">Competition ID.</param>
	/// <param name="score">The score value already compute.</param>
	/// <param name="scoreCallback">Function to call after the request has been processed.</param>
	/// <param name="errorHandler">Remote error handler.</param>
	public Coroutine SendCompetitionScore(string competitionID, float score, Action<float> scoreCallback = null, Action<string> errorHandler = null)
	{
		// perform request
		return Scheduler.startCoroutine(MakeAuthorizedRequest(updateScoreUrl, "competition=" + competitionID + "&score=" + score.ToString(CultureInfo.InvariantCulture), (response) =>
		{
			// check if response is empty
			if (!string.IsNullOrEmpty(response))
			{
				if (scoreCallback != null)
				{
					try
					{
						XmlDocument scoreResponse = new XmlDocument();
						scoreResponse.LoadXml(response);
						Debug.Log(response);

						// scoreCallback gets the score from the server's response, not the value
						// that was sent.
						scoreCallback(float.Parse(scoreResponse.SelectSingleNode("score").InnerText, CultureInfo.InvariantCulture));
					}
					catch (Exception e)
					{
						Debug.LogWarning("Error parsing score: " + e.ToString());
					}
				}
			}
			else
			{
				Debug.LogWarning("Server returned blank response when updating competition score for " + competitionID);
			}
		}, ((error) =>
		{
            if (errorHandler != null)
            {
                if (error.Contains("404"))
                {
                    errorHandler("Competition not found");
                }
                else if (error.Contains("403"))
                {
                    errorHandler("Competition closed");
                }
                else if (error.Contains("couldn't connect to host"))
                {
                    errorHandler("Could not connect");
                }
                else if (error.Contains("500"))
                {
                    errorHandler("Server error");
                }
                else
                {
                    errorHandler("Unknown error");
                }
            }
        })));
	}

	/// <summary>
	/// Opens the URL at the browser for the competition submission page.
	/// </summary>
	/// <param name="competitionID">Competition ID.</param>
	public void OpenCompetitionSubmissionPage(string competitionID)
	{
		Application.OpenURL(server + "/competitions/" + competitionID + "/submission/edit");
	}

	/// <summary>
	/// Determines whether the CS2N servers have earned the specified achievement for the user.
	/// </summary>
	/// <param name="slug">Name.</param>
	public override bool CheckAchievement(AchievementRef slug)
	{
		return achievements.Contains(slug);
	}

	/// <summary>
	/// Parses returned XML from server to retrieve a list of achievements
	/// </summary>
	/// <returns>A list of achievements earned</returns>
	/// <param name="xml">XML string from server.</param>
	List<AchievementRef> parseAchievementsXML(string xml)
    {
		List<AchievementRef> achievements = new List<AchievementRef>();
		if (!string.IsNullOrEmpty(xml))
		{
            XmlDocument doc = new XmlDocument();

            doc.LoadXml(xml);

            Debug.Log(xml);

            // Only milestones with achieved equal to "1" and a slug defined in the local badge
            // file are kept; a bad milestone is logged and skipped without stopping the others.
            foreach (XmlNode milestoneNode in doc.SelectNodes("milestones/milestone"))
            {
                try
                {
                    if (milestoneNode.SelectSingleNode("achieved").InnerText == "1")
                    {
                        string name = milestoneNode.SelectSingleNode("slug").InnerText;
                        Achievement ach = GetAchievementInfo(name);

                        // The result lists only slugs new to the local set, and they are added to
                        // that set at the same time.
                        if (ach != null && !CheckAchievement(ach.Ref()))
                        {
							achievements.Add(ach.Ref());
                        	this.achievements.Add(ach.Ref());
                        }
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Error parsing achievement: " + e.ToString());
                }
            }
        }
        else
        {
            Debug.LogWarning("Server returned blank response, expected achievement data");
        }
		return achievements;
    }

	/// <summary>
	/// Query the server for the user's current set of achievements.
	/// </summary>
	/// <param name="callback">Function to call after achievements have refreshed</param>
	/// <returns>Coroutine instance.</returns>
	public Coroutine Refresh(Action callback = null)
	{
		return Scheduler.startCoroutine(refreshAchievements(callback));
	}

    /// <summary>
    /// Refresh achievements.
    /// </summary>
    /// <param name="callback">Callback.</param>
    IEnumerator refreshAchievements(Action callback = null)
    {
        // Waits half a second before asking for the achievements.
        yield return new WaitForSeconds(0.5f);
        // The callback runs on success and on error so that Login's three-step count still
        // completes.
        yield return Scheduler.startCoroutine(MakeAuthorizedRequest(getAchievementsUrl, string.Empty, (response) =>
        {
            parseAchievementsXML(response);
            if (callback != null) callback();
        }, (error) =>
        {
            if (callback != null) callback();
        }));
    }

	/// <summary>
	/// Send achievements to server (internal)
	/// </summary>
	/// <param name="achievements">Achievements.</param>
	protected override void SendAchievementsImpl(params AchievementRef[] achievements)
	{
		// Adds the achievements to the local set before the server answers, so CheckAchievement is
		// true for them right away.
		this.achievements.UnionWith(achievements);

		StringBuilder builder = new StringBuilder("<checkpoints><checkpoint>");
		builder.Append("<events>");
		foreach(AchievementRef item in achievements)
		{
			// Each slug becomes an element name, for example <slug>1</slug>, so slugs must be
			// valid XML names.
			builder.AppendFormat("<{0}>1</{0}>", item.slug);
		}
		builder.Append("</events>");
		builder.Append("</checkpoint></checkpoints>");

		Scheduler.startCoroutine(MakeAuthorizedRequest(updateAchievementsUrl, "checkpoints=" + OAuth.Manager.UrlEncode(builder.ToString()),
		(xml) =>
		{
			// collect which achievements were obtained
			if (!string.IsNullOrEmpty(xml))
			{
				// parseAchievementsXML lists only the slugs new to the local set, and has already
				// added them to it.
				foreach(AchievementRef current in parseAchievementsXML(xml))
				{
					OnAchievementEarned(current.DeRef());
				}
			}
			// refresh achievements from server
			Refresh();
		}
		));
	}

    public void DeleteAchievements()
    {
        Scheduler.startCoroutine(MakeAuthorizedRequest(deleteAchievementsUrl, null,
        (xml) =>
        {
            // refresh achievements from server
            Refresh();
        }
        ));
    }
    
    Coroutine GetUserInfo(Action finished = null)
    {
        return Scheduler.startCoroutine(MakeAuthorizedRequest(userInfoUrl, null,
            (xml) =>
            {
                // Falls back to the username when the user info is missing or cannot be read.
                fullName = username;
                if (!string.IsNullOrEmpty(xml))
                {
                    try
                    {
                        XmlDocument doc = new XmlDocument();

                        doc.LoadXml(xml);

                        XmlNode firstName = doc.SelectSingleNode("user/first_name");
                        XmlNode lastName = doc.SelectSingleNode("user/last_name");
                        XmlNode badgesState = doc.SelectSingleNode("user/show_badges");
                        fullName = firstName.InnerText + " " + lastName.InnerText;
                        // A successful response also sets the static showBadges flag, which
                        // changes badge display for every session.
                        showBadges = bool.Parse(badgesState.InnerText);
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning("Error getting user data: " + e.ToString());
                    }
                }
                else
                {
                    Debug.LogWarning("Server returned blank response, expected user data");
                }
                if (finished != null) finished();
            },
            (error) =>
            {
                fullName = username;
                if (finished != null) finished();
            }
        ));
    }

	Coroutine LoadVariables(Action finished = null)
	{
		return Scheduler.startCoroutine(MakeAuthorizedRequest(getUserMetaUrl, null, (xml) =>
		{
			if (!string.IsNullOrEmpty(xml))
			{
				try
				{
					using (StringReader reader = new StringReader(xml))
					{
						// The variables dictionary is only replaced when the whole response
						// parses; otherwise the earlier values stay.
						variables = (Serialization.Dictionary<string, string>)variableSer.Deserialize(reader);
					}

				}
				catch (Exception e)
				{
					Debug.LogWarning("Error getting user variables: " + e.ToString());
				}
			}
			else
			{
				Debug.LogWarning("Server returned blank response, expected user variables");
			}

			if (finished != null) finished();
		},
		(error) => {
			if (finished != null) finished();
		}));
	}
	
	public override string GetUserVariable(string varName)
	{
		string value;
		if (variables.TryGetValue(varName, out value)) return value;
		return null;
	}

	/// <summary>
	/// A null value removes the key. The whole dictionary is sent on every change, not just the
	/// changed key.
	/// </summary>
	public override void SetUserVariable(string varName, string value)
	{
		if (value == null) variables.Remove(varName);
		else variables[varName] = value;

		string serialized;
		using (StringWriter writer = new StringWriter())
		{
			variableSer.Serialize(writer, variables);
			serialized = writer.ToString();
		}

		// Without authentication MakeAuthorizedRequest sends nothing, so the change stays local
		// only.
		Scheduler.startCoroutine(MakeAuthorizedRequest(updateUserMetaUrl, "meta=" + OAuth.Manager.UrlEncode(serialized), null, null));
	}

	public override void DeleteUserVariable(string varName)
	{
		variables.Remove(varName);

		string serialized;
		using (StringWriter writer = new StringWriter())
		{
			variableSer.Serialize(writer, variables);
			serialized = writer.ToString();
		}

		Scheduler.startCoroutine(MakeAuthorizedRequest(updateUserMetaUrl, "meta=" + OAuth.Manager.UrlEncode(serialized), null, null));
	}

	/// <summary>
	/// Returns the name from an arbitrary user logged
	/// </summary>
	public override string GetUserFullName()
	{
		return this.fullName;
	}

    /// <summary>
    /// Indicates if the session is online.
    /// </summary>
    public override bool IsOnline()
    {
		// Online means the full login finished, not just that the token was received.
		return loggedIn;
    }

    /// <summary>
    /// Opens the user achievements page at the browser.
    /// </summary>
    public void OpenOnlineProfile()
    {
		Application.OpenURL(server + "/u/achievements");
    }

	/// <summary>
	/// Product Download information
	/// </summary>
	[XmlType("download")]
	public class Download
	{
		/// <summary>
		/// Database id to pass to the server to request the URL.
		/// </summary>
		[XmlElement]
		public string id;

		/// <summary>
		/// Version string.
		/// </summary>
		[XmlElement]
		public string version;
	}
}
