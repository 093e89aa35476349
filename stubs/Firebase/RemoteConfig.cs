// Stand-in for Firebase Remote Config: fetches succeed; values come from REMOTE_CONFIG_<key>.
using System;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus
    {
        Success,
        Failure,
        Pending
    }

    public enum FetchFailureReason
    {
        Error,
        Throttled
    }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus = LastFetchStatus.Pending;
        public FetchFailureReason LastFetchFailureReason;
        public DateTime FetchTime, ThrottledEndTime;
    }

    public struct ConfigValue
    {
        public string StringValue;
        public bool BooleanValue => StringValue == "true" || StringValue == "1";
    }

    public static class FirebaseRemoteConfig
    {
        public static ConfigInfo Info { get; } = new ConfigInfo();

        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            return Task.Run(() =>
            {
                Info.FetchTime = DateTime.Now;
                Info.LastFetchStatus = LastFetchStatus.Success;
            });
        }

        public static bool ActivateFetched()
        {
            // Always true here; Firebase returns false when no fetched values await activation.
            return true;
        }

        public static ConfigValue GetValue(string key)
        {
            return new ConfigValue { StringValue = Environment.GetEnvironmentVariable("REMOTE_CONFIG_" + key) ?? "" };
        }
    }
}
