/*
 * Base event type that the machine passes to the current state's OnEvent.
 */
namespace StateMachine
{
    public class SMEvent
    {
        public SMEvent() {}
    }
}
