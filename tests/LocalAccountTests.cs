/*
 * Tests drive the main menu's login window through the Game and GUIPass helpers. They create local
 * accounts, log in and out, and check what survives a simulated host restart that keeps the data
 * folder. Restart and LogIn are shared by the tests. Create leaves the new account logged in, so
 * tests log out before exercising the LOCAL tab.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Local accounts and "remember me" through the main menu's LoginGUI, restarts included.</summary>
public class LocalAccountTests
{
    /// <summary>A host restart: a fresh engine and scene on the same data folder.</summary>
    static void Restart()
    {
        // The folder is read before the reset and written back after it, so the fresh engine finds
        // the accounts and remembered login saved before the restart.
        string path = Application.persistentDataPath;
        PlayerLoop.Reset();
        // The session starts empty after a restart, so every test must log in again before reading
        // user data.
        Session.current = new NullSession();
        Application.persistentDataPath = path;
        PlayerLoop.LoadLevelNow("Main Menu");
        // Two frames let the loaded scene lay out its controls before the test looks them up.
        Game.Frames(2);
    }

    static void Create(string username)
    {
        Game.Click("CREATE LOCAL ACCOUNT");
        // Values go into the form's fields in order, starting after the CS2N control: first name
        // and last name (shown later as "Ada Lovelace"), the "A1" field, the username, then the
        // password "pw" that LogIn uses.
        Game.Type("CS2N", "Ada", "Lovelace", "A1", username, "pw");
        Game.Click("CREATE ACCOUNT");
    }

    /// <summary>Types into the LOCAL tab and clicks its LOG IN (the menu's own LOG IN comes first).</summary>
    static void LogIn(string username, string password)
    {
        Game.Type("CS2N", username, password);
        // GUIPass.Click takes an index into controls, so the last LOG IN match is the tab's
        // button.
        GUIPass.Click(GUIPass.controls.FindLastIndex(c => c.text == "LOG IN"));
        Game.Frames(2);
    }

    /// <summary>
    /// Returns the value of the n-th control whose kind ends in "Field". After a restart, index 0
    /// is the username and index 1 the password.
    /// </summary>
    static string Field(int n) => GUIPass.controls.Where(c => c.kind.EndsWith("Field")).ElementAt(n).value;

    [Fact]
    public void CreateLocalAccount()
    {
        Game.Start();
        Game.Click("CREATE LOCAL ACCOUNT");
        // A single empty value leaves the form incomplete, so CREATE ACCOUNT must answer with the
        // fill-out message.
        Game.Type("CS2N", "");
        Game.Click("CREATE ACCOUNT");
        Game.Control("Please fill out all information fields");
        Game.Type("CS2N", "Ada", "Lovelace", "A1", "ada", "pw");
        Game.Click("CREATE ACCOUNT");
        // Success shows as the form closing, with no CREATE ACCOUNT control left.
        Assert.DoesNotContain(GUIPass.controls, c => c.text == "CREATE ACCOUNT");
        Game.Click("LOG OUT");
        // A second account with the same username must be refused.
        Create("ada");
        Game.Control("That username is already taken. Please choose a different one");
    }

    [Fact]
    public void LocalLogInChecksThePasswordAndNeedsAWritableStore()
    {
        Game.Start();
        Create("ada");
        Game.Click("LOG OUT");
        LogIn("ada", "nope");
        Game.Control("Your username or password are incorrect");
        LogIn("ada", "pw");
        Game.Click("BADGES");
        Game.Control("Ada Lovelace's Badges: ");
        // Writing a plain file and pointing the data path beneath it means the store folder cannot
        // be created there.
        string blocker = Path.Combine(Application.persistentDataPath, "file");
        File.WriteAllText(blocker, "");
        Application.persistentDataPath = Path.Combine(blocker, "data");
        Game.Click("LOG OUT");
        Game.Click("LOG IN");
        Game.Control("You do not have the ability to log in locally on this computer");
        // The four controls after the CS2N control must all be disabled once the store is
        // unusable.
        Assert.All(GUIPass.controls.SkipWhile(c => c.text != "CS2N").Skip(1).Take(4), c => Assert.False(c.enabled));
    }

    [Fact]
    public void BadgesAndVariablesAreBackAfterRestart()
    {
        Game.Start();
        Create("ada");
        // The variable and the achievement are saved under the local account and must come back
        // from a fresh login after the restart. The achievement appears among the badges as "First
        // Dive".
        Session.current.SetUserVariable("AtlantisPath.checkpoint0", "true");
        Session.current.SendAchievements(new AchievementRef("RVW-RUAT-1-START-1"));
        Restart();
        LogIn("ada", "pw");
        Assert.Equal("true", Session.current.GetUserVariable("AtlantisPath.checkpoint0"));
        Game.Click("BADGES");
        Game.Control("First Dive");
    }

    [Fact]
    public void RememberMeFillsTheFieldsAfterRestartUntilUnticked()
    {
        Game.Start();
        Create("ada");
        Game.Click("LOG OUT");
        Game.Click("REMEMBER ME");
        LogIn("ada", "pw");
        Restart();
        Assert.Equal("ada", Field(0));
        // Clicking LOG IN without typing anything proves the remembered password was restored
        // along with the username.
        GUIPass.Click(GUIPass.controls.FindLastIndex(c => c.text == "LOG IN"));
        Game.Frames(2);
        Assert.Equal("Ada Lovelace", Session.current.GetUserFullName());
        Game.Click("LOG OUT");
        // Unticking REMEMBER ME and then restarting must clear both fields, so their concatenation
        // is empty.
        Game.Click("REMEMBER ME");
        Restart();
        Assert.Equal("", Field(0) + Field(1));
    }
}
