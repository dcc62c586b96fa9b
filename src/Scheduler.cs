using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines for classes that are not behaviours, on a hidden object that outlives scene loads.
/// </summary>
public class Scheduler : MonoBehaviour
{
    private static Scheduler instance;

    /// <summary>
    /// Starts <paramref name="routine"/>; the hidden object is made on first use and again after
    /// it was destroyed.
    /// </summary>
    public static Coroutine startCoroutine(IEnumerator routine)
    {
        if (!instance)
        {
            GameObject host = new GameObject("Scheduler");
            host.hideFlags = HideFlags.HideInHierarchy;
            DontDestroyOnLoad(host);
            instance = host.AddComponent<Scheduler>();
        }
        return instance.StartCoroutine(routine);
    }
}
