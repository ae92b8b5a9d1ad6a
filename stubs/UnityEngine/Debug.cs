// Stand-in for Unity's engine (UnityEngine): Debug — the log. Messages go to standard output, errors
// to standard error (as do the exceptions Engine logs).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(Text(message));
        }

        // Unity prints a null message as "Null".
        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
