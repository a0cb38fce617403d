// Stand-in for Firebase Cloud Messaging (namespace Firebase.Messaging): there is no messaging
// service, so no token is ever given and no message ever arrives; the events are never raised.
using System;
using System.Threading.Tasks;

namespace Firebase.Messaging
{
    public sealed class MessageReceivedEventArgs : EventArgs
    {
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
    }

    public static class FirebaseMessaging
    {
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;

        public static bool TokenRegistrationOnInitEnabled { get; set; } = true;

        /// <summary>Completes at once; there is nothing to ask.</summary>
        public static Task RequestPermissionAsync()
        {
            return Task.CompletedTask;
        }
    }
}
