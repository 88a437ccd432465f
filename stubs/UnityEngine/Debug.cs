// Stand-in of Unity's Debug log (a companion of the value types): lines go to Console.Out and to Debug.Lines.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Unity's log. Every message is kept in <see cref="Lines"/> (errors prefixed "ERROR: ",
    /// warnings "WARNING: ") and, while <see cref="Echo"/> is true, printed to Console.Out
    /// as "Log: ...", "Warning: ...", "Error: ...". The context argument (a UnityEngine.Object
    /// in Unity) is accepted as any object and not used. Nothing is drawn by DrawLine/DrawRay.
    /// </summary>
    public static class Debug
    {
        /// <summary>Every logged message, oldest first. Lock on it when reading from another thread.</summary>
        public static List<string> Lines = new List<string>();

        /// <summary>Print each message to Console.Out as well.</summary>
        public static bool Echo = true;

        public static bool isDebugBuild { get { return true; } }

        public static void ClearLines()
        {
            lock (Lines) Lines.Clear();
        }

        private static string Text(object message)
        {
            if (message == null) return "Null";
            IFormattable f = message as IFormattable;
            if (f != null) return f.ToString(null, CultureInfo.InvariantCulture);
            return message.ToString() ?? "Null";
        }

        private static string Format(string format, object[] args)
        {
            if (format == null) return "Null";
            if (args == null || args.Length == 0) return format;
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }

        private static void Write(string kept, string printed)
        {
            lock (Lines)
            {
                Lines.Add(kept);
                if (Echo) Console.Out.WriteLine(printed);
            }
        }

        private static void Info(string text) { Write(text, "Log: " + text); }
        private static void Warning(string text) { Write("WARNING: " + text, "Warning: " + text); }
        private static void Error(string text) { Write("ERROR: " + text, "Error: " + text); }

        public static void Log(object message) { Info(Text(message)); }
        public static void Log(object message, object context) { Info(Text(message)); }
        public static void LogFormat(string format, params object[] args) { Info(Format(format, args)); }

        public static void LogWarning(object message) { Warning(Text(message)); }
        public static void LogWarning(object message, object context) { Warning(Text(message)); }
        public static void LogWarningFormat(string format, params object[] args) { Warning(Format(format, args)); }

        public static void LogError(object message) { Error(Text(message)); }
        public static void LogError(object message, object context) { Error(Text(message)); }
        public static void LogErrorFormat(string format, params object[] args) { Error(Format(format, args)); }

        /// <summary>Logged as Unity shows it: "TypeName: message", as an error.</summary>
        public static void LogException(Exception exception)
        {
            if (exception == null) { Error("Null"); return; }
            Error(exception.GetType().Name + ": " + exception.Message);
        }
        public static void LogException(Exception exception, object context) { LogException(exception); }

        public static void LogAssertion(object message) { Error(Text(message)); }
        public static void Assert(bool condition) { if (!condition) Error("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Error(Text(message)); }

        // Nothing is drawn by the stand-in.
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
        public static void Break() { }
    }
}
