using System;
using System.Collections.Generic;

/// <summary>
/// A user's session: who is logged in, which achievements they have earned and the variables kept
/// for them. Every kind of login (none, guest, local account, CS2N) is one of these.
/// </summary>
public abstract class Session
{
    /// <summary>
    /// The session in use. Nobody is logged in at start.
    /// </summary>
    public static Session current = new NullSession();

    /// <summary>
    /// Raised once for each achievement the user earns in this session.
    /// </summary>
    public event Action<Achievement> AchievementEarned;

    /// <summary>
    /// Raises AchievementEarned.
    /// </summary>
    /// <param name="achievement">The achievement just earned.</param>
    protected void OnAchievementEarned(Achievement achievement)
    {
        if (AchievementEarned != null)
            AchievementEarned(achievement);
    }

    /// <summary>
    /// Logs the user in and calls the callback with the result.
    /// </summary>
    public abstract void Login(string username, string password, Action<LoginResult> callback);

    /// <summary>
    /// Indicates if a user is logged in through this session.
    /// </summary>
    public abstract bool IsOnline();

    /// <summary>
    /// The logged in user's username.
    /// </summary>
    public abstract string GetUserName();

    /// <summary>
    /// The logged in user's full name, e.g. "Ada Lovelace".
    /// </summary>
    public abstract string GetUserFullName();

    /// <summary>
    /// Determines whether the user has earned the achievement.
    /// </summary>
    public abstract bool CheckAchievement(AchievementRef achievement);

    /// <summary>
    /// Records achievements the user has earned.
    /// </summary>
    public abstract void SendAchievements(params AchievementRef[] achievements);

    /// <summary>
    /// Gets the definition of an achievement, with passed set for this user; null when unknown.
    /// </summary>
    public abstract Achievement GetAchievementInfo(string slug);

    /// <summary>
    /// Gets all defined achievements, with passed set for this user.
    /// </summary>
    public abstract HashSet<Achievement> GetAchievements();

    /// <summary>
    /// Gets a variable kept for the user; null when it is not set.
    /// </summary>
    public abstract string GetUserVariable(string varName);

    /// <summary>
    /// Sets a variable kept for the user; a null value removes it.
    /// </summary>
    public abstract void SetUserVariable(string varName, string value);

    /// <summary>
    /// Removes a variable kept for the user.
    /// </summary>
    public abstract void DeleteUserVariable(string varName);
}
