using UnityEngine;

/// <summary>
/// The player's options, kept in PlayerPrefs.
/// </summary>
public static class Options
{
    /// <summary>
    /// Whether the visual effects are shown (on by default).
    /// </summary>
    public static bool enableVisualEffects
    {
        get { return PlayerPrefs.GetInt("EnableVisualEffects", 1) != 0; }
        set { PlayerPrefs.SetInt("EnableVisualEffects", value ? 1 : 0); }
    }

    /// <summary>
    /// Whether sounds play (on by default); setting it turns the listener's volume on or off.
    /// </summary>
    public static bool enableSound
    {
        get { return PlayerPrefs.GetInt("EnableSound", 1) != 0; }
        set
        {
            PlayerPrefs.SetInt("EnableSound", value ? 1 : 0);
            AudioListener.volume = value ? 1 : 0;
        }
    }

    /// <summary>
    /// Index of the graphics quality level in QualitySettings.names; setting it applies it.
    /// </summary>
    public static int graphicsQualityLevel
    {
        get { return PlayerPrefs.GetInt("GraphicsQualityLevel", QualitySettings.GetQualityLevel()); }
        set
        {
            PlayerPrefs.SetInt("GraphicsQualityLevel", value);
            QualitySettings.SetQualityLevel(value);
        }
    }
}
