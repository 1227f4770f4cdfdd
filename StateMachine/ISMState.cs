/*
 * Defines a state with an Id, a link back to its machine, and hooks for enter, update, leave and
 * events.
 */
namespace StateMachine
{
    public interface ISMState<TStateID>
    {
        TStateID Id { get; }
        
        IStateMachine<TStateID> SM { get; set; }
        
        void OnEnter();
        
        void Update();
        
        void OnLeave();

        void OnEvent(SMEvent ev);
    }
}
