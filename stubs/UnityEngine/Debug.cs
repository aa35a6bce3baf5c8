// Stand-in for Unity's Debug: log lines go to standard error.
using System;

namespace UnityEngine {
	public class Debug {
		static void Write(string level, object message) { Console.Error.WriteLine(level + (message == null ? "Null" : message.ToString())); }

		public static void Log(object message) { Write("", message); }
		public static void LogError(object message) { Write("Error: ", message); }
	}
}
