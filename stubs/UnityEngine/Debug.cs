// Stand-in for Unity's UnityEngine.Debug: logs to the console (Log to stdout, warnings/errors/exceptions to stderr); drawing calls do nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(Format(message)); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + Format(message)); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + Format(message)); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        static string Format(object message) { return message == null ? "Null" : message.ToString(); }
    }
}
