// Plain stand-in for Unity's Animator (UnityEngine.Animator): states, triggers and animation events configured by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        class State
        {
            public string Name, Next;
            public float Length;
            public bool Loop;
            public readonly List<(float Time, string Method, object Arg)> Events = new List<(float, string, object)>();
        }

        readonly Dictionary<string, State> states = new Dictionary<string, State>();
        readonly Dictionary<string, string> triggerTargets = new Dictionary<string, string>();
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        State current;
        float stateTime;
        bool finished;
        int plays;

        public float speed { get; set; } = 1f;
        public string DefaultState { get; set; }
        public string CurrentState => current?.Name;
        public float CurrentStateTime => stateTime;

        /// <summary>
        /// AddState, AddTrigger and AddEvent are this stub's own way to set up states, where Unity
        /// takes them from a controller asset.
        /// </summary>
        public void AddState(string name, float length, bool loop = false, string next = null) =>
            states[name] = new State { Name = name, Length = length, Loop = loop, Next = next };
        public void AddTrigger(string trigger, string state) => triggerTargets[trigger] = state;
        public void AddEvent(string state, float time, string method, object arg = null) => states[state].Events.Add((time, method, arg));

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (!states.TryGetValue(stateName, out State s)) { Debug.LogWarning("Animator.Play: state could not be found: " + stateName); return; }
            Enter(s, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * s.Length);
        }

        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;

        void Enter(State s, float time)
        {
            current = s;
            stateTime = time;
            finished = false;
            plays++;
        }

        void OnEnable()
        {
            triggers.Clear();
            bools.Clear();
            current = null;
            if (DefaultState != null) Play(DefaultState);
        }

        void Update()
        {
            // A pending trigger whose state exists jumps there at once, with none of the
            // conditions or blending of Unity's transitions; a trigger with no target stays set.
            foreach (string t in triggers)
                if (triggerTargets.TryGetValue(t, out string target) && states.TryGetValue(target, out State s))
                {
                    triggers.Remove(t);
                    Enter(s, 0f);
                    break;
                }
            if (current == null) return;
            float from = stateTime;
            stateTime += Time.deltaTime * speed;
            for (int guard = 0; guard < 100 && !finished; guard++)
            {
                State s = current;
                int play = plays;
                bool ends = stateTime >= s.Length;
                float to = ends ? s.Length : stateTime;
                foreach (var e in s.Events.ToArray())
                    if (e.Time >= from && (e.Time < to || ends && e.Time <= to))
                    {
                        SendMessage(e.Method, e.Arg);
                        if (play != plays || !isActiveAndEnabled) return;
                    }
                if (!ends) return;
                if (s.Loop && s.Length > 0f) stateTime -= s.Length;
                else if (s.Next != null && states.TryGetValue(s.Next, out State next)) Enter(next, stateTime - s.Length);
                else finished = true;
                from = 0f;
            }
        }
    }
}
