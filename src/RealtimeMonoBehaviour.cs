/*
 * Gives subclasses a wait in real seconds that Time.timeScale does not affect, for use as `yield
 * return WaitForRealtime(s)`.
 */
using UnityEngine;
    /// <summary>
    /// Realtime mono behaviour.
    /// </summary>
    [System.SerializableAttribute]	
    public class RealtimeMonoBehaviour : MonoBehaviour
    {	
        public Coroutine WaitForRealtime(float s)
        {
            return StartCoroutine(__WaitForRealtime(s));
        }
    
        public System.Collections.IEnumerator __WaitForRealtime(float s)
        {
            // For example, s = 1.5 at realtime 4 gives end = 5.5. It yields null each frame until
            // then.
            var end = Time.realtimeSinceStartup + s;
            while (Time.realtimeSinceStartup < end)
            yield return null;
        }

    }
