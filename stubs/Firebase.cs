// Stand-in for Firebase (FirebaseApp, DependencyStatus, Firebase.Analytics): the analytics service
// is not rebuilt; the dependency check answers Available and each event is printed through
// Debug.Log instead of being sent.
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        readonly string text;

        public Parameter(string name, long value) { text = name + "=" + value; }

        public override string ToString() => text;
    }

    public static class FirebaseAnalytics
    {
        public const string EventLogin = "login";

        public static void LogEvent(string name, params Parameter[] parameters) =>
            Debug.Log("Analytics: " + string.Join(" ", new[] { name }.Concat(parameters.Select(p => p.ToString()))));
    }
}
