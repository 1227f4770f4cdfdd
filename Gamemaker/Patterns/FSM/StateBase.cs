/*
 * Base for StateBaseController's states; each hook does nothing unless overridden.
 */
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
