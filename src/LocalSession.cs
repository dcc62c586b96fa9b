using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A session of a local account. The accounts, each with its earned badges and variables, are kept
/// in one XML file under Application.persistentDataPath, written on every change.
/// </summary>
public class LocalSession : ILocalSession
{
    static readonly XmlSerializer storeSerializer = new XmlSerializer(typeof(List<User>), new XmlRootAttribute("users"));

    /// <summary>
    /// The logged in user, as kept in the store; null until Login succeeds.
    /// </summary>
    User user;

    /// <summary>
    /// The file of the local accounts.
    /// </summary>
    static string StorePath
    {
        get { return Path.Combine(Application.persistentDataPath, "LocalUsers.xml"); }
    }

    /// <summary>
    /// Whether local accounts can be used here: the store can be created, read and written.
    /// </summary>
    public static bool IsAvailable()
    {
        try
        {
            if (!File.Exists(StorePath))
                SaveUsers(new List<User>());
            using (File.Open(StorePath, FileMode.Open, FileAccess.ReadWrite))
                return true;
        }
        catch (System.Exception e) when (e is IOException || e is System.UnauthorizedAccessException)
        {
            return false;
        }
    }

    /// <summary>
    /// Creates a local account.
    /// </summary>
    /// <returns>SUCCESS; ERROR_SEARCH when the username is taken; ERROR_NO_ACCESS when the store
    /// cannot be written.</returns>
    public LoginResult NewUser(string username, string password, string section, string firstName, string lastName)
    {
        try
        {
            List<User> users = LoadUsers();
            if (users.Exists(u => u.username == username))
                return LoginResult.ERROR_SEARCH;
            users.Add(new User {
                username = username,
                password = Hash(password),
                section = section,
                firstName = firstName,
                lastName = lastName
            });
            SaveUsers(users);
            return LoginResult.SUCCESS;
        }
        catch (System.Exception e) when (e is IOException || e is System.UnauthorizedAccessException)
        {
            return LoginResult.ERROR_NO_ACCESS;
        }
    }

    /// <summary>
    /// Logs in to a local account and calls the callback with SUCCESS, ERROR_SEARCH when the
    /// username or password does not match, or ERROR_NO_ACCESS when the store cannot be read.
    /// </summary>
    public override void Login(string username, string password, System.Action<LoginResult> callback)
    {
        List<User> users;
        try
        {
            users = LoadUsers();
        }
        catch (System.Exception e) when (e is IOException || e is System.UnauthorizedAccessException)
        {
            callback(LoginResult.ERROR_NO_ACCESS);
            return;
        }
        string hash = Hash(password);
        user = users.Find(u => u.username == username && u.password == hash);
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
    /// Determines whether the user has earned the achievement.
    /// </summary>
    public override bool CheckAchievement(AchievementRef achievement)
    {
        return user.achievements.Contains(achievement);
    }

    /// <summary>
    /// Adds the achievements the user has not yet earned and saves them.
    /// </summary>
    protected override void SendAchievementsImpl(params AchievementRef[] achievements)
    {
        foreach (AchievementRef achievement in achievements)
        {
            if (!user.achievements.Contains(achievement))
                user.achievements.Add(achievement);
        }
        SaveUser();
    }

    /// <summary>
    /// Gets a variable kept for the user; null when it is not set.
    /// </summary>
    public override string GetUserVariable(string varName)
    {
        Variable variable = user.variables.Find(v => v.name == varName);
        return variable == null ? null : variable.value;
    }

    /// <summary>
    /// Sets a variable kept for the user and saves it; a null value removes it.
    /// </summary>
    public override void SetUserVariable(string varName, string value)
    {
        user.variables.RemoveAll(v => v.name == varName);
        if (value != null)
            user.variables.Add(new Variable { name = varName, value = value });
        SaveUser();
    }

    /// <summary>
    /// Removes a variable kept for the user and saves the change.
    /// </summary>
    public override void DeleteUserVariable(string varName)
    {
        SetUserVariable(varName, null);
    }

    /// <summary>
    /// Writes the logged in user back into the store.
    /// </summary>
    void SaveUser()
    {
        List<User> users = LoadUsers();
        users.RemoveAll(u => u.username == user.username);
        users.Add(user);
        SaveUsers(users);
    }

    static List<User> LoadUsers()
    {
        if (!File.Exists(StorePath))
            return new List<User>();
        using (StreamReader reader = new StreamReader(StorePath))
        {
            return (List<User>)storeSerializer.Deserialize(reader);
        }
    }

    static void SaveUsers(List<User> users)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        using (StreamWriter writer = new StreamWriter(StorePath))
        {
            storeSerializer.Serialize(writer, users);
        }
    }

    /// <summary>
    /// The password as kept in the store: its SHA-256 hash.
    /// </summary>
    static string Hash(string password)
    {
        return System.Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(password)));
    }

    /// <summary>
    /// A local account in the store.
    /// </summary>
    [XmlType("user")]
    public class User
    {
        /// <summary>The login name.</summary>
        [XmlAttribute] public string username;
        /// <summary>The password's SHA-256 hash.</summary>
        [XmlAttribute] public string password;
        /// <summary>The class section.</summary>
        [XmlAttribute] public string section;
        /// <summary>The first name.</summary>
        [XmlAttribute] public string firstName;
        /// <summary>The last name.</summary>
        [XmlAttribute] public string lastName;
        /// <summary>The earned achievements.</summary>
        [XmlElement("achievement")] public List<AchievementRef> achievements = new List<AchievementRef>();
        /// <summary>The variables kept for the user.</summary>
        [XmlElement("variable")] public List<Variable> variables = new List<Variable>();
    }

    /// <summary>
    /// A variable kept for a user.
    /// </summary>
    public class Variable
    {
        /// <summary>The variable's name.</summary>
        [XmlAttribute] public string name;
        /// <summary>The variable's value.</summary>
        [XmlAttribute] public string value;
    }
}
