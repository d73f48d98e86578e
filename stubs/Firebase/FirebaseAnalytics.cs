// Stand-in for Firebase Analytics: each event is one line in the log.
namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, long parameterValue)
        {
            UnityEngine.Debug.Log("Analytics: " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}
