using System.Collections.Generic;

namespace Gamemaker.Patterns.FSM
{
	public class StateBaseController
	{
		private readonly List<StateBase> states = new List<StateBase>();

		public StateBase State { get; private set; }

		public void AddState(StateBase state)
		{
			states.Add(state);
		}

		/// <summary>
		/// Leaves the current state and enters the added state of type T (the first one added).
		/// </summary>
		public void SetState<T>() where T : StateBase
		{
			State?.OnLeave();
			State = states.Find(x => x is T);
			State.OnEnter();
		}

		public void Update()
		{
			State?.Update();
		}
	}
}
