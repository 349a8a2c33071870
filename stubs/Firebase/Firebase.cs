// Stand-in for Firebase (App, Messaging, InstanceId, Analytics): services that answer at once and record what they were asked.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public sealed class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            // This stub always answers Available at once. Firebase first checks the device's
            // dependencies and may fix them, and can report other statuses.
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Messaging
{
    public sealed class FirebaseMessage { }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message) { Message = message; }
        public FirebaseMessage Message { get; }
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token) { Token = token; }
        public string Token { get; }
    }

    public sealed class FirebaseMessaging
    {
        public static bool TokenRegistrationOnInitEnabled { get; set; } = true;
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;

        public static int tokenReceivedHandlers { get { return TokenReceived?.GetInvocationList().Length ?? 0; } }

        /// <summary>The host's part: a message arriving from the service.</summary>
        public static void Deliver(FirebaseMessage message) { MessageReceived?.Invoke(null, new MessageReceivedEventArgs(message)); }

        internal static void Register(string token) { TokenReceived?.Invoke(null, new TokenReceivedEventArgs(token)); }
    }
}

namespace Firebase.InstanceId
{
    public sealed class FirebaseInstanceId
    {
        public static FirebaseInstanceId DefaultInstance { get; } = new FirebaseInstanceId();
        public string token { get; private set; }

        public Task<string> GetTokenAsync()
        {
            if (token == null)
            {
                // The token is a random string made locally, and it stays until DeleteTokenAsync.
                // The service's token is issued by Firebase.
                token = Guid.NewGuid().ToString("N");
                Messaging.FirebaseMessaging.Register(token);
            }
            return Task.FromResult(token);
        }

        public Task DeleteTokenAsync()
        {
            token = null;
            return Task.CompletedTask;
        }
    }
}

namespace Firebase.Analytics
{
    public sealed class FirebaseAnalytics
    {
        public static readonly List<string> loggedEvents = new List<string>();

        /// <summary>
        /// This stub only records the name in loggedEvents, and nothing is sent anywhere.
        /// </summary>
        public static void LogEvent(string name) { loggedEvents.Add(name); }
    }
}
