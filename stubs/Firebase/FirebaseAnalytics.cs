// Stand-in for Firebase Analytics (namespace Firebase.Analytics): each event is printed as one
// line "[Firebase] event <name> <params>" and kept in FirebaseAnalytics.Logged for tests to read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Firebase.Analytics
{
    public sealed class Parameter
    {
        public string Name { get; }

        /// <summary>A string, long or double, as given to the constructor.</summary>
        public object Value { get; }

        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, double parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public override string ToString()
        {
            return Name + "=" + Convert.ToString(Value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>One event as it was logged.</summary>
    public sealed class LoggedEvent
    {
        public string Name { get; }
        public IReadOnlyList<Parameter> Parameters { get; }

        public LoggedEvent(string name, IReadOnlyList<Parameter> parameters)
        {
            Name = name;
            Parameters = parameters;
        }

        public override string ToString()
        {
            return Parameters.Count == 0 ? Name : Name + " " + string.Join(" ", Parameters);
        }
    }

    public static class FirebaseAnalytics
    {
        private static readonly List<LoggedEvent> logged = new List<LoggedEvent>();

        /// <summary>Every event logged so far, oldest first (a copy; safe to read any time).</summary>
        public static List<LoggedEvent> Logged
        {
            get { lock (logged) return new List<LoggedEvent>(logged); }
        }

        public static void LogEvent(string name)
        {
            Record(name, Array.Empty<Parameter>());
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Record(name, parameters ?? Array.Empty<Parameter>());
        }

        /// <summary>Recorded as a "screen_view" event with screen_name and screen_class.</summary>
        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            Record("screen_view", new[] { new Parameter("screen_name", screenName), new Parameter("screen_class", screenClass) });
        }

        private static void Record(string name, Parameter[] parameters)
        {
            var e = new LoggedEvent(name, parameters.Where(p => p != null).ToArray());
            lock (logged) logged.Add(e);
            Console.WriteLine("[Firebase] event " + e);
        }
    }
}
