/*
 * Drives the VK bridge against a local page and server opened by Page.Open. Components on one
 * GameObject read launch parameters, send VK API requests whose XML replies reach probe callbacks,
 * and forward JavaScript calls that Page records. API errors and a closed connection surface
 * through VKRequests.OnError.
 */
using System;
using UnityEngine;
using VK.JSApi;
using VK.VKApi;
using VKPage;
using Xunit;

/// <summary>
/// Stores each callback's reply string so the tests can wait until it becomes non-null.
/// </summary>
public class VKProbe : MonoBehaviour
{
	public string users, friends, wall, added;
	public void OnUsers(string s) { users = s; }
	public void OnFriends(string s) { friends = s; }
	public void OnWall(string s) { wall = s; }
	public void OnAdded(string s) { added = s; }
}

/// <summary>
/// Both tests join the Engine collection, so xUnit does not run them in parallel while they share
/// engine and server state.
/// </summary>
[Collection("Engine")]
public class VKTests
{
	/// <summary>
	/// Each wait below asserts Pump's result, so a callback that never arrives fails the test.
	/// </summary>
	static bool Pump(Func<bool> done) => LocalServer.Pump(done);

	[Fact]
	public void BridgeStartsFromTheLaunchParametersAndCallsVkAndThePage()
	{
		// Starting from a reset loop and an empty call log matters because the checks below read
		// Page.Calls[0] and Page.Calls[1] by position.
		EngineLoop.Reset();
		Page.Calls.Clear();
		using (Page.Open())
		{
			var go = new GameObject("Communicator");
			var communicator = go.AddComponent<VKCommunicator>();
			var probe = go.AddComponent<VKProbe>();
			string error = null;
			// VKRequests is fetched from the same GameObject; the test relies on adding
			// VKCommunicator to provide it.
			go.GetComponent<VKRequests>().OnError += e => error = e;
			Assert.Equal("1", communicator.Params["viewer_id"]);

			VKUsers.GetProfiles2("1,2", UsrFields.first_name | UsrFields.sex, NameCase.nom_Default, probe.OnUsers);
			Assert.True(Pump(() => probe.users != null));
			Assert.Contains("<first_name>Anna</first_name>", probe.users);
			VKFriends.Get(1, UsrFields.Default, NameCase.nom_Default, -1, -1, probe.OnFriends);
			Assert.True(Pump(() => probe.friends != null));
			Assert.Contains("<uid>3</uid>", probe.friends);
			Assert.Null(error);

			JSApi.ResizeWindow(800, 600);
			// Each recorded call is the function name followed by its arguments as strings; the
			// comma in the title stays inside one argument.
			Assert.Equal(new[] { "resizeWindow", "800", "600" }, Page.Calls[0]);
			JSApi.SetTitle("Sea, ships and battles, online");
			Assert.Equal(new[] { "setTitle", "Sea, ships and battles, online" }, Page.Calls[1]);
			JSEvents.OnApplicationAdded(probe.OnAdded);
			Page.Fire("onApplicationAdded");
			// The event fired without a value reaches the callback as the string "undefined".
			Assert.Equal("undefined", probe.added);
		}
	}

	[Fact]
	public void ApiErrorsAndAFailedConnectionReachOnError()
	{
		EngineLoop.Reset();
		// Opened without using so the server can be disposed partway through, making the last
		// request fail.
		var server = Page.Open();
		var go = new GameObject("Communicator");
		go.AddComponent<VKCommunicator>();
		var probe = go.AddComponent<VKProbe>();
		var requests = go.GetComponent<VKRequests>();
		string error = null;
		requests.OnError += e => error = e;

		VKWall.GetPhotoUploadServer(probe.OnWall);
		Assert.True(Pump(() => error != null));
		Assert.Contains("<error_code>3</error_code>", error);
		// A text with ';' reaches VK whole, as one argument.
		error = null;
		VKWall.SavePost(1, "", "", "photo1", "", "", "Ready; we sail at 12:30", probe.OnWall);
		Assert.True(Pump(() => error != null));
		Assert.Contains("<value>Ready; we sail at 12:30</value>", error);

		error = null;
		// Reinitialising with "wrong" as the fifth argument makes the next request come back with
		// error code 4.
		requests.Init("http://localhost:21625/api.php", "5000001", "1", RequestFormat.XML, "wrong", "", "5e6f7a8b9c");
		VKUsers.GetProfiles2("1", UsrFields.Default, NameCase.nom_Default, probe.OnUsers);
		Assert.True(Pump(() => error != null));
		Assert.Contains("<error_code>4</error_code>", error);

		server.Dispose();
		error = null;
		VKUsers.GetProfiles2("1", UsrFields.Default, NameCase.nom_Default, probe.OnUsers);
		// With the server gone, only the arrival of some error is checked, not its text.
		Assert.True(Pump(() => error != null));
	}
}
