using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This session lets guest login the same way they would
///	when authenticating by not maintaining a connection to
///	the server and therefore keeps earned achievements only
///	in memory.
/// </summary>
public class GuestSession : ILocalSession
{

	/// <summary>
	/// Progress and variables live only in this instance and are lost when it is replaced.
	/// </summary>
	HashSet<AchievementRef> achievements = new HashSet<AchievementRef>();
	Dictionary<string, string> variables = new Dictionary<string, string>();

	/// <summary>
	/// The login process simply calls the callback
	///	with SUCCESS. No username and password are required.
	/// </summary>
	/// <param name="username">The user's username</param>
	/// <param name="password">The user's password</param>
	/// <param name="callback">Function to call after server has responded</param>
	public override void Login(string username, string password, Action<LoginResult> callback)
	{
		// Any username and password are accepted, and the callback runs immediately.
		callback(LoginResult.SUCCESS);
	}

	/// <summary>
	/// Determines whether the guest has earned the specified achievement.
	/// </summary>
	/// <param name="achievement_name">Name.</param>
	public override bool CheckAchievement(AchievementRef achievement_name)
	{
		return achievements.Contains(achievement_name);
	}

	/// <summary>
	/// Returns the name from an arbitrary user logged
	/// </summary>
	public override string GetUserName()
	{
		return "Guest";
	}

	/// <summary>
	/// Indicates if this user session is online.
	/// </summary>
	public override bool IsOnline()
	{
		// Always true because the guest has no connection to lose, even without a network.
		return true;
	}

	/// <summary>
	/// Gets the full name for the guest user.
	/// </summary>
	/// <returns>The full name.</returns>
	public override string GetUserFullName()
	{
		return "Guest";
	}
		
	/// <summary>
	/// Send achievements earned to the local session data.
	/// </summary>
	/// <param name="events">Events.</param>
	protected override void SendAchievementsImpl(params AchievementRef[] events)
	{
		// UnionWith ignores duplicates, so sending the same slug twice has no effect.
		achievements.UnionWith(events);
	}
	
	public override string GetUserVariable(string varName)
	{
		string value;
		if (variables.TryGetValue(varName, out value)) return value;
		return null;
	}

	public override void SetUserVariable(string varName, string value)
	{
		// A null value removes the key, the same as in the online session.
		if (value == null) variables.Remove(varName);
		else variables[varName] = value;
	}

	public override void DeleteUserVariable(string varName)
	{
		variables.Remove(varName);
	}
}
