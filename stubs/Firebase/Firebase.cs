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
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Messaging
{
    public sealed class FirebaseMessage { }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; }
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; }
    }

    public sealed class FirebaseMessaging
    {
        public static bool TokenRegistrationOnInitEnabled { get; set; } = true;
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived { add { } remove { } }

        public static int tokenReceivedHandlers { get { return TokenReceived?.GetInvocationList().Length ?? 0; } }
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
            if (token == null) token = Guid.NewGuid().ToString("N");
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

        public static void LogEvent(string name) { loggedEvents.Add(name); }
    }
}
