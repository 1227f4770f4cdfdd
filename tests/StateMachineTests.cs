/*
 * Drives the generic state machine with a recording state whose callbacks all append to one shared
 * log, so the tests can assert the exact order of enter, event, update and leave calls across
 * states. The first test runs a machine from its first state through an event, a transit, a
 * rejected late registration and termination. The second checks that transiting into a state from
 * that state's own enter is reported as recursion, and that an unknown id or a throwing enter
 * leaves the machine able to transit again.
 */
using System;
using System.Collections.Generic;
using StateMachine;
using Xunit;

public class StateMachineTests
{
	/// <summary>
	/// All instances share one log list, so a single sequence shows the order of calls across
	/// states; onEnter lets a test make entering re-transit or throw.
	/// </summary>
	class State : ISMState<string>
	{
		public string Id { get; set; }
		public IStateMachine<string> SM { get; set; }
		public List<string> log;
		public Action onEnter;
		public void OnEnter() { log.Add("enter " + Id); onEnter?.Invoke(); }
		public void Update() { log.Add("update " + Id); }
		public void OnLeave() { log.Add("leave " + Id); }
		public void OnEvent(SMEvent ev) { log.Add("event " + Id); }
	}

	[Fact]
	public void StatesTransitOnEventsAndTerminate()
	{
		var log = new List<string>();
		var sm = new StateMachine<string>();
		int changes = 0;
		// The assert below expects 2: one change for entering "idle" and one for the move to
		// "battle"; Terminate adds none.
		sm.onStateChanged += () => changes++;
		sm.AddState(new State { Id = "idle", log = log });
		sm.AddState(new State { Id = "battle", log = log });
		Assert.Null(sm.CurrentStateId);
		// No state has been entered yet, but the log starts with "enter idle" then "event idle":
		// the first added state is entered here and then receives the event.
		sm.SendEvent(new SMEvent());
		sm.Transit("battle");
		sm.Update();
		// Once the machine has been entered, registering another state throws.
		Assert.Throws<Exception>(() => sm.AddState(new State { Id = "late", log = log }));
		sm.Terminate();
		Assert.Equal(new[] { "enter idle", "event idle", "leave idle", "enter battle", "update battle", "leave battle" }, log);
		Assert.Equal(2, changes);
		Assert.Null(sm.CurrentStateId);
		// After Terminate, the next Update starts again at the first added state, "idle".
		sm.Update();
		Assert.Equal("idle", sm.CurrentStateId);
	}

	[Fact]
	public void ReenteringAStateFromItsOwnEnterIsARecursionError()
	{
		var log = new List<string>();
		var sm = new StateMachine<string>();
		var loop = new State { Id = "loop", log = log };
		// Entering "loop" re-transits to "loop" from inside its own enter.
		loop.onEnter = () => sm.Transit("loop");
		var failing = new State { Id = "failing", log = log, onEnter = () => throw new InvalidOperationException() };
		sm.AddState(new State { Id = "start", log = log });
		sm.AddState(loop);
		sm.AddState(failing);
		// The first Update enters "start", so the transits below have a current state to leave.
		sm.Update();
		var error = Assert.Throws<Exception>(() => sm.Transit("loop"));
		Assert.Contains("recursion", error.Message);
		// With the reentry removed, the same state can be entered after the recursion error.
		loop.onEnter = null;
		sm.Transit("loop");
		Assert.Equal("loop", sm.CurrentStateId);
		Assert.Throws<KeyNotFoundException>(() => sm.Transit("missing"));
		// A state whose enter threw can be entered again once it no longer throws.
		Assert.Throws<InvalidOperationException>(() => sm.Transit("failing"));
		failing.onEnter = null;
		sm.Transit("failing");
		Assert.Equal("failing", sm.CurrentStateId);
	}
}
