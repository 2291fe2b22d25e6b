// Stand-in for the Facebook SDK (Facebook.Unity): sign-in that succeeds locally (fails when offline); no friends, no network.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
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
        public string RawResult => Error ?? "{\"user_id\":\"" + AccessToken.UserId + "\"}";
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; } = "100000000000001";
        public string TokenString { get; } = "local-token";
        public IEnumerable<string> Permissions { get; internal set; }
        public DateTime ExpirationTime { get; } = DateTime.Now.AddDays(60);
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { }
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) => LogIn(permissions, callback);
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) => LogIn(permissions, callback);
        public static void LogOut() => AccessToken.CurrentAccessToken = null;

        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (!EngineHost.Offline) AccessToken.CurrentAccessToken = new AccessToken { Permissions = permissions };
            callback?.Invoke(new LoginResult { AccessToken = AccessToken.CurrentAccessToken, Error = EngineHost.Offline ? "Network error: no connection" : null });
        }

        internal static void Reset()
        {
            IsInitialized = false;
            LogOut();
        }
    }
}
