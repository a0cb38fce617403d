using System;
using Facebook.Unity;

namespace FeatureFB
{
    /// <summary>Facebook sign-in: initialises the SDK on first use, then asks for a login.</summary>
    public class FBManager
    {
        public static FBManager Instance { get; } = new FBManager();

        private static readonly string[] permissions = { "public_profile", "email" };

        /// <summary>onSuccess runs when the player ends up logged in; onFail on cancel or error.</summary>
        public void Login(Action onSuccess, Action onFail)
        {
            if (!FB.IsInitialized)
            {
                FB.Init(() => LogIn(onSuccess, onFail));
                return;
            }
            LogIn(onSuccess, onFail);
        }

        private void LogIn(Action onSuccess, Action onFail)
        {
            FB.LogInWithReadPermissions(permissions, result =>
            {
                if (FB.IsLoggedIn && string.IsNullOrEmpty(result.Error) && !result.Cancelled)
                {
                    onSuccess?.Invoke();
                }
                else
                {
                    onFail?.Invoke();
                }
            });
        }
    }
}
