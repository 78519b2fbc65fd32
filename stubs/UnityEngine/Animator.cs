// Stand-in for Unity's engine: UnityEngine.Animator (bool/trigger parameters and a state machine whose states the
// host registers: AddState/SetEntryState), StateMachineBehaviour and AnimatorStateInfo. No animation is played.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animator : Behaviour
    {
        private sealed class State
        {
            internal string parameter;
            internal StateMachineBehaviour[] behaviours;
        }

        private readonly Dictionary<string, bool> values = new Dictionary<string, bool>();
        private readonly HashSet<string> triggers = new HashSet<string>();
        private readonly List<string> raised = new List<string>();
        private readonly List<State> states = new List<State>();
        private State current, entry;
        private bool entryPending;

        public void SetBool(string name, bool value)
        {
            if (value && !GetBool(name)) raised.Add(name);
            values[name] = value;
        }

        public bool GetBool(string name)
        {
            return values.TryGetValue(name, out bool value) && value;
        }

        // Stays set until a transition to its state consumes it.
        public void SetTrigger(string name)
        {
            triggers.Add(name);
            SetBool(name, true);
        }

        // Host: a state entered when parameter turns true.
        public void AddState(string parameter, params StateMachineBehaviour[] behaviours)
        {
            states.Add(new State { parameter = parameter, behaviours = behaviours });
        }

        // Host: the state entered at the first frame after this call.
        public void SetEntryState(params StateMachineBehaviour[] behaviours)
        {
            entry = new State { behaviours = behaviours };
            entryPending = true;
        }

        // One frame of the state machine: the entry state, or a transition to the state of the parameter raised
        // last since the previous frame (when it is still true and that state is not the current one).
        internal void Step()
        {
            if (entryPending)
            {
                entryPending = false;
                Enter(entry);
                return;
            }
            State next = null;
            for (int i = raised.Count - 1; i >= 0 && next is null; i--)
                if (GetBool(raised[i]))
                    next = states.Find(s => s.parameter == raised[i] && s != current);
            // a trigger still set whose state was current when raised fires after this transition (out, then in again)
            raised.RemoveAll(n => next is null || n == next.parameter || !triggers.Contains(n) || !GetBool(n));
            if (next is null) return;
            if (triggers.Contains(next.parameter)) values[next.parameter] = false;
            if (!(current is null))
                foreach (StateMachineBehaviour b in current.behaviours)
                    Engine.Guard(() => b.OnStateExit(this, default(AnimatorStateInfo), 0));
            Enter(next);
        }

        private void Enter(State state)
        {
            current = state;
            foreach (StateMachineBehaviour b in state.behaviours)
                Engine.Guard(() => b.OnStateEnter(this, default(AnimatorStateInfo), 0));
        }
    }
}
