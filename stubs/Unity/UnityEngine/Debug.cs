// Stand-in for UnityEngine.Debug: writes to the console and keeps the recent lines (EngineHost.Log) for a host or test.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static void Log(object message) { EngineHost.Write("Log", message); }
		public static void Log(object message, Object context) { EngineHost.Write("Log", message); }
		public static void LogWarning(object message) { EngineHost.Write("Warning", message); }
		public static void LogWarning(object message, Object context) { EngineHost.Write("Warning", message); }
		public static void LogError(object message) { EngineHost.Write("Error", message); }
		public static void LogError(object message, Object context) { EngineHost.Write("Error", message); }
		public static void LogException(Exception exception) { EngineHost.Write("Exception", exception); }
		// the debugger is never attached: nothing to break into
		public static void Break() { }
		public static void DebugBreak() { }
	}

	public sealed class Gizmos
	{
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
