// Engine stand-in (written for this project): Debug prints to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
        public static void Log(object message) { Console.WriteLine(Text(message)); }
        /// <summary>
        /// The context is ignored; Unity attaches it to the Console entry.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); PlayerLoop.Errors.Add(Text(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
            PlayerLoop.Errors.Add(exception.ToString());
        }
    }
}
