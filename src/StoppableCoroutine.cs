/*
 * Wraps a coroutine so it can be stopped through a handle and awaited. The wrapper steps the
 * payload inside Unity's scheduler and sets terminated when the payload runs out. Stop sets the
 * same flag and halts the wrapper. WaitFor starts a coroutine that yields each frame until the
 * flag is set.
 */
using System.Collections;
using UnityEngine;

//Used for easier stopping of coroutines
public class StoppableCoroutine
{
    bool terminated = false;
    IEnumerator payload;
    Coroutine nested;
    MonoBehaviour mb;

    public StoppableCoroutine(MonoBehaviour mb, IEnumerator aCoroutine)
    {
        this.payload = aCoroutine;
        this.nested = mb.StartCoroutine(wrapper());
        this.mb = mb;
    }

    public Coroutine WaitFor()
    {
        return mb.StartCoroutine(wait());
    }

    public void Stop()
    {
        terminated = true;
        mb.StopCoroutine(nested);
    }

    IEnumerator wrapper()
    {
        while (payload.MoveNext())
        {
            yield return payload.Current;
        }
        terminated = true;
    }

    IEnumerator wait()
    {
        while (!terminated)
        {
            yield return null;
        }
    }
}

public static class MonoBehaviourExtension
{
    public static StoppableCoroutine StartCoroutineEx(this MonoBehaviour mb, IEnumerator coroutine)
    {
        return new StoppableCoroutine(mb, coroutine);
    }
}
