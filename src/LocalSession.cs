using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A session of a local account. The accounts, with their badges and variables, are kept in one
/// XML file under Application.persistentDataPath, written on every change.
/// </summary>
public class LocalSession : ILocalSession
{
    static readonly XmlSerializer serializer = new XmlSerializer(typeof(List<User>));

    /// <summary>
    /// The accounts as read at Login, and the logged in one (null until then).
    /// </summary>
    List<User> users;
    User user;

    static string StorePath
    {
        get { return Path.Combine(Application.persistentDataPath, "LocalUsers.xml"); }
    }

    static List<User> Load()
    {
        if (!File.Exists(StorePath) || new FileInfo(StorePath).Length == 0) return new List<User>();
        using (StreamReader reader = new StreamReader(StorePath))
        {
            return (List<User>)serializer.Deserialize(reader);
        }
    }

    static void Save(List<User> users)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        using (StreamWriter writer = new StreamWriter(StorePath))
        {
            serializer.Serialize(writer, users);
        }
    }

    /// <summary>
    /// Whether local accounts can be used here: the store's file can be opened for writing, without
    /// changing it.
    /// </summary>
    public static bool IsAvailable()
    {
        try
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.Open(StorePath, FileMode.Append).Dispose();
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Creates an account: SUCCESS, ERROR_SEARCH (username taken) or ERROR_NO_ACCESS.
    /// </summary>
    public LoginResult NewUser(string username, string password, string section, string firstName, string lastName)
    {
        if (!IsAvailable()) return LoginResult.ERROR_NO_ACCESS;
        List<User> all = Load();
        if (all.Exists(u => u.username == username)) return LoginResult.ERROR_SEARCH;
        all.Add(new User { username = username, password = password, section = section, firstName = firstName, lastName = lastName });
        Save(all);
        return LoginResult.SUCCESS;
    }

    /// <summary>
    /// Logs in: SUCCESS, or ERROR_SEARCH when the username or password does not match.
    /// </summary>
    public override void Login(string username, string password, Action<LoginResult> callback)
    {
        users = Load();
        user = users.Find(u => u.username == username && u.password == password);
        callback(user != null ? LoginResult.SUCCESS : LoginResult.ERROR_SEARCH);
    }

    /// <summary>
    /// Online once a user is logged in.
    /// </summary>
    public override bool IsOnline()
    {
        return user != null;
    }

    /// <summary>
    /// The logged in user's username.
    /// </summary>
    public override string GetUserName()
    {
        return user.username;
    }

    /// <summary>
    /// The logged in user's first and last name.
    /// </summary>
    public override string GetUserFullName()
    {
        return user.firstName + " " + user.lastName;
    }

    /// <summary>
    /// Whether the user has earned the achievement.
    /// </summary>
    public override bool CheckAchievement(AchievementRef achievement)
    {
        return user.achievements.Contains(achievement);
    }

    /// <summary>
    /// Adds the achievements to the user's and saves them.
    /// </summary>
    protected override void SendAchievementsImpl(params AchievementRef[] achievements)
    {
        user.achievements.UnionWith(achievements);
        Save(users);
    }

    /// <summary>
    /// A variable kept for the user; null when it is not set.
    /// </summary>
    public override string GetUserVariable(string varName)
    {
        string value;
        if (user.variables.TryGetValue(varName, out value)) return value;
        return null;
    }

    /// <summary>
    /// Sets a variable kept for the user and saves it; a null value removes it.
    /// </summary>
    public override void SetUserVariable(string varName, string value)
    {
        if (value == null) user.variables.Remove(varName);
        else user.variables[varName] = value;
        Save(users);
    }

    /// <summary>
    /// Removes a variable kept for the user.
    /// </summary>
    public override void DeleteUserVariable(string varName)
    {
        SetUserVariable(varName, null);
    }

    /// <summary>
    /// A local account in the store.
    /// </summary>
    public class User
    {
        /// <summary>
        /// The fields as given at NewUser.
        /// </summary>
        public string username, password, section, firstName, lastName;
        /// <summary>
        /// The earned achievements.
        /// </summary>
        public HashSet<AchievementRef> achievements = new HashSet<AchievementRef>();
        /// <summary>
        /// The variables kept for the user.
        /// </summary>
        public Serialization.Dictionary<string, string> variables = new Serialization.Dictionary<string, string>();
    }
}
