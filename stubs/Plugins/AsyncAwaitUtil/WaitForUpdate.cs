// Stand-in for the WaitForUpdate instruction of the async/await coroutine helpers: yielding or awaiting it waits until the next frame.
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>Yield it from a coroutine, or await it, to go on in the next frame (on the main loop).</summary>
public sealed class WaitForUpdate
{
}

public static class IEnumeratorAwaitExtensions
{
    public static WaitForUpdateAwaiter GetAwaiter(this WaitForUpdate instruction)
    {
        return new WaitForUpdateAwaiter();
    }
}

public sealed class WaitForUpdateAwaiter : INotifyCompletion
{
    public bool IsCompleted { get { return false; } }

    public void GetResult()
    {
    }

    public void OnCompleted(Action continuation)
    {
        AsyncCoroutineRunner.RunNextFrame(continuation);
    }
}

/// <summary>The hidden object whose coroutines resume awaited code in the next frame.</summary>
[AddComponentMenu("")]
public sealed class AsyncCoroutineRunner : MonoBehaviour
{
    static AsyncCoroutineRunner instance;

    internal static void RunNextFrame(Action continuation)
    {
        if (instance == null)
        {
            var go = new GameObject("AsyncCoroutineRunner");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<AsyncCoroutineRunner>();
        }
        instance.StartCoroutine(NextFrame(continuation));
    }

    static IEnumerator NextFrame(Action continuation)
    {
        yield return null;
        continuation();
    }
}
