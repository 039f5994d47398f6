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
            return UnityHost.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = UnityHost.CallMethod(this, methodName, value) as IEnumerator;
            return routine == null ? null : UnityHost.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine) { UnityHost.StopCoroutines(this, c => c == routine); }
        public void StopCoroutine(IEnumerator routine) { UnityHost.StopCoroutines(this, c => c.m_Routine == routine); }
        public void StopCoroutine(string methodName) { UnityHost.StopCoroutines(this, c => c.m_MethodName == methodName); }
        public void StopAllCoroutines() { UnityHost.StopCoroutines(this, c => true); }

        // ---- invoke ----
        public void Invoke(string methodName, float time) { UnityHost.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { UnityHost.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { UnityHost.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { UnityHost.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return UnityHost.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return UnityHost.IsInvoking(this, methodName); }
    }
}
