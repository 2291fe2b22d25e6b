// Stand-in for the Facebook SDK (Facebook.Unity): a local sign-in that succeeds (fails when offline), and the
// Graph API, which answers a signed-in player online with the text of friends.json in the --saves folder (the
// friends' progress); no file, signed out or offline: no friends. No network.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Facebook.Unity;

public delegate void FacebookDelegate<T>(T result) where T : IResult;

public interface IResult
{
}

public interface ILoginResult : IResult
{
}

public interface IGraphResult : IResult
{
	string RawResult { get; }
}

public enum HttpMethod
{
	GET
}

class LoginResult : ILoginResult
{
}

class GraphResult : IGraphResult
{
	public string RawResult { get; set; }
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
		callback?.Invoke(new LoginResult());
	}

	// Whatever the query, the answer is the friends' list: friends.json as it stands, or an empty list.
	public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
	{
		string file = Path.Combine(GooglePlayGames.PlayGamesPlatform.SavesDirectory, "friends.json");
		string raw = "{\"data\":[]}";
		if (IsLoggedIn && !EngineHost.Offline && File.Exists(file)) raw = File.ReadAllText(file);
		callback(new GraphResult { RawResult = raw });
	}
}
