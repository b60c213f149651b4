// Stand-in for the engine's (UnityEngine) animation: Animator with its parameters and the state
// set by Play, whose normalizedTime advances with time; state machine behaviours get OnStateEnter;
// PlayableDirector. No clip is played and there are no transitions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public class AnimatorControllerParameter
    {
        public string name { get; internal set; }
        public AnimatorControllerParameterType type { get; internal set; }
    }

    /// <summary>An animator controller asset: the length of each state and the behaviours on it.</summary>
    public class RuntimeAnimatorController : Object
    {
        internal readonly Dictionary<string, float> stateLengths = new Dictionary<string, float>();
        internal readonly Dictionary<string, List<StateMachineBehaviour>> stateBehaviours = new Dictionary<string, List<StateMachineBehaviour>>();
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;

        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => stateName == name;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, (AnimatorControllerParameterType type, float value)> values = new Dictionary<string, (AnimatorControllerParameterType, float)>();
        private RuntimeAnimatorController controller;
        [SerializeField] private string state = "";
        [NonSerialized] private float stateTime;
        [NonSerialized] private float lastUpdate;

        public float speed { get; set; } = 1;
        public bool keepAnimatorControllerStateOnDisable { get; set; }

        /// <summary>Another controller starts from its first state with its parameters at their defaults.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set
            {
                controller = value;
                foreach (string key in values.Keys.ToList()) values[key] = (values[key].type, 0);
                state = "";
                stateTime = 0;
            }
        }

        public AnimatorControllerParameter[] parameters =>
            values.Select(p => new AnimatorControllerParameter { name = p.Key, type = p.Value.type }).ToArray();

        private float Get(string name) => values.TryGetValue(name, out var p) ? p.value : 0;
        private void Set(string name, AnimatorControllerParameterType type, float value) => values[name] = (type, value);

        public bool GetBool(string name) => Get(name) != 0;
        public float GetFloat(string name) => Get(name);
        public int GetInteger(string name) => (int)Get(name);
        public void SetBool(string name, bool value) => Set(name, AnimatorControllerParameterType.Bool, value ? 1 : 0);
        public void SetFloat(string name, float value) => Set(name, AnimatorControllerParameterType.Float, value);
        public void SetInteger(string name, int value) => Set(name, AnimatorControllerParameterType.Int, value);
        public void SetTrigger(string name) => Set(name, AnimatorControllerParameterType.Trigger, 1);
        public void ResetTrigger(string name) => Set(name, AnimatorControllerParameterType.Trigger, 0);

        private float StateLength => controller != null && controller.stateLengths.TryGetValue(state, out float l) ? l : 1;

        private void Advance()
        {
            float now = Runtime.time;
            if (enabled && gameObject.activeInHierarchy) stateTime += (now - lastUpdate) * speed;
            lastUpdate = now;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Advance();
            return new AnimatorStateInfo { stateName = state, normalizedTime = stateTime / StateLength };
        }

        /// <summary>Enters a state by name at a normalized time; the state machine behaviours on it get OnStateEnter.</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Advance();
            state = stateName;
            stateTime = Math.Max(normalizedTime, 0) * StateLength;
            if (controller != null && controller.stateBehaviours.TryGetValue(stateName, out List<StateMachineBehaviour> behaviours))
            {
                foreach (StateMachineBehaviour b in behaviours) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(layer), layer);
            }
        }

        /// <summary>The hash 0, the only one the game passes, is the engine's "the current state".</summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) => Play(state, layer, normalizedTime);
    }
}

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        internal bool playing;

        public void Play() => playing = true;
    }
}
