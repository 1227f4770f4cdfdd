/*
 * Base for game states, giving subclasses the shared Game instance.
 */
namespace GameStates
{
    public class StateGameBase : Gamemaker.Patterns.FSM.StateBase
	{
		protected Game Game;

        public StateGameBase(Game Game)
		{
			this.Game = Game;
		}
    }
}
