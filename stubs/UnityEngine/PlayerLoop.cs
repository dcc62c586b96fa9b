// Part of the engine's plain stand-in (stand-in only): the player loop, scenes, prefab assets, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>Runs the engine's frames and loads scenes, as the engine would; the host and tests drive it.</summary>
public static class PlayerLoop
{
    public static int frameRate = 60;
    /// <summary>The host's scene builder: makes the named scene's objects and sets their fields.</summary>
    public static Action<string> buildScene;

    internal class Invocation { public MonoBehaviour owner; public string name; public double at; public float repeat; public bool cancelled; }

    internal static double time, fixedTime, levelLoadTime;
    internal static bool inFixedStep;
    internal static int frameCount, deferDepth, assetDepth;
    internal static string pendingLevel;
    internal static readonly List<GameObject> gameObjects = new();
    internal static readonly List<MonoBehaviour> behaviours = new(), pendingAwake = new();
    internal static readonly List<Coroutine> coroutines = new();
    internal static readonly List<Invocation> invokes = new();
    internal static readonly List<(Object target, double due)> destroys = new();

    /// <summary>One frame: Start, fixed steps (FixedUpdate, physics), Update, coroutines, invokes, LateUpdate, OnGUI; then Destroy()ed objects go and a pending level loads.</summary>
    public static void Frame()
    {
        frameCount++;
        // Time advances by exactly 1/frameRate each frame, so runs repeat exactly; in Unity, frame
        // time follows the real time each frame took.
        time += 1.0 / frameRate;
        Each(b => { if (!b.started) { b.started = true; b.Call("Start"); } });
        inFixedStep = true;
        while (fixedTime + Time.fixedDeltaTime <= time + 1e-9)
        {
            fixedTime += Time.fixedDeltaTime;
            Send("FixedUpdate");
            Physics.Simulate(Time.fixedDeltaTime);
        }
        inFixedStep = false;
        Send("Update");
        foreach (Coroutine c in coroutines.ToArray()) if (!c.done && c.Ready) c.Step();
        coroutines.RemoveAll(c => c.done);
        foreach (Invocation i in invokes.ToArray())
        {
            if (i.cancelled || time < i.at) continue;
            i.at += i.repeat;
            i.cancelled = i.repeat <= 0 || !i.owner;
            if (i.owner) i.owner.Call(i.name);
        }
        invokes.RemoveAll(i => i.cancelled);
        Send("LateUpdate");
        GUIPass.BeginPass();
        // OnGUI is called once per frame here, with GUI.enabled set true before each script. Unity
        // calls it at least twice per frame, for the layout and repaint events, and again for each
        // input event.
        Each(b => { if (b.started) { GUI.enabled = true; b.Call("OnGUI"); } });
        GUIPass.EndPass();
        while (destroys.Any(d => d.due <= time))
        {
            Object[] due = destroys.Where(d => d.due <= time).Select(d => d.target).ToArray();
            destroys.RemoveAll(d => d.due <= time);
            foreach (Object target in due) DestroyNow(target);
        }
        Compact();
        string level = pendingLevel;
        pendingLevel = null;
        if (level != null) LoadLevelNow(level);
    }

    static void Each(Action<MonoBehaviour> message)
    {
        foreach (MonoBehaviour b in behaviours.ToArray()) if (b.Live) message(b);
    }

    static void Send(string message) => Each(b => { if (b.started) b.Call(message); });

    public static void Run(float seconds)
    {
        for (int n = (int)Math.Ceiling(seconds * frameRate - 1e-6); n > 0; n--) Frame();
    }

    /// <summary>Destroys the scene objects not kept by DontDestroyOnLoad, then builds the named scene through buildScene, as Load does.</summary>
    public static void LoadLevelNow(string name)
    {
        foreach (GameObject g in gameObjects.ToArray()) if (g.transform.parent == null && !g.persistent) DestroyNow(g);
        Compact();
        Application.loadedLevelName = name;
        levelLoadTime = time;
        Load(() => buildScene(name));
    }

    /// <summary>Runs build, then Awake (and OnEnable) for the new scripts in creation order, as for a scene file's objects.</summary>
    public static void Load(Action build)
    {
        deferDepth++;
        try { build(); }
        finally { if (--deferDepth == 0) FlushAwake(); }
    }

    /// <summary>Every object made inside build is a prefab asset: no messages, not in the scene.</summary>
    public static GameObject BuildPrefab(Func<GameObject> build)
    {
        assetDepth++;
        try { return build(); }
        finally { assetDepth--; }
    }

    /// <summary>Tests: destroys every scene object (persistent too, not prefab assets) and clears all engine state.</summary>
    public static void Reset()
    {
        foreach (GameObject g in gameObjects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
        foreach (IList list in new IList[] { gameObjects, behaviours, pendingAwake, coroutines, invokes, destroys }) list.Clear();
        pendingLevel = null;
        time = fixedTime = levelLoadTime = 0;
        frameCount = deferDepth = assetDepth = 0;
        inFixedStep = false;
        Application.loadedLevelName = "";
        Input.axes.Clear();
        PlayerPrefs.values = null;
        QualitySettings.SetQualityLevel(3);
        GUIPass.Reset();
    }

    internal static void Awake(MonoBehaviour b)
    {
        if (deferDepth > 0) pendingAwake.Add(b);
        else if (!b.destroyed)
        {
            b.Call("Awake");
            b.awoken = true;
            b.Sync();
        }
    }

    static void FlushAwake()
    {
        MonoBehaviour[] list = pendingAwake.ToArray();
        pendingAwake.Clear();
        foreach (MonoBehaviour b in list) Awake(b);
    }

    static void Compact()
    {
        gameObjects.RemoveAll(g => g.destroyed);
        behaviours.RemoveAll(b => b.destroyed);
    }

    internal static IEnumerable<Object> SceneObjects(Type type) => gameObjects.Where(g => !g.destroyed)
        .SelectMany(g => g.components.Cast<Object>().Prepend(g)).Where(type.IsInstanceOfType);

    internal static void DestroyNow(Object target)
    {
        // Destroying a Transform is ignored here without a message. Unity also leaves it in place
        // but logs an error.
        if (target.destroyed || target is Transform) return;
        if (target is GameObject g)
        {
            foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>()) Ending(b);
            foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
            g.transform.parentValue?.children.Remove(g.transform);
            foreach (Component c in g.components) c.destroyed = true;
        }
        else if (target is Component c)
        {
            if (c is MonoBehaviour b) Ending(b);
            c.gameObject.components.Remove(c);
        }
        target.destroyed = true;
    }

    static void Ending(MonoBehaviour b)
    {
        if (b.isOn) { b.isOn = false; b.Call("OnDisable"); }
        if (b.awoken) b.Call("OnDestroy");
    }

    // Copies the hierarchy, components and fields; references inside it point at the copies; Awake once all is copied.
    internal static Object Instantiate(Object original, Vector3? position, Quaternion rotation)
    {
        GameObject source = original as GameObject ?? ((Component)original).gameObject;
        Dictionary<Object, Object> map = new(ReferenceEqualityComparer.Instance);
        deferDepth++;
        try
        {
            Transform root = CopyTree(source, null, map).transform;
            root.name = source.name + "(Clone)";
            root.localPosition = position ?? source.transform.position;
            root.localRotation = position.HasValue ? rotation : source.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
        }
        finally { if (--deferDepth == 0) FlushAwake(); }
        return map[original];
    }

    static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
    {
        GameObject g = new GameObject(source.name);
        Transform t = g.transform, s = source.transform;
        map[source] = g;
        map[s] = t;
        t.parentValue = parent;
        parent?.children.Add(t);
        t.localPosition = s.localPosition;
        t.localRotation = s.localRotation;
        t.localScale = s.localScale;
        foreach (Component c in source.components.Skip(1))
        {
            Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
            if (c is Behaviour b) ((Behaviour)copy).enabledValue = b.enabledValue;
            map[c] = copy;
            g.Attach(copy);
        }
        foreach (Transform child in s.children) CopyTree(child.gameObject, t, map);
        return g;
    }

    // Engine components: value, string and Object fields; scripts: public fields, not readonly nor delegates.
    static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
    {
        for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                Type ft = f.FieldType;
                // Script fields are copied here when they are public, not readonly and not
                // delegates, whatever their attributes. Unity's Instantiate also copies private
                // fields marked SerializeField and skips public fields marked NonSerialized. Unity
                // also gives serializable class values fresh copies, where CopyValue here shares
                // any reference value other than an array or generic list.
                if (type.Assembly == typeof(Object).Assembly ? ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft)
                    : f.IsPublic && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(ft))
                    f.SetValue(copy, CopyValue(f.GetValue(source), map));
            }
    }

    static object CopyValue(object value, Dictionary<Object, Object> map)
    {
        if (value is Object o) return map.TryGetValue(o, out Object c) ? c : o;
        if (value is Array a)
        {
            Array n = (Array)a.Clone();
            for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
            return n;
        }
        if (!(value is IList list) || !value.GetType().IsGenericType) return value;
        IList copy = (IList)Activator.CreateInstance(value.GetType());
        foreach (object e in list) copy.Add(CopyValue(e, map));
        return copy;
    }
}
