/*
 * Sends analytics events through Firebase. InitFirebase checks dependencies asynchronously and
 * logs a login event once they are available. The level methods log start, fail and complete
 * events with the level number, a coarse play time and a retry count.
 */
using Firebase.Analytics;
using System.Threading.Tasks;
using UnityEngine;

public class FirebaseManager {
    static bool firebaseInitialized = false;

    public static void InitFirebase() {
        // The continuation runs when the dependency check finishes. firebaseInitialized stays
        // false until a success is reported.
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith((Task<Firebase.DependencyStatus> task) => {
            var dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available) {
                firebaseInitialized = true;
                EventLogin();
            }
            else {
                firebaseInitialized = false;
                AppUtils.Log("Error", "Could not resolve all Firebase dependencies: " + dependencyStatus);
            }
        });
    }

    public static void EventLogin()
    {
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
    }

    public static void LogLevelStart(int level)
    {
        FirebaseAnalytics.LogEvent("LevelStart", new Parameter("Level", level));
    }

    public static void LogLevelFail(int level, long time, int retry)
    {
        // Converts milliseconds to whole seconds, then floors to a 20-second bucket with integer
        // division. For example, 47,500 gives 47, then 2, then 40.
        long timeLevel = (time / 1000 / 20) * 20;

        FirebaseAnalytics.LogEvent(
            "LevelFail",
            new Parameter("Level", level),
            new Parameter("TimeLevel_" + level, timeLevel),
            new Parameter("RetryLevel_" + level, retry));
    }

    public static void LogLevelComplete(int level, long time, int retry)
    {
        long timeLevel = (time / 1000 / 20) * 20;
        FirebaseAnalytics.LogEvent(
            "LevelComplete",
            new Parameter("Level", level),
            new Parameter("TimeLevel_" + level, timeLevel),
            new Parameter("RetryLevel_" + level, retry));
    }
}
