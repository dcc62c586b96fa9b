// Part of the engine's plain stand-in: UnityEngine.Resources, TextAsset, Texture, Texture2D and MovieTexture.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine;

/// <summary>Assets by resource path: those the host registered, else files under root.</summary>
public static class Resources
{
    /// <summary>The resource folder (default: the program's folder + "/Resources").</summary>
    public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
    static readonly Dictionary<string, Object> assets = new();

    /// <summary>Makes asset loadable under path (the host's prefabs).</summary>
    public static void Register(string path, Object asset) => assets[path] = asset;

    /// <summary>The registered asset, else the file root/path.* as a blank Texture2D (.png, .jpg) or a TextAsset
    /// (other extensions), named after the file; null when there is none.</summary>
    public static Object Load(string path)
    {
        if (assets.TryGetValue(path, out Object asset)) return asset;
        string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? ""), name = Path.GetFileName(path);
        string file = Directory.Exists(dir) ? Directory.GetFiles(dir).OrderBy(f => f).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name) : null;
        if (file == null) return null;
        if (!assets.TryGetValue(file, out asset))
        {
            string extension = Path.GetExtension(file).ToLowerInvariant();
            asset = extension == ".png" || extension == ".jpg" || extension == ".jpeg" ? new Texture2D(1, 1) : new TextAsset(File.ReadAllBytes(file));
            asset.name = name;
            assets[file] = asset;
        }
        return asset;
    }

    public static T Load<T>(string path) where T : Object => Load(path) as T;
}

/// <summary>A text file's contents.</summary>
public class TextAsset : Object
{
    readonly byte[] data;
    internal TextAsset(byte[] data) { this.data = data; }
    public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
}

/// <summary>An image.</summary>
public class Texture : Object { }

/// <summary>A blank image of a size.</summary>
public class Texture2D : Texture { public Texture2D(int width, int height) { } }

/// <summary>A movie: it plays (isPlaying) for its duration in engine seconds from Play().</summary>
public class MovieTexture : Texture
{
    double? startedAt;

    public MovieTexture(string name, float duration) { this.name = name; this.duration = duration; }
    public float duration { get; }
    public bool isPlaying => (float?)(PlayerLoop.time - startedAt) < duration;

    public void Play()
    {
        if (!isPlaying) startedAt = PlayerLoop.time;
    }
}
