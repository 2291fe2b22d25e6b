// Stand-in for the Facebook SDK (Facebook.Unity): a local sign-in that succeeds (fails when offline); no friends, no network.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate<T>(T result) where T : IResult;

public interface IResult
{
	string Error { get; }
	bool Cancelled { get; }
}

public interface ILoginResult : IResult
{
	AccessToken AccessToken { get; }
}

class LoginResult : ILoginResult
{
	public AccessToken AccessToken { get; set; }
	public string Error { get; set; }
	public bool Cancelled => false;
}

public class AccessToken
{
	public static AccessToken CurrentAccessToken { get; internal set; }
	public string UserId => "100000000000001";
	public string TokenString => "local-token";
	public IEnumerable<string> Permissions { get; internal set; }
}

public static class FB
{
	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;
	public static void ActivateApp() { }
	public static void LogOut() => AccessToken.CurrentAccessToken = null;

	public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		IsInitialized = true;
		onInitComplete?.Invoke();
	}

	public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
	{
		if (!EngineHost.Offline) AccessToken.CurrentAccessToken = new AccessToken { Permissions = permissions };
		callback?.Invoke(new LoginResult { AccessToken = AccessToken.CurrentAccessToken, Error = EngineHost.Offline ? "Network error: no connection" : null });
	}
}
