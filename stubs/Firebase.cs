// Stand-in for the Firebase Unity SDK's analytics: an event is printed, not sent.
using System;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name)
        {
            Console.WriteLine("Firebase: " + name);
        }
    }
}
