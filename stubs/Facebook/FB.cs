// Stand-in for the Facebook SDK (namespace Facebook.Unity): nobody is ever logged in. Init
// completes at once; a login attempt is answered at once as cancelled by the user.
using System;
using System.Collections.Generic;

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
    }

    internal sealed class CancelledLoginResult : ILoginResult
    {
        public string Error => null;
        public bool Cancelled => true;
        public string RawResult => "{\"cancelled\":true}";
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn => false;

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            Console.WriteLine("[Facebook] init");
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Console.WriteLine("[Facebook] login cancelled");
            callback?.Invoke(new CancelledLoginResult());
        }
    }
}
