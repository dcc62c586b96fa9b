// Part of the engine's plain stand-in: UnityEngine.MonoBehaviour, Coroutine, YieldInstruction, WaitForSeconds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

/// <summary>A script. Its messages (Awake, Start, Update ...) are found by name, public or not, also on base classes.</summary>
public class MonoBehaviour : Behaviour
{
    static readonly Dictionary<(Type, string), MethodInfo> methods = new();
    internal bool awoken, started, isOn;

    internal bool Live => awoken && !destroyed && enabled;

    // Sends OnEnable or OnDisable when Live changed since the last one.
    internal void Sync()
    {
        if (Live == isOn) return;
        isOn = !isOn;
        Call(isOn ? "OnEnable" : "OnDisable");
    }

    internal MethodInfo Method(string name)
    {
        if (methods.TryGetValue((GetType(), name), out MethodInfo m)) return m;
        for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
            m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
        return methods[(GetType(), name)] = m;
    }

    // Calls the message if the script has it; an exception is logged, an IEnumerator result runs as a coroutine.
    internal void Call(string name, object arg = null)
    {
        MethodInfo m = Method(name);
        try
        {
            if (m?.Invoke(this, m.GetParameters().Length == 1 ? new[] { arg } : null) is IEnumerator routine) StartCoroutine(routine);
        }
        catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
    }

    /// <summary>Runs the routine now up to its first yield, then each frame as its yields allow.</summary>
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        Coroutine c = new Coroutine { owner = this, routine = routine };
        PlayerLoop.coroutines.Add(c);
        c.Step();
        return c;
    }

    /// <summary>Calls the method after time seconds, then every repeatRate seconds.</summary>
    public void InvokeRepeating(string methodName, float time, float repeatRate) =>
        PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, name = methodName, at = PlayerLoop.time + time, repeat = repeatRate });
    public bool IsInvoking(string methodName) => PlayerLoop.invokes.Any(i => !i.cancelled && i.owner == this && i.name == methodName);
    public void CancelInvoke(string methodName)
    {
        foreach (PlayerLoop.Invocation i in PlayerLoop.invokes) if (i.owner == this && i.name == methodName) i.cancelled = true;
    }
}

/// <summary>What a coroutine may yield to wait.</summary>
public class YieldInstruction { }

/// <summary>Waits that many seconds of engine time.</summary>
public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

/// <summary>A running coroutine; yielding it waits for its end. It stops once its script is destroyed.</summary>
public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal bool done;
    Coroutine waiter;
    object waitFor;
    double resumeAt;
    int frame;

    internal Coroutine() { }
    bool Alive => owner;

    internal bool Ready => !Alive || (waitFor is WaitForSeconds ? PlayerLoop.time >= resumeAt
        : waitFor is WWW www ? www.isDone : !(waitFor is Coroutine) && PlayerLoop.frameCount > frame);

    // Runs the routine to its next yield; at its end the coroutine waiting on it goes on.
    internal void Step()
    {
        while (!done)
        {
            bool more = false;
            frame = PlayerLoop.frameCount;
            try { more = Alive && routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e.ToString()); }
            if (!more)
            {
                done = true;
                waiter?.Step();
                return;
            }
            waitFor = routine.Current;
            if (waitFor is IEnumerator nested) waitFor = owner.StartCoroutine(nested);
            if (waitFor is Coroutine c)
            {
                if (c.done) continue;
                c.waiter = this;
            }
            if (waitFor is WaitForSeconds w) resumeAt = PlayerLoop.time + w.seconds;
            return;
        }
    }
}
