// Stand-in for Firebase Cloud Functions: the game's server functions, answered from memory;
// with FUNCTIONS_OFFLINE=1 in the environment every call fails, as with no network.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Firebase.Auth;

namespace Firebase.Functions
{
    public class HttpsCallableResult
    {
        public object Data { get; internal set; }
    }

    public class HttpsCallableReference
    {
        internal string name;

        public Task<HttpsCallableResult> CallAsync(IDictionary<string, object> data)
        {
            return FirebaseApp.Run(() => new HttpsCallableResult { Data = FirebaseFunctions.Answer(name, data) });
        }
    }

    public class FirebaseFunctions
    {
        internal static readonly Dictionary<string, JsonObject> users = new();
        internal static readonly List<JsonObject> words = new();

        public static FirebaseFunctions DefaultInstance { get; } = new FirebaseFunctions();

        public HttpsCallableReference GetHttpsCallable(string name)
        {
            return new HttpsCallableReference { name = name };
        }

        internal static object Answer(string name, IDictionary<string, object> data)
        {
            if (Environment.GetEnvironmentVariable("FUNCTIONS_OFFLINE") == "1")
                throw new FirebaseException(14, "The server can't be reached.");
            string me = FirebaseAuth.DefaultInstance.CurrentUser?.UserId;
            switch (name)
            {
                case "updateUser":
                    users[(string)data["userId"]] = JsonSerializer.SerializeToNode(data).AsObject();
                    return "User updated";
                case "getLeaderboard":
                    return JsonSerializer.Serialize(new { users = users.Values });
                case "addWord":
                    JsonObject w = JsonSerializer.SerializeToNode(data).AsObject();
                    w["wordId"] = Guid.NewGuid().ToString("N");
                    w["guessedBy"] = 0;
                    w["players"] = new JsonArray();
                    words.Add(w);
                    return "Word added";
                case "getWords":
                    return JsonSerializer.Serialize(new { words });
                case "wordTried":
                    JsonObject tried = words.Find(x => (string)x["wordId"] == (string)data["wordId"])
                        ?? throw new FirebaseException(5, "No word with id " + data["wordId"]);
                    int mistakes = Convert.ToInt32(data["mistakes"]);
                    int stars = mistakes >= 5 ? -1 : mistakes <= 0 ? 3 : mistakes <= 2 ? 2 : mistakes == 3 ? 1 : 0;
                    tried["players"].AsArray().Add(new JsonObject { ["userId"] = (string)data["userId"], ["stars"] = stars });
                    if (stars >= 0)
                        tried["guessedBy"] = (int)tried["guessedBy"] + 1;
                    return "Word tried";
                case "getMyWords":
                    return Words(me, x => (string)x["authorId"] == me, true);
                case "getTriedWords":
                    return Words(me, x => x["players"].AsArray().Any(p => (string)p["userId"] == me), false);
            }
            throw new FirebaseException(5, "No function named " + name);
        }

        static object Words(string me, Predicate<JsonObject> match, bool hideAuthor)
        {
            if (me == null)
                throw new FirebaseException(16, "Nobody is signed in.");
            JsonArray array = JsonSerializer.SerializeToNode(words.FindAll(match)).AsArray();
            if (hideAuthor)
                foreach (JsonNode w in array)
                    w["authorName"] = "";
            // Returns a typed Word list, which the real SDK never gives: its Data holds only
            // dictionaries, lists and primitive values.
            Type word = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("Word")).First(t => t != null);
            return array.Deserialize(typeof(List<>).MakeGenericType(word), new JsonSerializerOptions { IncludeFields = true });
        }
    }
}
