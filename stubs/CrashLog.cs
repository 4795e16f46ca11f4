// Stand-in for Unity's crash-report service (UnityEngine.CrashLog.CrashReporting): it sends nothing,
// records the project id and logs the reports it would send.
namespace UnityEngine.CrashLog
{
    public static class CrashReporting
    {
        /// <summary>Stand-in record: the project id given to Init, null before it.</summary>
        public static string projectId;

        public static void Init(string cloudProjectId, string appVersion, string userId)
        {
            projectId = cloudProjectId;
            Debug.Log("Crash reporting on for project " + cloudProjectId);
        }

        internal static void Report(System.Exception exception)
        {
            if (projectId != null) Debug.Log("Crash report for project " + projectId + ": " + exception.Message);
        }
    }
}
