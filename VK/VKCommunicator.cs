/*
 * Unity component that starts the JavaScript bridge. It collects the launch parameters one
 * "key=value" message at a time into Params, then initialises VKRequests with them.
 */
using VK.Core;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(VKRequests))]
public class VKCommunicator : MonoBehaviour {
	public Dictionary<string, string> Params;
	
	private VKRequests VKReq;
	public string GameServerURL;
	
	void Awake() {
		Params = new Dictionary<string, string>();
		VKReq = GetComponent<VKRequests>();
		VKReq.OnError += OnErrorCallback;
		JSCore.GameObjName = name;
		
		// The object survives scene loads, so the name given to JSCore stays valid.
		DontDestroyOnLoad(transform.gameObject);
		JSCore.Init("InitSuccess");
	}
		
	public void InitSuccess(string ParamData) {
		JSCore.GetParams("OnGetParams");
	}
	
	public void OnGetParams(string ParamData) {
		// Only the text before the first '=' and the text between the first and second '=' are
		// kept. A repeated key makes Add throw.
		string[] Tokens = ParamData.Split('=');
		Params.Add(Tokens[0], Tokens[1]);
		// Init runs once: when the last of the five parameters that it takes arrives.
		string[] needed = { "api_url", "api_id", "viewer_id", "secret", "sid" };
		if (System.Array.IndexOf(needed, Tokens[0]) >= 0 && System.Array.TrueForAll(needed, Params.ContainsKey))
			VKReq.Init(Params["api_url"], Params["api_id"], Params["viewer_id"], RequestFormat.XML, Params["secret"], "", Params["sid"]);
	}
	
	public void OnErrorCallback(string ParamData) {
		Debug.LogError(ParamData);
	}
}
