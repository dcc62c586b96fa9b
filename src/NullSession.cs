using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The session while nobody is logged in: not online, nothing earned and nothing kept.
/// </summary>
public class NullSession : Session
{
    /// <summary>
    /// Nobody can log in through this session: the callback gets ERROR_NO_ACCESS.
    /// </summary>
    public override void Login(string username, string password, System.Action<LoginResult> callback)
    {
        callback(LoginResult.ERROR_NO_ACCESS);
    }

    /// <summary>
    /// Nobody is logged in, so never online.
    /// </summary>
    public override bool IsOnline()
    {
        return false;
    }

    /// <summary>
    /// Nobody is logged in: the name is empty.
    /// </summary>
    public override string GetUserName()
    {
        return string.Empty;
    }

    /// <summary>
    /// Nobody is logged in: the full name is empty.
    /// </summary>
    public override string GetUserFullName()
    {
        return string.Empty;
    }

    /// <summary>
    /// Nothing is earned without a user.
    /// </summary>
    public override bool CheckAchievement(AchievementRef achievement)
    {
        return false;
    }

    /// <summary>
    /// Achievements earned without a user are dropped.
    /// </summary>
    public override void SendAchievements(params AchievementRef[] achievements)
    {
        Debug.Log("Nobody is logged in: " + achievements.Length + " achievement(s) not kept");
    }

    /// <summary>
    /// No achievement is known without a user.
    /// </summary>
    public override Achievement GetAchievementInfo(string slug)
    {
        return null;
    }

    /// <summary>
    /// No achievement is known without a user: an empty set.
    /// </summary>
    public override HashSet<Achievement> GetAchievements()
    {
        return new HashSet<Achievement>();
    }

    /// <summary>
    /// No variable is kept without a user.
    /// </summary>
    public override string GetUserVariable(string varName)
    {
        return null;
    }

    /// <summary>
    /// Variables set without a user are dropped.
    /// </summary>
    public override void SetUserVariable(string varName, string value)
    {
        Debug.Log("Nobody is logged in: variable " + varName + " not kept");
    }

    /// <summary>
    /// Nothing to remove without a user.
    /// </summary>
    public override void DeleteUserVariable(string varName)
    {
        Debug.Log("Nobody is logged in: no variable " + varName + " to delete");
    }
}
