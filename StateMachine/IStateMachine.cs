/*
 * Defines the machine's contract: register states, switch to one by Id, drive updates, forward
 * events and stop.
 */
using System;

namespace StateMachine
{
    public interface IStateMachine<TStateID>
    {
        event Action onStateChanged;

        TStateID CurrentStateId { get; }    
            
        void AddState(ISMState<TStateID> state);
            
        void Transit(TStateID stateId);
        
        void Update();
        
        void Terminate();
        
        void SendEvent(SMEvent ev);
    }
}
