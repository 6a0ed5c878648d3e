// Stands in for the UnityMainThreadDispatcher helper. Written from the game's call in src/ (FirebaseManager), not from
// the helper: work queued from any thread runs as coroutines started by the dispatcher's Update.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    private static UnityMainThreadDispatcher instance;
    private readonly Queue<IEnumerator> queue = new Queue<IEnumerator>();

    public static UnityMainThreadDispatcher Instance()
    {
        if (instance == null) instance = FindObjectOfType<UnityMainThreadDispatcher>();
        if (instance == null) instance = new GameObject("UnityMainThreadDispatcher").AddComponent<UnityMainThreadDispatcher>();
        return instance;
    }

    public void Enqueue(IEnumerator action)
    {
        lock (queue) queue.Enqueue(action);
    }

    private void Update()
    {
        lock (queue)
            while (queue.Count > 0) StartCoroutine(queue.Dequeue());
    }
}
