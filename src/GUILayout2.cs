using UnityEngine;

/// <summary>
/// Layout text fields used by the login window.
/// </summary>
public static class GUILayout2
{
    /// <summary>
    /// A single-line text field; returns the edited text.
    /// </summary>
    public static string TextField(string text, GUIStyle style)
    {
        return GUILayout.TextField(text, style);
    }

    /// <summary>
    /// A password field showing maskChar for each character; returns the edited password.
    /// </summary>
    public static string PasswordField(string password, char maskChar, GUIStyle style)
    {
        return GUILayout.PasswordField(password, maskChar, style);
    }
}
