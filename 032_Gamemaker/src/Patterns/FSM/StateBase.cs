// The studio's Gamemaker FSM: one state of a StateBaseController, entered, updated each frame and left.
namespace Gamemaker.Patterns.FSM
{
	public class StateBase
	{
		public virtual void OnEnter()
		{
		}

		public virtual void OnLeave()
		{
		}

		public virtual void Update()
		{
		}
	}
}
