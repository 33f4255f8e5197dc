// Stand-in for Firebase Analytics (Firebase.Analytics), a service that can't be reached here: it
// keeps each logged event with its parameter and prints it.
using System.Collections.Generic;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        /// <summary>Every event logged, as "name" or "name param=value".</summary>
        public static readonly List<string> Events = new List<string>();

        static void Keep(string line)
        {
            Events.Add(line);
            Debug.Log("Analytics: " + line);
        }

        public static void LogEvent(string name) => Keep(name);
        public static void LogEvent(string name, string parameterName, int parameterValue) => Keep($"{name} {parameterName}={parameterValue}");
    }
}
