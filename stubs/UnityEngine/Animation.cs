// Stand-in for Unity's Animator (+AnimatorStateInfo, RuntimeAnimatorController, StateMachineBehaviour): no controller
// graph is run. The Animator keeps its parameters (bool/trigger, int, by name hash) and, per layer, the state last
// asked for with Play; a trigger stays set until ResetTrigger, as no transition consumes it. A new controller resets it all.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public struct AnimatorStateInfo { }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        readonly Dictionary<int, int> states = new Dictionary<int, int>();   // layer -> state name hash
        RuntimeAnimatorController controller;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set { if (value != controller) { bools.Clear(); ints.Clear(); states.Clear(); } controller = value; }
        }

        // CRC-32 of the name's UTF-8 bytes.
        public static int StringToHash(string name) => (int)Crc32.Compute(Encoding.UTF8.GetBytes(name ?? ""));

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => bools[id] = true;
        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
        public void ResetTrigger(int id) => bools[id] = false;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => bools[id] = value;
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) => ints[id] = value;

        // layer -1 means the base layer; no time runs here, so normalizedTime changes nothing.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => states[layer < 0 ? 0 : layer] = StringToHash(stateName);

        // Obsolete: stops the animator's recording playback mode, which is never on here.
        public void Stop() { }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
