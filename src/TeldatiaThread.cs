using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs coroutines for code that is not a MonoBehaviour (services, modules' statics, loaders) on one
/// host object that is kept across scene loads.
/// </summary>
public static class TeldatiaThread
{
    /// <summary>The host component; its StartCoroutine can be used directly.</summary>
    public static MonoBehaviour inst { get; private set; }

    /// <summary>Running routines by the enumerator they were started with, so Stop can find them.</summary>
    private static Dictionary<IEnumerator, Handle> running = new Dictionary<IEnumerator, Handle>();

    /// <summary>
    /// The value Start returns: yielding it waits until the started routine has finished, and Stop
    /// takes it as well as the routine itself.
    /// </summary>
    private class Handle : IEnumerator
    {
        public IEnumerator routine;
        public Coroutine coroutine;
        public bool isDone;

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return !isDone;
        }

        public void Reset()
        {
        }
    }

    private class Host : MonoBehaviour
    {
    }

    /// <summary>Creates the host once; later calls keep the existing one.</summary>
    public static void Initialize()
    {
        if (inst != null)
        {
            return;
        }

        GameObject go = new GameObject(typeof(TeldatiaThread).Name);
        Object.DontDestroyOnLoad(go);
        inst = go.AddComponent<Host>();
        running.Clear();
    }

    /// <summary>Starts routine on the host and returns a handle for waiting on it or stopping it.</summary>
    public static IEnumerator Start(IEnumerator routine)
    {
        Initialize();

        Handle handle = new Handle();
        handle.routine = routine;
        running[routine] = handle;
        handle.coroutine = inst.StartCoroutine(Run(handle));
        return handle;
    }

    /// <summary>Stops a routine given either the handle Start returned or the routine it was given.</summary>
    public static void Stop(IEnumerator routine)
    {
        if (routine == null || inst == null)
        {
            return;
        }

        Handle handle = routine as Handle;
        if (handle == null)
        {
            running.TryGetValue(routine, out handle);
        }

        if (handle == null)
        {
            inst.StopCoroutine(routine);
            return;
        }

        if (handle.coroutine != null)
        {
            inst.StopCoroutine(handle.coroutine);
        }
        Finish(handle);
    }

    private static IEnumerator Run(Handle handle)
    {
        yield return handle.routine;
        Finish(handle);
    }

    private static void Finish(Handle handle)
    {
        handle.isDone = true;
        Handle current;
        if (running.TryGetValue(handle.routine, out current) && current == handle)
        {
            running.Remove(handle.routine);
        }
    }
}
