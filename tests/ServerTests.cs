/*
 * Starts the game server on a background thread once per process and drives its replies through
 * the engine loop. LocalServer.Start must run before any request. Pump then runs frames, sleeping
 * one millisecond in each, until a test's flag flips or the limit passed to RunUntil is reached.
 * ServerTests wraps each HTTPWrapper call in a Request through Call, which waits for either
 * callback. It also checks the task and timer helpers that run on the same loop.
 */
using System;
using System.Collections;
using System.Threading;
using CommanderData;
using Helpers;
using UnityEngine;
using Xunit;

/// <summary>
/// The game server stand-in, started once in this process on the port of ConnectDataForServer.Local.
/// </summary>
public static class LocalServer
{
	/// <summary>
	/// The port here must match the argument passed to Main in Start.
	/// </summary>
	public const string Url = "http://localhost:21623";
	static bool started;

	public static void Start()
	{
		// A plain static flag; only one test runs at a time in the "Engine" collection, so it is
		// read without a lock.
		if (started)
			return;
		started = true;
		// The game also calls outside web services; here they go to a closed port of this machine.
		System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy("http://localhost:9") { BypassProxyOnLocal = true };
		// A background thread does not keep the process alive once the tests end.
		new Thread(() => GameServer.Program.Main(new[] { "21623" })) { IsBackground = true }.Start();
		// Gives the server time to start listening; a request sent before that would fail to
		// connect.
		Thread.Sleep(300);
	}

	/// <summary>
	/// Runs frames until the reply has come back from the server's thread.
	/// </summary>
	public static bool Pump(Func<bool> done) => EngineLoop.RunUntil(() => { Thread.Sleep(1); return done(); }, 5000);
}

[Collection("Engine")]
public class ServerTests
{
	/// <summary>
	/// done is set by whichever callback runs, so a failure ends the wait too; on error the reply
	/// stays default(T), and on success error is null.
	/// </summary>
	static T Call<T>(Func<Action<T>, Action<string>, IEnumerator> call, out string error)
	{
		T reply = default(T);
		string fail = null;
		bool done = false;
		new Request<T>(call).OnOk(r => { reply = r; done = true; }).OnError(e => { fail = e; done = true; }).Run();
		Assert.True(LocalServer.Pump(() => done));
		error = fail;
		return reply;
	}

	[Fact]
	public void HttpWrapperCreatesLoadsAndChangesAProfile()
	{
		EngineLoop.Reset();
		LocalServer.Start();
		// A POST with no body fields creates a new profile and returns it with a fresh ID.
		var create = new HTTPWrapper(LocalServer.Url, "Player", "PlayerProfile");
		var created = Call<CommanderInfo>((ok, err) => create.POST(ok, err), out _);
		Assert.False(string.IsNullOrEmpty(created.ID));

		var rename = new HTTPWrapper(LocalServer.Url, "Player", "ChangeNickname");
		rename.AddBody("userID", created.ID);
		rename.AddBody("newnickname", "Admiral");
		Assert.True(Call<bool>((ok, err) => rename.GET(ok, err), out _));

		var load = new HTTPWrapper(LocalServer.Url, "Player", "PlayerProfile");
		load.AddBody("userID", created.ID);
		var loaded = Call<CommanderInfo>((ok, err) => load.POST(ok, err), out _);
		Assert.Equal((created.ID, "Admiral"), (loaded.ID, loaded.Name));
		Assert.Equal("ok", Call<string>((ok, err) => new HTTPWrapper(LocalServer.Url, "Player", "Echo").GET(ok, err), out _));
	}

	[Fact]
	public void FailuresReachTheErrorCallbackAndRetryUntilTheServerAnswers()
	{
		EngineLoop.Reset();
		LocalServer.Start();
		string noConnect = null;
		Action<string> onNoConnect = e => noConnect = e;
		// noConnect is a static event, so it is unhooked in finally to keep it out of other tests.
		HTTPWrapper.noConnect += onNoConnect;
		try
		{
			Call<string>((ok, err) => new HTTPWrapper(LocalServer.Url, "Player", "NoSuchAction").GET(ok, err), out var missing);
			Assert.NotNull(missing);
			// Port 1 has nothing listening, so the request fails and noConnect must fire as well
			// as the error callback.
			Call<string>((ok, err) => new HTTPWrapper("http://localhost:1", "Player", "Echo").GET(ok, err), out var down);
			Assert.NotNull(down);
			Assert.NotNull(noConnect);

			int tries = 0;
			string reply = null;
			// The factory lambda runs again on every retry, and tries counts those runs: the first
			// two go to the dead port and the third to the server. With these OnError arguments
			// the request must repeat until it succeeds, so tries ends at 3.
			new Request<string>((ok, err) => ++tries < 3 ? new HTTPWrapper("http://localhost:1", "Player", "Echo", false).GET(ok, err) : new HTTPWrapper(LocalServer.Url, "Player", "Echo").GET(ok, err))
				.OnOk(r => reply = r).OnError(null, true, 0.1f).Run();
			Assert.True(LocalServer.Pump(() => reply != null));
			Assert.Equal(3, tries);
		}
		finally
		{
			HTTPWrapper.noConnect -= onNoConnect;
		}
	}

	[Fact]
	public void TasksPauseStopAndReportHowTheyFinished()
	{
		EngineLoop.Reset();
		int ticks = 0;
		// Increments ticks once per 0.1 s and never ends by itself, so only Stop can finish it.
		IEnumerator Count()
		{
			while (true)
			{
				ticks++;
				yield return new WaitForSeconds(0.1f);
			}
		}
		var task = new TaskManager.Task(Count());
		bool? manual = null;
		task.Finished += m => manual = m;
		EngineLoop.RunFor(0.35f);
		int seen = ticks;
		// Over 0.35 s at 0.1 s per tick, about four ticks run; frame timing can shift this by one
		// either way.
		Assert.InRange(seen, 3, 5);
		task.Pause();
		EngineLoop.RunFor(0.5f);
		Assert.Equal(seen, ticks);
		task.Unpause();
		EngineLoop.RunFor(0.25f);
		Assert.True(ticks > seen);
		// Running turns false at once, but Finished fires only on a later frame, with true for a
		// manual stop.
		task.Stop();
		Assert.False(task.Running);
		EngineLoop.Frame();
		Assert.True(manual == true);

		IEnumerator Short() { yield return new WaitForSeconds(0.2f); }
		var waited = false;
		// Outer resumes only after inner ends; Short ends by itself after 0.2 s, so its Finished
		// reports false.
		IEnumerator Outer(TaskManager.Task inner) { yield return inner.WaitFinished(); waited = true; }
		var first = new TaskManager.Task(Short());
		first.Finished += m => manual = m;
		new TaskManager.Task(Outer(first));
		EngineLoop.RunFor(0.3f);
		Assert.True(waited && manual == false);

		int fired = 0;
		// Three runs of 0.1 s each fit inside 0.5 s; the cancelled timer would add 100, so a total
		// of 3 proves it never fired.
		Helpers.Timer.In(0.1f, () => fired++, 3);
		var cancelled = Helpers.Timer.In(0.1f, () => fired += 100);
		cancelled.Cancel();
		EngineLoop.RunFor(0.5f);
		Assert.Equal(3, fired);
	}
}
