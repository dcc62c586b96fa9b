// Part of the engine's plain stand-in: UnityEngine.AudioSource, AudioClip, AudioListener, Light, GUITexture and Gizmos.
using System.Collections.Generic;
namespace UnityEngine;

/// <summary>A sound of a length in seconds.</summary>
public class AudioClip : Object
{
    public float length;
    public AudioClip(string name, float length) { this.name = name; this.length = length; }
}

/// <summary>Plays a clip, silently: isPlaying from Play() until the clip's length passes.</summary>
public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1, pitch = 1;
    public List<AudioClip> oneShots = new();
    double? startedAt;

    public bool isPlaying => clip != null && PlayerLoop.time - startedAt < clip.length;
    public void Play() => startedAt = PlayerLoop.time;
    public void Stop() => startedAt = null;
    public void Pause() => Stop();
    public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);

    /// <summary>A scene object "One shot audio" playing the clip at position, destroyed after the clip's length.</summary>
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
    {
        GameObject go = new GameObject("One shot audio");
        go.transform.position = position;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.Play();
        Destroy(go, clip.length);
    }
}

/// <summary>The listener; volume scales every sound.</summary>
public class AudioListener : Behaviour { public static float volume = 1; }

/// <summary>A light's colour.</summary>
public class Light : Behaviour { public Color color = Color.white; }

/// <summary>A texture shown on the screen.</summary>
public class GUITexture : Behaviour { public Texture texture; }

/// <summary>Editor drawing aids; nothing is drawn here (no scene view).</summary>
public static class Gizmos
{
    public static Color color;
    public static void DrawCube(Vector3 center, Vector3 size) { }
}
