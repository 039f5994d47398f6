// Stand-in for Unity's UnityEngine.MonoBehaviour: script base; messages (Awake, Start, Update...) are found by reflection and run by UnityHost.Tick.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;

        public static void print(object message) { Debug.Log(message); }

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return UnityHost.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines() { UnityHost.StopCoroutines(this); }

        // ---- invoke ----
        public void Invoke(string methodName, float time) { UnityHost.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { UnityHost.AddInvoke(this, methodName, time, repeatRate); }
        public bool IsInvoking(string methodName) { return UnityHost.IsInvoking(this, methodName); }
    }
}
