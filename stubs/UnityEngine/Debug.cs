// Stand-in of Unity's Debug log (a companion of the value types): lines go to Console.Out and to Debug.Lines.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Unity's log. Every message is kept in <see cref="Lines"/> (errors prefixed "ERROR: ",
    /// warnings "WARNING: ") and, while <see cref="Echo"/> is true, printed to Console.Out
    /// as "Log: ...", "Warning: ...", "Error: ...".
    /// </summary>
    public static class Debug
    {
        /// <summary>Every logged message, oldest first. Lock on it when reading from another thread.</summary>
        public static List<string> Lines = new List<string>();

        /// <summary>Print each message to Console.Out as well.</summary>
        public static bool Echo = true;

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
        public static void LogWarning(object message) { Warning(Text(message)); }
        public static void LogError(object message) { Error(Text(message)); }
    }
}
