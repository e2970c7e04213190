// Stand-in for Unity's Animator (+AnimatorStateInfo, RuntimeAnimatorController, StateMachineBehaviour) and
// AnimationClip: no controller graph is run. The Animator keeps its parameters (bool/trigger, float, int, by name
// hash) and, per layer, the state last asked for with Play, whose normalized time runs with the engine
// clock and speed; a trigger stays set until ResetTrigger, as no transition consumes it. A new controller resets it all.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public sealed class AnimationClip : Object
    {
        public float length => 1f;   // placeholder clips last one second
        public WrapMode wrapMode { get; set; }
    }

    public struct AnimatorStateInfo { }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        readonly Dictionary<int, (int shortHash, int fullHash, float startedAt, float startNorm)> states = new Dictionary<int, (int, int, float, float)>();
        RuntimeAnimatorController controller;

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set { if (value != controller) { bools.Clear(); floats.Clear(); ints.Clear(); states.Clear(); } controller = value; }
        }

        // CRC-32 of the name's UTF-8 bytes.
        public static int StringToHash(string name) => (int)Crc32.Compute(Encoding.UTF8.GetBytes(name ?? ""));

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => bools[id] = true;
        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
        public void ResetTrigger(int id) => bools[id] = false;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value) => bools[id] = value;
        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);
        public void SetFloat(int id, float value) => floats[id] = value;
        public float GetFloat(string name) => GetFloat(StringToHash(name));
        public float GetFloat(int id) => floats.TryGetValue(id, out float v) ? v : 0f;
        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);
        public void SetInteger(int id, int value) => ints[id] = value;

        // layer -1 means the base layer; normalizedTime -infinity means from the start.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
            Enter(StringToHash(stateName), StringToHash((layer <= 0 ? "Base Layer" : "Layer " + layer) + "." + stateName), layer, normalizedTime);
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) => Enter(stateNameHash, stateNameHash, layer, normalizedTime);
        void Enter(int shortHash, int fullHash, int layer, float normalizedTime) =>
            states[layer < 0 ? 0 : layer] = (shortHash, fullHash, Time.time, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);

        // Obsolete: stops the animator's recording playback mode, which is never on here.
        public void Stop() { }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
