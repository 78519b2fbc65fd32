// Stand-in for Firebase Analytics (Firebase.Analytics): each event is printed to standard output with its parameters.
using System;
using System.Globalization;
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal string Name { get; private set; }
        internal object Value { get; private set; }

        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }
    }

    public static class FirebaseAnalytics
    {
        public static string EventLevelUp { get { return "level_up"; } }
        public static string ParameterLevel { get { return "level"; } }

        public static void LogEvent(string name) { LogEvent(name, new Parameter[0]); }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Console.WriteLine("[Analytics] " + name + string.Concat(parameters.Select(p =>
                " " + p.Name + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }
    }
}
