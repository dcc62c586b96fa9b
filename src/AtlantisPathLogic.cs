using UnityEngine;

/// <summary>
/// The progress along the Atlantis Path: which start points are unlocked (the first always is) and
/// which checkpoints are passed. It is kept in the current session's user variables, so it
/// follows the user.
/// </summary>
public static class AtlantisPathLogic
{
	private const string checkPointVariable = "AtlantisPath.checkpoint";
	private const string startingPointVariable = "AtlantisPath.startpoint";
	private const string passed = "true";

	/// <summary>
	/// Whether the robot has passed the checkpoint.
	/// </summary>
	public static bool GetCheckPointPassed(int index)
	{
		return Session.current.GetUserVariable(checkPointVariable + index) == passed;
	}

	/// <summary>
	/// Marks the checkpoint as passed.
	/// </summary>
	public static void SetCheckPointPassed(int index)
	{
		Session.current.SetUserVariable(checkPointVariable + index, passed);
	}

	/// <summary>
	/// Whether the robot may start from the starting point; start point 0 always may.
	/// </summary>
	public static bool getStartingPointUnlocked(int index)
	{
		return index == 0 || Session.current.GetUserVariable(startingPointVariable + index) == passed;
	}

	/// <summary>
	/// Unlocks the starting point.
	/// </summary>
	public static void setStartingPointUnlocked(int index)
	{
		Session.current.SetUserVariable(startingPointVariable + index, passed);
	}
}
