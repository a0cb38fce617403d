// Stand-in for Firebase Realtime Database (namespace Firebase.Database): a reference's value is
// read from <answers>/database.json by walking the '/'-separated path into it. The read is a task
// that is already complete (faulted when the file is missing or unreadable). A ValueChanged
// listener gets the current value once, on the next frame, as the first event; the data never
// changes afterwards.
using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public sealed class FirebaseDatabase
    {
        private const string FileName = "database.json";
        private static readonly FirebaseDatabase defaultInstance = new FirebaseDatabase();

        public static FirebaseDatabase DefaultInstance => defaultInstance;

        public DatabaseReference RootReference => new DatabaseReference(string.Empty);

        public DatabaseReference GetReference(string path)
        {
            return new DatabaseReference(path ?? string.Empty);
        }

        /// <summary>Reads the value at path from the answers file; throws if the file is missing or bad.</summary>
        internal static DataSnapshot Read(string path)
        {
            string file = AnswersFolder.File(FileName);
            if (!File.Exists(file))
                throw new FileNotFoundException("database stand-in: no " + file, file);
            JToken node = JToken.Parse(File.ReadAllText(file));
            foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                if (node is JObject obj)
                    node = obj[part];
                else if (node is JArray arr && int.TryParse(part, out int i) && i >= 0 && i < arr.Count)
                    node = arr[i];
                else
                    node = null;
                if (node == null || node.Type == JTokenType.Null) { node = null; break; }
            }
            return new DataSnapshot(node);
        }
    }

    public sealed class DatabaseReference
    {
        private readonly string path;
        private EventHandler<ValueChangedEventArgs> valueChanged;

        internal DatabaseReference(string path)
        {
            this.path = path;
        }

        public Task<DataSnapshot> GetValueAsync()
        {
            try
            {
                DataSnapshot snapshot = FirebaseDatabase.Read(path);
                Console.WriteLine("[Firebase] database read /" + path.Trim('/') + (snapshot.Exists ? "" : " (no value)"));
                return Task.FromResult(snapshot);
            }
            catch (Exception e) when (e is IOException || e is JsonException)
            {
                Console.WriteLine("[Firebase] database read /" + path.Trim('/') + " failed: " + e.Message);
                return Task.FromException<DataSnapshot>(e);
            }
        }

        /// <summary>Each new listener gets the current value on the next frame.</summary>
        public event EventHandler<ValueChangedEventArgs> ValueChanged
        {
            add
            {
                valueChanged += value;
                EventHandler<ValueChangedEventArgs> handler = value;
                Action deliver = null;
                deliver = () =>
                {
                    UnityEngine.EngineLoop.OnUpdate -= deliver;
                    if (!IsSubscribed(handler)) return;
                    ValueChangedEventArgs args;
                    try
                    {
                        args = new ValueChangedEventArgs(FirebaseDatabase.Read(path), null);
                    }
                    catch (Exception e) when (e is IOException || e is JsonException)
                    {
                        args = new ValueChangedEventArgs(null, new DatabaseError(e.Message));
                    }
                    handler(this, args);
                };
                UnityEngine.EngineLoop.OnUpdate += deliver;
            }
            remove
            {
                valueChanged -= value;
            }
        }

        private bool IsSubscribed(EventHandler<ValueChangedEventArgs> handler)
        {
            return valueChanged != null && Array.IndexOf(valueChanged.GetInvocationList(), handler) >= 0;
        }
    }

    public sealed class DataSnapshot
    {
        private readonly JToken value;

        internal DataSnapshot(JToken value)
        {
            this.value = value;
        }

        internal bool Exists => value != null;

        /// <summary>The value as compact JSON, or null when there is no value at the path.</summary>
        public string GetRawJsonValue()
        {
            return value?.ToString(Formatting.None);
        }
    }

    public sealed class DatabaseError
    {
        public string Message { get; }

        internal DatabaseError(string message)
        {
            Message = message;
        }
    }

    public sealed class ValueChangedEventArgs : EventArgs
    {
        public DataSnapshot Snapshot { get; }
        public DatabaseError DatabaseError { get; }

        internal ValueChangedEventArgs(DataSnapshot snapshot, DatabaseError error)
        {
            Snapshot = snapshot;
            DatabaseError = error;
        }
    }
}
