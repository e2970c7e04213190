// Stand-in for Unity's MonoBehaviour: a scripted component; coroutines and Invoke timers run by EngineHost.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines and Invoke timers are handed to EngineHost for this behaviour, and the Stop
    /// overloads match routines by enumerator, handle or method name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartRoutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = EngineHost.FindMethod(GetType(), methodName, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var e = (IEnumerator)EngineHost.Invoke(this, m, null);
            return e == null ? null : EngineHost.StartRoutine(this, e, methodName);
        }
        public void StopCoroutine(IEnumerator routine) => EngineHost.StopRoutines(this, r => r.root == routine);
        public void StopCoroutine(Coroutine routine) => EngineHost.StopRoutines(this, r => r.handle == routine);
        public void StopCoroutine(string methodName) => EngineHost.StopRoutines(this, r => r.method == methodName);
        public void StopAllCoroutines() => EngineHost.StopRoutines(this, r => true);

        public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time, -1f);
        public void CancelInvoke(string methodName) => EngineHost.CancelInvokes(this, methodName);
    }
}
