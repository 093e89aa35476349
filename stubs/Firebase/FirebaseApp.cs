// Stand-in for the Firebase SDK core (one in-memory backend a process, calls completing on the
// thread pool) and Analytics (events are lines on stderr).
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public class FirebaseException : Exception
    {
        public FirebaseException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }

    public static class FirebaseApp
    {
        static readonly object gate = new object();

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            // Always reports Available here; the real check can report missing dependencies.
            return Task.Run(() => DependencyStatus.Available);
        }

        public static void ResetForTests()
        {
            lock (gate)
            {
                Auth.FirebaseAuth.accounts.Clear();
                Auth.FirebaseAuth.DefaultInstance.CurrentUser = null;
                Functions.FirebaseFunctions.users.Clear();
                Functions.FirebaseFunctions.words.Clear();
            }
        }

        internal static Task<T> Run<T>(Func<T> f)
        {
            return Task.Run(() => { lock (gate) return f(); });
        }

        internal static Task Run(Action a)
        {
            return Task.Run(() => { lock (gate) a(); });
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Console.Error.WriteLine("Analytics: " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}
