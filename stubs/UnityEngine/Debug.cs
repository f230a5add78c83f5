// Stands in for Unity's engine: UnityEngine.Debug (writes to standard error; errors and exceptions also to Host.Errors).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Host.Error("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void LogException(Exception exception) { Host.Log(exception, null, null); }
	}
}
