/*
 * Runs coroutines on this component through a counting wrapper. A new coroutine is queued once the
 * active count passes maxActive. When a wrapped coroutine finishes, it decrements the count and
 * starts the next queued one, so the queue drains one entry per completion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CoroutineDispatcher : MonoBehaviour {

    private const int maxActive = 10;
    private int currentActive;
    private Queue<IEnumerator> queue;

    /// <summary>
    /// A MonoBehaviour added with AddComponent does not run this constructor; Awake sets queue up
    /// in that case.
    /// </summary>
    public CoroutineDispatcher(IEnumerator coroutine) {
        queue = new Queue<IEnumerator>();
        currentActive = 0;
    }

    void Awake() {
        queue = new Queue<IEnumerator>();
    }

    /// <summary>
    /// Steps the inner enumerator by hand and yields each Current, so Unity still honours wait
    /// instructions such as WaitForSeconds. The count stays raised for the whole run. If the
    /// wrapper is stopped or the inner coroutine throws, the decrement and hand-off below are never
    /// reached.
    /// </summary>
    private IEnumerator CoroutineRunner(IEnumerator coroutine) {
        currentActive++;
        while(coroutine.MoveNext()) {
            yield return coroutine.Current;
        }
        currentActive--;
        if(queue.Count > 0) {
            IEnumerator nextCoroutine = queue.Dequeue();
            RunCoroutine(nextCoroutine);
        }
    }

    public void RunCoroutine(IEnumerator coroutine) {
        // A coroutine starts at once while currentActive is at most maxActive; otherwise it waits
        // in the queue until a running one ends.
        if(currentActive > maxActive) {
            queue.Enqueue(coroutine);
        } else {
            IEnumerator coroutineRunner = CoroutineRunner(coroutine);
            StartCoroutine(coroutineRunner);
        }
    }

    public void StopCoroutineSafe(MonoBehaviour dispatcher, IEnumerator routine) {
        if(routine != null)
            dispatcher.StopCoroutine(routine);
    }
}
