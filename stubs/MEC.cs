// Replacement for the More Effective Coroutines library (MEC), written from its callers: runs
// IEnumerator<float> coroutines each frame from an object of its own kept across scenes. A yielded
// value is the scaled time to wait until: 0 waits a frame.
using System.Collections.Generic;
using UnityEngine;

namespace MEC
{
    public class Timing : MonoBehaviour
    {
        private static Timing instance;
        private static double localTime;
        private static readonly List<(IEnumerator<float> routine, int frame)> routines = new List<(IEnumerator<float>, int)>();

        public static void RunCoroutine(IEnumerator<float> coroutine)
        {
            if (!instance)
            {
                instance = new GameObject("MEC").AddComponent<Timing>();
                DontDestroyOnLoad(instance.gameObject);
            }
            if (coroutine.MoveNext()) routines.Add((coroutine, Time.frameCount));
        }

        public static float WaitForSeconds(float waitTime) => (float)(localTime + waitTime);

        public static void KillCoroutines() => routines.Clear();

        private void Update()
        {
            localTime += Time.deltaTime;
            foreach (var entry in routines.ToArray())
            {
                // A coroutine started this frame takes its next step on the next one.
                if (!routines.Contains(entry) || entry.frame == Time.frameCount || entry.routine.Current > localTime + 0.001) continue;
                if (!entry.routine.MoveNext()) routines.Remove(entry);
            }
        }
    }

    public static class MECExtensionMethods
    {
        /// <summary>Ends the coroutine once the object is destroyed or inactive.</summary>
        public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject)
        {
            while (gameObject && gameObject.activeInHierarchy && coroutine.MoveNext()) yield return coroutine.Current;
        }
    }
}
