// Stands in for Firebase Analytics (Firebase.Analytics). There is no network: each event is
// written as one line to standard output, e.g. "analytics: admob_banner loaded=1".
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            Console.WriteLine("analytics: " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}
