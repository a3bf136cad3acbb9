// Stand-in for Unity's UnityEngine.Animator. Unity builds the state machine in the editor; here its states
// and transitions are serialized fields, filled by a prefab's JSON or by the stand-in's own AddState and
// AddTransition. Each frame the current state's normalized time grows by deltaTime * speed / length; a
// transition whose condition holds (a bool, "!bool" for false, a trigger, or an exit time) starts, and ends
// after its duration in seconds. The states' StateMachineBehaviours get OnStateEnter when a transition into
// the state starts and OnStateExit when the transition out of it ends.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Animator : Behaviour
    {
        [Serializable]
        public class State
        {
            public string name;
            public string tag;
            public float length = 1f;
            public bool loop;
            public int layer;
            public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
            public List<Event> events = new List<Event>();
        }

        /// <summary>An animation event of the state's clip, as Unity's AnimationEvent.</summary>
        [Serializable]
        public class Event
        {
            public string functionName;
            public float time;
            public int intParameter;
            public float floatParameter;
            public string stringParameter;
        }

        [Serializable]
        public class Transition
        {
            public string from;
            public string to;
            public string condition;
            public float exitTime = -1f;
            public float duration;
        }

        private sealed class LayerRun
        {
            public State Current;
            public State Next;
            public Transition Active;
            public float Time;
            public float NextTime;
            public float Blend;
        }

        [SerializeField] private List<State> _states = new List<State>();
        [SerializeField] private List<Transition> _transitions = new List<Transition>();
        private readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
        private readonly HashSet<int> _triggers = new HashSet<int>();
        private readonly Dictionary<int, LayerRun> _runs = new Dictionary<int, LayerRun>();

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public int layerCount { get { return _states.Count == 0 ? 0 : _states.Max(s => s.layer) + 1; } }

        /// <summary>Stand-in setup: adds a state (full path such as "Base Layer.Idle"); a layer's first state is its default.</summary>
        public void AddState(string fullPath, float length = 1f, bool loop = false, string tag = null, int layer = 0, params StateMachineBehaviour[] behaviours)
        {
            _states.Add(new State { name = fullPath, length = length, loop = loop, tag = tag, layer = layer, behaviours = behaviours.ToList() });
        }

        /// <summary>Stand-in setup: from null means any state; condition null means exit time only.</summary>
        public void AddTransition(string from, string to, string condition = null, float duration = 0f, float exitTime = -1f)
        {
            _transitions.Add(new Transition { from = from, to = to, condition = condition, duration = duration, exitTime = exitTime });
        }

        public static int StringToHash(string name)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (var k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return (int)~crc;
        }

        public bool GetBool(string name)
        {
            return _bools.TryGetValue(StringToHash(name), out var value) && value;
        }

        public void SetBool(string name, bool value)
        {
            // Any name is accepted and stored silently. Unity instead logs a warning when the
            // controller has no parameter of that name.
            _bools[StringToHash(name)] = value;
        }

        public void SetTrigger(string name)
        {
            _triggers.Add(StringToHash(name));
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            // Any layer index is accepted here, and a layer with no states gives a default
            // AnimatorStateInfo. Unity logs an invalid layer index error instead.
            var run = Layer(layerIndex);
            return Info(run.Current, run.Time);
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            var run = Layer(layerIndex);
            return Info(run.Next, run.NextTime);
        }

        public bool IsInTransition(int layerIndex)
        {
            return Layer(layerIndex).Next != null;
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            var state = _states.FirstOrDefault(s => (layer < 0 || s.layer == layer)
                && (StringToHash(s.name) == stateNameHash || StringToHash(ShortName(s.name)) == stateNameHash));
            if (state == null)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found");
                return;
            }
            var run = Layer(state.layer);
            if (run.Next != null)
                Finish(run, state.layer);
            // The switch, OnStateEnter and OnStateExit all happen at once inside Play. In Unity,
            // Play takes effect on the animator's next update, so state info read right after the
            // call still shows the old state.
            if (run.Current != state)
            {
                var left = run.Current;
                run.Current = state;
                Notify(state, 0f, state.layer, true);
                Notify(left, run.Time, state.layer, false);
            }
            run.Time = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        internal override void EngineUpdate()
        {
            var dt = Time.deltaTime * speed;
            for (var i = 0; i < layerCount; i++)
            {
                var run = Layer(i);
                if (run.Current == null)
                    continue;
                Fire(run.Current, run.Time, run.Time += dt / run.Current.length);
                if (run.Next != null)
                {
                    Fire(run.Next, run.NextTime, run.NextTime += dt / run.Next.length);
                    run.Blend += dt;
                    if (run.Blend >= run.Active.duration)
                        Finish(run, i);
                    continue;
                }
                var transition = _transitions.FirstOrDefault(t => Fires(t, run));
                if (transition == null)
                    continue;
                _triggers.Remove(StringToHash(transition.condition ?? ""));
                run.Active = transition;
                run.Next = _states.First(s => s.layer == i && (s.name == transition.to || ShortName(s.name) == transition.to));
                run.NextTime = 0f;
                run.Blend = 0f;
                Notify(run.Next, 0f, i, true);
                if (transition.duration <= 0f)
                    Finish(run, i);
            }
        }

        private bool Fires(Transition t, LayerRun run)
        {
            if (!string.IsNullOrEmpty(t.from) && t.from != run.Current.name && t.from != ShortName(run.Current.name))
                return false;
            if (string.IsNullOrEmpty(t.from) && (t.to == run.Current.name || t.to == ShortName(run.Current.name)))
                return false;
            if (t.exitTime >= 0f && run.Time < t.exitTime)
                return false;
            if (string.IsNullOrEmpty(t.condition))
                return t.exitTime >= 0f;
            if (t.condition.StartsWith("!"))
                return !GetBool(t.condition.Substring(1));
            return _triggers.Contains(StringToHash(t.condition)) || GetBool(t.condition);
        }

        /// <summary>Sends the events whose time lies in (from, to], both normalized times of the state.</summary>
        private void Fire(State state, float from, float to)
        {
            foreach (var e in state.events.Where(e => e.time > from * state.length && e.time <= to * state.length).ToList())
            {
                foreach (var receiver in gameObject.GetComponents<MonoBehaviour>())
                {
                    var type = EngineDriver.FindMethods(receiver.GetType(), e.functionName)
                        .SelectMany(m => m.GetParameters()).Select(p => p.ParameterType).FirstOrDefault();
                    EngineDriver.SendMessageTo(receiver, e.functionName, type == null ? null
                        : type == typeof(float) ? e.floatParameter
                        : type == typeof(string) ? e.stringParameter
                        : type.IsEnum ? Enum.ToObject(type, e.intParameter) : (object)e.intParameter);
                }
            }
        }

        private void Finish(LayerRun run, int layer)
        {
            var left = run.Current;
            var leftTime = run.Time;
            run.Current = run.Next;
            run.Time = run.NextTime;
            run.Next = null;
            run.Active = null;
            Notify(left, leftTime, layer, false);
        }

        private LayerRun Layer(int index)
        {
            if (!_runs.TryGetValue(index, out var run))
                _runs[index] = run = new LayerRun();
            if (run.Current == null && (run.Current = _states.FirstOrDefault(s => s.layer == index)) != null)
                Notify(run.Current, 0f, index, true);
            return run;
        }

        private void Notify(State state, float time, int layer, bool enter)
        {
            if (state == null)
                return;
            foreach (var behaviour in state.behaviours.Where(b => (object)b != null).ToList())
            {
                if (enter)
                    behaviour.OnStateEnter(this, Info(state, time), layer);
                else
                    behaviour.OnStateExit(this, Info(state, time), layer);
            }
        }

        private static string ShortName(string fullPath)
        {
            return fullPath.Substring(fullPath.LastIndexOf('.') + 1);
        }

        private static AnimatorStateInfo Info(State state, float time)
        {
            return state == null ? default(AnimatorStateInfo)
                : new AnimatorStateInfo(StringToHash(state.name), StringToHash(state.tag ?? ""), time, state.loop);
        }
    }
}
