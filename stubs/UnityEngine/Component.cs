// Part of the engine's plain stand-in: UnityEngine.Component and Behaviour.
using System;

namespace UnityEngine;

/// <summary>A part of a GameObject.</summary>
public class Component : Object
{
    internal GameObject gameObjectValue;
    public GameObject gameObject => gameObjectValue;
    public Transform transform => gameObjectValue.transform;
    /// <summary>The GameObject's name.</summary>
    public override string name { get { return gameObjectValue.name; } set { gameObjectValue.name = value; } }

    public T GetComponent<T>() => gameObjectValue.GetComponent<T>();
    public Component GetComponent(Type type) => gameObjectValue.GetComponent(type);
    public T[] GetComponents<T>() => gameObjectValue.GetComponents<T>();
    public T GetComponentInChildren<T>() => gameObjectValue.GetComponentInChildren<T>();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectValue.GetComponentsInChildren<T>(includeInactive);
    public void SendMessage(string methodName, object value = null) => gameObjectValue.SendMessage(methodName, value);

    /// <summary>The 4.x shortcuts to the object's components.</summary>
    public Rigidbody rigidbody => GetComponent<Rigidbody>();
    public AudioSource audio => GetComponent<AudioSource>();
    public Light light => GetComponent<Light>();
    public HingeJoint hingeJoint => GetComponent<HingeJoint>();
    public GUITexture guiTexture => GetComponent<GUITexture>();
    public Collider collider => GetComponent<Collider>();
}

/// <summary>A component that can be turned on and off.</summary>
public class Behaviour : Component
{
    internal bool enabledValue = true;
    /// <summary>Whether it runs; a script gets OnEnable/OnDisable as this changes.</summary>
    public bool enabled { get { return enabledValue; } set { enabledValue = value; (this as MonoBehaviour)?.Sync(); } }
}
