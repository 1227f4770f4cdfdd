/*
 * Runs states keyed by Id, and the first state added becomes the initial one. The first Update or
 * SendEvent starts the machine by transiting to that state. Transit leaves the old state, swaps in
 * the new one, raises onStateChanged, then enters it, and a stack of in-progress Ids rejects
 * re-entering a state mid-transition. Terminate leaves the current state, so the next Update or
 * SendEvent restarts from the initial state.
 */
using System;
using System.Collections.Generic;

namespace StateMachine
{
    public class StateMachine<TStateID> : IStateMachine<TStateID>
    {
        /// <summary>
        /// Starts with an empty handler so Transit can invoke it without a null check.
        /// </summary>
        public event Action onStateChanged = () => {};

        public TStateID CurrentStateId
        {
            get
            {
                // Before start or after Terminate there is no current state, so default(TStateID)
                // is returned, and for int Ids that equals a real Id of 0.
                if (currentState == null)
                {
                    return default(TStateID);
                }
                
                return currentState.Id;
            }
        }
        
        public void AddState(ISMState<TStateID> state)
        {
            if (started)
            {
                throw new Exception("Cant't to add state when SM was started");
            }
            
            ISMState<TStateID> oldState = null;
            
            states.TryGetValue(state.Id, out oldState);
            
            // Re-adding an existing Id replaces the stored state, and the initial Id stays as it
            // was.
            if (oldState != null)
            {
                states[state.Id] = state;
            }
            else
            {
                if (states.Count == 0)
                {
                    initialStateId = state.Id;
                }
                
                states.Add(state.Id, state);
            }
            
            state.SM = this;
        }
        
        public void Transit(TStateID stateId)
        {
            var stateIdComparer = EqualityComparer<TStateID>.Default;
            
            // If A's OnEnter calls Transit(B) and B's OnEnter calls Transit(A), A is still on the
            // stack, so that call throws.
            int index = transitionStack.FindIndex(id => stateIdComparer.Equals(id, stateId));
            
            if (index != -1)
            {
                transitionStack.RemoveAt(index);
                throw new Exception("SM state transition recursion deadlock");
            }
            
            index = transitionStack.Count;
            transitionStack.Add(stateId);
            
            try
            {
                if (currentState != null)
                {
                    currentState.OnLeave();
                }
                
                // An unregistered Id throws here after OnLeave has run, so currentState still
                // holds the state just left.
                var state = states[stateId];
                currentState = state;
                
                onStateChanged();
                
                currentState.OnEnter();
            }
            finally
            {
                // Truncating at the saved index also drops any later entries that nested Transit
                // calls left behind.
                if (index < transitionStack.Count)
                {
                    transitionStack.RemoveRange(index, transitionStack.Count - index);
                }
            }
        }
        
        public void Terminate()
        {
            if (currentState != null)
            {
                currentState.OnLeave();
            }
            
            currentState = null;
            started = false;
        }
		
        public void Update()
        {
            if (!started)
            {
                Start();
            }
            
            if (currentState != null)
            {
                currentState.Update();
            }
        }
        
        public void SendEvent(SMEvent ev)
        {
            if (!started)
            {
                Start();
            }
            
            if (currentState != null)
            {
                currentState.OnEvent(ev);
            }
        }
        
        private void Start()
        {
            if (started)
            {
                return;
            }
            
            // Set before Transit so the initial state's OnEnter can call Update or SendEvent
            // without running Start again.
            started = true;
            Transit(initialStateId);
        }
        
        private Dictionary<TStateID, ISMState<TStateID>> states = new Dictionary<TStateID, ISMState<TStateID>>();
        private ISMState<TStateID> currentState;
        private TStateID initialStateId;
        /// <summary>
        /// Ids of transitions in progress, with the outermost first.
        /// </summary>
        private List<TStateID> transitionStack = new List<TStateID>();
        
        private bool started;
    }
}
