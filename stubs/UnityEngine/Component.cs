// Part of the engine's plain stand-in: UnityEngine.Component and Behaviour.
namespace UnityEngine;

/// <summary>A part of a GameObject.</summary>
public class Component : Object
{
    internal GameObject gameObjectValue;
    public GameObject gameObject => gameObjectValue;
    public Transform transform => gameObjectValue.transform;
    public override string name { get => gameObjectValue.name; set => gameObjectValue.name = value; }

    public T GetComponent<T>() => gameObjectValue.GetComponent<T>();
    public T[] GetComponents<T>() => gameObjectValue.GetComponents<T>();

    public Rigidbody rigidbody => GetComponent<Rigidbody>();
    public AudioSource audio => GetComponent<AudioSource>();
    public Light light => GetComponent<Light>();
    public HingeJoint hingeJoint => GetComponent<HingeJoint>();
    public GUITexture guiTexture => GetComponent<GUITexture>();
}

/// <summary>A component that can be turned on and off.</summary>
public class Behaviour : Component
{
    internal bool enabledValue = true;
    /// <summary>Whether it runs; a script gets OnEnable/OnDisable as this changes.</summary>
    public bool enabled { get => enabledValue; set { enabledValue = value; (this as MonoBehaviour)?.Sync(); } }
}
