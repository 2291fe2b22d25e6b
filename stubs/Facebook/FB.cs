// Stand-in for the Facebook SDK (Facebook.Unity): a local sign-in that succeeds (fails when offline); no friends, no network.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity;

public delegate void FacebookDelegate<T>(T result) where T : IResult;

public interface IResult
{
	string Error { get; }
}

public interface ILoginResult : IResult
{
	AccessToken AccessToken { get; }
}

class LoginResult : ILoginResult
{
	public AccessToken AccessToken { get; set; }
	public string Error { get; set; }
}

public class AccessToken
{
	public static AccessToken CurrentAccessToken { get; internal set; }
	public string UserId => "100000000000001";
}

public static class FB
{
	public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;
	public static void LogOut() => AccessToken.CurrentAccessToken = null;

	public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
	{
		if (!EngineHost.Offline) AccessToken.CurrentAccessToken = new AccessToken();
		callback?.Invoke(new LoginResult { AccessToken = AccessToken.CurrentAccessToken, Error = EngineHost.Offline ? "Network error: no connection" : null });
	}
}
